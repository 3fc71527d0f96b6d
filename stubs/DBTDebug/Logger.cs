// Stands in for the DBTDebug logging library: how log entries name the objects they mention.
using System.Runtime.CompilerServices;

namespace DBTDebug.Logger
{
	public static class Logger
	{
		/// <summary>
		/// The object's identity for this run, e.g. "03A1F2C4"; the same object always gives the
		/// same id.
		/// </summary>
		public static string ObjectId(object o)
		{
			if (o == null)
				return "(null)";
			return RuntimeHelpers.GetHashCode(o).ToString("X8");
		}

		/// <summary>
		/// The object's type and identity, e.g. "Microsoft.Office.Interop.Word.Window 03A1F2C4".
		/// </summary>
		public static string ObjectDescription(object o)
		{
			if (o == null)
				return "(null)";
			return o.GetType().FullName + " " + ObjectId(o);
		}
	}
}
