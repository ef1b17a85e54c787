/*
 * Holds a native GThreadFunctions record in an owned handle, and its parameterless constructor
 * allocates a new record through ThreadFunctionsOwnedHandle.Create. It exposes no fields; equality
 * and hashing come from the handle alone.
 */
using System;

namespace GLib;

public sealed class ThreadFunctions
{
    public Internal.ThreadFunctionsOwnedHandle Handle { get; }

    public ThreadFunctions(Internal.ThreadFunctionsOwnedHandle handle)
    {
        Handle = handle;
    }

    public ThreadFunctions() : this(Internal.ThreadFunctionsOwnedHandle.Create())
    {
    }

    public bool Equals(ThreadFunctions other)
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
        return this == obj || obj is ThreadFunctions other && Equals(other);
    }

    public override int GetHashCode()
    {
        return Handle.GetHashCode();
    }
}
