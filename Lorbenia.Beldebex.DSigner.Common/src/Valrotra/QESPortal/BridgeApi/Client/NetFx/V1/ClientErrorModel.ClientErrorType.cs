namespace Valrotra.QESPortal.BridgeApi.Client.NetFx.V1
{
    public partial class ClientErrorModel
    {
        /// <summary>Values of Type.</summary>
        public static class ClientErrorType
        {
            /// <summary>
            /// The value is a literal, so renaming the constant leaves the string sent unchanged.
            /// </summary>
            public const string CancelledByUser = "CancelledByUser";
        }
    }
}
