namespace GLib;

/// <summary>
/// Wrapper over a GSource record.
/// </summary>
public sealed class Source
{
	public Internal.SourceOwnedHandle Handle { get; }

	public Source(Internal.SourceOwnedHandle handle)
	{
		Handle = handle;
	}
}
