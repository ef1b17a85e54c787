/*
 * Wraps a managed traverse callback for a single native call, passing the key, value and data
 * pointers through unchanged and returning the managed result.
 */
using System;
using System.Runtime.InteropServices;
namespace GLib.Internal 
{
	public  class TraverseFuncAsyncHandler
	{
		
		private GLib.TraverseFunc managedCallback;
		private GCHandle gch;
		#pragma warning disable CS1591
		public GLib.Internal.TraverseFunc NativeCallback;
		#pragma warning restore CS1591
		public TraverseFuncAsyncHandler(GLib.TraverseFunc managed)
		{
			this.managedCallback = managed;
			gch = GCHandle.Alloc (this);
			NativeCallback = delegate(IntPtr key, IntPtr value, IntPtr data) {
				try {
					var __result = managedCallback (key, value, data);
					// Frees the pin only after the callback returns normally.
					this.gch.Free ();
					return __result;
				}catch(Exception e) {
					GLib.Internal.UnhandledException.Raise(e);
					throw;
				}
			}
			;
		}
	}
}
