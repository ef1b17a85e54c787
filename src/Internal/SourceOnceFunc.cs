/*
 * Adapts a managed GLib.SourceOnceFunc to a cdecl delegate that native code can call with one
 * pointer argument, which the managed callback never receives. The four handler classes differ
 * only in how long they stay rooted: the async one frees its GCHandle after the callback returns,
 * the call one takes no GCHandle, the forever one never frees its handle, and the notified one
 * frees it when native code invokes DestroyNotify. Every variant passes an exception to
 * UnhandledException.Raise and then rethrows it.
 */
using System;
using System.Runtime.InteropServices;

namespace GLib.Internal;

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void SourceOnceFunc(nint userData);

public class SourceOnceFuncAsyncHandler
{
	public SourceOnceFunc NativeCallback;

	GLib.SourceOnceFunc managedCallback;
	GCHandle gch;

	public SourceOnceFuncAsyncHandler(GLib.SourceOnceFunc managed) {
		this.managedCallback = managed;
		// Roots this handler, and with it NativeCallback, so the delegate is not collected while
		// native code still holds its pointer.
		this.gch = GCHandle.Alloc(this);
		this.NativeCallback = (nint userData) => {
			try {
				this.managedCallback();
				gch.Free();
			} catch (Exception e) {
				UnhandledException.Raise(e);
				throw;
			}
		};
	}
}

public class SourceOnceFuncCallHandler
{
	public SourceOnceFunc NativeCallback;

	GLib.SourceOnceFunc managedCallback;

	public SourceOnceFuncCallHandler(GLib.SourceOnceFunc managed) {
		this.managedCallback = managed;
		this.NativeCallback = (nint userData) => {
			try {
				this.managedCallback();
			} catch (Exception e) {
				UnhandledException.Raise(e);
				throw;
			}
		};
	}
}

public class SourceOnceFuncForeverHandler
{
	public SourceOnceFunc NativeCallback;

	GLib.SourceOnceFunc managedCallback;
	GCHandle gch;

	public SourceOnceFuncForeverHandler(GLib.SourceOnceFunc managed) {
		this.managedCallback = managed;
		this.gch = GCHandle.Alloc(this);
		this.NativeCallback = (nint userData) => {
			try {
				this.managedCallback();
			} catch (Exception e) {
				UnhandledException.Raise(e);
				throw;
			}
		};
	}
}

public class SourceOnceFuncNotifiedHandler
{
	public SourceOnceFunc NativeCallback;
	public DestroyNotify DestroyNotify;

	GLib.SourceOnceFunc managedCallback;
	GCHandle gch;

	public SourceOnceFuncNotifiedHandler(GLib.SourceOnceFunc managed) {
		this.DestroyNotify = this.DestroyCallback;
		this.managedCallback = managed;
		// DestroyNotify was set above and is cleared again here, so a null callback gives null for
		// both native pointers and allocates no GCHandle.
		if (this.managedCallback==null) {
			this.NativeCallback = null;
			this.DestroyNotify = null;
			return;
		}
		this.gch = GCHandle.Alloc(this);
		this.NativeCallback = (nint userData) => {
			try {
				this.managedCallback();
			} catch (Exception e) {
				UnhandledException.Raise(e);
				throw;
			}
		};
	}
	/// <summary>
	/// Freeing the handle removes the only root this class creates, after which the handler and its
	/// delegate can be collected.
	/// </summary>
	void DestroyCallback(nint userData) => gch.Free();
}
