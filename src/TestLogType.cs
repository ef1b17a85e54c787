/*
 * Kinds of message in GLib's test log, as the binary log numbers them.
 */
namespace GLib;

public enum TestLogType
{
	None = 0,
	Error = 1,
	StartBinary = 2,
	ListCase = 3,
	SkipCase = 4,
	StartCase = 5,
	StopCase = 6,
	MinResult = 7,
	MaxResult = 8,
	Message = 9,
	StartSuite = 10,
	StopSuite = 11
}
