/*
 * Holds a reference-counted GStrvBuilder that collects strings into a NULL-terminated array. Add
 * and Addv copy their arguments into the builder, while Take hands over a buffer that the builder
 * keeps. End and UnrefToStrv return the collected array as a C# string array, and throw if native
 * code yields null. Each constructor call runs SetMemoryPressure on the handle. Ref, Unref and
 * Dispose manage the native and wrapper lifetimes.
 */
using System;
using GLib.Internal;

namespace GLib;

public sealed class StrvBuilder : BoxedRecord, GObject.GTypeProvider, GObject.InstanceFactory, IEquatable<StrvBuilder>, IDisposable
{
    public StrvBuilderOwnedHandle Handle { get; }

    public StrvBuilder(StrvBuilderOwnedHandle handle)
    {
        Handle = handle;
        Handle.SetMemoryPressure();
    }

    static object GObject.InstanceFactory.Create(nint handle, bool ownsHandle)
    {
        return new StrvBuilder(ownsHandle
            ? new StrvBuilderOwnedHandle(handle)
            : StrvBuilderOwnedHandle.FromUnowned(handle));
    }

    [Version("2.68")]
    public static StrvBuilder New()
    {
        return new StrvBuilder(Internal.StrvBuilder.New());
    }

    public static GObject.Type GetGType()
    {
        return Internal.StrvBuilder.GetGType();
    }

    public void Add(string value)
    {
        using var value_ptr = NonNullableUtf8StringOwnedHandle.Create(value);
        Internal.StrvBuilder.Add(Handle, value_ptr);
    }

    public void Addv(string[] value)
    {
        using var value_ptr = Utf8StringArrayNullTerminatedOwnedHandle.Create(value);
        Internal.StrvBuilder.Addv(Handle, value_ptr);
    }

    /// <summary>
    /// Returns the strings added so far. If native code yields a null array, this throws instead of
    /// returning null.
    /// </summary>
    public string[] End()
    {
        return Internal.StrvBuilder.End(Handle).ConvertToStringArray() ?? throw new System.Exception("Unexpected null value");
    }

    /// <summary>
    /// Returns a second wrapper for the same builder, which counts as one more native reference.
    /// </summary>
    [Version("2.68")]
    public StrvBuilder Ref()
    {
        return new StrvBuilder(Internal.StrvBuilder.Ref(Handle));
    }

    /// <summary>
    /// The UTF-8 copy is made unowned because the builder takes it over and frees it itself.
    /// </summary>
    public void Take(string value)
    {
        using var value_ptr = NonNullableUtf8StringUnownedHandle.Create(value);
        Internal.StrvBuilder.Take(Handle, value_ptr);
    }

    [Version("2.68")]
    public void Unref()
    {
        Internal.StrvBuilder.Unref(Handle.UnownedCopy());
    }

    /// <summary>
    /// Combines End with Unref: it drops this wrapper's reference through an unowned handle copy
    /// and returns the collected strings.
    /// </summary>
    [Version("2.82")]
    public string[] UnrefToStrv()
    {
        return Internal.StrvBuilder.UnrefToStrv(Handle.UnownedCopy()).ConvertToStringArray() ?? throw new System.Exception("Unexpected null value");
    }

    nint BoxedRecord.GetHandle()
    {
        return Handle.DangerousGetHandle();
    }

    public bool Equals(StrvBuilder other)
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
        return this == obj || obj is StrvBuilder other && Equals(other);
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
