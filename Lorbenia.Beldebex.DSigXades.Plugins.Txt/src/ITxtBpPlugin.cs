/*
 * Dispatch-only COM interface under a fixed GUID: callers bind CreateObject and ErrorMessage by
 * dispatch IDs 1 and 2, not by vtable order.
 */
using System.Runtime.InteropServices;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    [Guid("611287AA-489E-40F0-9489-57F50C36848D")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITxtBpPlugin
    {
        [DispId(1)]
        object CreateObject(string objectId, string objectDescription, string sourceTxt, string objectFormatIdentifier);

        [DispId(2)]
        string ErrorMessage { get; }
    }
}
