using Lorbenia.Beldebex.DSigXadesStandalone.Utils;

namespace Lorbenia.Beldebex.DSigXadesStandalone.Invokers
{
    /// <summary>
    /// Turns one parsed request into the response object sent back for it.
    /// </summary>
    interface IDInvoker
    {
        RpcObject InvokeMethod(RpcObject rpcObj);
    }
}
