using System;
using System.Runtime.InteropServices;

namespace GLib;

/// <summary>
/// Represents a set of key-value pairs in the style of the
/// <a href="https://specifications.freedesktop.org/desktop-entry-spec/desktop-entry-spec-[email protected]">
/// freedesktop.org Desktop Entry file format</a>.
/// <para>
/// Key files are also used throughout the platform (e.g. for `.service`, `.gresource`, `.directory` and
/// `.theme` files), in desktop framework libraries, and in application-specific ways.
/// You should not assume that an unusual (case-sensitive) group or key name has no meaning for GLib, even if it
/// has no meaning to you.
/// For example, it would not be appropriate for a library to define a private extension mechanism by using a
/// group name like `GNOME App Stuff`, since that group name could appear as a section header in a key file
/// used elsewhere by a different toolchain.
/// </para>
/// <para>
/// The syntax of key files is described in detail in the
/// <a href="https://specifications.freedesktop.org/desktop-entry-spec/desktop-entry-spec-[email protected]#recognized-keys">
/// Desktop Entry Specification</a>, here is a quick summary: Key files
/// consists of groups of key-value pairs, interspersed with comments.
/// </para>
/// <code>
/// # this is just an example
/// # there can be comments before the first group
/// 
/// [First Group]
/// 
/// Name=Key File Example\tthis value shows\nescaping
/// 
/// # localized strings are stored in multiple key-value pairs
/// Welcome=Hello
/// Welcome[de]=Hallo
/// Welcome[fr_FR]=Bonjour
/// Welcome[it]=Ciao
/// Welcome[be@latin]=Hello
/// 
/// [Another Group]
/// 
/// Numbers=2;20;-200;0
/// 
/// Booleans=true;false;true;true
/// </code>
/// <para>
/// Lines beginning with a `#` and blank lines are considered comments.
/// </para>
/// <para>
/// Groups are started by a header line containing the
/// group name enclosed in `[` and `]`, and ended implicitly
/// by the start of the next group or the end of the file.
/// Each key-value pair must be contained in a group.
/// </para>
/// <para>
/// Key-value pairs generally have the form `key=value`, with the
/// exception of localized strings, which have the form
/// `key[locale]=value`, with a locale identifier of the
/// form `lang_COUNTRY\@MODIFIER` where `COUNTRY` and `MODIFIER`
/// are optional.
/// Space before and after the `=` character are ignored.
/// Newline, tab, carriage return and backslash characters in `value` are escaped
/// as `\n`, `\t`, `\r`, and `\\`, respectively.
/// To preserve trailing space in values, an `s` suffix can be added
/// to the key.
/// </para>
/// <para>
/// Note that key names may contain only alphanumeric characters, `-`
/// and `_` characters, see
/// <a href="https://specifications.freedesktop.org/desktop-entry-spec/desktop-entry-spec-[email protected]#key-naming">
/// Key Naming Entry in Specification</a>.
/// GLib defines additional allowable characters for use by
/// applications, see <see cref="C:GLib.KeyFile.GetComment"/>.
/// </para>
/// <para>
/// Key files can store strings (possibly with localized variants), integers,
/// booleans and lists of these. Space characters separating the values in a list are
/// preserved when reading lists as string values are not quoted, e.g.
/// strings with spaces at the beginning or end are returned exactly as
/// they appear in the file. There are convenience functions to read lists
/// of other types, such as <see cref="C:GLib.KeyFile.GetInt64List"/> or <see cref="C:GLib.KeyFile.GetDoubleList"/> which
/// are useful for reading lists, but keep in mind the comment above about
/// space characters.
/// If such convenience functions are used for string lists, any leading and trailing
/// whitespace around values is removed.
/// Lists of strings in key files are separated by a separator character,
/// typically `;` or `,`.
/// To use the list type functions you have to set the separator character
/// with <see cref="C:GLib.KeyFile.SetListSeparator"/> first.
/// All the standard freedesktop.org Desktop Entry standard keys added by
/// `Desktop` Entry Specification conventions to be lists use the separator
/// character `;`.
/// To keep things simple, all examples in the documentation assume `;`
/// is the separator character.
/// in applications you should always use <see cref="C:GLib.KeyFile.SetListSeparator"/> to set the desired separator.
/// Comments are done by use of the `#` character in column 0, or in
/// any place were white space is allowed, with the exception that
/// a comment is not allowed within a multi-line value.
/// Generally comments can only be on their own lines.
/// Comments are separated from normal text by a single blank line,
/// this is a convention that GLib makes use of when writing out
/// keyfiles, but not necessarily a requirement.
/// The utility function <see cref="C:GLib.KeyFile.GetComment"/> which extracts comments from key files also
/// conforms to this convention.
/// GLib provides the ability to associate comments with keys by use of
/// `#` comments on lines before key-value pairs, See <see cref="C:GLib.KeyFile.SetComment"/>
/// for a complete description.
/// All of these comments will be written out when a keyfile is saved.
/// Note that glib will reliably preserve comments that precede
/// keys and comments that precede groups.
/// Comments that are placed at the end of a file will always be part
/// of the final group.
/// Comments that are placed in the middle of a group have a rather
/// uncertain fate, since they are attached to the following key.
/// </para>
/// <para>
/// Key files are always encoded in UTF-8.
/// </para>
/// <para>
/// Sample key file loading, reading and writing from a file
/// </para>
/// <para>
/// Here is an example for loading a key file and reading a list of
/// strings along with reading keys and values with spaces around them:
/// </para>
/// <code>
/// GKeyFile *key_file;
/// GKeyFileFlags flags;
/// GError *error = NULL;
/// gsize length;
/// GKeyFile *key_file = NULL;
/// gchar **values = NULL;
/// gchar *start_group = NULL;
/// gchar **keys = NULL;
/// gsize n_values = 0;
/// gsize n_keys;
/// gsize i, j.
/// 
/// key_file = g_key_file_new ();
/// 
/// g_key_file_set_list_separator (key_file, ',');
/// if (!g_key_file_load_from_file (key_file, "key-file.ini", flags, &error))
///    goto out;
/// 
/// values = g_key_file_get_string_list (key_file,
///                                       "Section", "Numbers", &length,
///                                       &error);
/// if (values == NULL)
///    goto out;
/// 
/// for (i = 0; i &lt; length; i++)
///   g_print ("%s.n", values[i]);
/// 
/// g_strfreev (values);
/// 
/// start_group = g_key_file_get_start_group (key_file);
/// g_print ("Start Group: %s\n", start_group);
/// g_free (start_group);
/// g_print ("Listing Keys & values:\n");
/// keys = g_key_file_get_keys (key_file, "Section", &n_keys, &error);
/// if (keys == NULL)
///    goto out;
/// 
/// for (i = 0; i &lt; n_keys; i++)
/// {
///    gchar *value = NULL;
///    value = g_key_file_get_string (key_file,
///                                   "Section", keys[i],
///                                   &error);
///    if (value == NULL)
///       goto out;
/// 
///    g_print ("%s => %s\n", keys[i], value);
///    g_free (value);
/// }
/// 
/// out:
/// if (error != NULL)
/// {
///    g_printerr ("%s\n", error->message);
///    g_error_free (error);
/// }
/// 
/// g_strfreev (keys);
/// g_key_file_free (key_file);
/// </code>
/// <para>
/// Sample key file reading from static string
/// </para>
/// <para>
/// Here is an example of loading a key file from static string using
/// <see cref="C:GLib.KeyFile.LoadFromData"/>:
/// </para>
/// <code>
/// #define KEY_FILE_DATA "[Foo]\nname=value\n"
/// 
/// GKeyFile *key_file;
/// GKeyFileFlags flags;
/// GError *error = NULL;
/// GKeyFile *key_file = NULL;
/// char *value = NULL;
/// 
/// key_file = g_key_file_new ();
/// 
/// if (!g_key_file_load_from_data (key_file, KEY_FILE_DATA, -1, flags, &error))
///    goto out;
/// 
/// value = g_key_file_get_string (key_file, "Foo", "name", &error);
/// if (value == NULL)
///    goto out;
/// 
/// out:
/// if (error != NULL)
/// {
///    g_printerr ("%s\n", error->message);
///    g_error_free (error);
/// }
/// 
/// g_free (value);
/// g_key_file_free (key_file);
/// </code>
/// <para>
/// Sample key file storing a merged keyfile.
/// </para>
/// <para>
/// Here is an example for merging multiple key files, modifying a file,
/// and storing the result to disk.
/// </para>
/// <code>
/// {
///   g_autoptr(GError) error = NULL;
///   g_autoptr(GKeyFile) main_key_file = NULL;
///   g_autoptr(GKeyFile) other_key_file = NULL;
///   const gsize amount = 2;
///   g_auto(GStrv) locales = g_malloc0_n (amount, sizeof (gchar *));
/// 
///   locales[0] = g_strdup ("en_US");
///   main_key_file = g_key_file_new ();
///   other_key_file = g_key_file_new ();
///   if (!g_key_file_load_from_file (main_key_file,
///                                   "key-file.ini",
///                                   G_KEY_FILE_NONE,
///                                   &error))
///     goto out;
/// 
///   if (!g_key_file_load_from_file (other_key_file,
///                                   "key-file-merge.ini",
///                                   G_KEY_FILE_NONE,
///                                   &error))
///     goto out;
/// 
///   g_key_file_set_list_separator (other_key_file, ';');
///   g_key_file_set_string (other_key_file,
///                          "Welcome Page",
///                          "Duration",
///                          "10;");
///   locales[1] = g_strdup ("fr_FR");
///   for (gsize i = 0; locales[i]; i++)
///     g_key_file_set_locale_string (other_key_file,
///                                   "Welcome Page",
///                                   "Description",
///                                   locales[i],
///                                   "Find interesting websites!");
/// 
///   if (!g_key_file_set_comment (other_key_file,
///                                NULL,
///                                NULL,
///                                "Yet another comment",
///                                &error))
///     goto out;
/// 
///   if (!g_key_file_set_comment (other_file_key,
///                                "Foo",
///                                NULL,
///                                "Now some comment for group Foo",
///                                &error))
///     goto out;
/// 
///   if (g_key_file_save_to_file (other_file_key, "key-file-modified.ini", &error))
///     goto out;
/// }
/// </code>
/// <para>
/// Sample generated output from merged keyfiles.
/// </para>
/// <para>
/// The output will look something like this:
/// </para>
/// <code>
/// ### Welcome example user
/// [Welcome Page]
/// Welcome=Hi, Joe User.\nWelcome to Foo 1.0!
/// ### Start the tutorial:
/// Duration=10;
/// Description[de]=Gute besuchsseiten finden!
/// Description[fr_FR]=Find interesting websites!
/// 
/// # Yet another comment
/// 
/// [Foo]
/// # Now some comment for group Foo
/// Type=Application
/// TryExec=foo
/// Exec=foo
/// </code>
/// </summary>
public sealed class KeyFile : BoxedRecord, GObject.GTypeProvider, GObject.InstanceFactory, IEquatable<KeyFile>, IDisposable
{
	public GLib.Internal.KeyFileOwnedHandle Handle { get; }

	public KeyFile(GLib.Internal.KeyFileOwnedHandle handle)
	{
		Handle = handle;
		// Native memory held by the key file is reported to the managed collector, so finalization
		// of large key files is not postponed as if each object were tiny.
		Handle.SetMemoryPressure();
	}

	/// <summary>
	/// Used when a native pointer arrives from GObject. When ownsHandle is true this wrapper takes
	/// over the caller's reference. Otherwise FromUnowned is used, so the native reference held
	/// elsewhere is not released by this wrapper.
	/// </summary>
	static object GObject.InstanceFactory.Create(nint handle, bool ownsHandle)
		=> new KeyFile(ownsHandle ? new GLib.Internal.KeyFileOwnedHandle(handle) : GLib.Internal.KeyFileOwnedHandle.FromUnowned(handle));

	/// <summary>
	/// <para>
	/// This function is useful to create a private key file loading environment.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public static KeyFile New()
	{
		return new KeyFile(GLib.Internal.KeyFile.New());
	}

	public static GObject.Type GetGType()
	{
		return GLib.Internal.KeyFile.GetGType();
	}

	public static Quark ErrorQuark()
	{
		return GLib.Internal.KeyFile.ErrorQuark();
	}

	/// <summary>
	/// <para>
	/// Clears a reference to a <see cref="C:GLib.KeyFile"/>.
	/// </para>
	/// <para>
	/// If <paramref name="keyFile"/> points to a <see langword="null"/> <see cref="C:GLib.KeyFile"/>, this does nothing.
	/// Otherwise, the reference count of the <see cref="C:GLib.KeyFile"/> is decreased by one, and the referece
	/// is set to <see langword="null"/>.
	/// If the reference count drops to zero, all memory allocated by
	/// the <see cref="C:GLib.KeyFile"/> is released.
	/// </para>
	/// <para>
	/// Typical usage of this function looks like:
	/// </para>
	/// <code>
	/// g_clear_pointer (&amp;key_file, g_key_file_unref);
	/// </code>
	/// </summary>
	[Version("2.6")]
	public void Free()
	{
		// An unowned copy goes to the native free call, so Handle keeps its own reference and its
		// later Dispose stays a separate release. Calling Free and then Dispose therefore releases
		// twice.
		GLib.Internal.KeyFile.Free(Handle.UnownedCopy());
	}

	/// <summary>
	/// <para>
	/// Returns the value associated with <paramref name="key"/> as a boolean.
	/// </para>
	/// <para>
	/// If <paramref name="key"/> cannot be interpreted as a
	/// boolean then <see langword="false"/> is returned and <paramref name="error"/> is set
	/// to <see cref="F:GLib.KeyFileError.InvalidValue"/>.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public bool GetBoolean(string groupName, string key)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		GLib.Internal.ErrorOwnedHandle gLibErrorNativeOwned;
		var result = GLib.Internal.KeyFile.GetBoolean(Handle, groupName_native, key_native, out gLibErrorNativeOwned);
		// Native failures are turned into GException. A key that is missing or cannot be parsed as
		// a boolean therefore throws and does not return false.
		if (!gLibErrorNativeOwned.IsInvalid)
		{
			throw new GLib.GException(gLibErrorNativeOwned);
		}
		return result;
	}

	/// <summary>
	/// <para>
	/// Retrieves a comment above <paramref name="key"/> from <paramref name="group_name"/>.
	/// </para>
	/// <para>
	/// If <paramref name="key"/> is <see langword="null"/> then <paramref name="comment"/> will be read
	/// from above <paramref name="group_name"/>.
	/// If both <paramref name="key"/> and <paramref name="group_name"/>
	/// are <see langword="null"/>, then <paramref name="comment"/> will be read from above the first group
	/// in the file.
	/// </para>
	/// <para>
	/// Note that the returned string does not include the `#` comment markers,
	/// but does include any whitespace after them (on each line).
	/// It includes the line breaks between lines, but does not include
	/// the final line break.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public string GetComment(string groupName, string key)
	{
		using var groupName_native = GLib.Internal.NullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NullableUtf8StringOwnedHandle.Create(key);
		GLib.Internal.ErrorOwnedHandle gLibErrorNativeOwned;
		var result = GLib.Internal.KeyFile.GetComment(Handle, groupName_native, key_native, out gLibErrorNativeOwned);
		if (!gLibErrorNativeOwned.IsInvalid)
		{
			throw new GLib.GException(gLibErrorNativeOwned);
		}
		// Comment text is null-terminated UTF-8 with the leading # markers removed. It is
		// converted only after the error check, so no failed result gets converted.
		return result.ConvertToString();
	}

	/// <summary>
	/// <para>
	/// Returns the value associated with <paramref name="key"/> as a double.
	/// </para>
	/// <para>
	/// If <paramref name="key"/> cannot be parsed as a double then <paramref name="error"/> is set
	/// to <see cref="F:GLib.KeyFileError.InvalidValue"/>.
	/// </para>
	/// </summary>
	[Version("2.12")]
	public double GetDouble(string groupName, string key)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		GLib.Internal.ErrorOwnedHandle gLibErrorNativeOwned;
		var result = GLib.Internal.KeyFile.GetDouble(Handle, groupName_native, key_native, out gLibErrorNativeOwned);
		if (!gLibErrorNativeOwned.IsInvalid)
		{
			throw new GLib.GException(gLibErrorNativeOwned);
		}
		return result;
	}

	/// <summary>
	/// <para>
	/// Returns all groups in the key file loaded with <paramref name="key_file"/>.
	/// </para>
	/// <para>
	/// The array of returned groups will be <see langword="null"/>-terminated, so
	/// <paramref name="length"/> may optionally be <see langword="null"/>.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public string[] GetGroups(out nuint length)
	{
		// The native length is written straight into the out parameter. The returned array comes
		// from the null-terminated list, so its Length should match that value.
		var nativeResult = GLib.Internal.KeyFile.GetGroups(Handle, out length);
		// A null array is reported as an exception. An empty key file is expected to give an empty
		// array, not null.
		return nativeResult.ConvertToStringArray() ?? throw new global::System.Exception("Unexpected null value");
	}

	/// <summary>
	/// <para>
	/// Returns the value associated with <paramref name="key"/> as a signed 64-bit integer.
	/// </para>
	/// <para>
	/// This is similar to <see cref="M:GLib.KeyFile.GetInteger"/> but can return 64-bit results without
	/// truncation.
	/// </para>
	/// </summary>
	[Version("2.26")]
	public long GetInt64(string groupName, string key)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		GLib.Internal.ErrorOwnedHandle gLibErrorNativeOwned;
		var result = GLib.Internal.KeyFile.GetInt64(Handle, groupName_native, key_native, out gLibErrorNativeOwned);
		if (!gLibErrorNativeOwned.IsInvalid)
		{
			throw new GLib.GException(gLibErrorNativeOwned);
		}
		return result;
	}

	/// <summary>
	/// <para>
	/// Returns the value associated with <paramref name="key"/> as an integer.
	/// </para>
	/// <para>
	/// If <paramref name="key"/> cannot be parsed as an integer or if the integer
	/// is too big then <paramref name="error"/> is set to <see cref="F:GLib.KeyFileError.InvalidValue"/>.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public int GetInteger(string groupName, string key)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		GLib.Internal.ErrorOwnedHandle gLibErrorNativeOwned;
		var result = GLib.Internal.KeyFile.GetInteger(Handle, groupName_native, key_native, out gLibErrorNativeOwned);
		if (!gLibErrorNativeOwned.IsInvalid)
		{
			throw new GLib.GException(gLibErrorNativeOwned);
		}
		return result;
	}

	/// <summary>
	/// <para>
	/// Returns all keys for the group name <paramref name="group_name"/>.
	/// </para>
	/// <para>
	/// The array of returned keys will be <see langword="null"/>-terminated, so
	/// <paramref name="length"/> may optionally be <see langword="null"/>.
	/// In the event that the <paramref name="group_name"/> cannot be found and <paramref name="error"/> has been
	/// returned (we pass <see langword="null"/> as <paramref name="error"/> here, but callers may set an
	/// error if they pass non-<see langword="null"/>), the function will return <see langword="null"/>.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public string[] GetKeys(string groupName, out nuint length)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		GLib.Internal.ErrorOwnedHandle gLibErrorNativeOwned;

		// The error is checked before the array is converted. When the group is missing, the
		// native call returns null together with an error, and that case must throw GException and
		// never reach the generic null exception below.
		var nativeResult = GLib.Internal.KeyFile.GetKeys(Handle, groupName_native, out length, out gLibErrorNativeOwned);
		if (!gLibErrorNativeOwned.IsInvalid)
		{
			throw new GLib.GException(gLibErrorNativeOwned);
		}
		return nativeResult.ConvertToStringArray() ?? throw new global::System.Exception("Unexpected null value");
	}

	/// <summary>
	/// <para>
	/// Returns the actual locale which the result of <see cref="M:GLib.KeyFile.GetLocaleString"/> came from.
	/// </para>
	/// <para>
	/// This function can be called on the result of <see cref="M:GLib.KeyFile.GetLocaleString"/>
	/// or <see cref="M:GLib.KeyFile.GetLocaleStringList"/> to get the locale that the value was actually
	/// translated into. It returns <see langword="null"/> if <paramref name="locale"/> is <see langword="null"/> or the
	/// key does not have a translation for <paramref name="locale"/>
	/// </para>
	/// </summary>
	[Version("2.56")]
	public string GetLocaleForKey(string groupName, string key, string locale)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		using var locale_native = GLib.Internal.NullableUtf8StringOwnedHandle.Create(locale);
		// No error out parameter exists here. A null locale, or a key with no translation for it,
		// gives a null native string, and the conversion must pass that through.
		var nativeResult = GLib.Internal.KeyFile.GetLocaleForKey(Handle, groupName_native, key_native, locale_native);
		return nativeResult.ConvertToString();
	}

	/// <summary>
	/// <para>
	/// Returns the value associated with <paramref name="key"/> for <paramref name="locale"/> as a non-<see langword="null"/>
	/// string.
	/// </para>
	/// <para>
	/// If the <paramref name="key"/> does not have a translation for <paramref name="locale"/>, any
	/// translation for that key will be returned instead.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public string GetLocaleString(string groupName, string key, string locale)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		using var locale_native = GLib.Internal.NullableUtf8StringOwnedHandle.Create(locale);
		GLib.Internal.ErrorOwnedHandle gLibErrorNativeOwned;
		var result = GLib.Internal.KeyFile.GetLocaleString(Handle, groupName_native, key_native, locale_native, out gLibErrorNativeOwned);
		if (!gLibErrorNativeOwned.IsInvalid)
		{
			throw new GLib.GException(gLibErrorNativeOwned);
		}
		// The native side falls back to any translation when the requested locale has none. The
		// returned text may therefore be in a different language than locale; use GetLocaleForKey
		// to find out which one.
		return result.ConvertToString();
	}

	/// <summary>
	/// <para>
	/// Returns the values associated with <paramref name="key"/> for <paramref name="locale"/> as a string list.
	/// </para>
	/// <para>
	/// If the <paramref name="key"/> does not have a translation for <paramref name="locale"/>, any
	/// translation for that key will be returned instead.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public string[] GetLocaleStringList(string groupName, string key, string locale, out nuint length)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		using var locale_native = GLib.Internal.NullableUtf8StringOwnedHandle.Create(locale);
		GLib.Internal.ErrorOwnedHandle gLibErrorNativeOwned;

		var nativeResult = GLib.Internal.KeyFile.GetLocaleStringList(Handle, groupName_native, key_native, locale_native, out length, out gLibErrorNativeOwned);
		if (!gLibErrorNativeOwned.IsInvalid)
		{
			throw new GLib.GException(gLibErrorNativeOwned);
		}
		return nativeResult.ConvertToStringArray() ?? throw new global::System.Exception("Unexpected null value");
	}

	/// <summary>
	/// <para>
	/// Returns the name of the start group of the file.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public string GetStartGroup()
	{
		// No error is possible here. A key file with no groups loaded may have no start group, so
		// the result can be null.
		var nativeResult = GLib.Internal.KeyFile.GetStartGroup(Handle);
		return nativeResult.ConvertToString();
	}

	/// <summary>
	/// <para>
	/// Returns the string value associated with <paramref name="key"/> under <paramref name="group_name"/>.
	/// Unlike <see cref="M:GLib.KeyFile.GetValue"/>, this function handles escape sequences
	/// like \s.
	/// </para>
	/// <para>
	/// In the event the key cannot be found, <see langword="null"/> is returned and
	/// <paramref name="error"/> is set to <see cref="F:GLib.KeyFileError.KeyNotFound"/>.  In the
	/// event that the <paramref name="group_name"/> cannot be found, <see langword="null"/> is returned and
	/// <paramref name="error"/> is set to <see cref="F:GLib.KeyFileError.GroupNotFound"/>.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public string GetString(string groupName, string key)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		GLib.Internal.ErrorOwnedHandle gLibErrorNativeOwned;
		// GetString unescapes sequences such as \n and \s, while GetValue returns the raw text.
		// Pick one deliberately before swapping them.
		var result = GLib.Internal.KeyFile.GetString(Handle, groupName_native, key_native, out gLibErrorNativeOwned);
		if (!gLibErrorNativeOwned.IsInvalid)
		{
			throw new GLib.GException(gLibErrorNativeOwned);
		}
		return result.ConvertToString();
	}

	/// <summary>
	/// <para>
	/// Returns the values associated with <paramref name="key"/> under <paramref name="group_name"/>.
	/// </para>
	/// <para>
	/// In the event the key cannot be found, <see langword="null"/> is returned and
	/// <paramref name="error"/> is set to <see cref="F:GLib.KeyFileError.KeyNotFound"/>.  In the
	/// event that the <paramref name="group_name"/> cannot be found, <see langword="null"/> is returned and
	/// <paramref name="error"/> is set to <see cref="F:GLib.KeyFileError.GroupNotFound"/>.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public string[] GetStringList(string groupName, string key, out nuint length)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		GLib.Internal.ErrorOwnedHandle gLibErrorNativeOwned;

		var nativeResult = GLib.Internal.KeyFile.GetStringList(Handle, groupName_native, key_native, out length, out gLibErrorNativeOwned);
		if (!gLibErrorNativeOwned.IsInvalid)
		{
			throw new GLib.GException(gLibErrorNativeOwned);
		}
		return nativeResult.ConvertToStringArray() ?? throw new global::System.Exception("Unexpected null value");
	}

	/// <summary>
	/// <para>
	/// Returns the value associated with <paramref name="key"/> as an unsigned 64-bit
	/// integer.
	/// </para>
	/// <para>
	/// This is similar to <see cref="M:GLib.KeyFile.GetInteger"/>, but can return large
	/// positive results without truncation.
	/// </para>
	/// </summary>
	[Version("2.26")]
	public ulong GetUint64(string groupName, string key)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		GLib.Internal.ErrorOwnedHandle gLibErrorNativeOwned;
		var result = GLib.Internal.KeyFile.GetUint64(Handle, groupName_native, key_native, out gLibErrorNativeOwned);
		if (!gLibErrorNativeOwned.IsInvalid)
		{
			throw new GLib.GException(gLibErrorNativeOwned);
		}
		return result;
	}

	/// <summary>
	/// <para>
	/// Returns the raw value associated with <paramref name="key"/> under <paramref name="group_name"/>.
	/// Use <see cref="M:GLib.KeyFile.GetString"/> to retrieve an unescaped UTF-8 string.
	/// </para>
	/// <para>
	/// In the event the key cannot be found, <see langword="null"/> is returned and
	/// <paramref name="error"/> is set to <see cref="F:GLib.KeyFileError.KeyNotFound"/>.  In the
	/// event that the <paramref name="group_name"/> cannot be found, <see langword="null"/> is returned and
	/// <paramref name="error"/> is set to <see cref="F:GLib.KeyFileError.GroupNotFound"/>.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public string GetValue(string groupName, string key)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		GLib.Internal.ErrorOwnedHandle gLibErrorNativeOwned;
		var result = GLib.Internal.KeyFile.GetValue(Handle, groupName_native, key_native, out gLibErrorNativeOwned);
		if (!gLibErrorNativeOwned.IsInvalid)
		{
			throw new GLib.GException(gLibErrorNativeOwned);
		}
		return result.ConvertToString();
	}

	/// <summary>
	/// <para>
	/// Looks whether the key file has the group <paramref name="group_name"/>.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public bool HasGroup(string groupName)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		return GLib.Internal.KeyFile.HasGroup(Handle, groupName_native);
	}

	/// <summary>
	/// <para>
	/// Looks whether the <see cref="C:GLib.KeyFile"/> has the key <paramref name="key"/> in the group
	/// <paramref name="group_name"/>.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public bool HasKey(string groupName, string key)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		GLib.Internal.ErrorOwnedHandle gLibErrorNativeOwned;
		var result = GLib.Internal.KeyFile.HasKey(Handle, groupName_native, key_native, out gLibErrorNativeOwned);
		if (!gLibErrorNativeOwned.IsInvalid)
		{
			throw new GLib.GException(gLibErrorNativeOwned);
		}
		return result;
	}

	/// <summary>
	/// <para>
	/// Loads a key file from the data in <paramref name="bytes"/> into an empty <see cref="C:GLib.KeyFile"/> structure.
	/// </para>
	/// <para>
	/// If the object cannot be created then <paramref name="error"/> is set to a <see cref="C:GLib.KeyFileError"/>.
	/// </para>
	/// </summary>
	[Version("2.50")]
	public bool LoadFromBytes(Bytes bytes, KeyFileFlags flags)
	{
		GLib.Internal.ErrorOwnedHandle gLibErrorNativeOwned;
		// Only the native handle of bytes is passed. Loading is meant for an empty key file, and
		// the flags decide whether comments and translations are kept.
		var result = GLib.Internal.KeyFile.LoadFromBytes(Handle, bytes.Handle, flags, out gLibErrorNativeOwned);
		if (!gLibErrorNativeOwned.IsInvalid)
		{
			throw new GLib.GException(gLibErrorNativeOwned);
		}
		return result;
	}

	/// <summary>
	/// <para>
	/// Loads a key file from memory into an empty <see cref="C:GLib.KeyFile"/> structure.
	/// </para>
	/// <para>
	/// If the object cannot be created then <paramref name="error"/> is set to a <see cref="C:GLib.KeyFileError"/>.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public bool LoadFromData(string data, nuint length, KeyFileFlags flags)
	{
		using var data_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(data);
		GLib.Internal.ErrorOwnedHandle gLibErrorNativeOwned;
		// length is passed as given and is not derived from data. It must describe the byte length
		// of the UTF-8 encoding, not the number of UTF-16 chars: for "[Foo]\nname=é\n" that is 15
		// bytes against 14 chars.
		var result = GLib.Internal.KeyFile.LoadFromData(Handle, data_native, length, flags, out gLibErrorNativeOwned);
		if (!gLibErrorNativeOwned.IsInvalid)
		{
			throw new GLib.GException(gLibErrorNativeOwned);
		}
		return result;
	}

	/// <summary>
	/// <para>
	/// This function looks for a key file named <paramref name="file"/> in the paths
	/// returned from <see cref="M:GLib.Global.GetUserDataDir"/> and <see cref="M:GLib.Global.GetSystemDataDirs"/>,
	/// loads the file into <paramref name="key_file"/> and returns the file's full path in
	/// <paramref name="full_path"/>.
	/// </para>
	/// <para>
	/// If the file could not be loaded then an <paramref name="error"/> is
	/// set to either a <see cref="F:GLib.KeyFileError.NotFound"/> or <see cref="F:GLib.KeyFileError.Parse"/> error.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public bool LoadFromDataDirs(string file, out string fullPath, KeyFileFlags flags)
	{
		// File names use the platform string encoding, not UTF-8, so paths outside ASCII are
		// passed the way the operating system expects them.
		using var file_native = GLib.Internal.NonNullablePlatformStringOwnedHandle.Create(file);
		GLib.Internal.NonNullablePlatformStringOwnedHandle fullPath_native;
		GLib.Internal.ErrorOwnedHandle gLibErrorNativeOwned;
		var result = GLib.Internal.KeyFile.LoadFromDataDirs(Handle, file_native, out fullPath_native, flags, out gLibErrorNativeOwned);
		if (!gLibErrorNativeOwned.IsInvalid)
		{
			throw new GLib.GException(gLibErrorNativeOwned);
		}
		// fullPath is only read after a successful call, because an error throws first. The native
		// path buffer is disposed once it has been copied into a managed string.
		fullPath = fullPath_native.ConvertToString();
		fullPath_native.Dispose();
		return result;
	}

	/// <summary>
	/// <para>
	/// This function looks for a key file named <paramref name="file"/> in the paths
	/// specified in <paramref name="search_dirs"/>, loads the file into <paramref name="key_file"/> and
	/// returns the file's full path in <paramref name="full_path"/>.
	/// </para>
	/// <para>
	/// If the file could not be found in any of the <paramref name="search_dirs"/>,
	/// <see cref="F:GLib.KeyFileError.NotFound"/> is returned.  If the file is found but the
	/// <see cref="C:GLib.KeyFile"/> parser fails to parse it, <see cref="F:GLib.KeyFileError.Parse"/> is returned.
	/// On a successful return the <paramref name="full_path"/> is filled in with
	/// the full path of the file.
	/// </para>
	/// </summary>
	[Version("2.14")]
	public bool LoadFromDirs(string file, string[] searchDirs, out string fullPath, KeyFileFlags flags)
	{
		using var file_native = GLib.Internal.NonNullablePlatformStringOwnedHandle.Create(file);
		// The search list becomes a null-terminated native array of platform strings. Directories
		// are searched in the order given.
		var searchDirs_native = GLib.Internal.PlatformStringArrayNullTerminatedOwnedHandle.Create(searchDirs);
		GLib.Internal.NonNullablePlatformStringOwnedHandle fullPath_native;
		GLib.Internal.ErrorOwnedHandle gLibErrorNativeOwned;
		var result = GLib.Internal.KeyFile.LoadFromDirs(Handle, file_native, searchDirs_native, out fullPath_native, flags, out gLibErrorNativeOwned);
		if (!gLibErrorNativeOwned.IsInvalid)
		{
			throw new GLib.GException(gLibErrorNativeOwned);
		}
		// On success fullPath holds the path of the file that was actually loaded, taken from the
		// first folder in searchDirs that contained it.
		fullPath = fullPath_native.ConvertToString();
		fullPath_native.Dispose();
		return result;
	}

	/// <summary>
	/// <para>
	/// Loads a key file into an empty <see cref="C:GLib.KeyFile"/> structure.
	/// </para>
	/// <para>
	/// If the file could not be loaded then <paramref name="error"/> is
	/// set to either a <see cref="C:GLib.FileError"/> or <see cref="C:GLib.KeyFileError"/>.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public bool LoadFromFile(string file, KeyFileFlags flags)
	{
		using var file_native = GLib.Internal.NonNullablePlatformStringOwnedHandle.Create(file);
		GLib.Internal.ErrorOwnedHandle gLibErrorNativeOwned;
		var result = GLib.Internal.KeyFile.LoadFromFile(Handle, file_native, flags, out gLibErrorNativeOwned);
		if (!gLibErrorNativeOwned.IsInvalid)
		{
			throw new GLib.GException(gLibErrorNativeOwned);
		}
		return result;
	}

	/// <summary>
	/// <para>
	/// Increases the reference count of <paramref name="key_file"/>.
	/// </para>
	/// </summary>
	[Version("2.32")]
	public KeyFile Ref()
	{
		// The native ref adds a reference that the new wrapper owns. The two wrappers share one
		// native key file, and each must be disposed on its own.
		return new KeyFile(GLib.Internal.KeyFile.Ref(Handle));
	}

	/// <summary>
	/// <para>
	/// Removes a comment above <paramref name="key"/> from <paramref name="group_name"/>.
	/// </para>
	/// <para>
	/// If <paramref name="key"/> is <see langword="null"/> then <paramref name="comment"/> will be removed above
	/// <paramref name="group_name"/>.
	/// If both <paramref name="key"/> and <paramref name="group_name"/> are <see langword="null"/>, then
	/// <paramref name="comment"/> will be removed above the first group in the file.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public bool RemoveComment(string groupName, string key)
	{
		using var groupName_native = GLib.Internal.NullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NullableUtf8StringOwnedHandle.Create(key);
		GLib.Internal.ErrorOwnedHandle gLibErrorNativeOwned;
		var result = GLib.Internal.KeyFile.RemoveComment(Handle, groupName_native, key_native, out gLibErrorNativeOwned);
		if (!gLibErrorNativeOwned.IsInvalid)
		{
			throw new GLib.GException(gLibErrorNativeOwned);
		}
		return result;
	}

	/// <summary>
	/// <para>
	/// Removes the specified group, <paramref name="group_name"/>,
	/// from the key file.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public bool RemoveGroup(string groupName)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		GLib.Internal.ErrorOwnedHandle gLibErrorNativeOwned;
		var result = GLib.Internal.KeyFile.RemoveGroup(Handle, groupName_native, out gLibErrorNativeOwned);
		if (!gLibErrorNativeOwned.IsInvalid)
		{
			throw new GLib.GException(gLibErrorNativeOwned);
		}
		return result;
	}

	/// <summary>
	/// <para>
	/// Removes <paramref name="key"/> in <paramref name="group_name"/> from the key file.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public bool RemoveKey(string groupName, string key)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		GLib.Internal.ErrorOwnedHandle gLibErrorNativeOwned;
		var result = GLib.Internal.KeyFile.RemoveKey(Handle, groupName_native, key_native, out gLibErrorNativeOwned);
		if (!gLibErrorNativeOwned.IsInvalid)
		{
			throw new GLib.GException(gLibErrorNativeOwned);
		}
		return result;
	}

	/// <summary>
	/// <para>
	/// Writes the contents of <paramref name="key_file"/> to <paramref name="filename"/> using
	/// <see cref="M:GLib.FileUtils.SetContents"/>.
	/// </para>
	/// <para>
	/// It is the caller's responsibility to create the directories leading
	/// to <paramref name="filename"/> if they don't already exist.
	/// </para>
	/// </summary>
	[Version("2.40")]
	public bool SaveToFile(string filename)
	{
		// The file name is marshalled as UTF-8 here, while the load methods use platform strings.
		// Parent directories must already exist; the native call does not create them.
		using var filename_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(filename);
		GLib.Internal.ErrorOwnedHandle gLibErrorNativeOwned;
		var result = GLib.Internal.KeyFile.SaveToFile(Handle, filename_native, out gLibErrorNativeOwned);
		if (!gLibErrorNativeOwned.IsInvalid)
		{
			throw new GLib.GException(gLibErrorNativeOwned);
		}
		return result;
	}

	/// <summary>
	/// <para>
	/// Associates a new boolean value with <paramref name="key"/> under <paramref name="group_name"/>.
	/// </para>
	/// <para>
	/// If <paramref name="key"/> cannot be found then it is created.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public void SetBoolean(string groupName, string key, bool value)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		GLib.Internal.KeyFile.SetBoolean(Handle, groupName_native, key_native, value);
	}

	/// <summary>
	/// <para>
	/// Associates a list of boolean values with <paramref name="key"/> under <paramref name="group_name"/>.
	/// </para>
	/// <para>
	/// If <paramref name="key"/> cannot be found then it is created.
	/// If <paramref name="key"/> is already associated with a value that is not a
	/// boolean list then it is replaced with the new value.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public void SetBooleanList(string groupName, string key, Span<bool> list)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		// GLib reads an array of gboolean, four bytes per value, so each bool is widened to an int
		// first; the array is passed by reference to its first element together with its count.
		// An empty span gives length 0, and the native side then writes an empty list.
		GLib.Internal.KeyFile.SetBooleanList(Handle, groupName_native, key_native, ref MemoryMarshal.GetArrayDataReference(Array.ConvertAll(list.ToArray(), b => b ? 1 : 0)), (nuint) list.Length);
	}

	/// <summary>
	/// <para>
	/// Places a comment above <paramref name="key"/> from <paramref name="group_name"/>.
	/// </para>
	/// <para>
	/// If both <paramref name="key"/> and <paramref name="group_name"/> are <see langword="null"/>, then
	/// <paramref name="comment"/> will be written above the first group in the file.
	/// </para>
	/// <para>
	/// These are only places a comment can be written:
	/// </para>
	/// <para>
	/// - above group names
	/// - above key name/value pairs
	/// - at the top of the file
	/// </para>
	/// <para>
	/// Note that this function prepends ` #` to each line of <paramref name="comment"/> to
	/// create a comment.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public bool SetComment(string groupName, string key, string comment)
	{
		// Group and key may be null. Both null places the comment at the top of the file, and a
		// null key alone places it above the group. The comment itself must not be null.
		using var groupName_native = GLib.Internal.NullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NullableUtf8StringOwnedHandle.Create(key);
		using var comment_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(comment);
		GLib.Internal.ErrorOwnedHandle gLibErrorNativeOwned;
		var result = GLib.Internal.KeyFile.SetComment(Handle, groupName_native, key_native, comment_native, out gLibErrorNativeOwned);
		if (!gLibErrorNativeOwned.IsInvalid)
		{
			throw new GLib.GException(gLibErrorNativeOwned);
		}
		return result;
	}

	/// <summary>
	/// <para>
	/// Associates a new double value with <paramref name="key"/> under <paramref name="group_name"/>.
	/// </para>
	/// <para>
	/// If <paramref name="key"/> cannot be found then it is created.
	/// </para>
	/// </summary>
	[Version("2.12")]
	public void SetDouble(string groupName, string key, double value)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		GLib.Internal.KeyFile.SetDouble(Handle, groupName_native, key_native, value);
	}

	/// <summary>
	/// <para>
	/// Associates a list of double values with <paramref name="key"/> under
	/// <paramref name="group_name"/>.
	/// </para>
	/// <para>
	/// If <paramref name="key"/> cannot be found then it is created.
	/// </para>
	/// </summary>
	[Version("2.12")]
	public void SetDoubleList(string groupName, string key, Span<double> list)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		GLib.Internal.KeyFile.SetDoubleList(Handle, groupName_native, key_native, ref MemoryMarshal.GetReference(list), (nuint) list.Length);
	}

	/// <summary>
	/// <para>
	/// Associates a new integer value with <paramref name="key"/> under <paramref name="group_name"/>.
	/// </para>
	/// <para>
	/// If <paramref name="key"/> cannot be found then it is created.
	/// </para>
	/// </summary>
	[Version("2.26")]
	public void SetInt64(string groupName, string key, long value)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		GLib.Internal.KeyFile.SetInt64(Handle, groupName_native, key_native, value);
	}

	/// <summary>
	/// <para>
	/// Associates a new integer value with <paramref name="key"/> under <paramref name="group_name"/>.
	/// </para>
	/// <para>
	/// If <paramref name="key"/> cannot be found then it is created.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public void SetInteger(string groupName, string key, int value)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		GLib.Internal.KeyFile.SetInteger(Handle, groupName_native, key_native, value);
	}

	/// <summary>
	/// <para>
	/// Associates a list of integer values with <paramref name="key"/> under
	/// <paramref name="group_name"/>.
	/// </para>
	/// <para>
	/// If <paramref name="key"/> cannot be found then it is created.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public void SetIntegerList(string groupName, string key, Span<int> list)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		GLib.Internal.KeyFile.SetIntegerList(Handle, groupName_native, key_native, ref MemoryMarshal.GetReference(list), (nuint) list.Length);
	}

	/// <summary>
	/// <para>
	/// Sets the character which is used to separate
	/// values in lists.
	/// Typically `;` or `,` are used as separators.
	/// The default list separator is `;`.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public void SetListSeparator(sbyte separator)
	{
		// The separator is a single byte, so only an ASCII character works. It affects how every
		// later list call reads and writes values, so set it before reading or writing lists.
		GLib.Internal.KeyFile.SetListSeparator(Handle, separator);
	}

	/// <summary>
	/// <para>
	/// Associates a string value for <paramref name="key"/> and <paramref name="locale"/>
	/// under <paramref name="group_name"/>.
	/// If the translation for <paramref name="key"/> cannot be found then it is created.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public void SetLocaleString(string groupName, string key, string locale, string @string)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		// Unlike GetLocaleString, locale must not be null here, because each value is stored under
		// an explicit key[locale] entry.
		using var locale_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(locale);
		using var string_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(@string);
		GLib.Internal.KeyFile.SetLocaleString(Handle, groupName_native, key_native, locale_native, string_native);
	}

	/// <summary>
	/// <para>
	/// Associates a list of string values for <paramref name="key"/> and <paramref name="locale"/>
	/// under <paramref name="group_name"/>.
	/// If the translation for <paramref name="key"/> cannot be found then it is created.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public void SetLocaleStringList(string groupName, string key, string locale, string[] list, nuint length)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		using var locale_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(locale);
		// The array is marshalled with a null terminator, yet length is still passed separately.
		// It should equal list.Length so that the native side does not read past the elements that
		// were supplied.
		var list_native = GLib.Internal.Utf8StringArrayNullTerminatedOwnedHandle.Create(list);
		GLib.Internal.KeyFile.SetLocaleStringList(Handle, groupName_native, key_native, locale_native, list_native, length);
	}

	/// <summary>
	/// <para>
	/// Associates a new string value with <paramref name="key"/> under <paramref name="group_name"/>.
	/// If <paramref name="key"/> cannot be found then it is created.
	/// If <paramref name="key"/> is already associated with a value that has a different type
	/// then it is replaced with the new value.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public void SetString(string groupName, string key, string @string)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		using var string_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(@string);
		GLib.Internal.KeyFile.SetString(Handle, groupName_native, key_native, string_native);
	}

	/// <summary>
	/// <para>
	/// Associates a list of string values for <paramref name="key"/> under <paramref name="group_name"/>.
	/// If <paramref name="key"/> cannot be found then it is created.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public void SetStringList(string groupName, string key, string[] list, nuint length)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		// Same rule as for locale lists: length must match list.Length. Each element is written
		// separated by the current list separator.
		var list_native = GLib.Internal.Utf8StringArrayNullTerminatedOwnedHandle.Create(list);
		GLib.Internal.KeyFile.SetStringList(Handle, groupName_native, key_native, list_native, length);
	}

	/// <summary>
	/// <para>
	/// Associates a new integer value with <paramref name="key"/> under <paramref name="group_name"/>.
	/// </para>
	/// <para>
	/// If <paramref name="key"/> cannot be found then it is created.
	/// </para>
	/// </summary>
	[Version("2.26")]
	public void SetUint64(string groupName, string key, ulong value)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		GLib.Internal.KeyFile.SetUint64(Handle, groupName_native, key_native, value);
	}

	/// <summary>
	/// <para>
	/// Associates a new value with <paramref name="key"/> under <paramref name="group_name"/>.
	/// </para>
	/// <para>
	/// If <paramref name="key"/> cannot be found then it is created.  If <paramref name="key"/> is already
	/// associated with a value, it is overwritten.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public void SetValue(string groupName, string key, string value)
	{
		using var groupName_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(groupName);
		using var key_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(key);
		using var value_native = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(value);
		GLib.Internal.KeyFile.SetValue(Handle, groupName_native, key_native, value_native);
	}

	/// <summary>
	/// <para>
	/// Outputs <paramref name="key_file"/> as a string.
	/// </para>
	/// </summary>
	[Version("2.6")]
	public string ToData(out nuint length)
	{
		GLib.Internal.ErrorOwnedHandle gLibErrorNativeOwned;
		// The whole key file, comments included, is written as UTF-8. length counts bytes, not
		// characters of the returned string.
		var nativeResult = GLib.Internal.KeyFile.ToData(Handle, out length, out gLibErrorNativeOwned);
		if (!gLibErrorNativeOwned.IsInvalid)
		{
			throw new GLib.GException(gLibErrorNativeOwned);
		}
		return nativeResult.ConvertToString();
	}

	/// <summary>
	/// <para>
	/// Decreases the reference count of <paramref name="key_file"/> by 1.  If the reference count
	/// reaches zero, frees the key file and all its allocated memory.
	/// </para>
	/// </summary>
	[Version("2.32")]
	public void Unref()
	{
		// As in Free, an unowned copy is passed, so this drops one native reference without
		// marking Handle as released. Dispose still releases the reference that Handle owns.
		GLib.Internal.KeyFile.Unref(Handle.UnownedCopy());
	}

	nint BoxedRecord.GetHandle()
	{
		return Handle.DangerousGetHandle();
	}

	/// <summary>
	/// Determines whether the specified <see cref="GLib.KeyFile" />, is equal to the current <see cref="GLib.KeyFile" />.
	/// </summary>
	/// <param name="other">The <see cref="GLib.KeyFile" /> to compare with the current <see cref="GLib.KeyFile" />.</param>
	/// <returns><see langword="true" /> if the specified <see cref="GLib.KeyFile" /> is equal to the current <see cref="GLib.KeyFile" />; otherwise, <see langword="false" />.</returns>
	public bool Equals(KeyFile other)
	{
		if (other is null)
		{
			return false;
		}
		if (ReferenceEquals(this, other))
		{
			return true;
		}
		// Equality goes by the native handle, so two wrappers made by Ref over the same key file
		// compare equal even though they are distinct objects.
		return Handle.Equals(other.Handle);
	}

	public override bool Equals(object obj)
	{
		if (ReferenceEquals(this, obj))
		{
			return true;
		}
		return obj is KeyFile o && Equals(o);
	}

	public override int GetHashCode()
	{
		// The hash comes from the handle, which keeps it consistent with Equals for wrappers that
		// share one native key file.
		return Handle.GetHashCode();
	}

	public void Dispose()
	{
		// This releases the reference owned by Handle. Call Free or Unref only for extra native
		// references, never for this one.
		Handle.Dispose();
	}
}
