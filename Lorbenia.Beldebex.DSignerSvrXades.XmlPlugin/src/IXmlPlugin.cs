using System;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
    /// <summary>
    /// Vytvara XML objekt (XML, XSD a XSL s ich referenciami) pre XAdES obalku.
    /// Pri chybe vrati null a errorMessage.
    /// </summary>
    public interface IXmlPlugin
    {
        object CreateObject(string objectId, string objectDescription, string sourceXml,
                            string sourceXsd, string namespaceUri,
                            string xsdReference, string sourceXsl, string xslReference,
                            out string errorMessage);

        /// <summary>
        /// Ako CreateObject, navyse typ transformacie TXT alebo HTML.
        /// </summary>
        object CreateObject2(string objectId, string objectDescription, string sourceXml,
                             string sourceXsd, string namespaceUri,
                             string xsdReference, string sourceXsl, string xslReference,
                             string transformType, out string errorMessage);
    }
}
