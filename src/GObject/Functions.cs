/*
 * Copies or frees a boxed value by its GType; for reference-counted types, such as GKeyFile, these
 * add or drop a reference.
 */
using System.Runtime.InteropServices;

namespace GObject.Internal;

public class Functions
{
	[DllImport("GObject", EntryPoint = "g_boxed_copy")]
	public static extern nint BoxedCopy(nuint boxedType, nint srcBoxed);

	[DllImport("GObject", EntryPoint = "g_boxed_free")]
	public static extern void BoxedFree(nuint boxedType, nint boxed);
}
