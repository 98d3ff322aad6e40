/*
 * Creates a data object from a Base64 PDF source, with an optional password, a format identifier,
 * a required PDF/A conformance level and a convert flag.
 */
using Lorbenia.Kep.DSigner.Pdf;

namespace Lorbenia.Kep.DSigner.Xades.Plugins.Pdf
{
    internal interface IPdfBpPlugin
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
