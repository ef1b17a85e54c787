namespace GLib;

/// <summary>
/// Wrapper over the records a relation selected.
/// </summary>
public sealed class Tuples
{
	public Internal.TuplesOwnedHandle Handle { get; }

	public Tuples(Internal.TuplesOwnedHandle handle)
	{
		Handle = handle;
	}
}
