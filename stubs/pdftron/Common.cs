// Stand-in for pdftron.Common of the pdftron PDF SDK (not served): the exception the SDK throws.
using System;

namespace pdftron.Common
{
    public class PDFNetException : Exception
    {
        public PDFNetException(string message) : base(message) { }

        public PDFNetException(string message, Exception inner) : base(message, inner) { }
    }
}
