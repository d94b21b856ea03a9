// Stand-in for the PrilaNo.Diagnostics tracing library (not available here): writes to
// System.Diagnostics.Trace.
using System;
using System.Diagnostics;

namespace PrilaNo.Diagnostics
{
	public static class TraceHlp
	{
		public static void WriteException(Exception e)
		{
			Trace.WriteLine(e.ToString());
		}

		/// <summary>
		/// Writes the name of the calling method.
		/// </summary>
		public static void WriteMethod()
		{
			System.Reflection.MethodBase method = new StackFrame(1).GetMethod();
			Trace.WriteLine(method.DeclaringType + "." + method.Name);
		}
	}
}
