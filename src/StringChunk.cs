/*
 * Holds a GStringChunk, a pool that copies strings into large shared blocks and returns pointers
 * into them. Each Insert method copies its argument into the pool and converts the stored text
 * back to a C# string. The caller therefore receives a managed string, not the pooled pointer.
 * Free gives GLib an unowned copy of the handle, and GLib destroys the pool.
 */
using System;
using GLib.Internal;

namespace GLib;

public sealed class StringChunk
{
    public StringChunkOwnedHandle Handle { get; }

    public StringChunk(StringChunkOwnedHandle handle)
    {
        Handle = handle;
    }

    public static StringChunk New(nuint size)
    {
        return new StringChunk(Internal.StringChunk.New(size));
    }

    /// <summary>
    /// Empties the pool without destroying it, so the chunk can take new strings afterwards.
    /// </summary>
    [Version("2.14")]
    public void Clear()
    {
        Internal.StringChunk.Clear(Handle);
    }

    public void Free()
    {
        Internal.StringChunk.Free(Handle.UnownedCopy());
    }

    public string Insert(string @string)
    {
        using var string_ptr = NonNullableUtf8StringOwnedHandle.Create(@string);
        return Internal.StringChunk.Insert(Handle, string_ptr).ConvertToString();
    }

    /// <summary>
    /// If equal text was already stored by InsertConst, that copy is reused instead of storing the
    /// text twice; Insert stores a new copy every time.
    /// </summary>
    public string InsertConst(string @string)
    {
        using var string_ptr = NonNullableUtf8StringOwnedHandle.Create(@string);
        return Internal.StringChunk.InsertConst(Handle, string_ptr).ConvertToString();
    }

    [Version("2.4")]
    public string InsertLen(string @string, nint len)
    {
        using var string_ptr = NonNullableUtf8StringOwnedHandle.Create(@string);
        return Internal.StringChunk.InsertLen(Handle, string_ptr, len).ConvertToString();
    }

    public bool Equals(StringChunk other)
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
        return this == obj || obj is StringChunk other && Equals(other);
    }

    public override int GetHashCode()
    {
        return Handle.GetHashCode();
    }
}
