namespace GLib.Internal {
	using System;
	using System.Runtime.InteropServices;

	// GTrashStack's one field: the next element.
	[StructLayout(LayoutKind.Sequential)]
	public partial struct TrashStackData {
		public IntPtr Next;
	}
}
