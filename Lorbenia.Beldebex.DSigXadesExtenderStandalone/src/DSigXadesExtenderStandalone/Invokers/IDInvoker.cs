using Lorbenia.Beldebex.DSigXadesExtenderStandalone.Utils;

namespace Lorbenia.Beldebex.DSigXadesExtenderStandalone.Invokers
{
    /// <summary>
    /// Turns one parsed request into the response object sent back for it.
    /// </summary>
    internal interface IDInvoker
    {
        RpcObject InvokeMethod(RpcObject rpcObj);
    }
}
