/*
 * Adapts ILogger onto LogWriter, which is initialised once with a path and an on/off flag. Each
 * call builds one record that starts with a level tag and a fixed field, then writes it under the
 * class name given at construction.
 */
using System;


namespace Lorbenia.Beldebex.DViewerCore.Utils
{
	public class FileLogger : ILogger
	{
		private string mClassName;
		private LogWriter mLogger = new LogWriter();

		public FileLogger(string loggingPath, bool enableLogging, string className)
		{
			this.mClassName = className;
			// The enable flag is handed to LogWriter, and this class does not check it again on
			// each write.
			this.mLogger.Initialize(loggingPath, enableLogging);
		}

		public void Error(string message, Exception e = null)
		{
			// Record layout is level tag, fixed field, then message, with any exception text on a
			// new line after "Exception:".
			string s = "ERR|zeps|" + message + (e != null ? Environment.NewLine + "Exception:" + e.ToString() : string.Empty);
			this.mLogger.WriteLog(this.mClassName, s);
		}

		public void Warn(string message, Exception e = null)
		{
			string s = "WAR|zeps|" + message + (e != null ? Environment.NewLine + "Exception:" + e.ToString() : string.Empty);
			this.mLogger.WriteLog(this.mClassName, s);
		}

		public void Info(string message)
		{
			string s = "INF|zeps|" + message;
			this.mLogger.WriteLog(this.mClassName, s);
		}
	}
}
