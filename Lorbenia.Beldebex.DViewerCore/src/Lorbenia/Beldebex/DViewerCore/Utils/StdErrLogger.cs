/*
 * Writes log lines to the standard error stream, each prefixed with the local time and the class
 * name given at construction. Error uses a literal separator after the timestamp, while Warn and
 * Info take theirs from StringResources.
 */
using System;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
	public class StdErrLogger : ILogger
	{
		private string mClassName;

		public StdErrLogger(string className)
		{
			this.mClassName = className;
		}

		public void Error(string message, Exception e = null)
		{
			// The timestamp is local time with an eight-digit date and a six-digit 24-hour time
			// joined by a space. Exception text follows on a new line.
			System.Console.Error.WriteLine("[" + DateTime.Now.ToString("yyyyMMdd HHmmss") + "]" + "[" + this.mClassName + "] " + message + (e != null ? "\r\n" + e.ToString() : string.Empty));
		}

		public void Warn(string message, Exception e = null)
		{
			System.Console.Error.WriteLine("[" + DateTime.Now.ToString("yyyyMMdd HHmmss") + StringResources.frz(1964087524) + this.mClassName + "] " + message + (e != null ? "\r\n" + e.ToString() : string.Empty));
		}

		public void Info(string message)
		{
			System.Console.Error.WriteLine("[" + DateTime.Now.ToString("yyyyMMdd HHmmss") + StringResources.frz(1964087434) + this.mClassName + "] " + message);
		}

	}
}
