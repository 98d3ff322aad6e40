/*
 * Offers two ways to build an XML data object. CreateObject takes the XML, schema, stylesheet,
 * their reference URIs and their properties as separate strings. CreateObject2 takes xdcXDCB64
 * together with the XSD and XSLT in use. Both return an untyped object.
 */
namespace Lorbenia.Kep.DSigner.Xades.Plugins.Xml
{
	internal interface IXmlBpPlugin
    {
        object CreateObject(
            string objectId,
            string objectDescription,
            string objectFormatIdentifier,
            string xdcXMLData,
            string xdcIdentifier,
            string xdcVersion,
            string xdcUsedXSD,
            string xsdReferenceURI,
            string xdcUsedXSLT,
            string xslReferenceURI,
            string xslMediaDestinationTypeDescription,
            string xslXSLTLanguage,
            string xslTargetEnvironment,
            bool xdcIncludeRefs,
            string xdcNamespaceURI
        );

        object CreateObject2(
            string objectId,
            string objectDescription, 
            string objectFormatIdentifier, 
            string xdcXDCB64,
            string xdcUsedXSD, 
            string xdcUsedXSLT);
    }
}
