#pragma warning disable 8981

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Text;

using gint32 = System.Int32;

namespace GLib;

/// <summary>
/// Simply a replacement for <c>time_t</c>. It has been deprecated since GLib
/// 2.62, and should not be used in newly-written code. It is no longer the
/// same as `time_t` on some 64-bit platforms. See
/// <see cref="GLib.DateTime"/> for a more convenient way of
/// representing time.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public readonly struct Time
:
    IEquatable<Time>
{
    /// <summary>
    /// The only field sits at offset 0, so the struct has the size and layout of a native 32-bit
    /// integer and can stand in for one across interop.
    /// </summary>
    [FieldOffset(0)]
    readonly gint32 _value;

    public Time(int value)
    {
        _value = value;
    }

    /// <summary>
    /// Both conversions are lossless, so an int round trip keeps its value.
    /// </summary>
    public static implicit operator int(Time o) => o._value;

    public static implicit operator Time(int o) => new Time(o);

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("Time");
        builder.Append(" { ");
        // PrintMembers adds nothing, so the result is always "Time { }" whatever the value.
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }

    bool PrintMembers(StringBuilder builder)
    {
        return false;
    }

    public static bool operator !=(Time left, Time right) => !(left == right);
    public static bool operator ==(Time left, Time right) => left.Equals(right);

    public override int GetHashCode() => EqualityComparer<gint32>.Default.GetHashCode(_value);

    public override bool Equals(object obj) => obj is Time o && Equals(o);

    public bool Equals(Time other) => EqualityComparer<gint32>.Default.Equals(_value, other._value);
}
