/*
 * Wraps a day number in a byte and a year in a ushort, each as a readonly record struct with one
 * field at offset zero and implicit conversions both ways.
 */
using System.Runtime.InteropServices;

namespace GLib;

[StructLayout(LayoutKind.Explicit)]
public readonly record struct DateDay
{
    [FieldOffset(0)] private readonly byte _value;

    public DateDay(byte value) => _value = value;


    public static implicit operator byte(DateDay o) => o._value;

    /// <summary>
    /// Any byte converts unchecked, so 0 or 255 becomes a DateDay too.
    /// </summary>
    public static implicit operator DateDay(byte o) => new(o);

}

[StructLayout(LayoutKind.Explicit)]
public readonly record struct DateYear
{
    [FieldOffset(0)] private readonly ushort _value;

    public DateYear(ushort value) => _value = value;


    public static implicit operator ushort(DateYear o) => o._value;

    public static implicit operator DateYear(ushort o) => new(o);
}
