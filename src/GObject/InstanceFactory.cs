namespace GObject;

/// <summary>
/// Wraps a native pointer in its managed class; with ownsHandle false the wrapper takes a
/// reference of its own.
/// </summary>
public interface InstanceFactory
{
	static abstract object Create(nint handle, bool ownsHandle);
}
