/*
 * Writes log entries as text blocks to a per-day file in a configured folder. Initialize must run
 * first: it stores the folder and the logging switch and creates the folder when logging is on.
 * Log builds the file name from today's date. If writing throws IOException, it tries ten numbered
 * alternative names for the same day, then falls back to eventLog, whose body is empty. Any other
 * exception goes straight to eventLog.
 */
using System;
using System.IO;

namespace Lorbenia.Beldebex.DBridge2Net.Impl.Utils
{
	class ErrorLog
	{
		private string loggingPath = "";
		private bool enableLogging;
		private bool isInitialized;

		public ErrorLog()
		{         
		}

		public void Initialize(string loggingPath, bool enableLogging)
		{
			this.isInitialized = false;
			this.loggingPath = loggingPath;
			this.enableLogging = enableLogging;

			if (this.enableLogging)
			{
				// Verify Log Folder
				try
				{
					if (!(Directory.Exists(this.loggingPath)))
					{
						Directory.CreateDirectory(this.loggingPath);
					}
				}
				catch (Exception ex)
				{
					// isInitialized is still false here, so this entry goes to eventLog and then
					// still attempts the file write.
					this.Log("", "ErrorLog.Initialize 1: " + ex.ToString());
				}
			}

			isInitialized = true;
		}

		public void Log(string appIdentification, string message)
		{
			if (!this.isInitialized) this.eventLog(appIdentification, message);
			if (this.enableLogging == false) return;

			DateTime dt = DateTime.Now;
			string fileName = "";

			try
			{
				// Names are "lo" plus the date as yyMMdd with extension .log; the fallbacks use
				// .lo0 through .lo9.
				fileName = "lo" + dt.ToString("yyMMdd") + ".log";
				log(appIdentification, message, fileName, dt);
			}
			catch (IOException)
			{
				for (int i = 0; i < 10; i++)
				{
					try
					{
						fileName = "lo" + dt.ToString("yyMMdd") + ".lo" + i;
						log(appIdentification, message, fileName, dt);
						break;
					}
					catch
					{
						// Only after the tenth alternative also fails is the entry passed to
						// eventLog.
						if (i == 9) this.eventLog(appIdentification, message);
					}
				}
			}
			catch (Exception ex)
			{
				eventLog(appIdentification, message + ", err=" + ex.ToString());
			}
		}

		private void log(string appIdentification, string message, string fileName, DateTime dt)
		{
			TextWriter tw;

			// Creates the file on the day's first entry and appends to it afterwards.
			if (!File.Exists(this.loggingPath + @"\" + fileName))
			{
				tw = File.CreateText(this.loggingPath + @"\" + fileName);
			}
			else
			{
				tw = File.AppendText(this.loggingPath + @"\" + fileName);
			}

			tw.WriteLine("--- BEGIN ----- " + dt.ToString() + " ---");
			tw.WriteLine("  Identification: " + appIdentification);
			tw.WriteLine("  Message: " + message);
			tw.WriteLine("--- END -----");
			tw.WriteLine();
			tw.Close();
		}

		private void eventLog(string appIdentification, string message)
		{
		}

	}
}
