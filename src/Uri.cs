using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;

namespace GLib
{
    /// <summary>
    /// Provides a [class@GLib.Uri] type and related functions.
    /// </summary>
    public sealed class Uri : BoxedRecord, GObject.GTypeProvider, GObject.InstanceFactory, IEquatable<Uri>, IDisposable
    {
        public GLib.Internal.UriOwnedHandle Handle { get; }

        /// <summary>
        /// Initializes a <see cref="Uri"/> object for the specified handle
        /// without increasing its reference count (NOT yet supported), or
        /// claiming ownership (currently the memory is being freed when this is
        /// disposed) -- unless the specified handle is <see cref="IsInvalid"/>,
        /// in which case no object is initialized.
        /// </summary>
        /// <param name="handle">
        /// Handle to the memory location.
        /// </param>
        public Uri(GLib.Internal.UriOwnedHandle handle)
        {
            Handle = handle;
            // Registers the native allocation with the garbage collector so unmanaged memory held
            // by URI wrappers counts toward collection pressure.
            Handle.SetMemoryPressure();
        }

        /// <summary>
        /// The factory is used when native code hands back a pointer. With ownsHandle false the
        /// wrapper takes an unowned handle, so disposing it does not release memory owned
        /// elsewhere.
        /// </summary>
        static object GObject.InstanceFactory.Create(IntPtr handle, bool ownsHandle)
            => new Uri(ownsHandle ? new GLib.Internal.UriOwnedHandle(handle) : GLib.Internal.UriOwnedHandle.FromUnowned(handle));

        /// <summary>
        /// Maps the native type id into the managed GObject.Type so the boxed URI can be recognised
        /// by the type system.
        /// </summary>
        public static GObject.Type GetGType() => GLib.Internal.Uri.GetGType();

        /// <summary>
        /// Creates a new [struct@GLib.Uri] from the given components according
        /// to `flags`.
        ///
        /// If `flags` contains %G_URI_FLAGS_ENCODED_QUERY, then `query` is
        /// expected to be already URI-encoded. This is a minor exception to
        /// the "either everything is encoded or nothing is" rule in order to
        /// allow `query` to be encoded separately from the other components.
        /// </summary>
        /// <param name="flags">
        /// Flags describing how to build the #GUri.
        /// </param>
        /// <param name="scheme">
        /// The URI scheme.
        /// </param>
        /// <param name="userinfo">
        /// The userinfo component, or `NULL`.
        /// </param>
        /// <param name="host">
        /// The host component, or `NULL`.
        /// </param>
        /// <param name="port">
        /// The port, or `-1`.
        /// </param>
        /// <param name="path">
        /// The path component.
        /// </param>
        /// <param name="query">
        /// The query component, or `NULL`.
        /// </param>
        /// <param name="fragment">
        /// The fragment, or `NULL`.
        /// </param>
        /// <returns>
        /// A new #GUri.
        /// </returns>
        [Version("2.66")]
        public static Uri Build(GLib.UriFlags flags, string? scheme, string? userinfo, string? host, int port, string path, string? query, string? fragment)
        {
            // Each argument becomes a native UTF-8 copy. Nullable handles let absent components
            // reach the native builder as null rather than as an empty string.
            var schemeMarshalled = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(scheme);
            var userinfoMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(userinfo);
            var hostMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(host);
            var pathMarshalled = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(path);
            var queryMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(query);
            var fragmentMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(fragment);
            // The native builder reads the marshalled buffers during this call, so they must stay
            // alive until it returns and are released only afterwards.
            var __result = Internal.Uri.Build(flags, schemeMarshalled, userinfoMarshalled, hostMarshalled, port, pathMarshalled, queryMarshalled, fragmentMarshalled);
            schemeMarshalled.Dispose();
            userinfoMarshalled.Dispose();
            hostMarshalled.Dispose();
            pathMarshalled.Dispose();
            queryMarshalled.Dispose();
            fragmentMarshalled.Dispose();
            // The returned handle is wrapped as an owned handle, so disposing the new Uri releases
            // the native URI.
            return new GLib.Uri(__result);
        }

        /// <summary>
        /// Creates a new [type@GLib.Uri] from the given components.
        /// </summary>
        /// <param name="flags">
        /// Flags describing how to build the #GUri.
        /// </param>
        /// <param name="scheme">
        /// The URI scheme.
        /// </param>
        /// <param name="user">
        /// The user name, or `NULL`.
        /// </param>
        /// <param name="password">
        /// The password, or `NULL`.
        /// </param>
        /// <param name="authParams">
        /// The auth params, or `NULL`.
        /// </param>
        /// <param name="host">
        /// The host component, or `NULL`.
        /// </param>
        /// <param name="port">
        /// The port, or `-1`.
        /// </param>
        /// <param name="path">
        /// The path component.
        /// </param>
        /// <param name="query">
        /// The query component, or `NULL`.
        /// </param>
        /// <param name="fragment">
        /// The fragment, or `NULL`.
        /// </param>
        /// <returns>
        /// A new #GUri.
        /// </returns>
        [Version("2.66")]
        public static Uri BuildWithUser(GLib.UriFlags flags, string? scheme, string? user, string? password, string? authParams, string? host, int port, string path, string? query, string? fragment)
        {
            // The user, password and auth params are given separately here instead of as a single
            // userinfo string, and each may be null independently.
            var schemeMarshalled = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(scheme);
            var userMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(user);
            var passwordMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(password);
            var authParamsMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(authParams);
            var hostMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(host);
            var pathMarshalled = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(path);
            var queryMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(query);
            var fragmentMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(fragment);
            // As in Build, the marshalled strings must outlive the native call and are released
            // only after it returns.
            var __result = Internal.Uri.BuildWithUser(flags, schemeMarshalled, userMarshalled, passwordMarshalled, authParamsMarshalled, hostMarshalled, port, pathMarshalled, queryMarshalled, fragmentMarshalled);
            schemeMarshalled.Dispose();
            userMarshalled.Dispose();
            passwordMarshalled.Dispose();
            authParamsMarshalled.Dispose();
            hostMarshalled.Dispose();
            pathMarshalled.Dispose();
            queryMarshalled.Dispose();
            fragmentMarshalled.Dispose();
            return new GLib.Uri(__result);
        }

        /// <summary>
        /// Returns the quark used for [type@GLib.Uri] errors.
        /// </summary>
        /// <returns>
        /// quark.
        /// </returns>
        public static GLib.Quark ErrorQuark()
        {
            // The native quark is converted to the managed Quark type, so callers can compare it
            // with the domain of a thrown GException.
            return Internal.Uri.ErrorQuark();
        }

        /// <summary>
        /// Escapes arbitrary data for use in a URI.
        ///
        /// Normally all characters that are not "unreserved" (i.e. ASCII
        /// alphanumerical characters plus dash, dot, underscore and tilde) are
        /// escaped. But if you specify characters in `reserved_chars_allowed`
        /// they are not escaped. This is useful for the “reserved” characters
        /// in the URI specification, since those are allowed unescaped in some
        /// portions of a URI.
        /// </summary>
        /// <param name="unescaped">
        /// the unescaped input data.
        /// </param>
        /// <param name="reservedCharsAllowed">
        /// a string of reserved characters that are allowed to be used, or `NULL`.
        /// </param>
        /// <returns>
        /// a newly allocated escaped text.
        /// </returns>
        [Version("2.66")]
        public static string EscapeBytes(Span<byte> unescaped, string? reservedCharsAllowed)
        {
            // A null set of allowed reserved characters is passed as null, so every character
            // outside the unreserved set is escaped.
            var reservedCharsAllowedMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(reservedCharsAllowed);
            // The span is passed as a reference to its first byte plus an explicit length, so
            // embedded zero bytes are escaped as data and do not end the input. For a 3-byte span
            // the native side reads exactly 3 bytes.
            var __result = Internal.Uri.EscapeBytes(ref MemoryMarshal.GetReference(unescaped), (nuint)unescaped.Length, reservedCharsAllowedMarshalled).ConvertToString();
            reservedCharsAllowedMarshalled.Dispose();
            return __result;
        }

        /// <summary>
        /// Escapes a string for use in a URI.
        ///
        /// Normally all characters that are not "unreserved" (i.e. ASCII
        /// alphanumerical characters plus dash, dot, underscore and tilde) are
        /// escaped. But if you specify characters in `reserved_chars_allowed`
        /// they are not escaped. This is useful for the “reserved” characters in
        /// the URI specification, since those are allowed unescaped in some portions
        /// of a URI.
        /// </summary>
        /// <param name="unescaped">
        /// The unescaped input string.
        /// </param>
        /// <param name="reservedCharsAllowed">
        /// A string of reserved characters that are
        ///  allowed to be used, or %NULL.
        /// </param>
        /// <param name="allowUtf8">
        /// %TRUE if the result can include UTF-8 characters.
        /// </param>
        /// <returns>
        /// An escaped version of @unescaped.
        /// </returns>
        [Version("2.16")]
        public static string EscapeString(string unescaped, string? reservedCharsAllowed, bool allowUtf8)
        {
            var unescapedMarshalled = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(unescaped);
            var reservedCharsAllowedMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(reservedCharsAllowed);
            // allowUtf8 decides whether non-ASCII UTF-8 sequences stay literal in the result or
            // are percent-encoded byte by byte.
            var __result = Internal.Uri.EscapeString(unescapedMarshalled, reservedCharsAllowedMarshalled, allowUtf8).ConvertToString();
            unescapedMarshalled.Dispose();
            reservedCharsAllowedMarshalled.Dispose();
            return __result;
        }

        /// <summary>
        /// Parses `uri_string` according to `flags`, to determine whether it is a
        /// valid [type@GLib.Uri].
        /// </summary>
        /// <param name="uriString">
        /// A string containing an absolute URI.
        /// </param>
        /// <param name="flags">
        /// Flags for parsing `uri_string`.
        /// </param>
        /// <returns>
        /// %TRUE if `uri_string` is parseable and valid.
        /// </returns>
        [Version("2.66")]
        public static bool IsValid(string uriString, GLib.UriFlags flags)
        {
            var uriStringMarshalled = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(uriString);
            // The boolean result is meaningful only when no error came back. A failed parse raises
            // a GException instead of returning false.
            var __result = Internal.Uri.IsValid(uriStringMarshalled, flags, out var __error);
            uriStringMarshalled.Dispose();
            // A set error handle means the native call failed. It is checked only after the input
            // string is released, so the UTF-8 copy is freed on both the success and failure
            // paths.
            if (!__error.IsInvalid) throw new GLib.GException(__error);
            return __result;
        }

        /// <summary>
        /// Joins the given components together according to `flags` to
        /// create an absolute URI string. `path` may not be %NULL (though it
        /// may be the empty string).
        ///
        /// When `host` is present, `path` must either be empty or begin with a
        /// slash (`/`) character. When `host` is not present, `path` cannot
        /// begin with `//`.
        ///
        /// If `flags` does not contain G_URI_FLAGS_ENCODED, then
        /// `query` and `fragment` are expected to be UTF-8 encoded.
        /// In the result, they will be encoded as necessary.
        ///
        /// The components of the returned URI string will be URI-encoded
        /// as necessary as they are added.
        /// </summary>
        /// <param name="flags">
        /// flags describing how to build the #GUri.
        /// </param>
        /// <param name="scheme">
        /// the URI scheme.
        /// </param>
        /// <param name="userinfo">
        /// the userinfo component, or `NULL`.
        /// </param>
        /// <param name="host">
        /// the host component, or `NULL`.
        /// </param>
        /// <param name="port">
        /// the port, or `-1`.
        /// </param>
        /// <param name="path">
        /// the path component.
        /// </param>
        /// <param name="query">
        /// the query component, or `NULL`.
        /// </param>
        /// <param name="fragment">
        /// the fragment, or `NULL`.
        /// </param>
        /// <returns>
        /// an absolute URI string.
        /// </returns>
        [Version("2.66")]
        public static string Join(GLib.UriFlags flags, string? scheme, string? userinfo, string? host, int port, string path, string? query, string? fragment)
        {
            // Unlike Build, the scheme is marshalled as nullable here, so a null scheme reaches
            // the native joiner as null.
            var schemeMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(scheme);
            var userinfoMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(userinfo);
            var hostMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(host);
            var pathMarshalled = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(path);
            var queryMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(query);
            var fragmentMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(fragment);
            // The joined string is copied into a managed string before the marshalled inputs are
            // released.
            var __result = Internal.Uri.Join(flags, schemeMarshalled, userinfoMarshalled, hostMarshalled, port, pathMarshalled, queryMarshalled, fragmentMarshalled).ConvertToString();
            schemeMarshalled.Dispose();
            userinfoMarshalled.Dispose();
            hostMarshalled.Dispose();
            pathMarshalled.Dispose();
            queryMarshalled.Dispose();
            fragmentMarshalled.Dispose();
            return __result;
        }

        /// <summary>
        /// Joins the given components together according to `flags` to
        /// create an absolute URI string. `path` may not be %NULL (though it
        /// may be the empty string).
        ///
        /// If `flags` does not contain %G_URI_FLAGS_ENCODED,
        /// then `query` and `fragment` are expected to be UTF-8 encoded.
        /// In the result, they will be encoded as necessary.
        ///
        /// The components of the returned URI string will be URI-encoded
        /// as necessary as they are added.
        /// </summary>
        /// <param name="flags">
        /// flags describing how to build the #GUri.
        /// </param>
        /// <param name="scheme">
        /// the URI scheme, or `NULL`.
        /// </param>
        /// <param name="user">
        /// the user name, or `NULL`.
        /// </param>
        /// <param name="password">
        /// the password, or `NULL`.
        /// </param>
        /// <param name="authParams">
        /// the auth params, or `NULL`.
        /// </param>
        /// <param name="host">
        /// the host component, or `NULL`.
        /// </param>
        /// <param name="port">
        /// the port, or `-1`.
        /// </param>
        /// <param name="path">
        /// the path component.
        /// </param>
        /// <param name="query">
        /// the query component, or `NULL`.
        /// </param>
        /// <param name="fragment">
        /// the fragment, or `NULL`.
        /// </param>
        /// <returns>
        /// an absolute URI string.
        /// </returns>
        [Version("2.66")]
        public static string JoinWithUser(GLib.UriFlags flags, string? scheme, string? user, string? password, string? authParams, string? host, int port, string path, string? query, string? fragment)
        {
            // Same ordering as Join: marshal everything, call native code, copy the result, then
            // release the inputs.
            var schemeMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(scheme);
            var userMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(user);
            var passwordMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(password);
            var authParamsMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(authParams);
            var hostMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(host);
            var pathMarshalled = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(path);
            var queryMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(query);
            var fragmentMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(fragment);
            var __result = Internal.Uri.JoinWithUser(flags, schemeMarshalled, userMarshalled, passwordMarshalled, authParamsMarshalled, hostMarshalled, port, pathMarshalled, queryMarshalled, fragmentMarshalled).ConvertToString();
            schemeMarshalled.Dispose();
            userMarshalled.Dispose();
            passwordMarshalled.Dispose();
            authParamsMarshalled.Dispose();
            hostMarshalled.Dispose();
            pathMarshalled.Dispose();
            queryMarshalled.Dispose();
            fragmentMarshalled.Dispose();
            return __result;
        }

        /// <summary>
        /// Parses a URI list conforming to RFC 2483 into individual URIs,
        /// ignoring comments and trimming whitespace.
        /// </summary>
        /// <param name="uriList">
        /// a URI list.
        /// </param>
        /// <returns>
        /// an array of strings holding the URIs in @uri_list.
        /// </returns>
        [Version("2.6")]
        public static string[] ListExtractUris(string uriList)
        {
            var uriListMarshalled = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(uriList);
            // A null native array is treated as unexpected and turned into an exception, so
            // callers always get an array. An input with no URIs gives an empty one.
            var __result = Internal.Uri.ListExtractUris(uriListMarshalled).ConvertToStringArray() ?? throw new Exception("Unexpected null value");
            uriListMarshalled.Dispose();
            return __result;
        }

        /// <summary>
        /// Parses `uri_string` according to `flags` and returns the result.
        ///
        /// If `flags` contains [flags@GLib.UriFlags.ENCODED], the `%`-encoding in
        /// `uri_string` is validated, and the `query` is preserved
        /// as-is, rather than being interpreted as
        /// `application/x-www-form-urlencoded` data.
        ///
        /// if `flags` does not contain [flags@GLib.UriFlags.ENCODED], then `uri_string` is
        /// expected to be UTF-8 encoded, and is `%`-encoded in the result. %NULL or
        /// invalid UTF-8 in `uri_string` will result in a %G_URI_ERROR_BAD_URI error.
        ///
        /// If `flags` contains [flags@GLib.UriFlags.NON_DNS] then `host` will be
        /// kept as-is; otherwise, `host` will be normalized to lowercase and
        /// have `%`-encodings decoded.
        /// </summary>
        /// <param name="uriString">
        /// a URI-reference.
        /// </param>
        /// <param name="flags">
        /// flags describing how to parse `uri_string`.
        /// </param>
        /// <returns>
        /// a new #GUri.
        /// </returns>
        [Version("2.66")]
        public static Uri Parse(string uriString, GLib.UriFlags flags)
        {
            var uriStringMarshalled = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(uriString);
            // On error the returned handle is not wrapped. The exception is thrown first, so no
            // Uri object exists for a failed parse.
            var __result = GLib.Internal.Uri.Parse(uriStringMarshalled, flags, out var __error);
            uriStringMarshalled.Dispose();
            if (!__error.IsInvalid) throw new GLib.GException(__error);
            return new GLib.Uri(__result);
        }

        /// <summary>
        /// Parses `params` into a #GHashTable representing the attributes and
        /// their corresponding values. The attributes are separated using any one
        /// of the characters in `separators`. If `case_insensitive` is %TRUE, the
        /// attributes are converted to lower case before being inserted into the
        /// hash table.
        /// </summary>
        /// <param name="params">
        /// the `;`-separated value to parse.
        /// </param>
        /// <param name="length">
        /// the length of the `params` string, or `-1` if it is %NULL-terminated.
        /// </param>
        /// <param name="separators">
        /// the separator byte character set between parameters. (usually `;`, but
        /// sometimes `&` or `,`).
        /// </param>
        /// <param name="flags">
        /// flags to modify the way the parameters are handled.
        /// </param>
        /// <returns>
        /// a new #GHashTable.
        /// </returns>
        [Version("2.66")]
        public static HashTable ParseParams(string @params, nint length, string separators, GLib.UriParamsFlags flags)
        {
            // length may be -1 to mean the whole nul-terminated string. Otherwise it counts bytes
            // of the UTF-8 copy, not UTF-16 characters.
            var paramsMarshalled = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(@params);
            var separatorsMarshalled = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(separators);
            // separators is a set of single bytes: each byte of its UTF-8 form acts as a separator
            // on its own, not as a multi-byte delimiter.
            var __result = GLib.Internal.Uri.ParseParams(paramsMarshalled, length, separatorsMarshalled, flags, out var __error);
            paramsMarshalled.Dispose();
            separatorsMarshalled.Dispose();
            if (!__error.IsInvalid) throw new GLib.GException(__error);
            // The hash table is wrapped only after the error check, so a parse failure never
            // yields a partly filled table.
            return new GLib.HashTable(__result);
        }

        /// <summary>
        /// Gets the scheme portion of a URI string. RFC 3986 decodes the scheme
        /// as:
        /// ```abnf
        /// URI = scheme ":" hier-part [ "?" query ] [ "#" fragment ]
        /// ```
        /// Common schemes include `file`, `https`, `svn+ssh`, etc.
        /// </summary>
        /// <param name="uri">
        /// a valid URI.
        /// </param>
        /// <returns>
        /// The "scheme" component of the URI, or
        /// %NULL on error.
        /// </returns>
        [Version("2.16")]
        public static string? ParseScheme(string uri)
        {
            var uriMarshalled = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(uri);
            // A string with no valid scheme yields null, which passes straight through as the
            // nullable return.
            var __result = Internal.Uri.ParseScheme(uriMarshalled).ConvertToString();
            uriMarshalled.Dispose();
            return __result;
        }

        /// <summary>
        /// Gets the scheme portion of a URI string.
        /// [RFC 3986](https://tools.ietf.org/html/rfc3986#section-3.1) decodes the scheme
        /// as:
        /// ```abnf
        /// URI = scheme ":" hier-part [ "?" query ] [ "#" fragment ]
        /// ```
        /// Common schemes include “file”, “https”, “svn+ssh”, etc.
        ///
        /// Unlike [func@Uri.parse_scheme], the returned scheme is normalized to
        /// all-lowercase and does not need to be freed.
        /// </summary>
        /// <param name="uri">
        /// a valid URI.
        /// </param>
        /// <returns>
        /// The “scheme” component of the URI, or
        /// %NULL on error. The returned string is normalized to all-lowercase, and
        /// interned via [func@GLib.intern_string], so it does not need to be freed.
        /// </returns>
        [Version("2.66")]
        public static string? PeekScheme(string uri)
        {
            var uriMarshalled = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(uri);
            // The native result is interned and lowercase. Only a managed copy is made here and
            // nothing is released, because the interned string is not owned by the caller.
            var __result = Internal.Uri.PeekScheme(uriMarshalled).ConvertToString();
            uriMarshalled.Dispose();
            return __result;
        }

        /// <summary>
        /// Parses `uri_ref` (which can be an [absolute][relative-absolute] or
        /// [relative][relative-absolute] URI) according to `flags`, and
        /// returns the result.
        ///
        /// See [method@GLib.Uri.parse] for some possible error codes, and for
        /// information about the `flags` parameter.
        /// </summary>
        /// <param name="baseUriString">
        /// a string representing a base URI.
        /// </param>
        /// <param name="uriRef">
        /// a string representing a relative or absolute URI.
        /// </param>
        /// <param name="flags">
        /// flags describing how to parse `uri`.
        /// </param>
        /// <returns>
        /// resolved URI string.
        /// </returns>
        [Version("2.66")]
        public static string ResolveRelative(string? baseUriString, string uriRef, GLib.UriFlags flags)
        {
            // A null base is allowed, in which case uriRef must resolve to an absolute URI on its
            // own.
            var baseUriStringMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(baseUriString);
            var uriRefMarshalled = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(uriRef);
            // Both input buffers are read during the call and released right after it, before the
            // error check.
            var __result = GLib.Internal.Uri.ResolveRelative(baseUriStringMarshalled, uriRefMarshalled, flags, out var __error);
            baseUriStringMarshalled.Dispose();
            uriRefMarshalled.Dispose();
            if (!__error.IsInvalid) throw new GLib.GException(__error);
            // The resolved string is converted only after the error check, so a failure never
            // yields a partial result.
            return __result.ConvertToString();
        }

        /// <summary>
        /// Parses `uri_ref` according to `flags` and, on success, returns %TRUE
        /// and fills in `scheme`, `userinfo`, `host`, `port`, `path`, `query` and
        /// `fragment` with the values from `uri_ref`. `scheme` and `path` will always
        /// be set. Any other field not present in `uri_ref` is set to %NULL.
        ///
        /// `path` may contain the empty string.
        ///
        /// See [method@GLib.Uri.parse] for more information about the flags.
        /// </summary>
        /// <param name="uriRef">
        /// the URI to parse.
        /// </param>
        /// <param name="flags">
        /// flags for parsing `uri_ref`.
        /// </param>
        /// <param name="scheme">
        /// on return, contains the scheme of the URI, which will be normalized to lowercase.
        /// </param>
        /// <param name="userinfo">
        /// on return, contains the user info of the URI, or %NULL.
        /// </param>
        /// <param name="host">
        /// on return, contains the host component of the URI, or %NULL.
        /// </param>
        /// <param name="port">
        /// on return, contains the port of the URI, or -1 if no port is present.
        /// </param>
        /// <param name="path">
        /// on return, contains the path component of the URI.
        /// </param>
        /// <param name="query">
        /// on return, contains the query component of the URI, or %NULL.
        /// </param>
        /// <param name="fragment">
        /// on return, contains the fragment of the URI, or %NULL.
        /// </param>
        /// <returns>
        /// %TRUE if @uri_ref parsed successfully.
        /// </returns>
        [Version("2.66")]
        public static bool Split(string uriRef, GLib.UriFlags flags, out string scheme, out string userinfo, out string host, out int port, out string path, out string query, out string fragment)
        {
            var uriRefMarshalled = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(uriRef);
            // port is written straight into the caller's out parameter. The string outputs come
            // back as native handles that are converted below.
            var __result = Internal.Uri.Split(uriRefMarshalled, flags, out var schemeOut, out var userinfoOut, out var hostOut, out port, out var pathOut, out var queryOut, out var fragmentOut, out var __error);
            uriRefMarshalled.Dispose();
            if (!__error.IsInvalid) throw new GLib.GException(__error);
            // Each output is copied into a managed string and its native handle disposed at once.
            // Components absent from uriRef come back as null.
            scheme = schemeOut.ConvertToString();
            schemeOut.Dispose();
            userinfo = userinfoOut.ConvertToString();
            userinfoOut.Dispose();
            host = hostOut.ConvertToString();
            hostOut.Dispose();
            path = pathOut.ConvertToString();
            pathOut.Dispose();
            query = queryOut.ConvertToString();
            queryOut.Dispose();
            fragment = fragmentOut.ConvertToString();
            fragmentOut.Dispose();
            return __result;
        }

        /// <summary>
        /// Parses `uri_string` according to `flags` and, on success, returns %TRUE
        /// and fills in `scheme`, `host`, and `port` with the results.
        ///
        /// This is similar to [func@GLib.Uri.split], but only retrieves
        /// the network location (scheme, host, and port) portion of the URI,
        /// rather than splitting out all components.
        /// </summary>
        /// <param name="uriString">
        /// the URI to parse.
        /// </param>
        /// <param name="flags">
        /// flags for parsing `uri_string`.
        /// </param>
        /// <param name="scheme">
        /// on return, contains the scheme of the URI, which will be normalized to lowercase.
        /// </param>
        /// <param name="host">
        /// on return, contains the host of the URI.
        /// </param>
        /// <param name="port">
        /// on return, contains the port of the URI.
        /// </param>
        /// <returns>
        /// %TRUE if @uri_string parsed successfully.
        /// </returns>
        [Version("2.66")]
        public static bool SplitNetwork(string uriString, GLib.UriFlags flags, out string? scheme, out string? host, out int port)
        {
            var uriStringMarshalled = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(uriString);
            // Only scheme, host and port are extracted. The path, query and other components are
            // not returned.
            var __result = Internal.Uri.SplitNetwork(uriStringMarshalled, flags, out var schemeOut, out var hostOut, out port, out var __error);
            uriStringMarshalled.Dispose();
            if (!__error.IsInvalid) throw new GLib.GException(__error);
            // Scheme and host are copied before their native handles are released, so the managed
            // strings stay valid after disposal.
            scheme = schemeOut.ConvertToString();
            schemeOut.Dispose();
            host = hostOut.ConvertToString();
            hostOut.Dispose();
            return __result;
        }

        /// <summary>
        /// Parses `uri_ref` according to `flags` and, on success, returns %TRUE
        /// and fills in `scheme`, `user`, `password`, `auth_params`, `host`, `port`,
        /// `path`, `query` and `fragment` with the values from `uri_ref`. `scheme`
        /// and `path` will always be set. Any other field not present in `uri_ref`
        /// will be set to %NULL.
        ///
        /// `path` may contain the empty string.
        ///
        /// See [method@GLib.Uri.parse] for more information about the flags.
        /// </summary>
        /// <param name="uriRef">
        /// the URI to parse.
        /// </param>
        /// <param name="flags">
        /// flags for parsing `uri_ref`.
        /// </param>
        /// <param name="scheme">
        /// on return, contains the scheme of the URI, which will be normalized to
        ///  lowercase.
        /// </param>
        /// <param name="user">
        /// on return, contains the user of the URI, or %NULL.
        /// </param>
        /// <param name="password">
        /// on return, contains the password of the URI, or %NULL.
        /// </param>
        /// <param name="authParams">
        /// on return, contains the auth_params of the URI, or %NULL.
        /// </param>
        /// <param name="host">
        /// on return, contains the host component of the URI, or %NULL.
        /// </param>
        /// <param name="port">
        /// on return, contains the port of the URI, or -1 if no port is present.
        /// </param>
        /// <param name="path">
        /// on return, contains the path component of the URI.
        /// </param>
        /// <param name="query">
        /// on return, contains the query component of the URI, or %NULL.
        /// </param>
        /// <param name="fragment">
        /// on return, contains the fragment component of the URI, or %NULL.
        /// </param>
        /// <returns>
        /// %TRUE if @uri_ref parsed successfully.
        /// </returns>
        [Version("2.66")]
        public static bool SplitWithUser(string uriRef, GLib.UriFlags flags, out string scheme, out string? user, out string? password, out string? authParams, out string? host, out int port, out string path, out string? query, out string? fragment)
        {
            var uriRefMarshalled = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(uriRef);
            // Same pattern as Split, but userinfo is split into user, password and auth params.
            // How it is split depends on the flags.
            var __result = Internal.Uri.SplitWithUser(uriRefMarshalled, flags, out var schemeOut, out var userOut, out var passwordOut, out var authParamsOut, out var hostOut, out port, out var pathOut, out var queryOut, out var fragmentOut, out var __error);
            uriRefMarshalled.Dispose();
            if (!__error.IsInvalid) throw new GLib.GException(__error);
            // All nine string outputs follow the same convert-then-dispose order, so no managed
            // string refers to freed native memory.
            scheme = schemeOut.ConvertToString();
            schemeOut.Dispose();
            user = userOut.ConvertToString();
            userOut.Dispose();
            password = passwordOut.ConvertToString();
            passwordOut.Dispose();
            authParams = authParamsOut.ConvertToString();
            authParamsOut.Dispose();
            host = hostOut.ConvertToString();
            hostOut.Dispose();
            path = pathOut.ConvertToString();
            pathOut.Dispose();
            query = queryOut.ConvertToString();
            queryOut.Dispose();
            fragment = fragmentOut.ConvertToString();
            fragmentOut.Dispose();
            return __result;
        }

        /// <summary>
        /// Unescapes an escaped string as binary data.
        ///
        /// In contrast to [func@GLib.Uri.unescape_string], this allows nul bytes
        /// and returns a #GBytes.
        ///
        /// If any ‘illegal’ bytes (as specified by `illegal_characters`) are
        /// present in the unescaped output, %G_URI_ERROR_BAD_URI will
        /// be returned. %G_URI_ERROR_BAD_URI will also be returned if
        /// `escaped_string` contains invalid escape sequences.
        /// </summary>
        /// <param name="escapedString">
        /// a URI-escaped string.
        /// </param>
        /// <param name="length">
        /// the length of `escaped_string` to unescape, or
        ///  `-1` if it is nul-terminated.
        /// </param>
        /// <param name="illegalCharacters">
        /// a string containing a sequence of bytes which must not appear
        ///  in the unescaped result, or %NULL.
        /// </param>
        /// <returns>
        /// a new #GBytes containing the unescaped data.
        /// </returns>
        [Version("2.66")]
        public static Bytes UnescapeBytes(string escapedString, nint length, string? illegalCharacters)
        {
            // length counts bytes of the UTF-8 copy; -1 reads up to the terminating nul. Zero
            // bytes in the decoded output are kept in the returned Bytes.
            var escapedStringMarshalled = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(escapedString);
            var illegalCharactersMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(illegalCharacters);
            var __result = Internal.Uri.UnescapeBytes(escapedStringMarshalled, length, illegalCharactersMarshalled, out var __error);
            escapedStringMarshalled.Dispose();
            illegalCharactersMarshalled.Dispose();
            if (!__error.IsInvalid) throw new GLib.GException(__error);
            // The Bytes is built only after the error check, so invalid escapes or illegal
            // characters always surface as a GException.
            return new GLib.Bytes(__result);
        }

        /// <summary>
        /// Unescapes a segment of an escaped string.
        /// </summary>
        /// <param name="escapedString">
        /// a URI-escaped segment.
        /// </param>
        /// <param name="escapedStringEnd">
        /// a pointer to the end of `escaped_string`,
        ///  or %NULL if it is nul-terminated.
        /// </param>
        /// <param name="illegalCharacters">
        /// a string of illegal
        ///  characters not to be allowed, or %NULL.
        /// </param>
        /// <returns>
        /// an unescaped version of `escaped_string` up to
        /// either the terminating nul byte or `escaped_string_end`.
        /// </returns>
        [Version("2.16")]
        public static string UnescapeSegment(string? escapedString, string? escapedStringEnd, string? illegalCharacters)
        {
            // escapedStringEnd is the tail of escapedString where unescaping stops: only the head
            // before it is passed, with a null end, so GLib reads it to its terminating nul.
            var escapedStringMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(escapedStringEnd is null ? escapedString : escapedString[..^escapedStringEnd.Length]);
            var escapedStringEndMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(null);
            var illegalCharactersMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(illegalCharacters);
            var __result = Internal.Uri.UnescapeSegment(escapedStringMarshalled, escapedStringEndMarshalled, illegalCharactersMarshalled).ConvertToString();
            escapedStringMarshalled.Dispose();
            escapedStringEndMarshalled.Dispose();
            illegalCharactersMarshalled.Dispose();
            return __result;
        }

        /// <summary>
        /// Unescapes an escaped string.
        ///
        /// If any of the characters in `illegal_characters` or the byte `0` appears
        /// as a result of unescaping, then %NULL will be returned.
        /// </summary>
        /// <param name="escapedString">
        /// an escaped string to be unescaped.
        /// </param>
        /// <param name="illegalCharacters">
        /// a string of illegal
        ///  characters not to be allowed, or %NULL.
        /// </param>
        /// <returns>
        /// a newly allocated unescaped string.
        /// </returns>
        [Version("2.16")]
        public static string UnescapeString(string escapedString, string? illegalCharacters)
        {
            var escapedStringMarshalled = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(escapedString);
            var illegalCharactersMarshalled = GLib.Internal.NullableUtf8StringOwnedHandle.Create(illegalCharacters);
            // If decoding produces a zero byte or an illegal character, the native result is null,
            // and that null is passed through the conversion.
            var __result = Internal.Uri.UnescapeString(escapedStringMarshalled, illegalCharactersMarshalled).ConvertToString();
            escapedStringMarshalled.Dispose();
            illegalCharactersMarshalled.Dispose();
            return __result;
        }

        /// <summary>
        /// Gets `uri`'s authentication parameters, which may contain
        /// percent-encoding, depending on the flags with which `uri` was created.
        /// (If `uri` was not created with %G_URI_FLAGS_HAS_AUTH_PARAMS then this
        /// will always be %NULL.)
        /// </summary>
        /// <returns>
        /// `uri`'s authentication parameters.
        /// </returns>
        [Version("2.66")]
        public string GetAuthParams()
        {
            // Auth params come from the wrapped handle. Without the has-auth-params flag at
            // construction the native value is null.
            return Internal.Uri.GetAuthParams(Handle).ConvertToString();
        }

        /// <summary>
        /// Gets `uri`'s flags set upon construction.
        /// </summary>
        /// <returns>
        /// `uri`'s flags.
        /// </returns>
        [Version("2.66")]
        public GLib.UriFlags GetFlags()
        {
            // The flags returned are exactly those the URI was built or parsed with. They decide
            // whether the string getters return encoded text.
            return Internal.Uri.GetFlags(Handle);
        }

        /// <summary>
        /// Gets `uri`'s fragment, which may contain percent-encoding, depending
        /// on the flags with which `uri` was created.
        /// </summary>
        /// <returns>
        /// `uri`'s fragment.
        /// </returns>
        [Version("2.66")]
        public string GetFragment()
        {
            // Each getter copies the component into a managed string and does not free the native
            // one, which stays owned by the URI.
            return Internal.Uri.GetFragment(Handle).ConvertToString();
        }

        /// <summary>
        /// Gets `uri`'s host. This will never have percent-encoding in it, but it may be
        /// an IP-literal, in which case the IPv6 address will be returned without
        /// the enclosing `[]`. (Note that the square brackets are still required in the
        /// string representation returned by [method@Uri.to_string]; this form is a
        /// compromise between ensuring it is usable in the host field of a URI, while still
        /// making it easy to pass to functions like [func@Gio.InetAddress.new_from_string]
        /// which will accept the un-bracketed form.)
        ///
        /// If `uri` was not parsed with %G_URI_FLAGS_NON_DNS and its host is not an
        /// IP-literal, this will be normalized to lowercase, and have
        /// all %-encodings decoded.
        ///
        /// (In the case of non-DNS hosts, normalization into host/port/userinfo can
        /// have security issues. See [method@GLib.Uri.parse].)
        /// </summary>
        /// <returns>
        /// `uri`'s host.
        /// </returns>
        [Version("2.66")]
        public string GetHost()
        {
            // An IPv6 literal comes back without its brackets, so it cannot be pasted into a URI
            // string unchanged.
            return Internal.Uri.GetHost(Handle).ConvertToString();
        }

        /// <summary>
        /// Gets `uri`'s password, which may contain percent-encoding, depending on
        /// the flags with which `uri` was created.
        /// </summary>
        /// <returns>
        /// `uri`'s password.
        /// </returns>
        [Version("2.66")]
        public string GetPassword()
        {
            return Internal.Uri.GetPassword(Handle).ConvertToString();
        }

        /// <summary>
        /// Gets `uri`'s path, which may contain percent-encoding, depending on
        /// the flags with which `uri` was created.
        /// </summary>
        /// <returns>
        /// the path.
        /// </returns>
        [Version("2.66")]
        public string GetPath()
        {
            return Internal.Uri.GetPath(Handle).ConvertToString();
        }

        /// <summary>
        /// Gets `uri`'s port, or -1 if no port was specified.
        /// </summary>
        /// <returns>
        /// `uri`'s port.
        /// </returns>
        [Version("2.66")]
        public int GetPort()
        {
            // -1 means no port was given. Any other value is the explicit port, not a scheme
            // default.
            return Internal.Uri.GetPort(Handle);
        }

        /// <summary>
        /// Gets `uri`'s query, which may contain percent-encoding, depending on
        /// the flags with which `uri` was created.
        /// </summary>
        /// <returns>
        /// `uri`'s query.
        /// </returns>
        [Version("2.66")]
        public string? GetQuery()
        {
            return Internal.Uri.GetQuery(Handle).ConvertToString();
        }

        /// <summary>
        /// Gets `uri`'s scheme. Note that this will always be all-lowercase,
        /// regardless of the string or strings that `uri` was created from.
        /// </summary>
        /// <returns>
        /// `uri`'s scheme.
        /// </returns>
        [Version("2.66")]
        public string GetScheme()
        {
            // The scheme is always lowercase whatever the input case, so it can be compared
            // directly with lowercase literals.
            return Internal.Uri.GetScheme(Handle).ConvertToString();
        }

        /// <summary>
        /// Gets the "username" component of `uri`'s userinfo, which may contain
        /// percent-encoding, depending on the flags with which `uri` was created.
        /// If `uri` was not created with %G_URI_FLAGS_HAS_PASSWORD or
        /// %G_URI_FLAGS_HAS_AUTH_PARAMS, this is equivalent to
        /// [method@GLib.Uri.get_userinfo].
        /// </summary>
        /// <returns>
        /// `uri`'s user.
        /// </returns>
        [Version("2.66")]
        public string GetUser()
        {
            // Without the has-password or has-auth-params flags this gives the same value as
            // GetUserinfo.
            return Internal.Uri.GetUser(Handle).ConvertToString();
        }

        /// <summary>
        /// Gets `uri`'s userinfo, which may contain percent-encoding, depending on the
        /// flags with which `uri` was created.
        /// </summary>
        /// <returns>
        /// `uri`'s userinfo.
        /// </returns>
        [Version("2.66")]
        public string GetUserinfo()
        {
            return Internal.Uri.GetUserinfo(Handle).ConvertToString();
        }

        /// <summary>
        /// Parses `uri_ref` according to `flags` and, if it is a
        /// [relative URI][relative-absolute], resolves it relative to `base_uri`.
        /// If the result is not a valid absolute URI, it will be discarded, and an
        /// error returned.
        /// </summary>
        /// <param name="uriRef">
        /// a string representing a relative or absolute URI.
        /// </param>
        /// <param name="flags">
        /// flags describing how to parse `uri_ref`.
        /// </param>
        /// <returns>
        /// the resolved #GUri
        /// </returns>
        [Version("2.66")]
        public Uri ParseRelative(string uriRef, GLib.UriFlags flags)
        {
            var uriRefMarshalled = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(uriRef);
            // This instance acts as the base URI, and uriRef is resolved against it. An error is
            // raised if the result is not a valid absolute URI.
            var __result = GLib.Internal.Uri.ParseRelative(Handle, uriRefMarshalled, flags, out var __error);
            uriRefMarshalled.Dispose();
            if (!__error.IsInvalid) throw new GLib.GException(__error);
            return new GLib.Uri(__result);
        }

        /// <summary>
        /// Increments the reference count of `uri`.
        /// </summary>
        /// <returns>
        /// `uri` (with an additional reference).
        /// </returns>
        [Version("2.66")]
        public Uri Ref()
        {
            // The extra native reference is placed in a new wrapper with its own owned handle, so
            // disposing either wrapper leaves the other usable.
            return new GLib.Uri(Internal.Uri.Ref(Handle));
        }

        /// <summary>
        /// Returns a string representing `uri`.
        ///
        /// This is not guaranteed to return a string which is identical to the
        /// string that `uri` was parsed from. However, it is guaranteed
        /// that if `uri` was parsed from a valid URI string, then the returned
        /// string will also be valid, and will be
        /// equivalent to the original (meaning they resolve the same way, and
        /// where relevant, have all the same encoded characters).
        ///
        /// If `uri` was not parsed from a valid URI, the result may not be valid.
        /// </summary>
        /// <returns>
        /// a string representing `uri`.
        /// </returns>
        [Version("2.66")]
        public override string ToString()
        {
            // Overrides object.ToString, so printing or interpolating a Uri gives its URI text.
            return Internal.Uri.ToString(Handle).ConvertToString();
        }

        /// <summary>
        /// Returns a string representing `uri`, subject to the options in
        /// `flags`. See [method@GLib.Uri.to_string] and [flags@GLib.UriHideFlags]
        /// for more details.
        /// </summary>
        /// <param name="flags">
        /// flags describing what to hide when converting `uri` to a string.
        /// </param>
        /// <returns>
        /// a string representing `uri`, subject to the options in
        /// `flags`.
        /// </returns>
        [Version("2.66")]
        public string ToStringPartial(GLib.UriHideFlags flags)
        {
            // The hide flags only leave parts out of the output string. The URI itself is
            // unchanged.
            return Internal.Uri.ToStringPartial(Handle, flags).ConvertToString();
        }

        /// <summary>
        /// Decrements the reference count of `uri`.
        /// </summary>
        [Version("2.66")]
        public void Unref()
        {
            // Drops a native reference of its own (the unowned copy), so Handle keeps the one it
            // owns and its later Dispose stays a separate release.
            Internal.Uri.Unref(Handle.UnownedCopy());
        }

        /// <summary>
        /// Exposes the raw pointer for the boxed-record interface. It stays valid only while this
        /// wrapper is alive and not disposed.
        /// </summary>
        IntPtr BoxedRecord.GetHandle()
            => Handle.DangerousGetHandle();

        public bool Equals(Uri other)
        {
            if (other is null)
                return false;

            // Same-instance check, which skips the handle comparison.
            if (this == other)
                return true;

            // Two wrappers are equal when their handles compare equal, which can hold for distinct
            // wrappers around the same native URI.
            return Handle.Equals(other.Handle);
        }

        public override bool Equals(object obj)
            => this == obj || (obj is Uri asUri && Equals(asUri));

        /// <summary>
        /// The hash comes from the handle so that it matches the handle-based Equals.
        /// </summary>
        public override int GetHashCode()
            => Handle.GetHashCode();

        /// <summary>
        /// Releases the owned native URI. Wrappers made through Ref hold their own handles and are
        /// unaffected.
        /// </summary>
        public void Dispose()
            => Handle.Dispose();
    }
}
