/*
 * A WCF web endpoint that accepts log entries over HTTP and forwards them to the business log; one
 * service instance serves all calls at once.
 */
namespace Lorbenia.Logging.Writers
{
    using System.ServiceModel;
    using System.ServiceModel.Web;

    [ServiceBehavior(
        ConcurrencyMode = ConcurrencyMode.Multiple,
        InstanceContextMode = InstanceContextMode.Single,
        IncludeExceptionDetailInFaults = false,
        Namespace = LoggingNamespace.Namespace,
        UseSynchronizationContext = false)]
    public class SimpleBusinessLogWcfSink : IWcfLogSink, ILogWriter
    {
        /// <summary>
        /// A POST to the base address with a bare JSON body is turned into a LogEntry and written
        /// synchronously to Logger.BusinessLog.
        /// </summary>
        [WebInvoke(
            Method = "POST",
            UriTemplate = "",
            BodyStyle = WebMessageBodyStyle.Bare,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        public void Write(LogEntry logEntry)
        {
            Logger.BusinessLog.Write(logEntry);
        }

        /// <summary>
        /// Answers OPTIONS requests for any path with an empty reply.
        /// </summary>
        [WebInvoke(
            Method = "OPTIONS",
            UriTemplate = "*")]
        public void GetOptions()
        {
        }
    }
}
