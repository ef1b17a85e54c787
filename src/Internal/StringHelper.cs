using System.Runtime.InteropServices;
using System.Text;

namespace GLib.Internal;

public static class StringHelper
{
	/// <summary>
	/// A NUL-terminated UTF-8 copy of str in memory from g_malloc, for GLib to keep or free;
	/// zero for null.
	/// </summary>
	public static unsafe nint StringToPtrUtf8(string? str)
	{
		if (str is null)
			return nint.Zero;
		var bytes = Encoding.UTF8.GetBytes(str);
		var ptr = GLib.Functions.Malloc((nuint)bytes.Length + 1);
		Marshal.Copy(bytes, 0, ptr, bytes.Length);
		((byte*)ptr)[bytes.Length] = 0;
		return ptr;
	}

	/// <summary>
	/// A NULL-terminated array of such copies (a strv) for GLib to keep or free with g_strfreev;
	/// zero for null.
	/// </summary>
	public static unsafe nint StringArrayToPtrUtf8(string[]? strings)
	{
		if (strings is null)
			return nint.Zero;
		var array = (nint*)GLib.Functions.MallocN((nuint)strings.Length + 1, (nuint)sizeof(nint));
		for (int i = 0; i < strings.Length; i++)
			array[i] = StringToPtrUtf8(strings[i]);
		array[strings.Length] = nint.Zero;
		return (nint)array;
	}
}
