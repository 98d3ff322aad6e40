namespace Lorbenia.Kep.DSigner.Types
{
    /// <summary>
    /// Request types (signature profile codes) of the signing requests.
    /// </summary>
    public class DigitalSignRequest
    {
        public const string ASIC_RequestType = "ASIC";
        public const string XADES10_REQUEST_TYPE = "XADES10";
        public const string XADES20_RequestType = "XADES20";
    }

    /// <summary>
    /// Signing request for a XAdES envelope v1.1.
    /// </summary>
    public class DigitalSignXAdES11Request : DigitalSignRequest
    {
        public const string RequestType = "XADES11";
    }
}
