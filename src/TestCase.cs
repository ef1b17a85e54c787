/*
 * Holds a native GTestCase in an owned handle. Free destroys the case in GLib and then marks the
 * handle invalid, so the handle does not release it a second time.
 */
using System;

namespace GLib;

public sealed class TestCase
{
    public Internal.TestCaseOwnedHandle Handle { get; }

    public TestCase(Internal.TestCaseOwnedHandle handle)
    {
        Handle = handle;
    }

    [Version("2.70")]
    public void Free()
    {
        Internal.TestCase.Free(Handle);
        // TestSuite.Add also invalidates this handle, so Free must not be called after the case is
        // added to a suite.
        Handle.SetHandleAsInvalid();
    }

    public bool Equals(TestCase other)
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
        return this == obj || obj is TestCase other && Equals(other);
    }

    public override int GetHashCode()
    {
        return Handle.GetHashCode();
    }
}
