/*
 * Writes each error or warning as one line to standard error, stamped with local time to the
 * millisecond. Error lines name the class; Warn lines do not.
 */
using System;

namespace Lorbenia.Beldebex.DBridge2Net.Impl.Utils
{
	public class StdErrLogger : ILogger
	{
		private string className;

		public StdErrLogger(string className)
		{
			this.className = className;
		}

		public void Error(string message, Exception e = null)
		{
			Console.Error.WriteLine(
				"[" + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss.fff") + "] ERROR: " +
				className + ": " + message +
				(e != null ? " Exception: " + e.ToString() : ""));
		}

		public void Warn(string message, Exception e = null)
		{
			Console.Error.WriteLine(
				"[" + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss.fff") + "] Warning: " +
				message + (e != null ? " Exception: " + e.ToString() : ""));
		}
	}
}
