namespace Lorbenia.Licensing.Client.QlmServiceReference
{
    /// <summary>
    /// Answers of the licence server operations whose results the client does not read.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.interactive-studios.net/qlmweb")]
    public partial class Response
    {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.interactive-studios.net/qlmweb")]
    public partial class ResponseActivationKey
    {
    }
}
