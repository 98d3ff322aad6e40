/*
 * Builds file loggers that write under the user configuration folder's "log" subdirectory.
 */
using System.IO;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
	public class LoggerFactory
	{
		public LoggerFactory()
		{}

		public static ILogger GetLogger(string className)
		{
			string loggingPath = getLogDir();
			// Logging is switched on only when that directory already exists, because nothing here
			// creates it.
			return new FileLogger(loggingPath, Directory.Exists(loggingPath), className);
		}

		private static string getLogDir()
		{
			return Path.Combine(AppEnviroment.UserConfigPath, "log");
		}
	}
}
