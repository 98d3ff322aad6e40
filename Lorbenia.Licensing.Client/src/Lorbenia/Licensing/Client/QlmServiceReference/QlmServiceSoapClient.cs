using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Lorbenia.Licensing.Client.QlmServiceReference
{
    /// <summary>
    /// SOAP client of the licence server. Without arguments it takes its binding and address from
    /// the endpoint "QlmServiceSoap" of the program's configuration file.
    /// </summary>
    internal partial class QlmServiceSoapClient : ClientBase<QlmServiceSoap>
    {
        public QlmServiceSoapClient()
        {
        }

        public QlmServiceSoapClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public ResponseComputerKey ActivateAndValidateLicense(QlmSoapHeader QlmSoapHeader, string computerId, string activationKey, string email, string productName, int productId, int minor, int major)
        {
            return base.Channel.ActivateAndValidateLicense(new ActivateAndValidateLicenseRequest(QlmSoapHeader, computerId, activationKey, email, productName, productId, minor, major)).ActivateAndValidateLicenseResult;
        }
    }
}
