/*
 * Contract for dispatching calls by method name and argument array.
 */
namespace Lorbenia.Beldebex.DBridge2Net.DSigXades.Invokers
{
    interface IDInvoker
    {
        object InvokeMethod(string methodName, object[] args);
    }
}
