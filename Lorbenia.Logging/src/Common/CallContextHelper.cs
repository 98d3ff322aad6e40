/*
 * Keeps a correlation id and a transaction id for the current call flow in the remoting
 * CallContext, each under its own fixed key. Both Set methods follow one pattern. A non-blank
 * argument is stored as given. A null, empty or whitespace argument returns the id already visible
 * through the matching Get method, or stores a new hyphenated GUID if there is none. Each Set
 * returns the id now in effect, so passing null yields the current id or a new one.
 */
namespace Lorbenia.Logging.Common
{
    using System.Runtime.Remoting.Messaging;
    using System;
    using System.Diagnostics.CodeAnalysis;

    [SuppressMessage("Microsoft.Design", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Naming is OK")]
    public static class CallContextHelper
    {
        private const string CorrelationIdKey = "Logging.CorrelationId";
        private const string TransactionIdKey = "Logging.TransactionId";

        public static string SetCorrelationId(string correlationId)
        {
            if (string.IsNullOrWhiteSpace(correlationId))
            {
                correlationId = GetCorrelationId();

                if (!string.IsNullOrWhiteSpace(correlationId))
                {
                    return correlationId;
                }

                correlationId = Guid.NewGuid().ToString("D");
            }

            // The id is written to both the plain and the logical context; only the logical copy
            // flows on to async continuations and to threads started from this flow.
            CallContext.SetData(CorrelationIdKey, correlationId);
            CallContext.LogicalSetData(CorrelationIdKey, correlationId);
            return correlationId;
        }

        public static string GetCorrelationId()
        {
            return (CallContext.GetData(CorrelationIdKey) as string)
                ?? (CallContext.LogicalGetData(CorrelationIdKey) as string);
        }

        public static string SetTransactionId(string transactionId)
        {
            if (string.IsNullOrWhiteSpace(transactionId))
            {
                transactionId = GetTransactionId();

                if (!string.IsNullOrWhiteSpace(transactionId))
                {
                    return transactionId;
                }

                transactionId = Guid.NewGuid().ToString("D");
            }

            CallContext.SetData(TransactionIdKey, transactionId);
            CallContext.LogicalSetData(TransactionIdKey, transactionId);
            return transactionId;
        }

        public static string GetTransactionId()
        {
            return (CallContext.GetData(TransactionIdKey) as string)
                ?? (CallContext.LogicalGetData(TransactionIdKey) as string);
        }
    }
}
