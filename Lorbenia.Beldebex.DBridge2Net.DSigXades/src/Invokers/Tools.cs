/*
 * Provides two static helpers for the invokers. CastArguments normalises argument arrays from the
 * client before a reflective call. UnwrapException strips reflection and task wrappers so error
 * handlers see the original cause.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXades.Invokers {

    internal class Tools {

        /// <summary>
        /// Mutates args in place and returns the same array, or null for null. Whole-number doubles
        /// become ints, so 3.0 gives 3, while 2.5 rounds to 2, fails the equality check and throws.
        /// Doubles outside the int range throw OverflowException from Convert.
        /// </summary>
        public static object[] CastArguments(object[] args) {
            if (args == null) {
                return null;
            }

            for (int i = 0; i < args.Length; i++) {
                if (args[i] is Double) { // For Javascript in v6.                
                    var val = args[i];
                    args[i] = Convert.ToInt32(args[i]);
                    if ((double) val != (int) args[i]) {
                        throw new Exception(string.Format("Unable to cast double to integer. (args[{0}]={1})", i, val));
                    }
                }
                else if (args[i] is List<Object>) {
                    List<Object> item = args[i] as List<Object>;
                    // A list whose first element is a string becomes a string array by calling
                    // ToString on every element; empty lists and lists starting with another type
                    // stay as they are.
                    if (item != null && item.Count > 0 && item[0] is string) {
                        // Castujeme do pola
                        args[i] = Array.ConvertAll<Object, String>(item.ToArray(), x => { return x.ToString(); });                        
                    }
                }
            }
        
            return args;
        }

        public static Exception UnwrapException(Exception ex) {
            // Repeats until no removable wrapper remains, so a TargetInvocationException around an
            // AggregateException with one inner exception X returns X. An AggregateException with
            // several inners, or a wrapper with no inner exception, is returned itself.
            while (true) {
                if (ex is AggregateException) {
                    AggregateException ae = ex as AggregateException;
                    if (ae.InnerExceptions.Count == 1) {
                        ex = ae.InnerExceptions[0];
                        continue;
                    }
                    else {
                        break;
                    }
                }
                else if (ex is TargetInvocationException) {
                    TargetInvocationException te = ex as TargetInvocationException;
                    if (te.InnerException != null) {
                        ex = te.InnerException;
                    }
                    else {
                        break;
                    }
                }
                else {
                    break;
                }
            }
            return ex;
        }
    }
}
