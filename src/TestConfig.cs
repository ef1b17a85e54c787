/*
 * Holds a native GTestConfig record and exposes its boolean flags as properties that read and
 * write the record's fields through the handle. The parameterless constructor creates a new record
 * through TestConfigOwnedHandle.Create.
 */
using System;
using GLib.Internal;

namespace GLib;

public sealed class TestConfig
{
    public TestConfigOwnedHandle Handle { get; }

    public TestConfig(TestConfigOwnedHandle handle)
    {
        Handle = handle;
    }

    public TestConfig() : this(TestConfigOwnedHandle.Create())
    {
    }

    /// <summary>
    /// No property keeps a managed copy: every get reads the native field and every set writes it
    /// at once.
    /// </summary>
    public bool TestInitialized
    {
        get => Handle.GetTestInitialized();
        set => Handle.SetTestInitialized(value);
    }

    public bool TestQuick
    {
        get => Handle.GetTestQuick();
        set => Handle.SetTestQuick(value);
    }

    public bool TestPerf
    {
        get => Handle.GetTestPerf();
        set => Handle.SetTestPerf(value);
    }

    public bool TestVerbose
    {
        get => Handle.GetTestVerbose();
        set => Handle.SetTestVerbose(value);
    }

    public bool TestQuiet
    {
        get => Handle.GetTestQuiet();
        set => Handle.SetTestQuiet(value);
    }

    public bool TestUndefined
    {
        get => Handle.GetTestUndefined();
        set => Handle.SetTestUndefined(value);
    }

    /// <summary>
    /// Equal flag values do not make two configs equal; only ReferenceEquals or Handle.Equals
    /// decide the result.
    /// </summary>
    public bool Equals(TestConfig other)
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
        return this == obj || obj is TestConfig other && Equals(other);
    }

    public override int GetHashCode()
    {
        return Handle.GetHashCode();
    }
}
