/*
 * Orders in which a GLib tree walk visits its nodes.
 */
namespace GLib.Internal;

public enum TraverseType
{
	InOrder = 0,
	PreOrder = 1,
	PostOrder = 2,
	LevelOrder = 3
}
