namespace GObject;

/// <summary>
/// A GType: the native type identifier, a gsize.
/// </summary>
public readonly record struct Type(nuint Value)
{
	public static implicit operator Type(nuint value) => new(value);
}
