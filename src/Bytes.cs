namespace GLib;

/// <summary>
/// An immutable, reference-counted block of bytes (GBytes).
/// </summary>
public sealed class Bytes
{
	public Internal.BytesOwnedHandle Handle { get; }

	public Bytes(Internal.BytesOwnedHandle handle)
	{
		Handle = handle;
	}
}
