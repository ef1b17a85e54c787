/*
 * Binds GLib's static reader/writer lock. The record lives in memory that
 * StaticRWLockOwnedHandle.Create allocates and that the handle frees with g_free, or it is
 * borrowed through an unowned handle. Call Init before any locking. Pair each ReaderLock, or each
 * ReaderTrylock that returns true, with ReaderUnlock, and treat writers the same way. Call Free
 * before the owned handle is released, because Free only frees what Init set up, not the record
 * itself.
 */
using System;
using System.Runtime.InteropServices;

namespace GLib.Internal;

public class StaticRWLock
{
	[DllImport("GLib", EntryPoint = "g_static_rw_lock_free")]
	public extern static void Free(StaticRWLockHandle @lock);

	[DllImport("GLib", EntryPoint = "g_static_rw_lock_init")]
	public extern static void Init(StaticRWLockHandle @lock);

	[DllImport("GLib", EntryPoint = "g_static_rw_lock_reader_lock")]
	public extern static void ReaderLock(StaticRWLockHandle @lock);

	/// <summary>
	/// Returns true only if the read lock was taken without waiting; only then does an unlock
	/// follow.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_static_rw_lock_reader_trylock")]
	public extern static bool ReaderTrylock(StaticRWLockHandle @lock);

	[DllImport("GLib", EntryPoint = "g_static_rw_lock_reader_unlock")]
	public extern static void ReaderUnlock(StaticRWLockHandle @lock);

	[DllImport("GLib", EntryPoint = "g_static_rw_lock_writer_lock")]
	public extern static void WriterLock(StaticRWLockHandle @lock);

	[DllImport("GLib", EntryPoint = "g_static_rw_lock_writer_trylock")]
	public extern static bool WriterTrylock(StaticRWLockHandle @lock);

	[DllImport("GLib", EntryPoint = "g_static_rw_lock_writer_unlock")]
	public extern static void WriterUnlock(StaticRWLockHandle @lock);
}

/// <summary>
/// GStaticRWLock's fields in order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct StaticRWLockData
{
	/// <summary>
	/// The mutex record is embedded by value, so its size is part of this record's size.
	/// </summary>
	public StaticMutexData Mutex;
	public nint ReadCond;
	public nint WriteCond;
	/// <summary>
	/// These counters are kept by GLib; managed code only reserves space for them.
	/// </summary>
	public uint ReadCounter;
	public int HaveWriter;
	public uint WantToRead;
	public uint WantToWrite;
}

public abstract class StaticRWLockHandle : SafeHandle
{
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected StaticRWLockHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}

	/// <summary>
	/// Equality is by pointer value, as for the other static lock records.
	/// </summary>
	public bool Equals(StaticRWLockHandle? other)
		=> other is not null && (ReferenceEquals(this, other) || handle.Equals(other.handle));

	public override bool Equals(object? obj)
		=> obj is StaticRWLockHandle other && Equals(other);

	public override int GetHashCode()
		=> handle.GetHashCode();
}

public class StaticRWLockUnownedHandle : StaticRWLockHandle
{
	internal StaticRWLockUnownedHandle(): base(false)
	{
	}

	public StaticRWLockUnownedHandle(nint ptr): base(false)
	=> SetHandle(ptr);

	/// <summary>
	/// Never called for an unowned handle, since ownsHandle is false.
	/// </summary>
	protected override bool ReleaseHandle()
	=> throw new Exception("UnownedHandle must not be freed");
}

public class StaticRWLockOwnedHandle : StaticRWLockHandle
{
	internal StaticRWLockOwnedHandle(): base(true)
	{
	}

	public StaticRWLockOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	/// <summary>
	/// Allocates one record and fills it with default values before wrapping.
	/// </summary>
	public static StaticRWLockOwnedHandle Create()
	{
		// Allocates the marshalled size, padding included, of a single record. The record is then
		// zeroed, but Init must still run before any lock call.
		var ptr = GLib.Functions.Malloc((nuint)Marshal.SizeOf<StaticRWLockData>());
		Marshal.StructureToPtr(default(StaticRWLockData), ptr, false);
		return new StaticRWLockOwnedHandle(ptr);
	}

	/// <summary>
	/// Frees only the record; the lock's own resources must already be gone through
	/// StaticRWLock.Free.
	/// </summary>
	protected override bool ReleaseHandle()
	{
		GLib.Functions.Free(this.handle);
		return true;
	}
}
