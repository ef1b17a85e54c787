/*
 * Native side of GHashTable: the owned handle gives up its reference through g_boxed_free with the
 * GHashTable GType, which GetGType reads from the GObject library.
 */
using System.Runtime.InteropServices;

namespace GLib.Internal;

public class HashTable
{
	[DllImport("GObject", EntryPoint = "g_hash_table_get_type")]
	public static extern nuint GetGType();
}

public abstract class HashTableHandle : SafeHandle
{
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected HashTableHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}
}

public class HashTableOwnedHandle : HashTableHandle
{
	internal HashTableOwnedHandle(): base(true)
	{
	}

	public HashTableOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	protected override bool ReleaseHandle()
	{
		// Runs once per handle, and only for a nonzero pointer, since IsInvalid stops SafeHandle
		// otherwise.
		GObject.Internal.Functions.BoxedFree(HashTable.GetGType(), handle);
		return true;
	}
}
