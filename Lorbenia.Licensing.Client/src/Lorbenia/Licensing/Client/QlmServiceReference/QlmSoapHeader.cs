namespace Lorbenia.Licensing.Client.QlmServiceReference
{
    /// <summary>
    /// SOAP header sent with every call to the licence server; the client sends it empty.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.interactive-studios.net/qlmweb")]
    public partial class QlmSoapHeader
    {
    }
}
