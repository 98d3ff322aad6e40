/*
 * Bundles the common, SCA and SCD API clients behind one object. It is built once from a
 * caller-owned HttpClient and base URL and exposes the three clients through read-only properties.
 */
using System.Net.Http;

namespace Valrotra.QESPortal.BridgeApi.Client.NetFx.V1
{
    using System = global::System;

    public class QesPortalBridgeApiClient : IQesPortalBridgeApiClient
    {
        private readonly ICommonApiClient _common;
        private readonly ISCAApiClient _sca;
        private readonly ISCDApiClient _scd;
    
        /// <summary>
        /// Both arguments are checked for null before any sub-client is built, but an empty baseUrl
        /// still passes.
        /// </summary>
        public QesPortalBridgeApiClient(HttpClient httpClient, string baseUrl)
        {
            if (httpClient == null)
                throw new System.ArgumentNullException("httpClient");
    
            if (baseUrl == null)
                throw new System.ArgumentNullException("baseUrl");
    
            // All three clients share the same HttpClient instance and base URL, so settings on
            // that HttpClient apply to every call.
            _common = new CommonApiClient(httpClient, baseUrl);
            _sca = new SCAApiClient(httpClient, baseUrl);
            _scd = new SCDApiClient(httpClient, baseUrl);
        }
    
        public ICommonApiClient Common
        {
            get { return _common; }
        }
    
        public ISCAApiClient Sca
        {
            get { return _sca; }
        }
    
        public ISCDApiClient Scd
        {
            get { return _scd; }
        }
    }
}
