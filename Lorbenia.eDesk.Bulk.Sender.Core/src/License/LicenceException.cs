using System;

namespace Lorbenia.eDesk.Bulk.Sender.Core.License
{
    /// <summary>
    /// Ends a sending run without a usable authentication certificate.
    /// </summary>
    public class LicenceException : Exception
    {
        public LicenceException(string message) : base(message)
        {
        }
    }
}
