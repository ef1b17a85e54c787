/*
 * Holds GLib's growable GString, a byte buffer with a length and a capacity, as a boxed record
 * that the GObject layer can create. C# strings go in as temporary UTF-8 copies, which are
 * disposed when each call returns. Mutators change the native buffer in place. Free, FreeAndSteal
 * and FreeToBytes hand an unowned copy of the handle to GLib, which destroys the record.
 */
using System;
using System.Runtime.InteropServices;
using GLib.Internal;

namespace GLib;

public sealed class String : BoxedRecord, GObject.GTypeProvider, GObject.InstanceFactory, IEquatable<String>, IDisposable
{
    public StringOwnedHandle Handle { get; }

    public String(StringOwnedHandle handle)
    {
        Handle = handle;
    }

    public String() : this(StringManagedHandle.Create())
    {
    }

    static object GObject.InstanceFactory.Create(nint handle, bool ownsHandle)
    {
        return new String(ownsHandle
            ? new StringOwnedHandle(handle)
            : StringOwnedHandle.FromUnowned(handle));
    }

    /// <summary>
    /// init may be null here because a nullable UTF-8 handle is used; GLib then starts with an
    /// empty string.
    /// </summary>
    public static String New(string init)
    {
        using var init_ptr = NullableUtf8StringOwnedHandle.Create(init);
        return new String(Internal.String.New(init_ptr));
    }

    /// <summary>
    /// len counts UTF-8 bytes, not C# chars. For "é", a len of 2 copies the whole character and a
    /// len of 1 copies half of it.
    /// </summary>
    public static String NewLen(string init, nint len)
    {
        using var init_ptr = NonNullableUtf8StringOwnedHandle.Create(init);
        return new String(Internal.String.NewLen(init_ptr, len));
    }

    [Version("2.78")]
    public static String NewTake(string init)
    {
        // The UTF-8 buffer is made unowned because g_string_new_take keeps it as the new string's
        // storage, so this side must not free it.
        using var init_ptr = NullableUtf8StringUnownedHandle.Create(init);
        return new String(Internal.String.NewTake(init_ptr));
    }

    /// <summary>
    /// dflSize only reserves capacity; the new string starts empty.
    /// </summary>
    public static String SizedNew(nuint dflSize)
    {
        return new String(Internal.String.SizedNew(dflSize));
    }

    public static GObject.Type GetGType()
    {
        return Internal.String.GetGType();
    }

    public string Str
    {
        // Reads only up to the first NUL byte, so any bytes after an embedded NUL that Len still
        // counts are not returned.
        get => Marshal.PtrToStringUTF8(Handle.GetStr());
        set => Handle.SetStr(StringHelper.StringToPtrUtf8(value));
    }

    public nuint Len
    {
        get => Handle.GetLen();
        set => Handle.SetLen(value);
    }

    public nuint AllocatedLen
    {
        get => Handle.GetAllocatedLen();
        set => Handle.SetAllocatedLen(value);
    }

    /// <summary>
    /// Mutators edit this record in place and return this instance, as GLib returns the string it
    /// was given, so calls can be chained.
    /// </summary>
    public String Append(string val)
    {
        using var val_ptr = NonNullableUtf8StringOwnedHandle.Create(val);
        Internal.String.Append(Handle, val_ptr);
        return this;
    }

    /// <summary>
    /// c is one raw byte, so only ASCII fits; use AppendUnichar for any other character.
    /// </summary>
    public String AppendC(sbyte c)
    {
        Internal.String.AppendC(Handle, c);
        return this;
    }

    public String AppendLen(string val, nint len)
    {
        using var val_ptr = NonNullableUtf8StringOwnedHandle.Create(val);
        Internal.String.AppendLen(Handle, val_ptr, len);
        return this;
    }

    /// <summary>
    /// wc is a Unicode code point stored as UTF-8. For example, 0xE9 appends the two bytes of "é".
    /// </summary>
    public String AppendUnichar(uint wc)
    {
        Internal.String.AppendUnichar(Handle, wc);
        return this;
    }

    [Version("2.16")]
    public String AppendUriEscaped(string unescaped, string reservedCharsAllowed, bool allowUtf8)
    {
        using var unescaped_ptr = NonNullableUtf8StringOwnedHandle.Create(unescaped);
        using var reserved_chars_allowed_ptr = NonNullableUtf8StringOwnedHandle.Create(reservedCharsAllowed);
        Internal.String.AppendUriEscaped(Handle, unescaped_ptr, reserved_chars_allowed_ptr, allowUtf8);
        return this;
    }

    /// <summary>
    /// args is a native va_list pointer passed straight through; unlike the other mutators, this
    /// returns nothing.
    /// </summary>
    [Version("2.14")]
    public void AppendVprintf(string format, nint args)
    {
        using var format_ptr = NonNullableUtf8StringOwnedHandle.Create(format);
        Internal.String.AppendVprintf(Handle, format_ptr, args);
    }

    public String AsciiDown()
    {
        Internal.String.AsciiDown(Handle);
        return this;
    }

    public String AsciiUp()
    {
        Internal.String.AsciiUp(Handle);
        return this;
    }

    public String Assign(string rval)
    {
        using var rval_ptr = NonNullableUtf8StringOwnedHandle.Create(rval);
        Internal.String.Assign(Handle, rval_ptr);
        return this;
    }

    /// <summary>
    /// Returns a wrapper around a separate native copy, so later edits to one string do not change
    /// the other.
    /// </summary>
    [Version("2.86")]
    public String Copy()
    {
        return new String(Internal.String.Copy(Handle));
    }

    public String Down()
    {
        Internal.String.Down(Handle);
        return this;
    }

    /// <summary>
    /// Compares content byte by byte, whereas Equals compares handles. Passing a null v2 throws,
    /// because its Handle is read directly.
    /// </summary>
    public bool Equal(String v2)
    {
        return Internal.String.Equal(Handle, v2.Handle);
    }

    /// <summary>
    /// A negative len erases from pos to the end. For example, on "hello", Erase(1, -1) leaves "h".
    /// </summary>
    public String Erase(nint pos, nint len)
    {
        Internal.String.Erase(Handle, pos, len);
        return this;
    }

    /// <summary>
    /// With freeSegment false, GLib returns the character data, converted here to a C# string; with
    /// true, it frees that data as well.
    /// </summary>
    public string Free(bool freeSegment)
    {
        return Internal.String.Free(Handle.UnownedCopy(), freeSegment).ConvertToString();
    }

    [Version("2.76")]
    public string FreeAndSteal()
    {
        return Internal.String.FreeAndSteal(Handle.UnownedCopy()).ConvertToString();
    }

    [Version("2.34")]
    public Bytes FreeToBytes()
    {
        return new Bytes(Internal.String.FreeToBytes(Handle.UnownedCopy()));
    }

    /// <summary>
    /// Hashes the content, so strings that Equal reports as equal get the same value; GetHashCode
    /// hashes the handle instead.
    /// </summary>
    public uint Hash()
    {
        return Internal.String.Hash(Handle);
    }

    public String Insert(nint pos, string val)
    {
        using var val_ptr = NonNullableUtf8StringOwnedHandle.Create(val);
        Internal.String.Insert(Handle, pos, val_ptr);
        return this;
    }

    public String InsertC(nint pos, sbyte c)
    {
        Internal.String.InsertC(Handle, pos, c);
        return this;
    }

    public String InsertLen(nint pos, string val, nint len)
    {
        using var val_ptr = NonNullableUtf8StringOwnedHandle.Create(val);
        Internal.String.InsertLen(Handle, pos, val_ptr, len);
        return this;
    }

    public String InsertUnichar(nint pos, uint wc)
    {
        Internal.String.InsertUnichar(Handle, pos, wc);
        return this;
    }

    [Version("2.14")]
    public String Overwrite(nuint pos, string val)
    {
        using var val_ptr = NonNullableUtf8StringOwnedHandle.Create(val);
        Internal.String.Overwrite(Handle, pos, val_ptr);
        return this;
    }

    [Version("2.14")]
    public String OverwriteLen(nuint pos, string val, nint len)
    {
        using var val_ptr = NonNullableUtf8StringOwnedHandle.Create(val);
        Internal.String.OverwriteLen(Handle, pos, val_ptr, len);
        return this;
    }

    public String Prepend(string val)
    {
        using var val_ptr = NonNullableUtf8StringOwnedHandle.Create(val);
        Internal.String.Prepend(Handle, val_ptr);
        return this;
    }

    public String PrependC(sbyte c)
    {
        Internal.String.PrependC(Handle, c);
        return this;
    }

    public String PrependLen(string val, nint len)
    {
        using var val_ptr = NonNullableUtf8StringOwnedHandle.Create(val);
        Internal.String.PrependLen(Handle, val_ptr, len);
        return this;
    }

    public String PrependUnichar(uint wc)
    {
        Internal.String.PrependUnichar(Handle, wc);
        return this;
    }

    /// <summary>
    /// Returns the number of replacements made; a limit of 0 replaces every match. For example,
    /// Replace("a", "b", 0) on "banana" returns 3 and leaves "bbnbnb".
    /// </summary>
    [Version("2.68")]
    public uint Replace(string find, string replace, uint limit)
    {
        using var find_ptr = NonNullableUtf8StringOwnedHandle.Create(find);
        using var replace_ptr = NonNullableUtf8StringOwnedHandle.Create(replace);
        return Internal.String.Replace(Handle, find_ptr, replace_ptr, limit);
    }

    /// <summary>
    /// Unlike Truncate, this can also grow the string. GLib leaves the bytes added past the old
    /// length undefined.
    /// </summary>
    public String SetSize(nuint len)
    {
        Internal.String.SetSize(Handle, len);
        return this;
    }

    /// <summary>
    /// A len at or beyond Len leaves the string unchanged.
    /// </summary>
    public String Truncate(nuint len)
    {
        Internal.String.Truncate(Handle, len);
        return this;
    }

    public String Up()
    {
        Internal.String.Up(Handle);
        return this;
    }

    /// <summary>
    /// Replaces the whole content with the formatted output, whereas AppendVprintf adds to it.
    /// </summary>
    [Version("2.14")]
    public void Vprintf(string format, nint args)
    {
        using var format_ptr = NonNullableUtf8StringOwnedHandle.Create(format);
        Internal.String.Vprintf(Handle, format_ptr, args);
    }

    nint BoxedRecord.GetHandle()
    {
        return Handle.DangerousGetHandle();
    }

    public bool Equals(String other)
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
        return this == obj || obj is String other && Equals(other);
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
