using System.Collections.Generic;
using System.Xml;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// Top-level ds:Signature elements of a XAdES signature file (ASiC META-INF/*signatures*.xml),
    /// each with its XML and the data objects its references sign. Follows the AsicFactory
    /// library's parser, which does not hand out the signature element.
    /// </summary>
    internal class XAdESSignaturesParser
    {
        private readonly List<Signature> signatures = new List<Signature>();

        public XAdESSignaturesParser(string signedXml)
        {
            XmlDocument doc = DocUtility.CreateXmlDocument(signedXml);
            XmlNamespaceManager nsMgr = DocUtility.CreateXmlNamespaceManager(doc);

            // Signatures nested inside a XAdES CounterSignature are not reported.
            foreach (XmlNode sigNode in doc.SelectNodes("//ds:Signature[not(ancestor::xades:CounterSignature)]", nsMgr))
            {
                string keyInfoId = getAttributeValue(sigNode.SelectSingleNode(".//ds:KeyInfo", nsMgr), "Id");
                string signaturePropertiesId = getAttributeValue(sigNode.SelectSingleNode(".//ds:SignatureProperties", nsMgr), "Id");
                List<DataObjectReference> refs = new List<DataObjectReference>();

                foreach (XmlNode reference in sigNode.SelectNodes("ds:SignedInfo/ds:Reference", nsMgr))
                {
                    string uri = Tools.NormalizeUri(getAttributeValue(reference, "URI"));
                    // The SignedProperties, KeyInfo and SignatureProperties references are
                    // signature metadata, not signed data.
                    if (getAttributeValue(reference, "Type") == "http://uri.etsi.org/01903#SignedProperties" || uri == "#" + keyInfoId || uri == "#" + signaturePropertiesId)
                    {
                        continue;
                    }

                    DataObjectReference dor = new DataObjectReference()
                    {
                        Uri = uri,
                        DigestMethod = getAttributeValue(reference.SelectSingleNode("ds:DigestMethod", nsMgr), "Algorithm"),
                        DigestValue = getInnerText(reference.SelectSingleNode("ds:DigestValue", nsMgr))
                    };
                    // The format is taken only when exactly one DataObjectFormat points at the
                    // reference.
                    XmlNodeList formats = sigNode.SelectNodes(".//xades:SignedDataObjectProperties/xades:DataObjectFormat[@ObjectReference='#" + getAttributeValue(reference, "Id") + "']", nsMgr);
                    if (formats.Count == 1)
                    {
                        dor.ObjectIdentifier = getInnerText(formats[0].SelectSingleNode("xades:ObjectIdentifier/xades:Identifier", nsMgr));
                        dor.Description = getInnerText(formats[0].SelectSingleNode("xades:Description", nsMgr));
                        dor.MimeType = getInnerText(formats[0].SelectSingleNode("xades:MimeType", nsMgr));
                    }
                    refs.Add(dor);
                }

                signatures.Add(new Signature() { SignatureId = getAttributeValue(sigNode, "Id"), SignatureNode = sigNode.OuterXml, DataObjectRefs = refs });
            }
        }

        public List<Signature> Signatures
        {
            get { return signatures; }
        }

        private static string getAttributeValue(XmlNode node, string name)
        {
            return node == null || node.Attributes[name] == null ? "" : node.Attributes[name].Value;
        }

        private static string getInnerText(XmlNode node)
        {
            return node == null ? "" : node.InnerText;
        }

        internal class Signature
        {
            public string SignatureId { get; set; }
            /// <summary>
            /// The ds:Signature element as XML text.
            /// </summary>
            public string SignatureNode { get; set; }
            public List<DataObjectReference> DataObjectRefs { get; set; }
        }

        internal class DataObjectReference
        {
            public string Uri { get; set; }
            public string DigestMethod { get; set; }
            public string DigestValue { get; set; }
            public string ObjectIdentifier { get; set; } = "";
            public string MimeType { get; set; } = "";
            public string Description { get; set; } = "";
        }
    }
}
