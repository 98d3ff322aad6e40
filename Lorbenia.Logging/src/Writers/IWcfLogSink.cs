/*
 * WCF contract that adds GetOptions to Write under the same contract name and namespace as
 * IWcfLogWriter. The CorrelationPropagation attribute acts as a contract behavior, so the
 * inspector is installed wherever this contract is used.
 */
using System;
using System.ServiceModel;
using Lorbenia.Logging.Common.Wcf;
using Lorbenia.Logging.Configuration;

namespace Lorbenia.Logging.Writers
{
    /// <summary>
    /// Defines the WCF ILogWriter service contract.
    /// </summary>
    [ServiceContract(Namespace = Constants.Soap.NamespaceUri, Name = Constants.Soap.LogWriterInterface)]
    [CorrelationPropagation]
    public interface IWcfLogSink : ILogWriter
    {
        [OperationContract(Action = Constants.Soap.WriteRequestAction, ReplyAction = Constants.Soap.WriteReplyAction)]
        [FaultContract(typeof(FaultException), Namespace = Constants.Soap.NamespaceUri)]
        new void Write(LogEntry logEntry);

        /// <summary>
        /// No Action is set, so WCF derives one from the namespace, contract name and method name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException), Namespace = Constants.Soap.NamespaceUri)]
        void GetOptions();
    }
}
