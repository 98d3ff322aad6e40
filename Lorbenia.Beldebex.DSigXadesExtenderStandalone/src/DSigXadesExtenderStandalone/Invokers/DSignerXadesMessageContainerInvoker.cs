/*
 * Exposes the COM component registered as DSig.MessageContainer to RPC callers. InvokeMethod turns
 * the requested method name into a short command, sends it to one private handler, and always
 * returns an RpcObject carrying the request id. Handlers call the component late-bound through
 * Type.InvokeMember on the shared typeMc and activator fields. Only methodInitialize assigns those
 * fields, so initialize or initialize2 must run before the other commands. Component failures
 * become RpcError values built from the component's return code and its ErrorMessage property,
 * while thrown exceptions surface as error -111.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization.Json;
using Lorbenia.Beldebex.DSigXadesExtenderStandalone.Utils;
using System.Reflection.Emit;

namespace Lorbenia.Beldebex.DSigXadesExtenderStandalone.Invokers
{
    /// <summary>
    /// Component DSig.MessageContainer
    /// </summary>
    class DSignerXadesMessageContainerInvoker : IDInvoker
    {
        /// <summary>
        /// Removed from the method name after the leading characters are cut; Replace drops every
        /// occurrence, not only a leading one.
        /// </summary>
        public static String Prefix = "mc.";

        /// <summary>
        /// Late-bound type and live instance of the component, assigned by methodInitialize; each
        /// initialize call replaces them with a fresh instance.
        /// </summary>
        Type typeMc;
        Object activator; 

		public DSignerXadesMessageContainerInvoker()
        {
        }
        /// <summary>
        /// Invoke method with specified name on instance of component DSig.MessageContainer
        /// </summary>
        /// <param name="rpcObj">RPC request object, containing name of method</param>
        /// <returns>RPC response object, containing requested result or error</returns>
        public RpcObject InvokeMethod(RpcObject rpcObj)
        {
            RpcObject respObj = new RpcObject(rpcObj.Id);

            try
            {
                // Requests must be calls, not replies: an incoming object that already carries an
                // error or a result is rejected and ends as an error -111 response.
                if (rpcObj.Error != null)
                {
                    throw new Exception("wrong input: error message");
                }
                if (rpcObj.Result != null)
                {
                    throw new Exception("wrong input: result message");
                }

                // The first nine characters are dropped and then the prefix is removed. A method
                // whose text after those nine characters is "mc.GetObjectCount" becomes
                // "GetObjectCount" and matches "getobjectcount" below. A name shorter than nine
                // characters throws and ends as error -111.
                String methodName = rpcObj.Method.Substring(9);
                methodName = methodName.Replace(DSignerXadesMessageContainerInvoker.Prefix, "");

                switch (methodName.ToLowerInvariant())
                {
                    // Reads the component's ErrorMessage property directly, so it needs the
                    // instance created by initialize.
                    case "errormessage":
                        respObj = new RpcObject(rpcObj.Id);
                        respObj.Result = propErrorMessage();
                        break;

                    // Both names run the same handler, which forwards the request parameters
                    // unchanged to the component's Initialize.
                    case "initialize":
                    case "initialize2":
                        respObj = methodInitialize(rpcObj);
                        break;
                    case "isinitialized":
                        respObj = methodIsInitialized(rpcObj);
                        break;
                    case "addxmlobject":
                        respObj = methodAddXMLObject(rpcObj);
                        break;
                    case "addbase64object":
                        respObj = methodAddBase64Object(rpcObj);
                        break;
                    case "getmessagecontainer":
                        respObj = methodGetMessageContainer(rpcObj);
                        break;
                    case "getmessagecontainerinfo":
                        respObj = methodGetMessageContainerInfo_2(rpcObj);
                        break;
                    case "getobjectcount":
                        respObj = methodGetObjectCount(rpcObj);
                        break;
                    case "getobjectinfo":
                        respObj = methodGetObjectInfo_2(rpcObj);
                        break;
                    case "getobjectdata":
                        respObj = methodGetObjectData(rpcObj);
                        break;
                    case "getversion":
                        respObj = methodGetVersion(rpcObj);
                        break;
                    // Unknown names throw here, so the catch below turns them into an error -111
                    // response.
                    default:
                        throw new Exception("Neznama metoda: " + methodName);
                }
                return respObj;
            }
            catch (Exception e) 
            {
                // Any exception from validation, name parsing or a handler ends here, including
                // calls made while the shared fields are still null. The full exception text,
                // stack trace included, goes into the error message.
                respObj = new RpcObject(rpcObj.Id);
                respObj.Error = new RpcError(-111, "DSignerXadesMessageContainerInvoker.InvokeMethod: exception: " + e.ToString(), "");
                return respObj;
            }
         
        }
        
        /// <summary>
        /// Creates a new component instance, calls Initialize with the request parameters, then
        /// confirms with IsInitialized. It returns result 0 on success and error -102 with the
        /// component's message when the component reports it is not initialized. It returns error
        /// -101 when any step throws.
        /// </summary>
        private RpcObject methodInitialize(RpcObject rpcObj)
        {
            RpcObject respObj = new RpcObject(rpcObj.Id);

            try
            {
                typeMc = ProgIdTypes.GetTypeFromProgID("DSig.MessageContainer", true);
                activator = Activator.CreateInstance(typeMc);

                typeMc.InvokeMember("Initialize", BindingFlags.InvokeMethod, null, activator, rpcObj.Params);

                if ((bool)typeMc.InvokeMember("IsInitialized", BindingFlags.InvokeMethod, null, activator, null))
                {
                    respObj.Result = 0;
                }
                else
                {
                    respObj.Error = new RpcError(-102, "DSignerXadesMessageContainerInvoker.methodInitialize: MessageContainer is not initialized: " + propErrorMessage(), null);
                }

                return respObj;
            }
			catch
			{
                // The exception is swallowed here rather than reaching InvokeMethod, so the caller
                // sees -101 without the exception detail.
                respObj.Result = null;
                respObj.Error = new RpcError(-101, "DSignerXadesMessageContainerInvoker.methodInitialize: MessageContainer is not available.", null);
                return respObj;
			}
        }

        /// <summary>
        /// Reads the component's ErrorMessage property as text; handlers call it after a failed
        /// component call to fill the RpcError message.
        /// </summary>
        private string propErrorMessage()
        {
            return typeMc.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activator, null).ToString();
        }

       
        private RpcObject methodIsInitialized(RpcObject rpcObj)
        {
            RpcObject respObj = new RpcObject(rpcObj.Id);
            // The return value is unboxed to bool, so the component must return a boolean here.
            respObj.Result = (bool)typeMc.InvokeMember("IsInitialized", BindingFlags.InvokeMethod, null, activator, rpcObj.Params);
            return respObj;
        }
        private RpcObject methodAddXMLObject(RpcObject rpcObj)
		{
            RpcObject respObj = new RpcObject(rpcObj.Id);

            // Builds a seven-slot argument list from the first seven request parameters; only the
            // fifth is converted, and the rest pass through as received.
            object[] newParams = new object[7];
            newParams[0] = rpcObj.Params[0];
            newParams[1] = rpcObj.Params[1];
            newParams[2] = rpcObj.Params[2];
            newParams[3] = rpcObj.Params[3];
            int boolParam= -1;
            // The fifth parameter arrives as a boolean and is passed to the component as an
            // integer: false becomes 0 and true becomes 1.
            if (rpcObj.Params[4] != null && (bool)rpcObj.Params[4] == false)
			{
                boolParam = 0;
			}
            else if ((bool)rpcObj.Params[4] == true)
            {
                boolParam = 1;
            }
            newParams[4] = boolParam;
            newParams[5] = rpcObj.Params[5];
            newParams[6] = rpcObj.Params[6];
            // A return of 0 means success; any other value becomes the RpcError code, paired with
            // the component's ErrorMessage.
            int retVal = (int)typeMc.InvokeMember("AddXMLObject", BindingFlags.InvokeMethod, null, activator, newParams);
            if (retVal == 0)
            {
                respObj.Result = 0;
            }
            else
            {
                respObj.Error = new RpcError(retVal, propErrorMessage(), null);
            }
            return respObj;
		}

        /// <summary>
        /// Uses the same argument layout and result handling as methodAddXMLObject, but calls
        /// AddBase64Object.
        /// </summary>
        private RpcObject methodAddBase64Object(RpcObject rpcObj)
        {
            RpcObject respObj = new RpcObject(rpcObj.Id);

            object[] newParams = new object[7];
            newParams[0] = rpcObj.Params[0];
            newParams[1] = rpcObj.Params[1];
            newParams[2] = rpcObj.Params[2];
            newParams[3] = rpcObj.Params[3];
            int boolParam = -1;
            if (rpcObj.Params[4] != null && (bool)rpcObj.Params[4] == false)
            {
                boolParam = 0;
            }
            else if ((bool)rpcObj.Params[4] == true)
            {
                boolParam = 1;
            }
            newParams[4] = boolParam;
            newParams[5] = rpcObj.Params[5];
            newParams[6] = rpcObj.Params[6];
            int retVal = (int)typeMc.InvokeMember("AddBase64Object", BindingFlags.InvokeMethod, null, activator, newParams);
            if (retVal == 0)
            {
                respObj.Result = 0;
            }
            else
            {
                respObj.Error = new RpcError(retVal, propErrorMessage(), null);
            }
            return respObj;
        }

		/// <summary>
		/// Returns text only when the component gives back a non-empty value; null or an empty
		/// string becomes error -1 with the component's ErrorMessage. The info and data handlers
		/// below follow the same pattern.
		/// </summary>
		private RpcObject methodGetMessageContainer(RpcObject rpcObj)
        {
            RpcObject respObj = new RpcObject(rpcObj.Id);
            object retVal = (object)typeMc.InvokeMember("GetMessageContainer", BindingFlags.InvokeMethod, null, activator, rpcObj.Params);
            if (retVal != null && retVal.ToString() != "")
            {
                respObj.Result = retVal.ToString();
            }
            else
            {
                respObj.Error = new RpcError(-1, propErrorMessage(), null);
            }
            return respObj;
        }

		private RpcObject methodGetMessageContainerInfo_2(RpcObject rpcObj)
        {
            RpcObject respObj = new RpcObject(rpcObj.Id);
            object retVal = (object)typeMc.InvokeMember("GetMessageContainerInfo", BindingFlags.InvokeMethod, null, activator, rpcObj.Params);
            if (retVal != null && retVal.ToString() != "")
            {
                respObj.Result = retVal.ToString();
            }
            else
            {
                respObj.Error = new RpcError(-1, propErrorMessage(), null);
            }
            return respObj;
        }

        private RpcObject methodGetObjectCount(RpcObject rpcObj)
        {
            RpcObject respObj = new RpcObject(rpcObj.Id);
            // Zero or more is a valid count and becomes the result. A negative value is taken as
            // the component's error code, so a return of -3 yields RpcError code -3.
            int retVal = (int)typeMc.InvokeMember("GetObjectCount", BindingFlags.InvokeMethod, null, activator, rpcObj.Params);
            if (retVal >= 0)
            {
                respObj.Result = retVal;
            }
            else
            {
                respObj.Error = new RpcError(retVal, propErrorMessage(), null);
            }
            return respObj;
        }

        private RpcObject methodGetObjectInfo_2(RpcObject rpcObj)
        {
            RpcObject respObj = new RpcObject(rpcObj.Id);
            object retVal = (object)typeMc.InvokeMember("GetObjectInfo", BindingFlags.InvokeMethod, null, activator, rpcObj.Params);
            if (retVal != null && retVal.ToString() != "")
            {
                respObj.Result = retVal.ToString();
            }
            else
            {
                respObj.Error = new RpcError(-1, propErrorMessage(), null);
            }
            return respObj;
        }

        private RpcObject methodGetObjectData(RpcObject rpcObj)
        {
            RpcObject respObj = new RpcObject(rpcObj.Id);
            object retVal = (object)typeMc.InvokeMember("GetObjectData", BindingFlags.InvokeMethod, null, activator, rpcObj.Params);
            if (retVal != null && retVal.ToString() != "")
            {
                respObj.Result = retVal.ToString();
            }
            else
            {
                respObj.Error = new RpcError(-1, propErrorMessage(), null);
            }
            return respObj;
        }

        /// <summary>
        /// Unlike the other handlers, this one resolves the ProgID and creates a local instance
        /// instead of using the shared fields, so the version can be read before initialize.
        /// </summary>
        private RpcObject methodGetVersion(RpcObject rpcObj)
        {
            RpcObject respObj = new RpcObject(rpcObj.Id);

            Type typeMc = ProgIdTypes.GetTypeFromProgID("DSig.MessageContainer", true);
            object activator = Activator.CreateInstance(typeMc);

            object retVal = (object)typeMc.InvokeMember("GetVersion", BindingFlags.InvokeMethod, null, activator, rpcObj.Params);
            if (retVal != null && retVal.ToString() != "")
            {
                respObj.Result = retVal.ToString();
            }
            else
            {
                respObj.Error = new RpcError(-1, propErrorMessage(), null);
            }
            return respObj;
        }

        
    }
}
