/*
 * Wraps one 64-bit integer in a struct that converts implicitly to and from long, so it can stand
 * in for the raw number in either direction. Equality, hashing and both operators all compare only
 * that integer.
 */
#pragma warning disable 8981

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Text;

using gint64 = System.Int64;

namespace GLib;

[StructLayout(LayoutKind.Explicit)]
public readonly struct TimeSpan
:
    IEquatable<TimeSpan>
{
    /// <summary>
    /// As the sole field at offset zero, the integer fills the struct's whole explicit layout.
    /// </summary>
    [FieldOffset(0)]
    readonly gint64 _value;

    public TimeSpan(long value)
    {
        _value = value;
    }

    public static implicit operator long(TimeSpan o) => o._value;

    public static implicit operator TimeSpan(long o) => new TimeSpan(o);

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("TimeSpan");
        builder.Append(" { ");
        // PrintMembers always returns false, so no extra space is added and the result is
        // "TimeSpan { }".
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

    public static bool operator !=(TimeSpan left, TimeSpan right) => !(left == right);
    /// <summary>
    /// Both operators route through Equals, keeping ==, != and Equals consistent.
    /// </summary>
    public static bool operator ==(TimeSpan left, TimeSpan right) => left.Equals(right);

    public override int GetHashCode() => EqualityComparer<gint64>.Default.GetHashCode(_value);

    public override bool Equals(object obj) => obj is TimeSpan o && Equals(o);

    public bool Equals(TimeSpan other) => EqualityComparer<gint64>.Default.Equals(_value, other._value);
}
