// Stands in for the DBTDebug logging library: the exception type its callers throw and catch.
using System;

namespace DBTDebug
{
	/// <summary>
	/// The exception the translator API and its clients throw for their own failures.
	/// </summary>
	public class DBTException : Exception
	{
		public DBTException(string message) : base(message)
		{
		}

		public DBTException(string message, Exception inner) : base(message, inner)
		{
		}

		/// <summary>
		/// Names the parameter that was wrong, as ArgumentException does, in the message.
		/// </summary>
		public DBTException(string message, string paramName)
			: base(string.Format("{0} (parameter '{1}')", message, paramName))
		{
		}
	}
}
