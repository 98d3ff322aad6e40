/*
 * Logging contract with error and warning levels, each with an optional exception.
 */
using System;

namespace Lorbenia.Beldebex.DBridge2Net.Impl.Utils
{
    public interface ILogger
    {

        void Error(string message, Exception e = null);

        void Warn(string message, Exception e = null);
    }
}
