/*
 * Exposes the g_static_rec_mutex functions and handles over a native StaticRecMutexData block.
 * Lock, Trylock and Unlock work one level at a time, while LockFull and UnlockFull take or return
 * a whole depth count. Handles compare equal when they hold the same address. Copies are made with
 * Memdup2 over the full struct, including the embedded StaticMutexData, and an owned handle frees
 * its block with Free.
 */
using System;
using System.Runtime.InteropServices;

namespace GLib.Internal;

public class StaticRecMutex
{
	[DllImport("GLib", EntryPoint = "g_static_rec_mutex_free")]
	public extern static void Free(StaticRecMutexHandle mutex);

	[DllImport("GLib", EntryPoint = "g_static_rec_mutex_init")]
	public extern static void Init(StaticRecMutexHandle mutex);

	[DllImport("GLib", EntryPoint = "g_static_rec_mutex_lock")]
	public extern static void Lock(StaticRecMutexHandle mutex);

	/// <summary>
	/// Acquires the mutex depth times in one call, so a count returned by UnlockFull can be passed
	/// back to restore the earlier recursion level.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_static_rec_mutex_lock_full")]
	public extern static void LockFull(StaticRecMutexHandle mutex, uint depth);

	/// <summary>
	/// The bool return uses the default P/Invoke marshalling as a 4-byte value, which matches
	/// gboolean.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_static_rec_mutex_trylock")]
	public extern static bool Trylock(StaticRecMutexHandle mutex);

	[DllImport("GLib", EntryPoint = "g_static_rec_mutex_unlock")]
	public extern static void Unlock(StaticRecMutexHandle mutex);

	/// <summary>
	/// Releases every level at once and returns how many were held.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_static_rec_mutex_unlock_full")]
	public extern static uint UnlockFull(StaticRecMutexHandle mutex);
}

public abstract class StaticRecMutexHandle : SafeHandle
{
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected StaticRecMutexHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}
    /// <summary>
    /// Equality is by address, not by the mutex contents.
    /// </summary>
    public bool Equals(StaticRecMutexHandle? other)
    {
        if (other == null) return false;
        if (object.ReferenceEquals(this, other)) return true;
        return this.handle.Equals(other.handle);
    }

    public override bool Equals(object? obj)
    {
        if (object.ReferenceEquals(this, obj)) return true;
        if (obj is not StaticRecMutexHandle other) return false;
        return Equals(other);
    }

    public override int GetHashCode()
    => this.handle.GetHashCode();
}



public class StaticRecMutexUnownedHandle : StaticRecMutexHandle
{
	private static StaticRecMutexUnownedHandle? nullHandle;
	public static StaticRecMutexUnownedHandle NullHandle => nullHandle ??=new StaticRecMutexUnownedHandle();

	internal StaticRecMutexUnownedHandle(): base(false)
	{
	}

	public StaticRecMutexUnownedHandle(nint ptr): base(false)
	=> SetHandle(ptr);

	public StaticRecMutexOwnedHandle Copy()
	{
		var size = Marshal.SizeOf<StaticRecMutexData>();
		// The size covers the embedded StaticMutexData, Depth and the trailing pointer, so the
		// whole struct is duplicated into memory the new handle owns.
		return new StaticRecMutexOwnedHandle(GLib.Functions.Memdup2(this.handle, (nuint)size));
	}

	protected override bool ReleaseHandle()
	=> throw new Exception("UnownedHandle must not be freed");
}

public class StaticRecMutexOwnedHandle : StaticRecMutexHandle
{
	internal StaticRecMutexOwnedHandle(): base(true)
	{
	}

	public StaticRecMutexOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	public static unsafe StaticRecMutexOwnedHandle Create()
	{
		var ptr = GLib.Functions.Malloc((nuint)Marshal.SizeOf<StaticRecMutexData>());
		// Zeroing leaves Depth at 0 and the inner Mutex pointer at zero; nothing here calls Init.
		Marshal.StructureToPtr(default(StaticRecMutexData), ptr, false);
		return new StaticRecMutexOwnedHandle(ptr);
	}

	/// <summary>
	/// Writes the whole struct at ptr, so the target must have room for
	/// Marshal.SizeOf&lt;StaticRecMutexData&gt;() bytes.
	/// </summary>
	public void CopyTo(nint ptr)
	{
		var data = Marshal.PtrToStructure<StaticRecMutexData>(this.handle);
		Marshal.StructureToPtr(data, ptr, false);
	}

	public StaticRecMutexUnownedHandle UnownedCopy()
	{
		var size = Marshal.SizeOf<StaticRecMutexData>();
		// The duplicate is wrapped as unowned, so the returned handle never frees it.
		return new StaticRecMutexUnownedHandle(GLib.Functions.Memdup2(this.handle, (nuint)size));
	}

	protected override bool ReleaseHandle()
	{
		GLib.Functions.Free(this.handle);
		return true;
	}
}


public abstract class StaticRecMutexArrayHandle : SafeHandle
{
	public sealed override bool IsInvalid
		=> handle==nint.Zero;

	protected StaticRecMutexArrayHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}
}

/// <summary>
/// GStaticRecMutex: a GStaticMutex, the depth, then a pthread_t kept for ABI compatibility.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct StaticRecMutexData
{
	/// <summary>
	/// Embedded by value, so its inline bytes are part of this struct's size and Depth comes after
	/// them.
	/// </summary>
	public StaticMutexData Mutex;
	public uint Depth;
	public nint Unused;
}
