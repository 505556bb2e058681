/*
 * Writes an exception's full type name and message, then its stack trace, to the Trace listeners.
 */
using System;
using System.Diagnostics;

namespace ObleTia.TradeStudio.Tools.Utility
{
	public class TraceFormatter
	{
		public static void TraceUnhandled(Exception ex)
		{
			Trace.WriteLine(ex.GetType().FullName + ": " + ex.Message);
			Trace.WriteLine(ex.StackTrace);
		}
	}
}
