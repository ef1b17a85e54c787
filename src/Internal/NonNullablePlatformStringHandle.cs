using System.Runtime.InteropServices;

namespace GLib.Internal;

/// <summary>
/// A file name in GLib's file name encoding, which is UTF-8 here.
/// </summary>
public abstract class NonNullablePlatformStringHandle : SafeHandle
{
	/// <summary>
	/// A zero pointer counts as invalid, so SafeHandle never frees it.
	/// </summary>
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected NonNullablePlatformStringHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}

	public string ConvertToString()
		=> Marshal.PtrToStringUTF8(handle);
}

public class NonNullablePlatformStringOwnedHandle : NonNullablePlatformStringHandle
{
	internal NonNullablePlatformStringOwnedHandle(): base(true)
	{
	}

	public NonNullablePlatformStringOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	/// <summary>
	/// The handle holds a new UTF-8 buffer and frees it with g_free when disposed. Pass it only to
	/// calls that read the string.
	/// </summary>
	public static NonNullablePlatformStringOwnedHandle Create(string str)
		=> new(StringHelper.StringToPtrUtf8(str));

	protected override bool ReleaseHandle()
	{
		GLib.Functions.Free(handle);
		return true;
	}
}
