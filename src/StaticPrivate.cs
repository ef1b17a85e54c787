/*
 * Holds a native GStaticPrivate record in an owned handle and sends its Free, Get and Init calls
 * to the GLib.Internal bindings with that handle. Equality and hash codes come from the handle,
 * not from any data stored in the record.
 */
using System;
using GLib.Internal;

namespace GLib;

public sealed class StaticPrivate
{
    public StaticPrivateOwnedHandle Handle { get; }

    public StaticPrivate(StaticPrivateOwnedHandle handle)
    {
        Handle = handle;
    }

    /// <summary>
    /// The parameterless constructor allocates a new native record through the handle's Create
    /// factory.
    /// </summary>
    public StaticPrivate() : this(StaticPrivateOwnedHandle.Create())
    {
    }

    public void Free()
    {
        Internal.StaticPrivate.Free(Handle);
    }

    public nint Get()
    {
        return Internal.StaticPrivate.Get(Handle);
    }

    public void Init()
    {
        Internal.StaticPrivate.Init(Handle);
    }

    public bool Equals(StaticPrivate other)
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
        return this == obj || obj is StaticPrivate other && Equals(other);
    }

    public override int GetHashCode()
    {
        return Handle.GetHashCode();
    }
}
