/*
 * Binds GString, a growable UTF-8 buffer. New, Copy and the other creating calls return an owned
 * handle, which frees the GString through g_boxed_free. StringHandle reads and writes the str, len
 * and allocated_len fields by marshalling the whole record, so a field change holds only if
 * nothing else rewrote the record in between. A StringManagedHandle is a zeroed record that
 * managed code fills itself and that g_free releases. Free, FreeAndSteal and FreeToBytes consume
 * the GString they are given and return whatever memory survives.
 */
using System;
using System.Runtime.InteropServices;

namespace GLib.Internal;

/// <summary>
/// Calls that change a GString return that same GString, in an unowned handle.
/// </summary>
public class String
{
	/// <summary>
	/// This GType, read from the GObject library, is what the boxed copy and free calls below use.
	/// </summary>
	[DllImport("GObject", EntryPoint = "g_gstring_get_type")]
	public static extern nuint GetGType();

	/// <summary>
	/// A null init gives an empty string; otherwise the text of init is copied.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_string_new")]
	public static extern StringOwnedHandle New(NullableUtf8StringHandle init);

	/// <summary>
	/// Copies exactly len bytes of init, embedded NULs included.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_string_new_len")]
	public static extern StringOwnedHandle NewLen(NonNullableUtf8StringHandle init, nint len);

	/// <summary>
	/// GLib takes over init's buffer, so the handle passed must not free it too; an unowned handle
	/// fits.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_string_new_take")]
	public static extern StringOwnedHandle NewTake(NullableUtf8StringHandle init);

	/// <summary>
	/// Starts empty, with room for at least dflSize bytes before it has to grow.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_string_sized_new")]
	public static extern StringOwnedHandle SizedNew(nuint dflSize);

	/// <summary>
	/// Appends a copy of val; the returned handle points to the same GString and needs no
	/// disposing.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_string_append")]
	public static extern StringUnownedHandle Append(StringHandle @string, NonNullableUtf8StringHandle val);

	[DllImport("GLib", EntryPoint = "g_string_append_c")]
	public static extern StringUnownedHandle AppendC(StringHandle @string, sbyte c);

	/// <summary>
	/// Appends len bytes of val, or all of val when len is -1.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_string_append_len")]
	public static extern StringUnownedHandle AppendLen(StringHandle @string, NonNullableUtf8StringHandle val, nint len);

	/// <summary>
	/// wc is a Unicode code point, appended as UTF-8; U+00E9 adds two bytes, so Len grows by 2.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_string_append_unichar")]
	public static extern StringUnownedHandle AppendUnichar(StringHandle @string, uint wc);

	/// <summary>
	/// Percent-escapes unescaped, except the characters in reservedCharsAllowed; with allowUtf8
	/// true, non-ASCII UTF-8 is left as it is.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_string_append_uri_escaped")]
	public static extern StringUnownedHandle AppendUriEscaped(StringHandle @string, NonNullableUtf8StringHandle unescaped, NonNullableUtf8StringHandle reservedCharsAllowed, bool allowUtf8);

	/// <summary>
	/// args is a native va_list pointer that matches format.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_string_append_vprintf")]
	public static extern void AppendVprintf(StringHandle @string, NonNullableUtf8StringHandle format, nint args);

	[DllImport("GLib", EntryPoint = "g_string_ascii_down")]
	public static extern StringUnownedHandle AsciiDown(StringHandle @string);

	[DllImport("GLib", EntryPoint = "g_string_ascii_up")]
	public static extern StringUnownedHandle AsciiUp(StringHandle @string);

	/// <summary>
	/// Replaces the whole content with a copy of rval.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_string_assign")]
	public static extern StringUnownedHandle Assign(StringHandle @string, NonNullableUtf8StringHandle rval);

	/// <summary>
	/// Returns a separate GString with the same bytes, in a new owned handle.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_string_copy")]
	public static extern StringOwnedHandle Copy(StringHandle @string);

	[DllImport("GLib", EntryPoint = "g_string_down")]
	public static extern StringUnownedHandle Down(StringHandle @string);

	/// <summary>
	/// Equal when lengths and bytes match; Hash agrees with this.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_string_equal")]
	public static extern bool Equal(StringHandle v, StringHandle v2);

	/// <summary>
	/// Removes len bytes starting at pos, or everything from pos on when len is -1; for "hello",
	/// Erase(1, 3) leaves "ho".
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_string_erase")]
	public static extern StringUnownedHandle Erase(StringHandle @string, nint pos, nint len);

	/// <summary>
	/// Frees the GString record. With freeSegment true, the text goes too and the returned handle
	/// is zero; with false, the handle owns the text.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_string_free")]
	public static extern NullableUtf8StringOwnedHandle Free(StringHandle @string, bool freeSegment);

	/// <summary>
	/// Frees the record and returns its text, which the new handle owns.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_string_free_and_steal")]
	public static extern NonNullableUtf8StringOwnedHandle FreeAndSteal(StringHandle @string);

	/// <summary>
	/// Frees the record and moves its text into a new GBytes.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_string_free_to_bytes")]
	public static extern BytesOwnedHandle FreeToBytes(StringHandle @string);

	[DllImport("GLib", EntryPoint = "g_string_hash")]
	public static extern uint Hash(StringHandle str);

	/// <summary>
	/// pos -1 inserts at the end.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_string_insert")]
	public static extern StringUnownedHandle Insert(StringHandle @string, nint pos, NonNullableUtf8StringHandle val);

	[DllImport("GLib", EntryPoint = "g_string_insert_c")]
	public static extern StringUnownedHandle InsertC(StringHandle @string, nint pos, sbyte c);

	[DllImport("GLib", EntryPoint = "g_string_insert_len")]
	public static extern StringUnownedHandle InsertLen(StringHandle @string, nint pos, NonNullableUtf8StringHandle val, nint len);

	[DllImport("GLib", EntryPoint = "g_string_insert_unichar")]
	public static extern StringUnownedHandle InsertUnichar(StringHandle @string, nint pos, uint wc);

	/// <summary>
	/// Writes val over the bytes at pos and lengthens the string if it runs past the end.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_string_overwrite")]
	public static extern StringUnownedHandle Overwrite(StringHandle @string, nuint pos, NonNullableUtf8StringHandle val);

	[DllImport("GLib", EntryPoint = "g_string_overwrite_len")]
	public static extern StringUnownedHandle OverwriteLen(StringHandle @string, nuint pos, NonNullableUtf8StringHandle val, nint len);

	[DllImport("GLib", EntryPoint = "g_string_prepend")]
	public static extern StringUnownedHandle Prepend(StringHandle @string, NonNullableUtf8StringHandle val);

	[DllImport("GLib", EntryPoint = "g_string_prepend_c")]
	public static extern StringUnownedHandle PrependC(StringHandle @string, sbyte c);

	[DllImport("GLib", EntryPoint = "g_string_prepend_len")]
	public static extern StringUnownedHandle PrependLen(StringHandle @string, NonNullableUtf8StringHandle val, nint len);

	[DllImport("GLib", EntryPoint = "g_string_prepend_unichar")]
	public static extern StringUnownedHandle PrependUnichar(StringHandle @string, uint wc);

	/// <summary>
	/// Returns the number of replacements made; a limit of 0 means no limit. For "aXbXc", replacing
	/// "X" with "--" gives 2 and "a--b--c".
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_string_replace")]
	public static extern uint Replace(StringHandle @string, NonNullableUtf8StringHandle find, NonNullableUtf8StringHandle replace, uint limit);

	/// <summary>
	/// Sets Len directly; when it grows, the added bytes are not initialized.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_string_set_size")]
	public static extern StringUnownedHandle SetSize(StringHandle @string, nuint len);

	/// <summary>
	/// Shortens to len bytes; a len at or past the current length leaves the string as it is.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_string_truncate")]
	public static extern StringUnownedHandle Truncate(StringHandle @string, nuint len);

	[DllImport("GLib", EntryPoint = "g_string_up")]
	public static extern StringUnownedHandle Up(StringHandle @string);

	[DllImport("GLib", EntryPoint = "g_string_vprintf")]
	public static extern void Vprintf(StringHandle @string, NonNullableUtf8StringHandle format, nint args);
}

/// <summary>
/// GString's fields in order: str, len, allocated_len.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct StringData
{
	/// <summary>
	/// Points to the NUL-terminated text.
	/// </summary>
	public nint Str;
	/// <summary>
	/// Bytes in use, not counting the NUL.
	/// </summary>
	public nuint Len;
	/// <summary>
	/// Bytes allocated for the text, NUL included, so it is always greater than Len.
	/// </summary>
	public nuint AllocatedLen;
}

/// <summary>
/// The base for the owned, unowned and managed GString handles; equality and hashing use the
/// pointer.
/// </summary>
public abstract class StringHandle : SafeHandle, IEquatable<StringHandle>
{
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected StringHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}

	// Getters and setters for the fields of the record.
	public nint GetStr() => Read().Str;

	/// <summary>
	/// Each setter reads the whole record, replaces one field and writes it back. For example,
	/// SetLen(5) rewrites Len and keeps Str and AllocatedLen as they were read.
	/// </summary>
	public void SetStr(nint value) => Write(Read() with { Str = value });

	public nuint GetLen() => Read().Len;

	public void SetLen(nuint value) => Write(Read() with { Len = value });

	public nuint GetAllocatedLen() => Read().AllocatedLen;

	public void SetAllocatedLen(nuint value) => Write(Read() with { AllocatedLen = value });

	/// <summary>
	/// Guards every getter and setter, so a disposed or zero handle throws instead of reading freed
	/// memory.
	/// </summary>
	private StringData Read()
	{
		if (IsClosed || IsInvalid)
			throw new InvalidOperationException("Handle is closed or invalid");
		return Marshal.PtrToStructure<StringData>(handle);
	}

	/// <summary>
	/// Takes no check of its own; it is reached only after Read has validated the handle.
	/// fDeleteOld is false because the record holds no managed references.
	/// </summary>
	private void Write(StringData data)
		=> Marshal.StructureToPtr(data, handle, false);

	/// <summary>
	/// A new GString with the same content that this handle later frees; changes to one do not
	/// reach the other.
	/// </summary>
	public StringOwnedHandle OwnedCopy()
		=> new(GObject.Internal.Functions.BoxedCopy(String.GetGType(), handle));

	/// <summary>
	/// A boxed copy (a new GString) for a native call that frees the GString it is given.
	/// </summary>
	public StringUnownedHandle UnownedCopy()
		=> new(GObject.Internal.Functions.BoxedCopy(String.GetGType(), handle));

	/// <summary>
	/// Distinct handle objects wrapping the same record are equal; copies, which are separate
	/// GStrings, are not.
	/// </summary>
	public bool Equals(StringHandle? other)
		=> other is not null && (ReferenceEquals(this, other) || handle.Equals(other.handle));

	public override bool Equals(object? obj)
		=> obj is StringHandle other && Equals(other);

	public override int GetHashCode()
		=> handle.GetHashCode();
}

/// <summary>
/// Frees the GString through its boxed type when disposed.
/// </summary>
public class StringOwnedHandle : StringHandle
{
	internal StringOwnedHandle(): base(true)
	{
	}

	public StringOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	/// <summary>
	/// Copies a borrowed GString, so this handle owns and frees the copy and leaves the lender's
	/// string alone.
	/// </summary>
	public static StringOwnedHandle FromUnowned(nint ptr)
		=> new(GObject.Internal.Functions.BoxedCopy(String.GetGType(), ptr));

	protected override bool ReleaseHandle()
	{
		GObject.Internal.Functions.BoxedFree(String.GetGType(), handle);
		return true;
	}
}

/// <summary>
/// Wraps a GString owned elsewhere, such as the return value of the modifying calls.
/// </summary>
public class StringUnownedHandle : StringHandle
{
	internal StringUnownedHandle(): base(false)
	{
	}

	public StringUnownedHandle(nint ptr): base(false)
	=> SetHandle(ptr);

	/// <summary>
	/// Never called, since ownsHandle is false.
	/// </summary>
	protected override bool ReleaseHandle()
	=> throw new Exception("UnownedHandle must not be freed");
}

/// <summary>
/// A zeroed GString record that this handle allocated with g_malloc and frees with g_free: GLib
/// 2.74 frees a GString with another allocator. The text buffer that Str points to is not freed.
/// </summary>
public class StringManagedHandle : StringOwnedHandle
{
	/// <summary>
	/// Private, so Create is the only way to get one, and every one holds g_malloc memory that
	/// suits the g_free in ReleaseHandle.
	/// </summary>
	private StringManagedHandle(nint handle): base(handle)
	{
	}

	public static StringManagedHandle Create()
	{
		// On a 64-bit process the record is three 8-byte fields, so this allocates 24 bytes.
		var ptr = GLib.Functions.Malloc((nuint)Marshal.SizeOf<StringData>());
		// Zeroing leaves Str as zero and both lengths as 0 until managed code sets them.
		Marshal.StructureToPtr(default(StringData), ptr, false);
		return new StringManagedHandle(ptr);
	}

	/// <summary>
	/// Uses g_free instead of the base boxed free, because Create got this memory from g_malloc.
	/// </summary>
	protected override bool ReleaseHandle()
	{
		GLib.Functions.Free(handle);
		return true;
	}
}
