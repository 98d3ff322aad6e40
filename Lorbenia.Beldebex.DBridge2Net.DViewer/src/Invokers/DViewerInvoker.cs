/*
 * Drives a viewer component through late-bound reflection. The constructor creates one instance of
 * DViewerAX, and InvokeMethod maps a method name, ignoring case, to a member of that instance,
 * passing the arguments through unchanged. A blank or unrecognised name ends in a DBridgeException
 * that lists the argument types. Other failures are unwrapped and rethrown as AppException.
 */
using Lorbenia.Beldebex.DViewer;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace Lorbenia.Beldebex.DBridge2Net.DViewer.Invokers
{
    internal class DViewerInvoker : IDInvoker
    {
        public static string Prefix = "dviewer.";

        private Type typeDViewer;
        private object activator;
        private string appId;
        public DViewerInvoker(string appId)
        {
            try
            {
                this.appId = appId;
                typeDViewer = typeof(DViewerAX);
                // Any failure here, such as a missing type or a constructor that throws, surfaces
                // as a DBridgeException with the general error code, with the original kept as its
                // inner exception.
                activator = Activator.CreateInstance(typeDViewer);
            }
            catch (Exception e)
            {
                throw new DBridgeException(DBridgeException.DB_GENERAL_ERROR, "DViewerInvoker.methodInitialize: Required component is not available.", e);
            }
        }

        public object InvokeMethod(string methodName, object[] args)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(methodName))
                {
                    // unknownMethod always throws, so a null or blank name never reaches ToLower
                    // below.
                    unknownMethod(methodName, args, null);
                }
                // Matching ignores case, so "Show", "SHOW" and "show" all select methodShow.
                switch (methodName.ToLower())
                {
                    case "show": methodShow(args); return null;
                    case "setlanguage": return methodSetLanguage(args);
                    case "getversion": return methodGetVersion();
                    default:
                        unknownMethod(methodName, args, null);
                        return null;
                }
            }
            catch (GenericException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new AppException(Tools.UnwrapException(ex));
            }
        }

        /// <summary>
        /// Always throws. Argument types are listed by full name so the message shows the signature
        /// that was tried, e.g. "Unknown method sk.lorbenia.ep.products.dviewer:
        /// foo(System.String,null)".
        /// </summary>
        private void unknownMethod(string methodName, object[] arguments, Exception e)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Object argument in arguments == null ? new List<Object>(0) : new List<Object>(arguments))
            {
                if (argument == null)
                {
                    sb.Append("null,");
                }
                else
                {
                    sb.Append(argument.GetType().FullName + ",");
                }
            }
            if (sb.Length > 0)
            {
                sb.Remove(sb.Length - 1, 1);
            }
            String str = string.Format("Unknown method {0}: {1}({2})", appId, methodName, sb);
            throw new DBridgeException(DBridgeException.DB_UNKNOWN_METHOD, str, e);
        }

        private void methodShow(object[] args)
        {
            // args are handed to Show as they are, and InvokeMember picks the overload that fits
            // their runtime types.
            typeDViewer.InvokeMember("Show", BindingFlags.InvokeMethod, null, activator, args);
        }

        private string methodSetLanguage(object[] args)
        {
            // A result that is not a string becomes null because of the as cast.
            return typeDViewer.InvokeMember("SetLanguage", BindingFlags.InvokeMethod, null, activator, args) as string;
        }
        
        private string methodGetVersion()
        {
            // Passing null as the argument array calls GetVersion with no arguments.
            return typeDViewer.InvokeMember("GetVersion", BindingFlags.InvokeMethod, null, activator, null) as string;
        }
    }
}
