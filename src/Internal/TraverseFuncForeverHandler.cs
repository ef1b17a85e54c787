/*
 * Wraps a managed traverse callback that native code may call repeatedly; the handle allocated in
 * the constructor is never freed in this class, which keeps the handler alive, and pointers pass
 * through unchanged.
 */
using System;
using System.Runtime.InteropServices;
namespace GLib.Internal 
{
	public  class TraverseFuncForeverHandler
	{
		
		private GLib.TraverseFunc managedCallback;
		private GCHandle gch;
		#pragma warning disable CS1591
		public GLib.Internal.TraverseFunc NativeCallback;
		#pragma warning restore CS1591
		public TraverseFuncForeverHandler(GLib.TraverseFunc managed)
		{
			this.managedCallback = managed;
			gch = GCHandle.Alloc (this);
			NativeCallback = delegate(IntPtr key, IntPtr value, IntPtr data) {
				try {
					return managedCallback (key, value, data);
				}catch(Exception e) {
					GLib.Internal.UnhandledException.Raise(e);
					throw;
				}
			}
			;
		}
	}
}
