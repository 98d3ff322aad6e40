/*
 * Contract for objects that turn one JSON-RPC request object into a reply object.
 */
using Lorbenia.Beldebex.DSigXadesWebSocketWrapper.Utils;

namespace Lorbenia.Beldebex.DSigXadesWebSocketWrapper.Invokers
{
    internal interface IDInvoker
    {
        RpcObject InvokeMethod(RpcObject rpcObj);
    }
}
