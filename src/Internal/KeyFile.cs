/*
 * Binds GKeyFile and wraps key file pointers in safe handles. A caller creates a key file with
 * New, loads it with a Load call, then reads or sets groups and keys, passing every string as a
 * UTF-8 or platform string handle. Calls that can fail set an out ErrorOwnedHandle; a nonzero
 * handle means the call failed, and GException reads it and frees it. Returned strings and arrays
 * come back in owned handles that free them. Every copy, whether OwnedCopy, UnownedCopy or
 * FromUnowned, goes through g_boxed_copy, which for GKeyFile adds a reference to the same key
 * file.
 */
using System;
using System.Runtime.InteropServices;

namespace GLib.Internal;

public class KeyFile
{
	/// <summary>
	/// The new, empty key file comes back with one reference, which this owned handle holds.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_new")]
	public static extern KeyFileOwnedHandle New();

	/// <summary>
	/// This is the GType that boxed copy and free use; it is imported from the GObject library.
	/// </summary>
	[DllImport("GObject", EntryPoint = "g_key_file_get_type")]
	public static extern nuint GetGType();

	/// <summary>
	/// The domain quark for key file errors, to compare with GException.Domain.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_error_quark")]
	public static extern uint ErrorQuark();

	/// <summary>
	/// Clears the key file and drops one reference. The handle passed in still releases its own
	/// reference later, so this call needs a reference of its own, such as one from UnownedCopy.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_free")]
	public static extern void Free(KeyFileHandle keyFile);

	/// <summary>
	/// Returns the same key file with one more reference, held by the new owned handle; it compares
	/// equal to the original.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_ref")]
	public static extern KeyFileOwnedHandle Ref(KeyFileHandle keyFile);

	/// <summary>
	/// Drops one reference, so the rule given for Free applies here too.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_unref")]
	public static extern void Unref(KeyFileHandle keyFile);

	/// <summary>
	/// False is both a valid value and the failure result, so only a nonzero error tells them
	/// apart.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_get_boolean")]
	public static extern bool GetBoolean(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, out ErrorOwnedHandle error);

	/// <summary>
	/// With key null, this reads the comment above groupName; with both null, it reads the comment
	/// at the top of the file. Comments are there only if the file was loaded with KeepComments.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_get_comment")]
	public static extern NullableUtf8StringOwnedHandle GetComment(KeyFileHandle keyFile, NullableUtf8StringHandle groupName, NullableUtf8StringHandle key, out ErrorOwnedHandle error);

	/// <summary>
	/// On failure this returns 0 and sets error, so read error before trusting a 0.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_get_double")]
	public static extern double GetDouble(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, out ErrorOwnedHandle error);

	/// <summary>
	/// The array ends with a null entry. length receives the group count without that terminator,
	/// for example 2 for a file with [a] and [b].
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_get_groups")]
	public static extern Utf8StringArrayNullTerminatedOwnedHandle GetGroups(KeyFileHandle keyFile, out nuint length);

	/// <summary>
	/// As with GetDouble, a failed parse returns 0 with error set.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_get_int64")]
	public static extern long GetInt64(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, out ErrorOwnedHandle error);

	[DllImport("GLib", EntryPoint = "g_key_file_get_integer")]
	public static extern int GetInteger(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, out ErrorOwnedHandle error);

	/// <summary>
	/// Fails with error set when the group does not exist; length then carries no count.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_get_keys")]
	public static extern Utf8StringArrayNullTerminatedOwnedHandle GetKeys(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, out nuint length, out ErrorOwnedHandle error);

	/// <summary>
	/// A null locale means the process's current locale settings.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_get_locale_for_key")]
	public static extern NullableUtf8StringOwnedHandle GetLocaleForKey(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, NullableUtf8StringHandle locale);

	/// <summary>
	/// Looks for key[locale] variants first and falls back to the untranslated key when none match.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_get_locale_string")]
	public static extern NullableUtf8StringOwnedHandle GetLocaleString(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, NullableUtf8StringHandle locale, out ErrorOwnedHandle error);

	[DllImport("GLib", EntryPoint = "g_key_file_get_locale_string_list")]
	public static extern Utf8StringArrayNullTerminatedOwnedHandle GetLocaleStringList(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, NullableUtf8StringHandle locale, out nuint length, out ErrorOwnedHandle error);

	/// <summary>
	/// Returns the name of the first group; the handle is zero when the file has no groups.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_get_start_group")]
	public static extern NullableUtf8StringOwnedHandle GetStartGroup(KeyFileHandle keyFile);

	/// <summary>
	/// GetString undoes escapes such as \n and \s in the stored text, while GetValue returns that
	/// text as written.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_get_string")]
	public static extern NullableUtf8StringOwnedHandle GetString(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, out ErrorOwnedHandle error);

	[DllImport("GLib", EntryPoint = "g_key_file_get_string_list")]
	public static extern Utf8StringArrayNullTerminatedOwnedHandle GetStringList(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, out nuint length, out ErrorOwnedHandle error);

	[DllImport("GLib", EntryPoint = "g_key_file_get_uint64")]
	public static extern ulong GetUint64(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, out ErrorOwnedHandle error);

	[DllImport("GLib", EntryPoint = "g_key_file_get_value")]
	public static extern NullableUtf8StringOwnedHandle GetValue(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, out ErrorOwnedHandle error);

	/// <summary>
	/// Unlike most getters, this reports no error: a missing group simply gives false.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_has_group")]
	public static extern bool HasGroup(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName);

	/// <summary>
	/// If the group is missing, this returns false and also sets error, so check error to tell that
	/// case from a missing key.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_has_key")]
	public static extern bool HasKey(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, out ErrorOwnedHandle error);

	/// <summary>
	/// Loading replaces whatever the key file held before, as the other Load calls do.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_load_from_bytes")]
	public static extern bool LoadFromBytes(KeyFileHandle keyFile, BytesHandle bytes, KeyFileFlags flags, out ErrorOwnedHandle error);

	/// <summary>
	/// length is the byte count of data. (nuint)-1 means data ends at its NUL; for example, the
	/// UTF-8 text "[a]\nk=v\n" is 8 bytes.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_load_from_data")]
	public static extern bool LoadFromData(KeyFileHandle keyFile, NonNullableUtf8StringHandle data, nuint length, KeyFileFlags flags, out ErrorOwnedHandle error);

	/// <summary>
	/// Searches the user and system data directories for file. On success, fullPath receives the
	/// path that was found, in a handle that frees it.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_load_from_data_dirs")]
	public static extern bool LoadFromDataDirs(KeyFileHandle keyFile, NonNullablePlatformStringHandle file, out NonNullablePlatformStringOwnedHandle fullPath, KeyFileFlags flags, out ErrorOwnedHandle error);

	/// <summary>
	/// The search list is only read by this call; the caller's handle still owns it and frees it
	/// afterwards.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_load_from_dirs")]
	public static extern bool LoadFromDirs(KeyFileHandle keyFile, NonNullablePlatformStringHandle file, PlatformStringArrayNullTerminatedOwnedHandle searchDirs, out NonNullablePlatformStringOwnedHandle fullPath, KeyFileFlags flags, out ErrorOwnedHandle error);

	/// <summary>
	/// Flags choose what to keep; comments survive only with KeepComments, which the example
	/// program relies on for GetComment.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_load_from_file")]
	public static extern bool LoadFromFile(KeyFileHandle keyFile, NonNullablePlatformStringHandle file, KeyFileFlags flags, out ErrorOwnedHandle error);

	/// <summary>
	/// Takes the same null group and key rules as GetComment.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_remove_comment")]
	public static extern bool RemoveComment(KeyFileHandle keyFile, NullableUtf8StringHandle groupName, NullableUtf8StringHandle key, out ErrorOwnedHandle error);

	[DllImport("GLib", EntryPoint = "g_key_file_remove_group")]
	public static extern bool RemoveGroup(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, out ErrorOwnedHandle error);

	[DllImport("GLib", EntryPoint = "g_key_file_remove_key")]
	public static extern bool RemoveKey(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, out ErrorOwnedHandle error);

	/// <summary>
	/// Writes the same text that ToData produces to filename.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_save_to_file")]
	public static extern bool SaveToFile(KeyFileHandle keyFile, NonNullableUtf8StringHandle filename, out ErrorOwnedHandle error);

	/// <summary>
	/// Each setter creates the group and the key when they are missing.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_set_boolean")]
	public static extern void SetBoolean(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, bool value);

	/// <summary>
	/// list is the first of length gbooleans (four bytes each).
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_set_boolean_list")]
	public static extern void SetBooleanList(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, ref int list, nuint length);

	/// <summary>
	/// Each line of comment is stored as a # line. The null group and key rules match GetComment.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_set_comment")]
	public static extern bool SetComment(KeyFileHandle keyFile, NullableUtf8StringHandle groupName, NullableUtf8StringHandle key, NonNullableUtf8StringHandle comment, out ErrorOwnedHandle error);

	[DllImport("GLib", EntryPoint = "g_key_file_set_double")]
	public static extern void SetDouble(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, double value);

	/// <summary>
	/// list is the first element of a contiguous array of length doubles. For { 1.5, 2.0 }, pass
	/// ref a[0] and 2.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_set_double_list")]
	public static extern void SetDoubleList(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, ref double list, nuint length);

	[DllImport("GLib", EntryPoint = "g_key_file_set_int64")]
	public static extern void SetInt64(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, long value);

	[DllImport("GLib", EntryPoint = "g_key_file_set_integer")]
	public static extern void SetInteger(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, int value);

	/// <summary>
	/// Same layout as SetDoubleList, with ints: pass ref a[0] and a.Length.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_set_integer_list")]
	public static extern void SetIntegerList(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, ref int list, nuint length);

	/// <summary>
	/// A single byte that separates list items in values.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_set_list_separator")]
	public static extern void SetListSeparator(KeyFileHandle keyFile, sbyte separator);

	/// <summary>
	/// Writes key[locale] and leaves the untranslated key alone.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_set_locale_string")]
	public static extern void SetLocaleString(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, NonNullableUtf8StringHandle locale, NonNullableUtf8StringHandle @string);

	/// <summary>
	/// GLib copies the strings, so the array handle stays with the caller, who frees it.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_set_locale_string_list")]
	public static extern void SetLocaleStringList(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, NonNullableUtf8StringHandle locale, Utf8StringArrayNullTerminatedOwnedHandle list, nuint length);

	[DllImport("GLib", EntryPoint = "g_key_file_set_string")]
	public static extern void SetString(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, NonNullableUtf8StringHandle @string);

	/// <summary>
	/// Same ownership as SetLocaleStringList: the caller keeps and frees list.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_set_string_list")]
	public static extern void SetStringList(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, Utf8StringArrayNullTerminatedOwnedHandle list, nuint length);

	[DllImport("GLib", EntryPoint = "g_key_file_set_uint64")]
	public static extern void SetUint64(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, ulong value);

	/// <summary>
	/// Stores value as given, with no escaping, unlike SetString.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_set_value")]
	public static extern void SetValue(KeyFileHandle keyFile, NonNullableUtf8StringHandle groupName, NonNullableUtf8StringHandle key, NonNullableUtf8StringHandle value);

	/// <summary>
	/// Returns the whole file as text. length receives its byte count, without the NUL.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_key_file_to_data")]
	public static extern NullableUtf8StringOwnedHandle ToData(KeyFileHandle keyFile, out nuint length, out ErrorOwnedHandle error);
}

/// <summary>
/// The base for both owned and unowned key file handles; the subclass decides whether a release
/// drops a reference.
/// </summary>
public abstract class KeyFileHandle : SafeHandle, IEquatable<KeyFileHandle>
{
	/// <summary>
	/// Zero is what failed native calls return, so SafeHandle never releases it.
	/// </summary>
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected KeyFileHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}

	/// <summary>
	/// The copy is a second reference to the same key file; disposing it leaves this handle
	/// working.
	/// </summary>
	public KeyFileOwnedHandle OwnedCopy()
		=> new(GObject.Internal.Functions.BoxedCopy(KeyFile.GetGType(), handle));

	/// <summary>
	/// A new reference (a boxed copy) for a native call that releases one.
	/// </summary>
	public KeyFileUnownedHandle UnownedCopy()
		=> new(GObject.Internal.Functions.BoxedCopy(KeyFile.GetGType(), handle));

	/// <summary>
	/// Equality compares pointers: a Ref or OwnedCopy result equals the handle it came from,
	/// because both point to one GKeyFile.
	/// </summary>
	public bool Equals(KeyFileHandle? other)
		=> other is not null && (ReferenceEquals(this, other) || handle.Equals(other.handle));

	public override bool Equals(object? obj)
		=> obj is KeyFileHandle other && Equals(other);

	/// <summary>
	/// Hashes the pointer, which keeps GetHashCode consistent with Equals.
	/// </summary>
	public override int GetHashCode()
		=> handle.GetHashCode();
}

public class KeyFileOwnedHandle : KeyFileHandle
{
	/// <summary>
	/// The interop marshaller uses this constructor for return values such as New and Ref, then
	/// stores the pointer.
	/// </summary>
	internal KeyFileOwnedHandle(): base(true)
	{
	}

	/// <summary>
	/// Takes over a reference the caller already holds; no reference is added.
	/// </summary>
	public KeyFileOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	/// <summary>
	/// For a borrowed pointer: adds a reference first, so disposing this handle leaves the lender's
	/// reference untouched.
	/// </summary>
	public static KeyFileOwnedHandle FromUnowned(nint ptr)
		=> new(GObject.Internal.Functions.BoxedCopy(KeyFile.GetGType(), ptr));

	internal void SetMemoryPressure()
	{
	}

	/// <summary>
	/// Drops this handle's single reference through the boxed type; GLib frees the key file when
	/// the last reference goes.
	/// </summary>
	protected override bool ReleaseHandle()
	{
		GObject.Internal.Functions.BoxedFree(KeyFile.GetGType(), handle);
		return true;
	}
}

/// <summary>
/// Borrows a pointer without holding a reference; the owner must keep the key file alive while this
/// handle is used.
/// </summary>
public class KeyFileUnownedHandle : KeyFileHandle
{
	internal KeyFileUnownedHandle(): base(false)
	{
	}

	public KeyFileUnownedHandle(nint ptr): base(false)
	=> SetHandle(ptr);

	/// <summary>
	/// With ownsHandle false, SafeHandle never calls this; the exception is reached only by a
	/// direct call.
	/// </summary>
	protected override bool ReleaseHandle()
	=> throw new Exception("UnownedHandle must not be freed");
}
