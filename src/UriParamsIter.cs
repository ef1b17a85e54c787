using System;
using System.Diagnostics.CodeAnalysis;

namespace GLib
{
    /// <summary>
    /// Parses a URI parameter string of the form `attribute=value` pairs, which
    /// are separated by the given separators. This is most commonly seen within
    /// the query and fragment components of a #GUri, where the separator is
    /// usually `;` or `&`, but this iterator can be used for any similar form.
    ///
    /// For each `attribute=value` pair, [method@GLib.UriParamsIter.next] will return
    /// the attribute and value (optionally decoding the `value`).
    /// </summary>
    public sealed class UriParamsIter
    {
        /// <summary>
        /// The handle owns the iterator's native storage for as long as this wrapper is alive.
        /// </summary>
        public GLib.Internal.UriParamsIterOwnedHandle Handle { get; }

        private GLib.Internal.NonNullableUtf8StringOwnedHandle paramsCopy;

        /// <summary>
        /// Initializes a <see cref="UriParamsIter"/> object for the specified handle
        /// without increasing its reference count (NOT yet supported), or
        /// claiming ownership (currently the memory is being freed when this is
        /// disposed) -- unless the specified handle is <see cref="IsInvalid"/>,
        /// in which case no object is initialized.
        /// </summary>
        /// <param name="handle">
        /// Handle to the memory location.
        /// </param>
        public UriParamsIter(GLib.Internal.UriParamsIterOwnedHandle handle)
        {
            // Unlike Uri, no memory pressure is registered here for the native allocation.
            Handle = handle;
        }

        /// <summary>
        /// Initializes a <see cref="UriParamsIter" /> object, allocating unmanaged memory for it unconditionally.
        /// </summary>
        public UriParamsIter()
            : this(GLib.Internal.UriParamsIterOwnedHandle.Create())
        {
        }

        /// <summary>
        /// Initializes a #GUriParamsIter to iterate over the
        /// parameters in `params`.
        ///
        /// `separators` should contain the character which separate key-value pairs
        /// and may include `&` if not in [flags@GLib.UriParamsFlags.WWW_FORM].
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
        [Version("2.66")]
        public void Init(string @params, nint length, string separators, GLib.UriParamsFlags flags)
        {
            var paramsMarshalled = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(@params);
            var separatorsMarshalled = GLib.Internal.NonNullableUtf8StringOwnedHandle.Create(separators);
            // Init resets the iterator to the start of params. length -1 means up to the nul
            // terminator, and separators is a set of bytes. The iterator keeps pointers into the
            // native copy of params, so that copy lives as long as this wrapper.
            Internal.UriParamsIter.Init(Handle, paramsMarshalled, length, separatorsMarshalled, flags);
            paramsCopy = paramsMarshalled;
            separatorsMarshalled.Dispose();
        }

        /// <summary>
        /// Advances `iter` and retrieves the next parameter.
        ///
        /// If %FALSE is returned, there are no more parameters to be parsed in the
        /// `iter`, and `attribute` and `value` are not set.
        ///
        /// If %TRUE is returned, `attribute` and `value` are always set, but `value`
        /// may be an empty string.
        /// </summary>
        /// <param name="attribute">
        /// on return, set to the key of the next parameter.
        /// </param>
        /// <param name="value">
        /// on return, set to the
        /// value of the found parameter.
        /// </param>
        /// <returns>
        /// %FALSE if there are no more parameters to parse.
        /// </returns>
        [Version("2.66")]
        public bool Next(out string attribute, out string value)
        {
            // Advances the native iterator in place, so each call consumes one parameter.
            var __result = Internal.UriParamsIter.Next(Handle, out var attributeOut, out var valueOut, out var __error);
            // The iterator points into paramsCopy, which must outlive the native call.
            GC.KeepAlive(paramsCopy);
            // A malformed parameter raises a GException and the out values are not assigned.
            if (!__error.IsInvalid) throw new GLib.GException(__error);
            // Attribute and value are copied before their native handles are freed. When the
            // result is false they carry no parameter.
            attribute = attributeOut.ConvertToString();
            attributeOut.Dispose();
            value = valueOut.ConvertToString();
            valueOut.Dispose();
            return __result;
        }

        public bool Equals(UriParamsIter other)
        {
            if (other is null)
                return false;

            if (this == other)
                return true;

            // Equality compares native handles, so two wrappers around the same iterator memory
            // are equal.
            return Handle.Equals(other.Handle);
        }

        public override bool Equals(object obj)
            => this == obj || (obj is UriParamsIter asUriParamsIter && Equals(asUriParamsIter));

        public override int GetHashCode()
            => Handle.GetHashCode();
    }
}
