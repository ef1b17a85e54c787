namespace GLib.Internal {
	using System;
	using System.Runtime.InteropServices;

	// GTuples' one public field: the number of records.
	[StructLayout(LayoutKind.Sequential)]
	public partial struct TuplesData {
		public uint Len;
	}
}
