/*
 * Returns a new StdErrLogger on each call, so every logger writes to standard error under the
 * given class name.
 */
namespace Lorbenia.Beldebex.DBridge2Net.Impl.Utils
{
    public	class LoggerFactory
	{
        private static readonly bool ENABLE_LOGGING = true;
		private static readonly string LOGGING_PATH = @"d:\Projects\LORBENIA_KEP\DBridge_Net\DBridge_Net_v2\DBridgeNet\Log\";

        public static ILogger GetLogger(string className) 
		{                
            return new StdErrLogger(className);
		}
	}
}
