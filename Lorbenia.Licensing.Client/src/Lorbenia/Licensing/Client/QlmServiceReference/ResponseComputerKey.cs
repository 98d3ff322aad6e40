namespace Lorbenia.Licensing.Client.QlmServiceReference
{
    /// <summary>
    /// Answer of ActivateAndValidateLicense: ReturnCode 1 with the signed licence file, 0 when the
    /// server refuses the activation key.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.interactive-studios.net/qlmweb")]
    public partial class ResponseComputerKey
    {
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int ReturnCode { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Order=1)]
        public byte[] LicenseFile { get; set; }
    }
}
