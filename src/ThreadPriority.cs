/*
 * Thread priority levels, from low to urgent.
 */
namespace GLib;

public enum ThreadPriority
{
	Low = 0,
	Normal = 1,
	High = 2,
	Urgent = 3
}
