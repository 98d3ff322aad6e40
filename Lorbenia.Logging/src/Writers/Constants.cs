/*
 * SOAP names for the log writer contracts. NamespaceUri and CorrelationIdHeader hold the same
 * strings as the root Constants, keeping writer contracts and the correlation header in one
 * namespace.
 */
namespace Lorbenia.Logging.Writers
{
    public static class Constants
    {
        public static class Soap
        {
            public const string NamespaceUri = "http://vendor.example/logging/2014/10";
            public const string LogWriterInterface = "ILogWriter";

            public const string WriteRequestAction = "WriteRequest";
            public const string WriteReplyAction = "WriteResponse";

            public const string CorrelationIdHeader = "Logging.CorrelationId";
        }
    }
}
