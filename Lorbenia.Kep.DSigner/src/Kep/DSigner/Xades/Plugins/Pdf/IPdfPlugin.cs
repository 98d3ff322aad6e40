/*
 * Has the same parameters as IPdfBpPlugin: Base64 PDF, password, format identifier, PDF/A level
 * and convert flag, and returns an untyped data object.
 */
using Lorbenia.Kep.DSigner.Pdf;

namespace Lorbenia.Kep.DSigner.Xades.Plugins.Pdf
{
    internal interface IPdfPlugin
    {
        object CreateObject(
                        string objectId,
                        string objectDescription,
                        string sourcePdfBase64,
                        string password,
                        string objectFormatIdentifier,
                        RequiredConformanceLevel reqLevel,
                        bool convert);
    }
}
