/*
 * Carries a failed HTTP call's status code, full response text and headers, together with a
 * readable message built from them.
 */
namespace Valrotra.QESPortal.BridgeApi.Client.NetFx.V1
{
    using System = global::System;

    [global::System.CodeDom.Compiler.GeneratedCode("NSwag", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class QesPortalBridgeApiException : System.Exception 
    {
        private int _statusCode;
        private string _response;
        private System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.IEnumerable<string>> _headers;
    
        public QesPortalBridgeApiException(string message, int statusCode, string response, System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.IEnumerable<string>> headers, System.Exception innerException)
            : base(message + "\n\nStatus Code: " + statusCode + "\n\nResponse: \n" + ((response == null) ? "(null)" : response.Substring(0, response.Length >= 512 ? 512 : response.Length)), innerException)
        {
            StatusCode = statusCode;
            Response = response;
            Headers = headers;
        }
    
        public int StatusCode
        {
            get { return _statusCode; }
            private set { _statusCode = value; }
        }
    
        public string Response
        {
            get { return _response; }
            private set { _response = value; }
        }
    
        public System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.IEnumerable<string>> Headers
        {
            get { return _headers; }
            private set { _headers = value; }
        }
    
        public override string ToString()
        {
            // Puts the full response before the base exception text, so ToString can be far longer
            // than Message.
            return string.Format("HTTP Response: \n\n{0}\n\n{1}", Response, base.ToString());
        }
    }
}
