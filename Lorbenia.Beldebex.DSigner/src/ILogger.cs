using System;

namespace Lorbenia.Beldebex.DSigner {
	/// <summary>
	/// Logovanie pre Core, CacheManager a ich volajúcich; výnimka je nepovinná.
	/// </summary>
	public interface ILogger {
		void Info(string message);

		void Warn(string message, Exception e = null);

		void Error(string message, Exception e = null);
	}
}
