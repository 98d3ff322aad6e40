namespace Valrotra.QESPortal.BridgeApi.Client.NetFx.V1
{
#pragma warning disable // Disable all warnings

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class BridgeSessionModel
    {
        [Newtonsoft.Json.JsonPropertyAttribute("sessionId", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string SessionId { get; set; }

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        public BridgeSessionModel()
        {
        }
    }

#pragma warning restore // Resume all warnings
}
