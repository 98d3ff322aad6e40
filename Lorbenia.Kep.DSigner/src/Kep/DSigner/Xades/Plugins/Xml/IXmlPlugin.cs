/*
 * Builds XML data objects from source XML together with its XSD, namespace URI, XSL, and the
 * references to the schema and stylesheet. CreateObject2 takes the same eight strings plus a
 * transformType.
 */
using System.Xml;

namespace Lorbenia.Kep.DSigner.Xades.Plugins.Xml
{
	internal interface IXmlPlugin
    {
        object CreateObject(
           string objectId,
           string objectDescription,
           string sourceXml,
           string sourceXsd,
           string namespaceUri,
           string xsdReference,
           string sourceXsl,
           string xslReference);

        object CreateObject2(
            string objectId,
            string objectDescription,
            string sourceXml,
            string sourceXsd,
            string namespaceUri,
            string xsdReference,
            string sourceXsl,
            string xslReference,
            string transformType);
    }
}
