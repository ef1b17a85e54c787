/*
 * Wraps native string vectors in SafeHandles: Create builds one from a .NET array through
 * StringHelper, ConvertToStringArray reads one back, and ReleaseHandle frees the whole vector with
 * g_strfreev on dispose or finalization.
 */
using System.Runtime.InteropServices;

namespace GLib.Internal;

/// <summary>
/// A NULL-terminated array of g_malloc'd strings (a strv), freed with g_strfreev.
/// </summary>
public abstract class StringArrayNullTerminatedHandle : SafeHandle
{
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected StringArrayNullTerminatedHandle(): base(nint.Zero, true)
	{
	}

	public unsafe string[]? ConvertToStringArray()
	{
		if (IsInvalid)
			return null;
		var array = (nint*)handle;
		int length = 0;
		// Counts entries up to the zero terminator, so {p0, p1, 0} gives length 2; a vector
		// holding only the terminator gives an empty array, while an invalid handle gives null.
		while (array[length] != nint.Zero)
			length++;
		var result = new string[length];
		for (int i = 0; i < length; i++)
			result[i] = Marshal.PtrToStringUTF8(array[i])!;
		return result;
	}

	[DllImport("GLib", EntryPoint = "g_strfreev")]
	private static extern void Strfreev(nint strArray);

	protected override bool ReleaseHandle()
	{
		Strfreev(handle);
		return true;
	}
}

public class Utf8StringArrayNullTerminatedOwnedHandle : StringArrayNullTerminatedHandle
{
	internal Utf8StringArrayNullTerminatedOwnedHandle()
	{
	}

	public static Utf8StringArrayNullTerminatedOwnedHandle Create(string[]? strings)
	{
		var result = new Utf8StringArrayNullTerminatedOwnedHandle();
		// A null array yields a zero handle, which IsInvalid reports, so SafeHandle skips
		// ReleaseHandle and g_strfreev never receives zero.
		result.SetHandle(StringHelper.StringArrayToPtrUtf8(strings));
		return result;
	}
}

/// <summary>
/// File names, in GLib's file name encoding (UTF-8 here).
/// </summary>
public class PlatformStringArrayNullTerminatedOwnedHandle : StringArrayNullTerminatedHandle
{
	internal PlatformStringArrayNullTerminatedOwnedHandle()
	{
	}

	public static PlatformStringArrayNullTerminatedOwnedHandle Create(string[]? strings)
	{
		var result = new PlatformStringArrayNullTerminatedOwnedHandle();
		result.SetHandle(StringHelper.StringArrayToPtrUtf8(strings));
		return result;
	}
}
