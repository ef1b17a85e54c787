/*
 * Implemented by types whose static GetGType returns their native GType.
 */
namespace GObject;

public interface GTypeProvider
{
	static abstract Type GetGType();
}
