/*
 * Options for parsing, building and encoding URIs with GLib's GUri functions.
 */
using System;

namespace GLib;

[Flags]
public enum UriFlags : uint
{
	None = 0,
	ParseRelaxed = 1,
	HasPassword = 2,
	HasAuthParams = 4,
	Encoded = 8,
	NonDns = 16,
	EncodedQuery = 32,
	EncodedPath = 64,
	EncodedFragment = 128,
	SchemeNormalize = 256
}
