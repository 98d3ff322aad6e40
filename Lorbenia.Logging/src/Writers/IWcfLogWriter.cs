/*
 * WCF contract that exposes Write both synchronously and as a task, under the same contract name
 * and namespace as IWcfLogSink, with correlation propagation as a contract behavior.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Lorbenia.Logging.Common;
using Lorbenia.Logging.Common.Wcf;
using Lorbenia.Logging.Configuration;

namespace Lorbenia.Logging.Writers
{
    /// <summary>
    /// Defines the WCF ILogWriter service contract.
    /// </summary>
    [ServiceContract(Namespace = Constants.Soap.NamespaceUri, Name = Constants.Soap.LogWriterInterface)]
    [CorrelationPropagation]
    public interface IWcfLogWriter : ILogWriter, IAsyncLogWriter
    {
        [OperationContract(Action = Constants.Soap.WriteRequestAction, ReplyAction = Constants.Soap.WriteReplyAction)]
        [FaultContract(typeof(FaultException), Namespace = Constants.Soap.NamespaceUri)]
        new void Write(LogEntry logEntry);

        /// <summary>
        /// Uses the same Action and ReplyAction as Write, so both methods send and expect the same
        /// SOAP messages.
        /// </summary>
        [OperationContract(Action = Constants.Soap.WriteRequestAction, ReplyAction = Constants.Soap.WriteReplyAction)]
        new Task WriteAsync(LogEntry logEntry);
    }
}
