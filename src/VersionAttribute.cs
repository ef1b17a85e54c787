using System;

namespace GLib;

/// <summary>
/// Names the GLib release that brought the native entry point a member calls.
/// </summary>
[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
public sealed class VersionAttribute : Attribute
{
	public string Version { get; }

	public VersionAttribute(string version)
	{
		Version = version;
	}
}
