/*
 * Holds an encrypted payload as an algorithm name, the ciphertext bytes and a string-to-string
 * parameter map. All three are required by Newtonsoft.Json and by DataAnnotations.
 */
namespace Valrotra.QESPortal.BridgeApi.Client.NetFx.V1
{
    using System = global::System;

    [global::System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class EncryptedValueModel 
    {
        private string _algorithm;
        private byte[] _encryptedValue;
        /// <summary>
        /// Starts as an empty dictionary, so a new instance serializes parameters as an empty
        /// object. If the setter stores null, Newtonsoft.Json throws on serialize because the key
        /// is Required.Always.
        /// </summary>
        private System.Collections.Generic.IDictionary<string, string> _parameters = new global::System.Collections.Generic.Dictionary<string, string>();
    
        public EncryptedValueModel()
        {
        }
    
        [global::Newtonsoft.Json.JsonProperty("algorithm", Required = global::Newtonsoft.Json.Required.Always)]
        [global::System.ComponentModel.DataAnnotations.Required]
        [global::System.ComponentModel.DataAnnotations.RegularExpression("^[a-zA-Z0-9_-]+$")]
        public string Algorithm
        {
            get { return _algorithm; }
            set { _algorithm = value; }
        }
    
        /// <summary>
        /// Newtonsoft.Json writes and reads byte arrays as base64 strings, so this travels as text
        /// in JSON.
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("encryptedValue", Required = global::Newtonsoft.Json.Required.Always)]
        [global::System.ComponentModel.DataAnnotations.Required]
        public byte[] EncryptedValue
        {
            get { return _encryptedValue; }
            set { _encryptedValue = value; }
        }
    
        [global::Newtonsoft.Json.JsonProperty("parameters", Required = global::Newtonsoft.Json.Required.Always)]
        [global::System.ComponentModel.DataAnnotations.Required]
        public System.Collections.Generic.IDictionary<string, string> Parameters
        {
            get { return _parameters; }
            set { _parameters = value; }
        }
    }
}
