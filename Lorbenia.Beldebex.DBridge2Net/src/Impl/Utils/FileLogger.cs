/*
 * Adapts ErrorLog to ILogger. Each entry is identified by the logger's class name and prefixed
 * with its level, and when an exception is given its text follows on a new line.
 */
using System;

namespace Lorbenia.Beldebex.DBridge2Net.Impl.Utils
{
	public class FileLogger : ILogger
	{
		private string className;
		ErrorLog err = new ErrorLog();

		public FileLogger(string loggingPath, bool enableLogging, string className)
		{
			this.className = className;
			err.Initialize(loggingPath, enableLogging);
		}

		public void Error(string message, Exception e = null)
		{
			err.Log(this.className,
				"ERROR: " + message +
				(e != null ? Environment.NewLine + "Exception: " + e.ToString() : ""));
		}

		public void Warn(string message, Exception e = null)
		{
			err.Log(this.className,
				"Warning: " + message +
				(e != null ? Environment.NewLine + "Exception: " + e.ToString() : ""));
		}
	}
}
