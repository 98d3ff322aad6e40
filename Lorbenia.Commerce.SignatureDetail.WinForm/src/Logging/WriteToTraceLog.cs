using System.Diagnostics;

namespace Lorbenia.Commerce.SignatureDetail.Logging
{
    /// <summary>
    /// Writes errors to the trace listeners of the application.
    /// </summary>
    public static class WriteToTraceLog
    {
        public static void Exception(System.Exception e)
        {
            Trace.TraceError(e.ToString());
        }
    }
}
