/*
 * Wraps a managed node-traversal callback used only during the native call, so nothing pins it;
 * each node pointer is wrapped in a TreeNode and the managed result is returned as is.
 */
using System;
namespace GLib.Internal 
{
	public  class TraverseNodeFuncCallHandler
	{
		
		private GLib.TraverseNodeFunc managedCallback;
		#pragma warning disable CS1591
		public GLib.Internal.TraverseNodeFunc NativeCallback;
		#pragma warning restore CS1591
		public TraverseNodeFuncCallHandler(GLib.TraverseNodeFunc managed)
		{
			this.managedCallback = managed;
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
	}
}
