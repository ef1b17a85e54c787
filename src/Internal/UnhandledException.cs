using System;

namespace GLib.Internal;

/// <summary>
/// Reports an exception thrown by a managed callback that native code called; the handler
/// rethrows it afterwards.
/// </summary>
public static class UnhandledException
{
	public static void Raise(Exception exception)
	{
		Console.Error.WriteLine($"Unhandled exception in a GLib callback: {exception}");
	}
}
