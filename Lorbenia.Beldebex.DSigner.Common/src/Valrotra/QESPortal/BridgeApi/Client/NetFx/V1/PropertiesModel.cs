/*
 * Wraps a string-to-string map under a required properties key, so the JSON body is an object
 * holding one nested object.
 */
namespace Valrotra.QESPortal.BridgeApi.Client.NetFx.V1
{
    using System = global::System;

    [global::System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class PropertiesModel 
    {
        /// <summary>
        /// Starts empty, so a fresh instance serializes as an empty map. Setting it to null makes
        /// Newtonsoft.Json throw on serialize because the key is Required.Always.
        /// </summary>
        private System.Collections.Generic.IDictionary<string, string> _properties = new global::System.Collections.Generic.Dictionary<string, string>();
    
        public PropertiesModel()
        {
        }
    
        [global::Newtonsoft.Json.JsonProperty("properties", Required = global::Newtonsoft.Json.Required.Always)]
        [global::System.ComponentModel.DataAnnotations.Required]
        public System.Collections.Generic.IDictionary<string, string> Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }
    }
}
