/*
 * Wraps a managed translate callback until DestroyNotify is invoked: the constructor pins the
 * handler, NativeCallback converts strings as UTF-8 in and out, and DestroyCallback releases the
 * pin.
 */
using System;
using System.Runtime.InteropServices;
namespace GLib.Internal 
{
	public  class TranslateFuncNotifiedHandler
	{
		
		private GLib.TranslateFunc managedCallback;
		private GCHandle gch;
		#pragma warning disable CS1591
		public GLib.Internal.TranslateFunc NativeCallback;
		public GLib.Internal.DestroyNotify DestroyNotify;
		#pragma warning restore CS1591
		public TranslateFuncNotifiedHandler(GLib.TranslateFunc managed)
		{
			DestroyNotify = DestroyCallback;
			this.managedCallback = managed;
			// With no managed callback, both delegates stay null and nothing is pinned.
			if (managedCallback == null) {
				NativeCallback = null;
				DestroyNotify = null;
				return;
			}
			gch = GCHandle.Alloc (this);
			NativeCallback = delegate(IntPtr str, IntPtr data) {
				try {
					string str_conv = new GLib.Internal.NonNullableUtf8StringUnownedHandle(str).ConvertToString();
					return GLib.Internal.StringHelper.StringToPtrUtf8 (managedCallback (str_conv, data));
				}catch(Exception e) {
					GLib.Internal.UnhandledException.Raise(e);
					throw;
				} 
			}
			;
		}
		/// <summary>
		/// Frees the pin; the userData argument is ignored.
		/// </summary>
		private void DestroyCallback (IntPtr userData)
		{
			gch.Free ();
		}
	}
}
