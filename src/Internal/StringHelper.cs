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
}
