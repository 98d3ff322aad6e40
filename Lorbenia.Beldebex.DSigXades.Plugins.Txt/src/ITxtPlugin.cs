/*
 * Repeats ITxtBpPlugin's two dispatch members under its own GUID and without an explicit
 * ComVisible attribute, making it a separate COM contract.
 */
using System.Runtime.InteropServices;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("61FD3105-6781-4316-8B71-67C50888EC0D")]
    public interface ITxtPlugin
    {
        [DispId(1)]
        object CreateObject(string objectId, string objectDescription, string sourceTxt, string objectFormatIdentifier);

        [DispId(2)]
        string ErrorMessage { get; }
    }
}
