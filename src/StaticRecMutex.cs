/*
 * Holds a native GStaticRecMutex, a mutex that one thread may lock several times, and sends each
 * call to GLib.Internal with the owned handle. The thread must unlock as many times as it locked
 * before another thread can take the mutex.
 */
using System;
using GLib.Internal;

namespace GLib;

public sealed class StaticRecMutex
{
    public StaticRecMutexOwnedHandle Handle { get; }

    public StaticRecMutex(StaticRecMutexOwnedHandle handle)
    {
        Handle = handle;
    }

    public StaticRecMutex() : this(StaticRecMutexOwnedHandle.Create())
    {
    }

    public void Free()
    {
        Internal.StaticRecMutex.Free(Handle);
    }

    public void Init()
    {
        Internal.StaticRecMutex.Init(Handle);
    }

    public void Lock()
    {
        Internal.StaticRecMutex.Lock(Handle);
    }

    public void LockFull(uint depth)
    {
        Internal.StaticRecMutex.LockFull(Handle, depth);
    }

    public bool Trylock()
    {
        return Internal.StaticRecMutex.Trylock(Handle);
    }

    public void Unlock()
    {
        Internal.StaticRecMutex.Unlock(Handle);
    }

    /// <summary>
    /// Releases the mutex completely, however deep it was locked, and returns that depth so
    /// LockFull can restore it. For example, after three Lock calls UnlockFull returns 3, and
    /// LockFull(3) locks it three levels deep again.
    /// </summary>
    public uint UnlockFull()
    {
        return Internal.StaticRecMutex.UnlockFull(Handle);
    }

    public bool Equals(StaticRecMutex other)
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
        return this == obj || obj is StaticRecMutex other && Equals(other);
    }

    public override int GetHashCode()
    {
        return Handle.GetHashCode();
    }
}
