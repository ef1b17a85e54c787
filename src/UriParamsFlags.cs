/*
 * Options for splitting a URI parameter string into attribute and value pairs.
 */
using System;

namespace GLib;

[Flags]
public enum UriParamsFlags : uint
{
	None = 0,
	CaseInsensitive = 1,
	WwwForm = 2,
	ParseRelaxed = 4
}
