/*
 * Wraps a managed translate callback for use only during the native call, so nothing pins the
 * handler; strings cross as UTF-8 in both directions.
 */
using System;
namespace GLib.Internal 
{
	public  class TranslateFuncCallHandler
	{
		
		private GLib.TranslateFunc managedCallback;
		#pragma warning disable CS1591
		public GLib.Internal.TranslateFunc NativeCallback;
		#pragma warning restore CS1591
		public TranslateFuncCallHandler(GLib.TranslateFunc managed)
		{
			this.managedCallback = managed;
			NativeCallback = delegate(IntPtr str, IntPtr data) {
				try {
					string str_conv = new GLib.Internal.NonNullableUtf8StringUnownedHandle(str).ConvertToString();
					return GLib.Internal.StringHelper.StringToPtrUtf8 (managedCallback (str_conv, data));
				} catch (Exception e) {
					// Reports the exception, then rethrows it.
					GLib.Internal.UnhandledException.Raise(e);
					throw;
				}
			}
			;
		}
	}
}
