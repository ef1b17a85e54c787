using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace GLib.Internal;

/// <summary>
/// Loads the native libraries behind the DllImport names: a library of that name beside the
/// application comes first, else "GLib" and "GObject" load the system's GLib.
/// </summary>
internal static class ImportResolver
{
	[ModuleInitializer]
	internal static void Register()
		=> NativeLibrary.SetDllImportResolver(typeof(ImportResolver).Assembly, Resolve);

	private static nint Resolve(string libraryName, Assembly assembly, DllImportSearchPath? searchPath)
	{
		if (NativeLibrary.TryLoad(libraryName, assembly, searchPath, out var handle))
			return handle;
		var systemName = libraryName switch
		{
			"GLib" => "libglib-2.0.so.0",
			"GObject" => "libgobject-2.0.so.0",
			_ => null
		};
		return systemName is not null && NativeLibrary.TryLoad(systemName, out handle) ? handle : nint.Zero;
	}
}
