/*
 * Holds a native GTestLogBuffer, which takes raw bytes through Push and gives back messages
 * through Pop. Free destroys the native buffer and then invalidates the handle.
 */
using System;

namespace GLib;

public sealed class TestLogBuffer
{
    public Internal.TestLogBufferOwnedHandle Handle { get; }

    public TestLogBuffer(Internal.TestLogBufferOwnedHandle handle)
    {
        Handle = handle;
    }

    public TestLogBuffer() : this(Internal.TestLogBufferOwnedHandle.Create())
    {
    }

    /// <summary>
    /// Wraps a copy of the handle returned by the native constructor, not that handle itself.
    /// </summary>
    public static TestLogBuffer New()
    {
        return new TestLogBuffer(Internal.TestLogBuffer.New().Copy());
    }

    public void Free()
    {
        Internal.TestLogBuffer.Free(Handle);
        // GLib freed the record: the handle must not free it again.
        Handle.SetHandleAsInvalid();
    }

    public TestLogMsg Pop()
    {
        return new TestLogMsg(Internal.TestLogBuffer.Pop(Handle).Copy());
    }

    /// <summary>
    /// bytes is passed by reference as the first of nBytes contiguous bytes. A caller therefore
    /// passes an array element such as ref data[0], with nBytes no greater than the bytes that
    /// follow it.
    /// </summary>
    public void Push(uint nBytes, ref byte bytes)
    {
        Internal.TestLogBuffer.Push(Handle, nBytes, ref bytes);
    }

    public bool Equals(TestLogBuffer other)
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
        return this == obj || obj is TestLogBuffer other && Equals(other);
    }

    public override int GetHashCode()
    {
        return Handle.GetHashCode();
    }
}
