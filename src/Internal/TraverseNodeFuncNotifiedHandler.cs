/*
 * Wraps a managed node-traversal callback until DestroyNotify is invoked, which frees the handle
 * taken in the constructor; each call wraps the node pointer in a TreeNode before invoking the
 * callback.
 */
using System;
using System.Runtime.InteropServices;
namespace GLib.Internal 
{
	public  class TraverseNodeFuncNotifiedHandler
	{
		
		private GLib.TraverseNodeFunc managedCallback;
		private GCHandle gch;
		#pragma warning disable CS1591
		public GLib.Internal.TraverseNodeFunc NativeCallback;
		public GLib.Internal.DestroyNotify DestroyNotify;
		#pragma warning restore CS1591
		public TraverseNodeFuncNotifiedHandler(GLib.TraverseNodeFunc managed)
		{
			DestroyNotify = DestroyCallback;
			this.managedCallback = managed;
			// With a null callback, both delegates become null and no handle is allocated.
			if (managedCallback == null) {
				NativeCallback = null;
				DestroyNotify = null;
				return;
			}
			gch = GCHandle.Alloc (this);
			NativeCallback = delegate(IntPtr node, IntPtr data) {
				try {
					var node_mgr = new GLib.TreeNode (GLib.Internal.TreeNodeOwnedHandle.FromUnowned(node));
					return managedCallback (node_mgr, data);
				}catch(Exception e) {
					GLib.Internal.UnhandledException.Raise(e);
					throw;
				} 
			}
			;
		}
		/// <summary>
		/// userData is ignored; only the pin is released.
		/// </summary>
		private void DestroyCallback (IntPtr userData)
		{
			gch.Free ();
		}
	}
}
