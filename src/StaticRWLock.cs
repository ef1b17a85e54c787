/*
 * Holds a native GStaticRWLock record in an owned handle and sends the reader and writer calls to
 * GLib.Internal with that handle. Each ReaderLock, or ReaderTrylock that returned true, must be
 * paired with one ReaderUnlock. Each WriterLock, or WriterTrylock that returned true, must be
 * paired with one WriterUnlock. Init prepares the record and Free releases what it holds.
 */
using System;
using GLib.Internal;

namespace GLib;

public sealed class StaticRWLock
{
    public StaticRWLockOwnedHandle Handle { get; }

    public StaticRWLock(StaticRWLockOwnedHandle handle)
    {
        Handle = handle;
    }

    public StaticRWLock() : this(StaticRWLockOwnedHandle.Create())
    {
    }

    public void Free()
    {
        Internal.StaticRWLock.Free(Handle);
    }

    public void Init()
    {
        Internal.StaticRWLock.Init(Handle);
    }

    public void ReaderLock()
    {
        Internal.StaticRWLock.ReaderLock(Handle);
    }

    /// <summary>
    /// Returns false instead of blocking when the lock cannot be taken at once. A ReaderUnlock is
    /// owed only after a true result.
    /// </summary>
    public bool ReaderTrylock()
    {
        return Internal.StaticRWLock.ReaderTrylock(Handle);
    }

    public void ReaderUnlock()
    {
        Internal.StaticRWLock.ReaderUnlock(Handle);
    }

    public void WriterLock()
    {
        Internal.StaticRWLock.WriterLock(Handle);
    }

    public bool WriterTrylock()
    {
        return Internal.StaticRWLock.WriterTrylock(Handle);
    }

    public void WriterUnlock()
    {
        Internal.StaticRWLock.WriterUnlock(Handle);
    }

    public bool Equals(StaticRWLock other)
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
        return this == obj || obj is StaticRWLock other && Equals(other);
    }

    public override int GetHashCode()
    {
        return Handle.GetHashCode();
    }
}
