/*
 * Wraps a managed traverse callback until DestroyNotify is invoked, which frees the handle
 * allocated in the constructor; arguments and result pass through unchanged.
 */
using System;
using System.Runtime.InteropServices;
namespace GLib.Internal 
{
	public  class TraverseFuncNotifiedHandler
	{
		
		private GLib.TraverseFunc managedCallback;
		private GCHandle gch;
		#pragma warning disable CS1591
		public GLib.Internal.TraverseFunc NativeCallback;
		public GLib.Internal.DestroyNotify DestroyNotify;
		#pragma warning restore CS1591
		public TraverseFuncNotifiedHandler(GLib.TraverseFunc managed)
		{
			DestroyNotify = DestroyCallback;
			this.managedCallback = managed;
			// A null callback leaves both delegates null and allocates no handle.
			if (managedCallback == null) {
				NativeCallback = null;
				DestroyNotify = null;
				return;
			}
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
		/// <summary>
		/// Releases the pin taken in the constructor; userData is ignored.
		/// </summary>
		private void DestroyCallback (IntPtr userData)
		{
			gch.Free ();
		}
	}
}
