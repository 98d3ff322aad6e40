namespace Valrotra.QESPortal.BridgeApi.Client.NetFx.V1
{
#pragma warning disable // Disable all warnings

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class ClientErrorModel
    {
        [Newtonsoft.Json.JsonPropertyAttribute("errorId", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public System.Guid ErrorId { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("message", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string Message { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("type", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string Type { get; set; }

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        public ClientErrorModel()
        {
        }
    }

#pragma warning restore // Resume all warnings
}
