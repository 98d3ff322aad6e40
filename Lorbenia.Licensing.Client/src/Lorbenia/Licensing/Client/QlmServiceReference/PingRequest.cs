using System.ServiceModel;

namespace Lorbenia.Licensing.Client.QlmServiceReference
{
    /// <summary>
    /// The wrapper name and namespace must match the server's element names. These messages carry
    /// no body members.
    /// </summary>
    [MessageContractAttribute(WrapperName = "Ping", WrapperNamespace = "http://www.interactive-studios.net/qlmweb", IsWrapped = true)]
    internal class PingRequest
    {
    }

    [MessageContractAttribute(WrapperName = "PingResponse", WrapperNamespace = "http://www.interactive-studios.net/qlmweb", IsWrapped = true)]
    internal class PingResponse
    {
    }

    [MessageContractAttribute(WrapperName = "NotificationAboutLatestProductVersionResponse", WrapperNamespace = "http://www.interactive-studios.net/qlmweb", IsWrapped = true)]
    internal class NotificationAboutLatestProductVersionResponse
    {
    }
}
