/*
 * Wraps a managed traverse callback for use only during the native call, so no handle pins it;
 * key, value and data pass through as raw pointers.
 */
using System;
namespace GLib.Internal 
{
	public  class TraverseFuncCallHandler
	{
		
		private GLib.TraverseFunc managedCallback;
		#pragma warning disable CS1591
		public GLib.Internal.TraverseFunc NativeCallback;
		#pragma warning restore CS1591
		public TraverseFuncCallHandler(GLib.TraverseFunc managed)
		{
			this.managedCallback = managed;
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
