/*
 * Carries the ambient correlation ID across WCF calls as a SOAP header. The client side writes the
 * current value into each outgoing request. The service side reads it back into CallContextHelper
 * before the operation runs. The reply hooks do nothing.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace Lorbenia.Logging.Common.Wcf
{
    public class CorrelationPropagationMessageInspector : IClientMessageInspector, IDispatchMessageInspector
    {
        #region IClientMessageInspector Members

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            // Casting to object selects the overload that serializes the value as the header body.
            MessageHeader header = MessageHeader.CreateHeader(
                Constants.Context.CorrelationId,
                Constants.Serialization.NamespaceUri,
                (object) CallContextHelper.GetCorrelationId());
            request.Headers.Add(header);

            return Guid.NewGuid();
        }

        #endregion IClientMessageInspector Members

        #region IDispatchMessageInspector Members

        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            // Clears the transaction ID and then always sets the correlation ID, even to null, so
            // each request starts from values taken only from its own message.
            CallContextHelper.SetTransactionId(null);

            string correlationId = null;

            int index = request.Headers.FindHeader(
                Constants.Context.CorrelationId,
                Constants.Serialization.NamespaceUri);
            if (index >= 0)
            {
                var reader = request.Headers.GetReaderAtHeader(index);
                // Confirms the reader is on the expected element before reading that element's
                // content as XML text.
                if (reader.IsStartElement(
                    Constants.Context.CorrelationId,
                    Constants.Serialization.NamespaceUri))
                {
                    correlationId = reader.ReadInnerXml();
                }
            }

            CallContextHelper.SetCorrelationId(correlationId);

            return Guid.NewGuid();
        }

        public void BeforeSendReply(ref Message reply, object correlationState)
        {
        }

        #endregion IDispatchMessageInspector Members
    }
}
