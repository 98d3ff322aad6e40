/*
 * Names shared across logging: the correlation header is named by Context.CorrelationId, and
 * Serialization.NamespaceUri qualifies both that header and serialized types such as
 * SeverityLevel.
 */
namespace Lorbenia.Logging
{
    public static class Constants
    {
        public static class Context
        {
            public const string CorrelationId = "Logging.CorrelationId";
            public const string TransactionId = "Logging.TransactionId";
        }

        public static class Serialization
        {
            public const string NamespaceUri = "http://vendor.example/logging/2014/10";
            public const string LogEntryElement = "LogEntry";
        }
    }
}
