/*
 * Wraps a managed GLib.Func as a native callback that drops the user data, reports any exception,
 * then rethrows it.
 */
using System;

namespace GLib.Internal;

public class FuncCallHandler
{
	public Func NativeCallback;

	GLib.Func managedCallback;

	public FuncCallHandler(GLib.Func managed) {
		this.managedCallback = managed;
		this.NativeCallback = (nint data, nint userData) => {
			try {
				this.managedCallback(data);
			} catch (Exception e) {
				UnhandledException.Raise(e);
				throw;
			}
		};
	}
}
