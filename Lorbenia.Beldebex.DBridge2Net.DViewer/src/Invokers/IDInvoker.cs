/*
 * Contract for running a named method with positional arguments on an invoker.
 */
namespace Lorbenia.Beldebex.DBridge2Net.DViewer.Invokers
{
    internal interface IDInvoker
    {
        object InvokeMethod(string methodName, object[] args);
    }
}
