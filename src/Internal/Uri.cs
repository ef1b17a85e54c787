/*
 * Declares GLib's GUri functions for platform invoke and the handle types that carry a GUri
 * pointer across them. Strings cross as UTF-8 handles: an owned result is freed by its handle, and
 * an unowned one is borrowed from GLib or from the GUri it came from. A GUri returned by Build,
 * Parse, ParseRelative or Ref arrives in a UriOwnedHandle, whose release passes the pointer to the
 * boxed free function for the GUri type. A UriUnownedHandle wraps a pointer without ever releasing
 * it. Calls that can fail report through an out ErrorOwnedHandle next to a false or null result.
 */
using System;
using System.Runtime.InteropServices;

namespace GLib.Internal;

/// <summary>
/// Each extern method stands for the native function named in its EntryPoint. Non-nullable string
/// parameters must carry a string, while nullable ones may be null.
/// </summary>
public class Uri
{
	/// <summary>
	/// This comes from the GObject library, not GLib. The handle classes below pass its result to
	/// the boxed copy and free functions, so GObject picks the functions registered for GUri.
	/// </summary>
	[DllImport("GObject", EntryPoint = "g_uri_get_type")]
	public static extern nuint GetGType();

	/// <summary>
	/// Scheme and path are required, and every other part may be null. Build returns a GUri object,
	/// while Join takes the same parameters and returns the assembled string.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_uri_build")]
	public static extern UriOwnedHandle Build(UriFlags flags, NonNullableUtf8StringHandle scheme, NullableUtf8StringHandle userinfo, NullableUtf8StringHandle host, int port, NonNullableUtf8StringHandle path, NullableUtf8StringHandle query, NullableUtf8StringHandle fragment);

	[DllImport("GLib", EntryPoint = "g_uri_build_with_user")]
	public static extern UriOwnedHandle BuildWithUser(UriFlags flags, NonNullableUtf8StringHandle scheme, NullableUtf8StringHandle user, NullableUtf8StringHandle password, NullableUtf8StringHandle authParams, NullableUtf8StringHandle host, int port, NonNullableUtf8StringHandle path, NullableUtf8StringHandle query, NullableUtf8StringHandle fragment);

	[DllImport("GLib", EntryPoint = "g_uri_error_quark")]
	public static extern uint ErrorQuark();

	/// <summary>
	/// unescaped is passed by reference, so the native side gets the address of that byte and reads
	/// length bytes from there. Callers pass the first element of an array that is at least length
	/// long.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_uri_escape_bytes")]
	public static extern NonNullableUtf8StringOwnedHandle EscapeBytes(ref byte unescaped, nuint length, NullableUtf8StringHandle reservedCharsAllowed);

	[DllImport("GLib", EntryPoint = "g_uri_escape_string")]
	public static extern NonNullableUtf8StringOwnedHandle EscapeString(NonNullableUtf8StringHandle unescaped, NullableUtf8StringHandle reservedCharsAllowed, bool allowUtf8);

	[DllImport("GLib", EntryPoint = "g_uri_is_valid")]
	public static extern bool IsValid(NonNullableUtf8StringHandle uriString, UriFlags flags, out ErrorOwnedHandle error);

	[DllImport("GLib", EntryPoint = "g_uri_join")]
	public static extern NonNullableUtf8StringOwnedHandle Join(UriFlags flags, NullableUtf8StringHandle scheme, NullableUtf8StringHandle userinfo, NullableUtf8StringHandle host, int port, NonNullableUtf8StringHandle path, NullableUtf8StringHandle query, NullableUtf8StringHandle fragment);

	[DllImport("GLib", EntryPoint = "g_uri_join_with_user")]
	public static extern NonNullableUtf8StringOwnedHandle JoinWithUser(UriFlags flags, NullableUtf8StringHandle scheme, NullableUtf8StringHandle user, NullableUtf8StringHandle password, NullableUtf8StringHandle authParams, NullableUtf8StringHandle host, int port, NonNullableUtf8StringHandle path, NullableUtf8StringHandle query, NullableUtf8StringHandle fragment);

	[DllImport("GLib", EntryPoint = "g_uri_list_extract_uris")]
	public static extern Utf8StringArrayNullTerminatedOwnedHandle ListExtractUris(NonNullableUtf8StringHandle uriList);

	[DllImport("GLib", EntryPoint = "g_uri_parse")]
	public static extern UriOwnedHandle Parse(NonNullableUtf8StringHandle uriString, UriFlags flags, out ErrorOwnedHandle error);

	/// <summary>
	/// length is signed, and GLib reads up to the terminating nul when it is negative. The pairs
	/// come back in an owned hash table, or as a null table with error set.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_uri_parse_params")]
	public static extern HashTableOwnedHandle ParseParams(NonNullableUtf8StringHandle @params, nint length, NonNullableUtf8StringHandle separators, UriParamsFlags flags, out ErrorOwnedHandle error);

	[DllImport("GLib", EntryPoint = "g_uri_parse_scheme")]
	public static extern NullableUtf8StringOwnedHandle ParseScheme(NonNullableUtf8StringHandle uri);

	/// <summary>
	/// ParseScheme hands back a new string that its handle frees. PeekScheme instead returns a
	/// string that GLib keeps, so its handle never frees it.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_uri_peek_scheme")]
	public static extern NullableUtf8StringUnownedHandle PeekScheme(NonNullableUtf8StringHandle uri);

	[DllImport("GLib", EntryPoint = "g_uri_resolve_relative")]
	public static extern NullableUtf8StringOwnedHandle ResolveRelative(NullableUtf8StringHandle baseUriString, NonNullableUtf8StringHandle uriRef, UriFlags flags, out ErrorOwnedHandle error);

	/// <summary>
	/// Each string part comes back owned and is null when that part is absent. port receives -1
	/// when the reference has none.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_uri_split")]
	public static extern bool Split(NonNullableUtf8StringHandle uriRef, UriFlags flags, out NullableUtf8StringOwnedHandle scheme, out NullableUtf8StringOwnedHandle userinfo, out NullableUtf8StringOwnedHandle host, out int port, out NullableUtf8StringOwnedHandle path, out NullableUtf8StringOwnedHandle query, out NullableUtf8StringOwnedHandle fragment, out ErrorOwnedHandle error);

	[DllImport("GLib", EntryPoint = "g_uri_split_network")]
	public static extern bool SplitNetwork(NonNullableUtf8StringHandle uriString, UriFlags flags, out NullableUtf8StringOwnedHandle scheme, out NullableUtf8StringOwnedHandle host, out int port, out ErrorOwnedHandle error);

	[DllImport("GLib", EntryPoint = "g_uri_split_with_user")]
	public static extern bool SplitWithUser(NonNullableUtf8StringHandle uriRef, UriFlags flags, out NullableUtf8StringOwnedHandle scheme, out NullableUtf8StringOwnedHandle user, out NullableUtf8StringOwnedHandle password, out NullableUtf8StringOwnedHandle authParams, out NullableUtf8StringOwnedHandle host, out int port, out NullableUtf8StringOwnedHandle path, out NullableUtf8StringOwnedHandle query, out NullableUtf8StringOwnedHandle fragment, out ErrorOwnedHandle error);

	[DllImport("GLib", EntryPoint = "g_uri_unescape_bytes")]
	public static extern BytesOwnedHandle UnescapeBytes(NonNullableUtf8StringHandle escapedString, nint length, NullableUtf8StringHandle illegalCharacters, out ErrorOwnedHandle error);

	[DllImport("GLib", EntryPoint = "g_uri_unescape_segment")]
	public static extern NullableUtf8StringOwnedHandle UnescapeSegment(NullableUtf8StringHandle escapedString, NullableUtf8StringHandle escapedStringEnd, NullableUtf8StringHandle illegalCharacters);

	[DllImport("GLib", EntryPoint = "g_uri_unescape_string")]
	public static extern NullableUtf8StringOwnedHandle UnescapeString(NonNullableUtf8StringHandle escapedString, NullableUtf8StringHandle illegalCharacters);

	/// <summary>
	/// This getter and the ones after it return strings stored inside the GUri. They stay valid
	/// only while the GUri passed in keeps a reference.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_uri_get_auth_params")]
	public static extern NullableUtf8StringUnownedHandle GetAuthParams(UriHandle uri);

	[DllImport("GLib", EntryPoint = "g_uri_get_flags")]
	public static extern UriFlags GetFlags(UriHandle uri);

	[DllImport("GLib", EntryPoint = "g_uri_get_fragment")]
	public static extern NullableUtf8StringUnownedHandle GetFragment(UriHandle uri);

	[DllImport("GLib", EntryPoint = "g_uri_get_host")]
	public static extern NullableUtf8StringUnownedHandle GetHost(UriHandle uri);

	[DllImport("GLib", EntryPoint = "g_uri_get_password")]
	public static extern NullableUtf8StringUnownedHandle GetPassword(UriHandle uri);

	[DllImport("GLib", EntryPoint = "g_uri_get_path")]
	public static extern NullableUtf8StringUnownedHandle GetPath(UriHandle uri);

	[DllImport("GLib", EntryPoint = "g_uri_get_port")]
	public static extern int GetPort(UriHandle uri);

	[DllImport("GLib", EntryPoint = "g_uri_get_query")]
	public static extern NullableUtf8StringUnownedHandle GetQuery(UriHandle uri);

	[DllImport("GLib", EntryPoint = "g_uri_get_scheme")]
	public static extern NullableUtf8StringUnownedHandle GetScheme(UriHandle uri);

	[DllImport("GLib", EntryPoint = "g_uri_get_user")]
	public static extern NullableUtf8StringUnownedHandle GetUser(UriHandle uri);

	[DllImport("GLib", EntryPoint = "g_uri_get_userinfo")]
	public static extern NullableUtf8StringUnownedHandle GetUserinfo(UriHandle uri);

	[DllImport("GLib", EntryPoint = "g_uri_parse_relative")]
	public static extern UriOwnedHandle ParseRelative(UriHandle baseUri, NonNullableUtf8StringHandle uriRef, UriFlags flags, out ErrorOwnedHandle error);

	/// <summary>
	/// Adds one native reference and returns it in an owned handle, so disposing that handle drops
	/// exactly the reference Ref added.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_uri_ref")]
	public static extern UriOwnedHandle Ref(UriHandle uri);

	[DllImport("GLib", EntryPoint = "g_uri_to_string")]
	public static extern NonNullableUtf8StringOwnedHandle ToString(UriHandle uri);

	[DllImport("GLib", EntryPoint = "g_uri_to_string_partial")]
	public static extern NonNullableUtf8StringOwnedHandle ToStringPartial(UriHandle uri, UriHideFlags flags);

	[DllImport("GLib", EntryPoint = "g_uri_unref")]
	public static extern void Unref(UriHandle uri);
}

/// <summary>
/// A zero pointer counts as invalid. The subclass decides through ownsHandle whether disposal
/// releases the pointer.
/// </summary>
public abstract class UriHandle : SafeHandle, IEquatable<UriHandle>
{
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected UriHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}

	/// <summary>
	/// Both copies ask GObject's boxed copy for a new reference to the same GUri. Only the returned
	/// handle type differs, and it decides whether disposal gives that reference back.
	/// </summary>
	public UriOwnedHandle OwnedCopy()
		=> new(GObject.Internal.Functions.BoxedCopy(Uri.GetGType(), handle));

	/// <summary>
	/// A new reference (a boxed copy) for a native call that releases one.
	/// </summary>
	public UriUnownedHandle UnownedCopy()
		=> new(GObject.Internal.Functions.BoxedCopy(Uri.GetGType(), handle));

	/// <summary>
	/// Equality and the hash use only the pointer, so an owned handle and an unowned handle over
	/// the same GUri compare equal.
	/// </summary>
	public bool Equals(UriHandle? other)
		=> other is not null && (ReferenceEquals(this, other) || handle.Equals(other.handle));

	public override bool Equals(object? obj)
		=> obj is UriHandle other && Equals(other);

	public override int GetHashCode()
		=> handle.GetHashCode();
}

public class UriOwnedHandle : UriHandle
{
	internal UriOwnedHandle(): base(true)
	{
	}

	/// <summary>
	/// Takes over the reference ptr already carries without adding one, so the caller must not
	/// release it afterwards.
	/// </summary>
	public UriOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	/// <summary>
	/// This is for a pointer the caller does not own: the boxed copy adds a reference for this
	/// handle to release.
	/// </summary>
	public static UriOwnedHandle FromUnowned(nint ptr)
		=> new(GObject.Internal.Functions.BoxedCopy(Uri.GetGType(), ptr));

	internal void SetMemoryPressure()
	{
	}

	protected override bool ReleaseHandle()
	{
		GObject.Internal.Functions.BoxedFree(Uri.GetGType(), handle);
		return true;
	}
}

public class UriUnownedHandle : UriHandle
{
	internal UriUnownedHandle(): base(false)
	{
	}

	public UriUnownedHandle(nint ptr): base(false)
	=> SetHandle(ptr);

	/// <summary>
	/// The base constructor is given false, so the runtime never calls ReleaseHandle when this
	/// handle is disposed or finalized.
	/// </summary>
	protected override bool ReleaseHandle()
	=> throw new Exception("UnownedHandle must not be freed");
}
