/*
 * Holds the request body that names an SCA by its scaId. Newtonsoft.Json throws while
 * deserializing if scaId is missing or null.
 */
namespace Valrotra.QESPortal.BridgeApi.Client.NetFx.V1
{
    using System = global::System;

    [global::System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class CreateSessionModel 
    {
        private string _scaId;
    
        public CreateSessionModel()
        {
        }
    
        [global::Newtonsoft.Json.JsonProperty("scaId", Required = global::Newtonsoft.Json.Required.Always)]
        [global::System.ComponentModel.DataAnnotations.Required]
        [global::System.ComponentModel.DataAnnotations.RegularExpression("[a-zA-Z0-9_+\\./:-]+")]
        public string ScaId
        {
            get { return _scaId; }
            set { _scaId = value; }
        }
    }
}
