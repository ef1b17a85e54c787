/*
 * Binds GLib's thread functions and wraps GThread pointers in SafeHandles, with ThreadData
 * mirroring the record's public fields. Owned handles hold a boxed copy taken with BoxedCopy and
 * give it back with BoxedFree. Unowned handles, such as the one Self returns, only borrow the
 * pointer. ThreadManagedHandle instead allocates a zeroed record with g_malloc and frees it with
 * g_free. Init and InitWithErrorcheckMutexes load from a separately named library, not from the
 * one the other calls use.
 */
using System;
using System.Runtime.InteropServices;

namespace GLib.Internal;

public class Thread
{
	[DllImport("GObject", EntryPoint = "g_thread_get_type")]
	public static extern nuint GetGType();

	[DllImport("GLib", EntryPoint = "g_thread_error_quark")]
	public static extern uint ErrorQuark();

	[DllImport("GLib", EntryPoint = "g_thread_exit")]
	public static extern void Exit(nint retval);

	[DllImport("GLib", EntryPoint = "g_thread_foreach")]
	public static extern void Foreach(Func threadFunc, nint userData);

	[DllImport("GLib", EntryPoint = "g_thread_get_initialized")]
	public static extern bool GetInitialized();

	[DllImport("libgthread-2.0.so.0", EntryPoint = "g_thread_init")]
	public static extern void Init(nint vtable);

	[DllImport("libgthread-2.0.so.0", EntryPoint = "g_thread_init_with_errorcheck_mutexes")]
	public static extern void InitWithErrorcheckMutexes(nint vtable);

	[DllImport("GLib", EntryPoint = "g_thread_self")]
	public static extern ThreadUnownedHandle Self();

	[DllImport("GLib", EntryPoint = "g_thread_yield")]
	public static extern void Yield();

	[DllImport("GLib", EntryPoint = "g_thread_get_name")]
	public static extern NullableUtf8StringUnownedHandle GetName(ThreadHandle thread);

	[DllImport("GLib", EntryPoint = "g_thread_join")]
	public static extern nint Join(ThreadHandle thread);

	[DllImport("GLib", EntryPoint = "g_thread_ref")]
	public static extern ThreadOwnedHandle Ref(ThreadHandle thread);

	[DllImport("GLib", EntryPoint = "g_thread_set_priority")]
	public static extern void SetPriority(ThreadHandle thread, ThreadPriority priority);

	[DllImport("GLib", EntryPoint = "g_thread_unref")]
	public static extern void Unref(ThreadHandle thread);
}

/// <summary>
/// GThread's public fields in order: func, data, joinable, priority.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct ThreadData
{
	public nint Func;
	public nint Data;
	/// <summary>
	/// This is a gboolean, so any nonzero value means joinable.
	/// </summary>
	public int Joinable;
	public ThreadPriority Priority;
}

public abstract class ThreadHandle : SafeHandle, IEquatable<ThreadHandle>
{
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected ThreadHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}

	public ThreadOwnedHandle OwnedCopy()
		=> new(GObject.Internal.Functions.BoxedCopy(Thread.GetGType(), handle));

	/// <summary>
	/// A new reference (a boxed copy) for a native call that releases one.
	/// </summary>
	public ThreadUnownedHandle UnownedCopy()
		=> new(GObject.Internal.Functions.BoxedCopy(Thread.GetGType(), handle));

	/// <summary>
	/// Equality is by native pointer, so an owned and an unowned handle on the same GThread compare
	/// equal and hash alike.
	/// </summary>
	public bool Equals(ThreadHandle? other)
		=> other is not null && (ReferenceEquals(this, other) || handle.Equals(other.handle));

	public override bool Equals(object? obj)
		=> obj is ThreadHandle other && Equals(other);

	public override int GetHashCode()
		=> handle.GetHashCode();
}

public class ThreadOwnedHandle : ThreadHandle
{
	internal ThreadOwnedHandle(): base(true)
	{
	}

	public ThreadOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	/// <summary>
	/// Takes its own boxed copy of a borrowed pointer, so disposing the result does not release the
	/// lender's reference.
	/// </summary>
	public static ThreadOwnedHandle FromUnowned(nint ptr)
		=> new(GObject.Internal.Functions.BoxedCopy(Thread.GetGType(), ptr));

	protected override bool ReleaseHandle()
	{
		GObject.Internal.Functions.BoxedFree(Thread.GetGType(), handle);
		return true;
	}
}

public class ThreadUnownedHandle : ThreadHandle
{
	internal ThreadUnownedHandle(): base(false)
	{
	}

	public ThreadUnownedHandle(nint ptr): base(false)
	=> SetHandle(ptr);

	/// <summary>
	/// SafeHandle never reaches this, since the base is constructed with ownsHandle false.
	/// </summary>
	protected override bool ReleaseHandle()
	=> throw new Exception("UnownedHandle must not be freed");
}

/// <summary>
/// A zeroed GThread-sized record allocated with g_malloc; freed with g_free, never through
/// g_thread_unref, which would read past the block.
/// </summary>
public class ThreadManagedHandle : ThreadOwnedHandle
{
	/// <summary>
	/// The constructor is private, so Create is the only way to get this handle, and its block is
	/// always one that g_free can release.
	/// </summary>
	private ThreadManagedHandle(nint handle): base(handle)
	{
	}

	public static ThreadManagedHandle Create()
	{
		var ptr = GLib.Functions.Malloc((nuint)Marshal.SizeOf<ThreadData>());
		// Zeroing leaves Func, Data and Joinable at zero and Priority at the enum's zero value.
		Marshal.StructureToPtr(default(ThreadData), ptr, false);
		return new ThreadManagedHandle(ptr);
	}

	protected override bool ReleaseHandle()
	{
		GLib.Functions.Free(handle);
		return true;
	}
}
