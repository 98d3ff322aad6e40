/*
 * Peels away wrapper exceptions so that callers see the underlying failure.
 */
using System;
using System.Reflection;

namespace Lorbenia.Beldebex.DBridge2Net.DViewer.Invokers
{
    class Tools
    {

        /// <summary>
        /// Vracia zo vstupneho objektu <code>ex</code> obsiahnute vnutorne vynimky.
        /// </summary>
        /// <param name="ex">vyhladavany vstupny objekt</param>
        /// <returns>vynimka alebo <code>ex</code></returns>
        public static Exception UnwrapException(Exception ex)
        {
            // Unwrapping repeats through nested wrappers. For example, a TargetInvocationException
            // holding an AggregateException with one InvalidOperationException yields that
            // InvalidOperationException. An AggregateException with two inner exceptions, or a
            // wrapper with no inner exception, is returned as it is.
            while (true)
            {
                Exception _ex = ex;
                if (_ex is System.AggregateException)
                {
                    AggregateException aex = (AggregateException)_ex;
                    if (aex.InnerExceptions.Count != 1)
                    {
                        break;
                    }
                    ex = aex.InnerExceptions[0];
                }
                else if (_ex is TargetInvocationException)
                {
                    TargetInvocationException ite = (TargetInvocationException)_ex;
                    if (ite.InnerException == null)
                    {
                        break;
                    }
                    ex = ite.InnerException;
                }
                else
                {
                    // Any other exception type ends the search.
                    break;
                }
            }
            return ex;
        }
    }
}
