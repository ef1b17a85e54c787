/*
 * Binds GLib's allocator: Malloc and MallocN return memory that must go back through Free, and
 * Memdup2 returns such a block holding a copy of byteSize bytes from mem.
 */
using System.Runtime.InteropServices;

namespace GLib;

public class Functions
{
	[DllImport("GLib", EntryPoint = "g_malloc")]
	public static extern nint Malloc(nuint nBytes);

	[DllImport("GLib", EntryPoint = "g_malloc_n")]
	public static extern nint MallocN(nuint nBlocks, nuint nBlockBytes);

	[DllImport("GLib", EntryPoint = "g_free")]
	public static extern void Free(nint mem);

	[Version("2.68")]
	[DllImport("GLib", EntryPoint = "g_memdup2")]
	public static extern nint Memdup2(nint mem, nuint byteSize);
}
