/*
 * Holds a native GTestSuite, which owns the cases and nested suites added to it. Add and AddSuite
 * pass the child's handle to GLib and then mark that handle invalid. Free destroys the suite and
 * invalidates its own handle in the same way.
 */
using System;

namespace GLib;

public sealed class TestSuite
{
    public Internal.TestSuiteOwnedHandle Handle { get; }

    public TestSuite(Internal.TestSuiteOwnedHandle handle)
    {
        Handle = handle;
    }

    /// <summary>
    /// Passes the case's handle to the native suite, which takes the case over and frees it with
    /// itself.
    /// </summary>
    [Version("2.16")]
    public void Add(TestCase testCase)
    {
        Internal.TestSuite.Add(Handle, testCase.Handle);
        testCase.Handle.SetHandleAsInvalid();
    }

    [Version("2.16")]
    public void AddSuite(TestSuite nestedsuite)
    {
        // After this call the nested suite's wrapper holds an invalid handle, so its own Free must
        // not be called.
        Internal.TestSuite.AddSuite(Handle, nestedsuite.Handle);
        nestedsuite.Handle.SetHandleAsInvalid();
    }

    [Version("2.70")]
    public void Free()
    {
        Internal.TestSuite.Free(Handle);
        Handle.SetHandleAsInvalid();
    }

    public bool Equals(TestSuite other)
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
        return this == obj || obj is TestSuite other && Equals(other);
    }

    public override int GetHashCode()
    {
        return Handle.GetHashCode();
    }
}
