/*
 * Exception type with no state of its own, offering the three usual constructors: none, a message,
 * or a message with an inner exception.
 */
using System;

namespace Lorbenia.Beldebex.Fleck
{
    internal class ConnectionNotAvailableException : Exception
    {
        public ConnectionNotAvailableException()
        {
        }

        public ConnectionNotAvailableException(string message) : base(message)
        {
        }

        public ConnectionNotAvailableException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
