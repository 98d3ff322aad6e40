/*
 * Describes an error body from the bridge API: an error id, an exception text and a list of
 * messages. Each of them may be absent on the wire.
 */
namespace Valrotra.QESPortal.BridgeApi.Client.NetFx.V1
{
    using System = global::System;

    [global::System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class ErrorResponseModel 
    {
        private System.Guid _errorId;
        private string _exception;
        private System.Collections.Generic.ICollection<string> _messages;
    
        public ErrorResponseModel()
        {
        }
    
        /// <summary>
        /// DisallowNull lets errorId be absent, which leaves the Guid at its default value, but an
        /// explicit null fails deserialization. The value type is never null, so Ignore has no
        /// effect when writing.
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("errorId", Required = global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Guid ErrorId
        {
            get { return _errorId; }
            set { _errorId = value; }
        }
    
        [global::Newtonsoft.Json.JsonProperty("exception", Required = global::Newtonsoft.Json.Required.Default, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Exception
        {
            get { return _exception; }
            set { _exception = value; }
        }
    
        /// <summary>
        /// This is not initialized, so Messages is null when the response omits it. Check it before
        /// enumerating.
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("messages", Required = global::Newtonsoft.Json.Required.Default, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<string> Messages
        {
            get { return _messages; }
            set { _messages = value; }
        }
    }
}
