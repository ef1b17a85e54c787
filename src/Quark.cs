namespace GLib;

/// <summary>
/// A GQuark: the guint that GLib pairs with a string, used as an error domain.
/// </summary>
public readonly record struct Quark(uint Value)
{
	public static implicit operator Quark(uint value) => new(value);
}
