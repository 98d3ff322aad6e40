/*
 * Has the same signature as ITxtBpPlugin: plain text, identifier, description and format
 * identifier in, an untyped object out.
 */
namespace Lorbenia.Kep.DSigner.Xades.Plugins.Txt
{
    internal interface ITxtPlugin
    {
        object CreateObject(
                string objectId,
                string objectDescription,
                string sourceTxt,
                string objectFormatIdentifier);
    }
}
