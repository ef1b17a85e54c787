/*
 * Binds GLib's string chunk pool and wraps the pool pointer in owned and unowned SafeHandles.
 * Strings added with the Insert methods come back as unowned handles because they live inside the
 * pool's memory, so they are never freed one by one and stay usable only until the pool is cleared
 * or freed. An owned handle frees the pool once, and UnownedCopy moves that duty away from it.
 */
using System;
using System.Runtime.InteropServices;

namespace GLib.Internal;

public class StringChunk
{
	[DllImport("GLib", EntryPoint = "g_string_chunk_new")]
	public static extern StringChunkOwnedHandle New(nuint size);

	[DllImport("GLib", EntryPoint = "g_string_chunk_clear")]
	public static extern void Clear(StringChunkHandle chunk);

	[DllImport("GLib", EntryPoint = "g_string_chunk_free")]
	public static extern void Free(StringChunkHandle chunk);

	[DllImport("GLib", EntryPoint = "g_string_chunk_insert")]
	public static extern NonNullableUtf8StringUnownedHandle Insert(StringChunkHandle chunk, NonNullableUtf8StringHandle @string);

	[DllImport("GLib", EntryPoint = "g_string_chunk_insert_const")]
	public static extern NonNullableUtf8StringUnownedHandle InsertConst(StringChunkHandle chunk, NonNullableUtf8StringHandle @string);

	[DllImport("GLib", EntryPoint = "g_string_chunk_insert_len")]
	public static extern NonNullableUtf8StringUnownedHandle InsertLen(StringChunkHandle chunk, NonNullableUtf8StringHandle @string, nint len);
}

public abstract class StringChunkHandle : SafeHandle
{
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected StringChunkHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}
}

public class StringChunkOwnedHandle : StringChunkHandle
{
	internal StringChunkOwnedHandle(): base(true)
	{
	}

	public StringChunkOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	/// <summary>
	/// GStringChunk has no copy function: the pool itself is handed over, and this handle is
	/// marked invalid so that it never frees the pool again.
	/// </summary>
	public StringChunkUnownedHandle UnownedCopy()
	{
		var pool = new StringChunkUnownedHandle(handle);
		SetHandleAsInvalid();
		return pool;
	}

	protected override bool ReleaseHandle()
	{
		// Free takes a StringChunkHandle, so the pointer is wrapped in an unowned handle, which
		// never runs its own release and so cannot free the pool a second time.
		StringChunk.Free(new StringChunkUnownedHandle(handle));
		return true;
	}
}

public class StringChunkUnownedHandle : StringChunkHandle
{
	internal StringChunkUnownedHandle(): base(false)
	{
	}

	public StringChunkUnownedHandle(nint ptr): base(false)
	=> SetHandle(ptr);

	protected override bool ReleaseHandle()
	=> throw new Exception("UnownedHandle must not be freed");
}
