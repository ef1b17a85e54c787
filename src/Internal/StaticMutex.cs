/*
 * Exposes the g_static_mutex functions and handles over a native StaticMutexData block. GetMutex
 * and SetMutex read the whole struct from native memory, and SetMutex writes it back after
 * changing the Mutex field. Handles compare equal when they hold the same address, whatever their
 * ownership. Copies are made with Memdup2 over Marshal.SizeOf<StaticMutexData>() bytes, and an
 * owned handle frees its block with Free. The array handles treat a block as consecutive records:
 * the unowned one copies each record into its own StaticMutex, and the owned one packs the blocks
 * of given StaticMutex objects into one MallocN allocation.
 */
using System;
using System.Runtime.InteropServices;

namespace GLib.Internal;

public class StaticMutex
{
	[DllImport("GLib", EntryPoint = "g_static_mutex_free")]
	public extern static void Free(StaticMutexHandle mutex);

	[DllImport("GLib", EntryPoint = "g_static_mutex_get_mutex_impl")]
	public extern static nint GetMutexImpl(StaticMutexHandle mutex);

	[DllImport("GLib", EntryPoint = "g_static_mutex_init")]
	public extern static void Init(StaticMutexHandle mutex);
}

public abstract class StaticMutexHandle : SafeHandle
{
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected StaticMutexHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}

	public nint GetMutex()
	{
		// A disposed handle or a zero pointer throws before any native memory is read.
		if (IsClosed || IsInvalid) {
			throw new InvalidOperationException("Handle is closed or invalid");
		}
		// Marshals the whole struct to reach the pointer in its first field.
		var native = Marshal.PtrToStructure<StaticMutexData>(this.handle);
		return native.Mutex;
	}

	public void SetMutex(nint value)
	{
		if (IsClosed || IsInvalid) {
			throw new InvalidOperationException("Handle is closed or invalid");
		}
		// Reads the full struct so that writing it back in the next steps keeps the trailing bytes
		// and changes only Mutex.
		var native = Marshal.PtrToStructure<StaticMutexData>(this.handle);
		native.Mutex = value;
		// fDeleteOld is false, so no cleanup runs on the old contents before they are overwritten.
		Marshal.StructureToPtr(native, this.handle, false);
	}

    /// <summary>
    /// Compares addresses, not contents: two handles with identical bytes at different addresses
    /// are unequal.
    /// </summary>
    public bool Equals(StaticMutexHandle? other)
    {
        if (other == null) return false;
        if (object.ReferenceEquals(this, other)) return true;
        return this.handle.Equals(other.handle);
    }

    public override bool Equals(object? obj)
    {
        if (object.ReferenceEquals(this, obj)) return true;
        if (obj is not StaticMutexHandle other) return false;
        return Equals(other);
    }

    public override int GetHashCode()
    => this.handle.GetHashCode();
}



public class StaticMutexUnownedHandle : StaticMutexHandle
{
	private static StaticMutexUnownedHandle? nullHandle;
	public static StaticMutexUnownedHandle NullHandle => nullHandle ??=new StaticMutexUnownedHandle();

	internal StaticMutexUnownedHandle(): base(false)
	{
	}

	public StaticMutexUnownedHandle(nint ptr): base(false)
	=> SetHandle(ptr);

	public StaticMutexOwnedHandle Copy()
	{
		var size = Marshal.SizeOf<StaticMutexData>();
		// The duplicate belongs to the new owned handle, which frees it with Free, apart from the
		// memory this handle points to.
		return new StaticMutexOwnedHandle(GLib.Functions.Memdup2(this.handle, (nuint)size));
	}

	protected override bool ReleaseHandle()
	=> throw new Exception("UnownedHandle must not be freed");
}

public class StaticMutexOwnedHandle : StaticMutexHandle
{
	internal StaticMutexOwnedHandle(): base(true)
	{
	}

	public StaticMutexOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	public static unsafe StaticMutexOwnedHandle Create()
	{
		var ptr = GLib.Functions.Malloc((nuint)Marshal.SizeOf<StaticMutexData>());
		// Leaves the new block all zero; nothing here calls Init on it.
		Marshal.StructureToPtr(default(StaticMutexData), ptr, false);
		return new StaticMutexOwnedHandle(ptr);
	}

	/// <summary>
	/// Writes Marshal.SizeOf&lt;StaticMutexData&gt;() bytes at ptr, so ptr must point to at least
	/// that much writable memory.
	/// </summary>
	public void CopyTo(nint ptr)
	{
		var data = Marshal.PtrToStructure<StaticMutexData>(this.handle);
		Marshal.StructureToPtr(data, ptr, false);
	}

	public StaticMutexUnownedHandle UnownedCopy()
	{
		var size = Marshal.SizeOf<StaticMutexData>();
		// The duplicated block is wrapped as unowned, so the returned handle never frees it.
		return new StaticMutexUnownedHandle(GLib.Functions.Memdup2(this.handle, (nuint)size));
	}

	protected override bool ReleaseHandle()
	{
		GLib.Functions.Free(this.handle);
		return true;
	}
}


public abstract class StaticMutexArrayHandle : SafeHandle
{
	public sealed override bool IsInvalid
		=> handle==nint.Zero;

	protected StaticMutexArrayHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}
}


public class StaticMutexArrayUnownedHandle : StaticMutexArrayHandle
{
	private static StaticMutexArrayUnownedHandle? nullHandle;
	public static StaticMutexArrayUnownedHandle NullHandle => nullHandle ??= new StaticMutexArrayUnownedHandle();

	private int length;

	internal StaticMutexArrayUnownedHandle()
	: base(false)
	{
	}

	public StaticMutexArrayUnownedHandle(nint ptr, int length)
	: base(false)
	{
		this.length = length;
		SetHandle(ptr);
	}

	public GLib.StaticMutex[] ToArray(int length)
	=>
		ToNullableArray(length)
			?? throw new InvalidOperationException("Handle is invalid");
	/// <summary>
	/// Record i starts at handle plus i times the struct size, and each one goes through Copy so
	/// the StaticMutex owns its own block.
	/// </summary>
	public unsafe GLib.StaticMutex[]? ToNullableArray(int length)
	{
		if (IsInvalid)
			return null;
		var result = new GLib.StaticMutex[length];
		var ptr = handle;
		for (int i=0;i<length; i++) {
			var sh = new GLib.Internal.StaticMutexUnownedHandle(ptr);
			var oh = sh.Copy();
			result[i] = new GLib.StaticMutex(oh);
			ptr += Marshal.SizeOf<StaticMutexData>();
		}
		return result;
	}

	protected override bool ReleaseHandle()
	=> throw new Exception("UnownedHandle must not be freed");
}

public class StaticMutexArrayOwnedHandle : StaticMutexArrayHandle
{
	private StaticMutexArrayOwnedHandle(nint ptr)
	: base(true)
	{
		SetHandle(ptr);
	}

	public static unsafe StaticMutexArrayOwnedHandle Create(GLib.StaticMutex[] data)
	{
		var size1 = Marshal.SizeOf<StaticMutexData>();
		// Holds data.Length records back to back, in the same layout ToNullableArray walks.
		var ptr = (StaticMutexData*)GLib.Functions.MallocN((nuint)data.Length, (nuint)size1);
		var ptr1 = ptr;
		for (int i = 0; i<data.Length; i++) {
			var size2 = (nuint)size1;
			var handle = data[i].Handle;
			var ptr2 = (StaticMutexData*)handle.DangerousGetHandle();
			// Copies the bytes of each mutex struct into its slot; the source handles keep their
			// own memory.
			Buffer.MemoryCopy(ptr2, ptr1, size2, size2);
			ptr1++;
		}
		return new StaticMutexArrayOwnedHandle((nint)ptr);
	}

	protected override bool ReleaseHandle()
	{
		// Releases the packed block in one call, since its records have no separate allocations.
		GLib.Functions.Free(this.handle);
		return true;
	}
}

/// <summary>
/// GStaticMutex: a GMutex pointer, then a pthread_mutex_t kept for ABI compatibility (40 bytes on
/// x86_64, 48 on aarch64; room is made for the larger).
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct StaticMutexData
{
	/// <summary>
	/// Read and written by GetMutex and SetMutex.
	/// </summary>
	public nint Mutex;
	public fixed byte Unused[48];
}
