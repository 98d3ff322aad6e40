using System;

namespace Lorbenia.Beldebex.DSigner {
	/// <summary>
	/// Vytvára logger pre danú triedu.
	/// </summary>
	public class LoggerFactory {
		public static ILogger GetLogger(string className) {
			// Every call builds a new StdErrLogger, so loggers for one class name are not shared.
			return new StdErrLogger(className);
		}
	}

	/// <summary>
	/// Zapisuje záznamy na štandardný chybový výstup: [čas][úroveň][trieda] správa.
	/// </summary>
	public class StdErrLogger : ILogger {
		private readonly string className;

		public StdErrLogger(string className) {
			this.className = className;
		}

		public void Info(string message) {
			Write("INF", message, null);
		}

		public void Warn(string message, Exception e = null) {
			Write("WAR", message, e);
		}

		public void Error(string message, Exception e = null) {
			Write("ERR", message, e);
		}

		private void Write(string level, string message, Exception e) {
			// Local time to the second, without a time zone. A given exception follows on a new
			// line as its ToString text, which includes the stack trace.
			Console.Error.WriteLine("[" + DateTime.Now.ToString("yyyyMMdd HHmmss") + "][" + level + "][" + className + "] " + message + (e != null ? Environment.NewLine + e.ToString() : string.Empty));
		}
	}
}
