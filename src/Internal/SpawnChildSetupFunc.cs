/*
 * Adapts a managed GLib.SpawnChildSetupFunc to a cdecl delegate that native code calls with one
 * data pointer, passed on unchanged to the managed callback. The four handler classes differ only
 * in lifetime: the async one frees its GCHandle after the callback returns, the call one takes no
 * GCHandle, the forever one never frees its handle, and the notified one frees it when native code
 * invokes DestroyNotify. Every variant passes an exception to UnhandledException.Raise and then
 * rethrows it.
 */
using System;
using System.Runtime.InteropServices;

namespace GLib.Internal;

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void SpawnChildSetupFunc(nint data);

public class SpawnChildSetupFuncAsyncHandler
{
	public SpawnChildSetupFunc NativeCallback;

	GLib.SpawnChildSetupFunc managedCallback;
	GCHandle gch;

	public SpawnChildSetupFuncAsyncHandler(GLib.SpawnChildSetupFunc managed) {
		this.managedCallback = managed;
		// Keeps this handler and its delegate reachable until the single call frees the handle.
		this.gch = GCHandle.Alloc(this);
		this.NativeCallback = (nint data) => {
			try {
				this.managedCallback(data);
				// Reached only after the callback returns, which ends the rooting taken in the
				// constructor.
				gch.Free();
			} catch (Exception e) {
				UnhandledException.Raise(e);
				throw;
			}
		};
	}
}

public class SpawnChildSetupFuncCallHandler
{
	public SpawnChildSetupFunc NativeCallback;

	GLib.SpawnChildSetupFunc managedCallback;

	public SpawnChildSetupFuncCallHandler(GLib.SpawnChildSetupFunc managed) {
		this.managedCallback = managed;
		this.NativeCallback = (nint data) => {
			try {
				this.managedCallback(data);
			} catch (Exception e) {
				UnhandledException.Raise(e);
				throw;
			}
		};
	}
}

public class SpawnChildSetupFuncForeverHandler
{
	public SpawnChildSetupFunc NativeCallback;

	GLib.SpawnChildSetupFunc managedCallback;
	GCHandle gch;

	public SpawnChildSetupFuncForeverHandler(GLib.SpawnChildSetupFunc managed) {
		this.managedCallback = managed;
		// This handle is never freed, so the delegate stays valid for as long as the process runs.
		this.gch = GCHandle.Alloc(this);
		this.NativeCallback = (nint data) => {
			try {
				this.managedCallback(data);
			} catch (Exception e) {
				UnhandledException.Raise(e);
				throw;
			}
		};
	}
}

public class SpawnChildSetupFuncNotifiedHandler
{
	public SpawnChildSetupFunc NativeCallback;
	public DestroyNotify DestroyNotify;

	GLib.SpawnChildSetupFunc managedCallback;
	GCHandle gch;

	public SpawnChildSetupFuncNotifiedHandler(GLib.SpawnChildSetupFunc managed) {
		this.DestroyNotify = this.DestroyCallback;
		this.managedCallback = managed;
		// With a null callback both native pointers are null and no GCHandle is allocated.
		if (this.managedCallback==null) {
			this.NativeCallback = null;
			this.DestroyNotify = null;
			return;
		}
		this.gch = GCHandle.Alloc(this);
		this.NativeCallback = (nint data) => {
			try {
				this.managedCallback(data);
			} catch (Exception e) {
				UnhandledException.Raise(e);
				throw;
			}
		};
	}
	/// <summary>
	/// Native code calls this after its last use of the callback; freeing the handle lets the
	/// handler be collected.
	/// </summary>
	void DestroyCallback(nint userData) => gch.Free();
}
