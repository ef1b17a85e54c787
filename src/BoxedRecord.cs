namespace GLib;

/// <summary>
/// A record that GLib's type system copies and frees as a boxed type.
/// </summary>
public interface BoxedRecord
{
	nint GetHandle();
}
