/*
 * Holds a reference-counted GThread as a boxed record. Static members make process-wide thread
 * calls, and instance members cover one thread's name, priority, joining and references. Self, Ref
 * and the factory each give a wrapper its own handle. Join and Unref pass an unowned copy of the
 * handle because the native call uses up the thread's reference.
 */
using System;
using GLib.Internal;

namespace GLib;

public sealed class Thread : BoxedRecord, GObject.GTypeProvider, GObject.InstanceFactory, IEquatable<Thread>, IDisposable
{
    public ThreadOwnedHandle Handle { get; }

    public Thread(ThreadOwnedHandle handle)
    {
        Handle = handle;
    }

    public Thread() : this(ThreadManagedHandle.Create())
    {
    }

    static object GObject.InstanceFactory.Create(nint handle, bool ownsHandle)
    {
        return new Thread(ownsHandle
            ? new ThreadOwnedHandle(handle)
            : ThreadOwnedHandle.FromUnowned(handle));
    }

    public static GObject.Type GetGType()
    {
        return Internal.Thread.GetGType();
    }

    public static Quark ErrorQuark()
    {
        return Internal.Thread.ErrorQuark();
    }

    /// <summary>
    /// Ends the calling thread and does not return. A later Join on that thread yields retval.
    /// </summary>
    public static void Exit(nint retval)
    {
        Internal.Thread.Exit(retval);
    }

    [Version("2.10")]
    public static void Foreach(Func threadFunc)
    {
        // The user-data pointer is zero because the callback handler already carries threadFunc.
        Internal.Thread.Foreach(new FuncCallHandler(threadFunc).NativeCallback, System.IntPtr.Zero);
    }

    [Version("2.20")]
    public static bool GetInitialized()
    {
        return Internal.Thread.GetInitialized();
    }

    public static void Init(nint vtable)
    {
        Internal.Thread.Init(vtable);
    }

    public static void InitWithErrorcheckMutexes(nint vtable)
    {
        Internal.Thread.InitWithErrorcheckMutexes(vtable);
    }

    /// <summary>
    /// g_thread_self returns the current thread without giving the caller a reference, so the
    /// wrapper is built on OwnedCopy of that handle.
    /// </summary>
    public static Thread Self()
    {
        return new Thread(Internal.Thread.Self().OwnedCopy());
    }

    public static void Yield()
    {
        Internal.Thread.Yield();
    }

    [Version("2.84")]
    public string GetName()
    {
        return Internal.Thread.GetName(Handle).ConvertToString();
    }

    /// <summary>
    /// Blocks until the thread exits and returns its result, such as the retval it passed to Exit.
    /// The wrapper's handle must not be used for native calls afterwards.
    /// </summary>
    public nint Join()
    {
        return Internal.Thread.Join(Handle.UnownedCopy());
    }

    [Version("2.32")]
    public Thread Ref()
    {
        return new Thread(Internal.Thread.Ref(Handle));
    }

    public void SetPriority(ThreadPriority priority)
    {
        Internal.Thread.SetPriority(Handle, priority);
    }

    [Version("2.32")]
    public void Unref()
    {
        Internal.Thread.Unref(Handle.UnownedCopy());
    }

    nint BoxedRecord.GetHandle()
    {
        return Handle.DangerousGetHandle();
    }

    public bool Equals(Thread other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        return Handle.Equals(other.Handle);
    }

    public override bool Equals(object obj)
    {
        return this == obj || obj is Thread other && Equals(other);
    }

    public override int GetHashCode()
    {
        return Handle.GetHashCode();
    }

    public void Dispose()
    {
        Handle.Dispose();
    }
}
