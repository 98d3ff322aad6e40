/*
 * WCF service that receives JSON log entries by POST and forwards each one to Logger.TraceLog.
 */
namespace Lorbenia.Logging.Writers
{
    using System.ServiceModel;
    using System.ServiceModel.Web;

    /// <summary>
    /// One shared instance serves concurrent calls without a synchronization context, so Write must
    /// tolerate parallel callers.
    /// </summary>
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Multiple,
     InstanceContextMode = InstanceContextMode.Single,
     IncludeExceptionDetailInFaults = false,
     UseSynchronizationContext = false,
     Namespace = "http://logging.example/2014/10")]
    public class SimpleTraceLogWcfSink : IWcfLogSink, ILogWriter
    {
        [WebInvoke(Method = "POST",
         BodyStyle = WebMessageBodyStyle.Bare,
         ResponseFormat = WebMessageFormat.Json,
         RequestFormat = WebMessageFormat.Json,
         UriTemplate = "")]
        public void Write(LogEntry logEntry)
        {
            Logger.TraceLog.Write(logEntry);
        }

        /// <summary>
        /// Answers OPTIONS requests to any path with an empty reply.
        /// </summary>
        [WebInvoke(Method = "OPTIONS", UriTemplate = "*")]
        public void GetOptions()
        {
        }
    }
}
