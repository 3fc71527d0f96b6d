// Stands in for the DBTDebug logging library: the levels a log is kept at.
namespace DBTDebug
{
	/// <summary>
	/// How much is logged; each level includes those below it. Every Write method of MyLogger
	/// writes at one of these levels, and the log viewer shows the entries up to its level.
	/// </summary>
	public enum LogLevel
	{
		LogNone = 0,
		FATAL_ERROR = 1,
		ERROR = 2,
		INFORMATIONAL = 3,
		VERBOSE = 4,
		TRACE = 5
	}
}
