using System;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
    /// <summary>
    /// Vytvara XML objekt pre ASiC kontajner, ktory sa podpise ako XML Data Container (XDC).
    /// Pri chybe vrati null a errorMessage.
    /// </summary>
    public interface IXmlBpPlugin
    {
        Object CreateObject(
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
            string xslMediaDestinationDescription,
            string xslXSLTLanguage,
            string xslTargetEnvironment,
            Boolean xdcIncludeRefs,
            string xdcNamespaceURI,
            out string errorMessage);

        /// <summary>
        /// Objekt z hotoveho XDC v base64; XSD a XSLT sa zadavaju, ak ich XDC obsahuje len referenciou.
        /// </summary>
        Object CreateObject2(
            string objectId,
            string objectDescription,
            string objectFormatIdentifier,
            string xdcXDCB64,
            string xdcUsedXSD,
            string xdcUsedXSLT,
            out string errorMessage);
    }
}
