/*
 * Bridges callers that dispatch calls by method name to a component resolved from the
 * "DSig.MessageContainer" ProgID. The constructor resolves that type and creates one instance, and
 * every later call reuses it through late binding. InvokeMethod lowercases the name, passes the
 * arguments through Tools.CastArguments, and routes to a private wrapper for that member. Each
 * wrapper checks the component's status or return value and, on failure, throws an AppException
 * carrying the component's ErrorMessage text. Unknown names raise a DBridgeException that includes
 * appId, and other non-GenericException errors are unwrapped and rethrown as AppException.
 */
using Lorbenia.Beldebex.DBridge2Net.DSigXadesTools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXadesTools.Invokers
{
    internal class MessageContainerInvoker : IDInvoker
    {
        public static string Prefix = "mc.";

        /// <summary>
        /// The resolved type and its single instance; every wrapper invokes members on this pair.
        /// </summary>
        private Type typeMc;
        private object activator;
        /// <summary>
        /// Read only to label unknown-method messages.
        /// </summary>
        private string appId;

        public MessageContainerInvoker(string appId)
        {
            // Any failure to resolve or create the component is reported as DB_GENERAL_ERROR with
            // the cause as inner exception, so construction fails rather than leaving an invoker
            // without an instance.
            try
            {
                this.appId = appId;

                typeMc = Tools.GetTypeFromProgID("DSig.MessageContainer", true);
                activator = Activator.CreateInstance(typeMc);
            }


            catch (Exception e)
            {
                throw new DBridgeException(DBridgeException.DB_GENERAL_ERROR, "MessageContainerInvoker: Required component is not available.", e);
            }
        }

        /// <summary>
        /// Returns the wrapper's result, or null for the Initialize and Add calls.
        /// </summary>
        public object InvokeMethod(string methodName, object[] args)
        {
            try
            {
                // A null or blank name goes to the unknown-method error before ToLowerInvariant
                // could dereference it.
                if (string.IsNullOrWhiteSpace(methodName))
                    unknownMethod(methodName, args);

                args = Tools.CastArguments(args);
                // Matching ignores case, e.g. "GetVersion" and "GETVERSION" both reach
                // methodGetVersion.
                switch (methodName.ToLowerInvariant())
                {
                    case "errormessage": 
                        return propErrorMessage();


                    // Both names call the component's single Initialize member with the same
                    // arguments.
                    case "initialize":
                    case "initialize2": 
                        methodInitialize(args);
                        return null;

                    case "isinitialized":
                        return methodIsInitialized(args);

                    // The Add cases break out and return null at the end of the try block.
                    case "addxmlobject":
                        methodAddXMLObject(args);
                        break;

                    case "addbase64object":
                        methodAddBase64Object(args);
                        break;

                    case "getmessagecontainer":
                        return methodGetMessageContainer(args);

                    case "getmessagecontainerinfo":
                        return methodGetMessageContainerInfo(args);

                    case "getobjectcount":
                        return methodGetObjectCount(args);

                    case "getobjectinfo":
                        return methodGetObjectInfo(args);

                    case "getobjectdata":
                        return methodGetObjectData(args);

                    case "getversion":
                        return methodGetVersion(args);
                    
                    default:
                        unknownMethod(methodName, args, null);
                        return null;
                }
                return null;
            }
            catch (GenericException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new AppException(Tools.UnwrapException(e));
            }
        }


        /// <summary>
        /// Always throws. The message lists argument type names, e.g. ("a", null, 5) gives
        /// "System.String,null,System.Int32" once the trailing comma is removed, and a null array
        /// gives an empty list.
        /// </summary>
        private void unknownMethod(string methodName, object[] arguments, Exception e = null)
        {
            StringBuilder sb = new StringBuilder();
            foreach (object a in arguments == null ? new List<object>(0) : new List<object>(arguments))
            {
                if (a == null)
                {
                    sb.Append("null,");
                }
                else
                {
                    sb.Append(a.GetType().FullName + ",");
                }
            }
            if (sb.Length > 0)
            {
                sb.Remove(sb.Length - 1, 1);
            }

            string message = string.Format("Unknown method {0}: {1}({2})", appId, methodName, sb);
            throw new DBridgeException(DBridgeException.DB_UNKNOWN_METHOD, message, e);
        }


        /// <summary>
        /// Initialize's own return value is ignored. Success is judged by calling IsInitialized
        /// afterwards, and a false result raises code -200 with the component's ErrorMessage.
        /// </summary>
        private void methodInitialize(object[] args)
        {
            typeMc.InvokeMember("Initialize", System.Reflection.BindingFlags.InvokeMethod, null, activator, args);


            if (!(bool)typeMc.InvokeMember("IsInitialized", System.Reflection.BindingFlags.InvokeMethod, null, activator, null))
            {
                throw new AppException(-200, propErrorMessage());
            }
        }

        /// <summary>
        /// Reads ErrorMessage as a property, which the wrappers use to explain a failure they have
        /// just seen.
        /// </summary>
        private string propErrorMessage()
        {
            return typeMc.InvokeMember("ErrorMessage", System.Reflection.BindingFlags.GetProperty, null, activator, null).ToString();
        }

        private bool methodIsInitialized(object[] args)
        {
            return (bool)typeMc.InvokeMember("IsInitialized", System.Reflection.BindingFlags.InvokeMethod, null, activator, args);
        }

        /// <summary>
        /// Needs at least seven arguments, with index 4 a bool. That flag is replaced by 0 for
        /// false or 1 for true, and the other six are forwarded in their original order. A non-bool
        /// or shorter array throws, and InvokeMethod wraps the error. A return value of 0 means
        /// success; any other value becomes the AppException code.
        /// </summary>
        private void methodAddXMLObject(object[] args)
        {
            int encoding = -1;

            if ((bool)args[4] == false)
            {
                encoding = 0;
            }
            else if ((bool)args[4] == true)
            {
                encoding = 1;
            }

            object[] newArgs = new[] { args[0], args[1], args[2], args[3], encoding, args[5], args[6] };


            int retVal = (int)typeMc.InvokeMember("AddXMLObject", System.Reflection.BindingFlags.InvokeMethod, null, activator, newArgs);
            if (retVal != 0)
            {
                throw new AppException(retVal, propErrorMessage());
            }
        }

        /// <summary>
        /// Same argument mapping and return-code rule as methodAddXMLObject, but it calls
        /// AddBase64Object.
        /// </summary>
        private void methodAddBase64Object(object[] args)
        {
            int encoding = -1;

            if ((bool)args[4] == false)
            {
                encoding = 0;
            }
            else if ((bool)args[4] == true)
            {
                encoding = 1;
            }

            object[] newArgs = new[] { args[0], args[1], args[2], args[3], encoding, args[5], args[6] };


            int retVal = (int)typeMc.InvokeMember("AddBase64Object", System.Reflection.BindingFlags.InvokeMethod, null, activator, newArgs);
            if (retVal != 0)
            {
                throw new AppException(retVal, propErrorMessage());
            }
        }

        /// <summary>
        /// Only a null or empty result counts as failure here, so a whitespace-only string is
        /// returned to the caller, unlike in the other string wrappers.
        /// </summary>
        private string methodGetMessageContainer(object[] args)
        {
            string ret = typeMc.InvokeMember("GetMessageContainer", System.Reflection.BindingFlags.InvokeMethod, null, activator, args) as string;
            if (ret == null || ret.ToString() == "")
                throw new AppException(-200, propErrorMessage());

            return ret;
        }

        private string methodGetMessageContainerInfo(object[] args)
        {
            string ret = typeMc.InvokeMember("GetMessageContainerInfo", System.Reflection.BindingFlags.InvokeMethod, null, activator, args) as string;
            if (string.IsNullOrWhiteSpace(ret))
            {
                throw new AppException(-200, propErrorMessage());
            }
            return ret;
        }

        /// <summary>
        /// A negative result is treated as an error code and passed into the AppException; zero is
        /// a valid count.
        /// </summary>
        private int methodGetObjectCount(object[] args)
        {
            int ret = (int)typeMc.InvokeMember("GetObjectCount", System.Reflection.BindingFlags.InvokeMethod, null, activator, args);
            if (ret < 0)
            {
                throw new AppException(ret, propErrorMessage());
            }
            return ret;
        }

        /// <summary>
        /// A null, empty or whitespace result raises code -200 with the component's ErrorMessage.
        /// </summary>
        private string methodGetObjectInfo(object[] args)
        {
            string ret = typeMc.InvokeMember("GetObjectInfo", System.Reflection.BindingFlags.InvokeMethod, null, activator, args) as string;
            if (string.IsNullOrWhiteSpace(ret))
            {
                throw new AppException(-200, propErrorMessage());
            }
            return ret;
        }

        /// <summary>
        /// Same failure rule as methodGetObjectInfo, applied to the GetObjectData result.
        /// </summary>
        private string methodGetObjectData(object[] args)
        {
            string ret = typeMc.InvokeMember("GetObjectData", System.Reflection.BindingFlags.InvokeMethod, null, activator, args) as string;
            if (string.IsNullOrWhiteSpace(ret))
            {
                throw new AppException(-200, propErrorMessage());
            }
            return ret;
        }

        /// <summary>
        /// A blank version string is also reported as failure code -200.
        /// </summary>
        private string methodGetVersion(object[] args)
        {
            string ret = typeMc.InvokeMember("GetVersion", System.Reflection.BindingFlags.InvokeMethod, null, activator, args) as string;
            if (string.IsNullOrWhiteSpace(ret))
            {
                throw new AppException(-200, propErrorMessage());
            }
            return ret;
        }
    }
}
