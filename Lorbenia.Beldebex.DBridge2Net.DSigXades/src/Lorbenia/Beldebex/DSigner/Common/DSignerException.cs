using System;

namespace Lorbenia.Beldebex.DSigner.Common
{
    /// <summary>
    /// Error of a DSigner component with its numeric code; the PAdES invoker hands code and
    /// message to the caller as an AppException.
    /// </summary>
    public class DSignerException : Exception
    {
        private readonly int errorCode;

        public DSignerException(int errorCode, string message) : base(message)
        {
            this.errorCode = errorCode;
        }

        public int GetErrorCode()
        {
            return errorCode;
        }
    }
}
