/*
 * Parts of a URI that ToStringPartial leaves out of its string.
 */
using System;

namespace GLib;

[Flags]
public enum UriHideFlags : uint
{
	None = 0,
	Userinfo = 1,
	Password = 2,
	AuthParams = 4,
	Query = 8,
	Fragment = 16
}
