using System;
using System.Runtime.InteropServices;

namespace GLib.Internal;

/// <summary>
/// A NUL-terminated UTF-8 string passed to or read from GLib.
/// </summary>
public abstract class NullableUtf8StringHandle : SafeHandle
{
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected NullableUtf8StringHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}

	public string? ConvertToString()
		=> Marshal.PtrToStringUTF8(handle);
}

/// <summary>
/// A string this handle frees with g_free: a copy made for a call, or a result GLib hands over.
/// </summary>
public class NullableUtf8StringOwnedHandle : NullableUtf8StringHandle
{
	internal NullableUtf8StringOwnedHandle(): base(true)
	{
	}

	public NullableUtf8StringOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	public static NullableUtf8StringOwnedHandle Create(string? str)
		=> new(StringHelper.StringToPtrUtf8(str));

	protected override bool ReleaseHandle()
	{
		GLib.Functions.Free(handle);
		return true;
	}
}

/// <summary>
/// A string this handle never frees: one GLib keeps, or a copy GLib takes over.
/// </summary>
public class NullableUtf8StringUnownedHandle : NullableUtf8StringHandle
{
	internal NullableUtf8StringUnownedHandle(): base(false)
	{
	}

	public NullableUtf8StringUnownedHandle(nint ptr): base(false)
	=> SetHandle(ptr);

	public static NullableUtf8StringUnownedHandle Create(string? str)
		=> new(StringHelper.StringToPtrUtf8(str));

	protected override bool ReleaseHandle()
	=> throw new Exception("UnownedHandle must not be freed");
}
