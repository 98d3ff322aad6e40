using System;
using System.Net;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Lorbenia.Logging.Common.Wcf
{
    // https://stackoverflow.com/questions/32466565/how-to-get-json-response-when-using-wcf-createtestclient
    public class JsonErrorHandler : IErrorHandler
    {
        /// <summary>
        /// Returning true marks the error as handled, so the dispatcher does not abort the session
        /// or instance.
        /// </summary>
        public bool HandleError(Exception error)
        {
            return true;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            var wbmp = new WebBodyFormatMessageProperty(WebContentFormat.Json);

            var httpProperty = new HttpResponseMessageProperty();

            // Check and see if the error is based on a FaultException,
            // if it is, we can use it as the object of our fault
            if (error is FaultException && error.GetType().GetProperty("Detail") != null)
            {
                var faultException = error;

                // Get the detail object from the FaultException
                var detail = faultException.GetType().GetProperty("Detail").GetGetMethod().Invoke(faultException, null);

                // Create a fault message containing our FaultException detail and make it JSON formatted
                fault = Message.CreateMessage(version, "", detail, new DataContractJsonSerializer(detail.GetType()));

                // Tell the dispatcher that the content of the message should be formatted
                // as JSON instead of the default XML
                fault.Properties.Add(WebBodyFormatMessageProperty.Name, wbmp);

                // Modify response
                httpProperty.StatusCode = HttpStatusCode.BadRequest;
                httpProperty.StatusDescription = "See fault object for more information.";
                fault.Properties.Add(HttpResponseMessageProperty.Name, httpProperty);
            }
            else
            {
                var jsonError = new JsonError
                {
                    Message = error.Message, ExceptionType = error.GetType().Name
                };

                // Stack traces are exposed only when the service's debug behavior allows exception
                // details in faults.
                var debug = OperationContext.Current.Host.Description.Behaviors.Find<ServiceDebugBehavior>();
                if (debug != null && debug.IncludeExceptionDetailInFaults)
                {
                    jsonError.StackTrace = error.StackTrace;
                }

                fault = Message.CreateMessage(version, "", jsonError, new DataContractJsonSerializer(typeof(JsonError)));

                fault.Properties.Add(WebBodyFormatMessageProperty.Name, wbmp);

                // Any exception that is not a FaultException is reported as 500 with the exception
                // type name and message.
                httpProperty.StatusCode = HttpStatusCode.InternalServerError;
                httpProperty.StatusDescription = typeof(JsonError).Name;

                fault.Properties.Add(HttpResponseMessageProperty.Name, httpProperty);
            }
        }
    }
}
