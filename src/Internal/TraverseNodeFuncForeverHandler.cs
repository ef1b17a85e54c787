/*
 * Wraps a managed node-traversal callback that native code may call repeatedly; the constructor's
 * handle is never freed in this class, so the handler stays alive, and every node pointer becomes
 * a TreeNode first.
 */
using System;
using System.Runtime.InteropServices;
namespace GLib.Internal 
{
	public  class TraverseNodeFuncForeverHandler
	{
		
		private GLib.TraverseNodeFunc managedCallback;
		private GCHandle gch;
		#pragma warning disable CS1591
		public GLib.Internal.TraverseNodeFunc NativeCallback;
		#pragma warning restore CS1591
		public TraverseNodeFuncForeverHandler(GLib.TraverseNodeFunc managed)
		{
			this.managedCallback = managed;
			gch = GCHandle.Alloc (this);
			NativeCallback = delegate(IntPtr node, IntPtr data) {
				try {
					var node_mgr = new GLib.TreeNode (GLib.Internal.TreeNodeOwnedHandle.FromUnowned(node));
					return managedCallback (node_mgr, data);
				}catch(Exception e) {
					GLib.Internal.UnhandledException.Raise(e);
					// Reports, then rethrows.
					throw;
				}
			}
			;
		}
	}
}
