/*
 * Flags for loading a key file: keep comments, keep translations, or neither.
 */
using System;

namespace GLib;

[Flags]
public enum KeyFileFlags : uint
{
	None = 0,
	KeepComments = 1,
	KeepTranslations = 2
}
