/*
 * Has the same signature as IPngBpPlugin: Base64 PNG input in, an untyped data object out.
 */
namespace Lorbenia.Kep.DSigner.Xades.Plugins.Png
{
    internal interface IPngPlugin
    {
        object CreateObject(
             string objectId,
             string objectDescription,
             string sourcePngBase64,
             string objectFormatIdentifier);
    }
}
