/*
 * Static logging helpers route Warn, Error, Debug and Info through one replaceable delegate. The
 * default delegate writes the time, level, message and exception to the console only when the
 * level compares at or above Level, which starts at Info.
 */
using System;

namespace Lorbenia.Beldebex.Fleck
{
    internal class FleckLog
    {
        /// <summary>
        /// The Level check lives inside this default lambda, so assigning a new LogAction also
        /// drops the filter unless the replacement checks Level itself.
        /// </summary>
        public static Action<LogLevel, string, Exception> LogAction = (level, message, ex) =>
        {
            if (level >= Level)
                Console.WriteLine("{0} [{1}] {2} {3}", DateTime.Now, level, message, ex);
        };

        public static LogLevel Level = LogLevel.Info;

        public static void Warn(string message, Exception ex = null)
        {
            LogAction(LogLevel.Warn, message, ex);
        }

        public static void Error(string message, Exception ex = null)
        {
            LogAction(LogLevel.Error, message, ex);
        }

        public static void Debug(string message, Exception ex = null)
        {
            LogAction(LogLevel.Debug, message, ex);
        }

        public static void Info(string message, Exception ex = null)
        {
            LogAction(LogLevel.Info, message, ex);
        }
    }
}
