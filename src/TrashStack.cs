namespace GLib;

/// <summary>
/// Wrapper over a trash stack record: a pointer to the next element.
/// </summary>
public sealed class TrashStack
{
	public Internal.TrashStackOwnedHandle Handle { get; }

	public TrashStack(Internal.TrashStackOwnedHandle handle)
	{
		Handle = handle;
	}
}
