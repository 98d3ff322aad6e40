using System;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXades.Invokers
{
    /// <summary>
    /// Dispatches a method call by its name.
    /// </summary>
    interface IDInvoker
    {
        /// <summary>
        /// Zavolá metódu so zadanými argumentami.
        /// </summary>
        /// <param name="methodName">názov metódy</param>
        /// <param name="args">vstupné argumenty</param>
        /// <returns>výsledok spracovania</returns>
        Object InvokeMethod(String methodName, Object[] args);
    }
}
