/*
 * Declares a contract for invoking a component's methods by name.
 */
namespace Lorbenia.Beldebex.DBridge2Net.DSigXadesTools.Invokers
{
    internal interface IDInvoker
    {
        object InvokeMethod(string methodName, object[] args);
    }
}
