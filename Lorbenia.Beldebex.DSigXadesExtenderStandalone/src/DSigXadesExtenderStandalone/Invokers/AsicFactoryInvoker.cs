/*
 * Exposes a late-bound COM component, created from the ProgID "DTC.AsicFactory", as a set of
 * JSON-RPC methods. InvokeMethod cuts the incoming method name down to a short key and dispatches
 * it to a private method. It turns any exception into an error reply with code -111. The component
 * instance made by initialize is kept in typeAsicFac and activator and reused by every other
 * method except getversion, so calling them first ends in a null reference, reported as -111.
 * joincontainers stores its output in joinedAsicB64, and a later getjoinedasicb64 call returns it.
 */
using System;
using System.Reflection;
using Lorbenia.Beldebex.DSigXadesExtenderStandalone.Utils;

namespace Lorbenia.Beldebex.DSigXadesExtenderStandalone.Invokers
{
    internal class AsicFactoryInvoker : IDInvoker
    {
        /// <summary>
        /// Removed from the method name after its first nine characters are dropped. Because it is
        /// a non-readonly static, changing it alters dispatch for every instance.
        /// </summary>
        public static string Prefix = "asic.";

        /// <summary>
        /// Both stay null until methodInitialize runs, which is why the other methods need a prior
        /// initialize.
        /// </summary>
        private Type typeAsicFac;
        private Object activator;
        /// <summary>
        /// Holds the output of the last successful join. It is reset to empty on each initialize
        /// and each failed join, so getjoinedasicb64 never returns an earlier container after a
        /// failure.
        /// </summary>
        String joinedAsicB64 = "";

        public AsicFactoryInvoker()
        {

        }

        public RpcObject InvokeMethod(RpcObject rpcObj)
        {
            RpcObject result = new RpcObject(rpcObj.Id);
            try
            {
                // A message that already carries an error or a result is a reply, not a call, so
                // it is rejected.
                if (rpcObj.Error != null)
                {
                    throw new Exception("wrong input: error message");
                }
                if (rpcObj.Result != null)
                {
                    throw new Exception("wrong input: result message");
                }

                // For example, nine arbitrary characters followed by "asic.getInfo" become
                // "getInfo", which is matched case-insensitively below. A name shorter than nine
                // characters throws here and comes back as error -111.
                String method = rpcObj.Method.Substring(9).Replace(Prefix,"");
                switch (method.ToLowerInvariant())
                {
                    case "initialize":
                    case "initialize2":
                    case "initialize3":
                        result = methodInitialize(rpcObj);
                        break;
                    case "geterrormessage":
                        result = new RpcObject(rpcObj.Id);
                        result.Result = propErrorMessage();
                        break;
                    case "getinfo":
                        result = methodGetInfo(rpcObj);
                        break;
                    case "checkcontainer":
                        result = methodCheckContainer(rpcObj);
                        break;
                    case "isinitialized":
                        result = methodIsInitialized(rpcObj);
                        break;
                    case "joincontainers":
                        result = methodJoinContainers_2(rpcObj);
                        break;
                    case "gettype":
                        result = methodGetType(rpcObj);
                        break;
                    case "getversion":
                        result = methodGetVersion(rpcObj);
                        break;
                    // Returns the value kept by the last joincontainers call; it does not compute
                    // anything new.
                    case "getjoinedasicb64":
                        result = new RpcObject(rpcObj.Id);
                        result.Result = joinedAsicB64;
                        break;
                    default:
                        throw new Exception("Neznama metoda: " + method);
                }

                return result;
            }
            catch (Exception ex)
            {
                result = new RpcObject(rpcObj.Id);
                // The full exception text, including the stack trace, goes into the message, and
                // any partial result is dropped.
                result.Error = new RpcError(-111, "AsicFactoryInvoker.InvokeMethod: exception: " + ex.ToString(), "");
                return result;
            }
        }

        /// <summary>
        /// Each call builds a fresh instance and drops the previous one, which also clears
        /// joinedAsicB64. Request params are passed unchanged as the Initialize arguments. The
        /// reply is 0 when the component reports itself initialized and -101 with the component's
        /// error text when it does not. It is -100 with the exception message when the type cannot
        /// be resolved, created or called.
        /// </summary>
        private RpcObject methodInitialize(RpcObject rpcObj)
        {
            RpcObject result = new RpcObject(rpcObj.Id);
            
            try
            {
                typeAsicFac = ProgIdTypes.GetTypeFromProgID("DTC.AsicFactory", true);
                activator = Activator.CreateInstance(typeAsicFac);
                joinedAsicB64 = "";

                typeAsicFac.InvokeMember("Initialize",
                    BindingFlags.InvokeMethod, null, activator, rpcObj.Params);
                bool isInitialized = (bool) typeAsicFac.InvokeMember("IsInitialized",
                    BindingFlags.InvokeMethod, null, activator, null);

                if (isInitialized)
                {
                    result.Result = 0;
                }
                else
                {
                    result.Error = new RpcError(-101, 
                        "AsicFactoryInvoker.methodInitialize: AsicFactory is not initialized: " + propErrorMessage(), null);
                }
                return result;
            }
            catch (System.Exception ex)
            {
                result.Result = null;
                result.Error = new RpcError(-100, 
                    "AsicFactoryInvoker.methodInitialize: AsicFactory is not available: " + ex.Message, null);
                return result;
            }
        }

        /// <summary>
        /// Reads the component's ErrorMessage property to fill error replies after a failed call.
        /// </summary>
        private string propErrorMessage()
        {
            return typeAsicFac.InvokeMember("ErrorMessage",
                BindingFlags.GetProperty, null, activator, null).ToString();
        }

        private RpcObject methodGetInfo(RpcObject rpcObj)
        {
            RpcObject result = new RpcObject(rpcObj.Id);

            Object info = typeAsicFac.InvokeMember("GetInfo",
                BindingFlags.InvokeMethod, null, activator, rpcObj.Params);

            // A null or empty string from GetInfo counts as failure and is answered with code -1.
            if ((info != null) && (info.ToString() != ""))
            {
                result.Result = info.ToString();
            }
            else
            {
                result.Error = new RpcError(-1, propErrorMessage(), null);
            }
            return result;
        }

        private RpcObject methodCheckContainer(RpcObject rpcObj)
        {
            RpcObject result = new RpcObject(rpcObj.Id);

            int status = (int) typeAsicFac.InvokeMember("CheckContainer",
                BindingFlags.InvokeMethod, null, activator, rpcObj.Params);

            // A non-zero status is passed through as the reply's error code, together with the
            // component's own message.
            if (status == 0)
            {
                result.Result = 0;
            }
            else
            {
                result.Error = new RpcError(status, propErrorMessage(), null);
            }
            return result;
        }

        private RpcObject methodIsInitialized(RpcObject rpcObj)
        {
            RpcObject result = new RpcObject(rpcObj.Id);
            
            bool isInitialized = (bool)typeAsicFac.InvokeMember("IsInitialized",
                BindingFlags.InvokeMethod, null, activator, rpcObj.Params);
            result.Result = isInitialized;

            return result;
        }
        
        private RpcObject methodJoinContainers_2(RpcObject rpcObj)
        {
            RpcObject result = new RpcObject(rpcObj.Id);
            
            // Params needs at least two elements, or indexing throws and the reply is -111. The
            // third slot receives the joined container.
            object[] joinedAsics = { rpcObj.Params[0], rpcObj.Params[1], null };
            // Marks the third argument as by-reference so that the value the component writes
            // there is copied back into joinedAsics[2].
            ParameterModifier byRef = new ParameterModifier(3);
            byRef[2] = true;

            int status = (int) typeAsicFac.InvokeMember("JoinContainers",
                BindingFlags.InvokeMethod, null, activator, joinedAsics, new ParameterModifier[] { byRef }, null, null);

            if (status == 0)
            {
                result.Result = 0;
                joinedAsicB64 = joinedAsics[2].ToString();
            }
            else
            {
                result.Error = new RpcError(status, propErrorMessage(), null);
                joinedAsicB64 = "";
            }
            return result;
        }
        
        private RpcObject methodGetType(RpcObject rpcObj)
        {
            RpcObject result = new RpcObject(rpcObj.Id);
            
            // The component's integer type code is returned as is, with no status check.
            int asicType = (int) typeAsicFac.InvokeMember("GetType",
                BindingFlags.InvokeMethod, null, activator, rpcObj.Params);

            result.Result = asicType;
            return result;
        }

        private RpcObject methodGetVersion(RpcObject rpcObj)
        {
            RpcObject result = new RpcObject(rpcObj.Id);
            
            // A separate throwaway instance is used, so the version can be read without a prior
            // initialize.
            Type t = ProgIdTypes.GetTypeFromProgID("DTC.AsicFactory", true);
            Object x = Activator.CreateInstance(t);
            object info = t.InvokeMember("GetVersion",
                BindingFlags.InvokeMethod, null, x, rpcObj.Params);

            if ((info != null) && (info.ToString() != ""))
            {
                result.Result = info.ToString();
            }
            else
            {
                result.Error = new RpcError(-100, propErrorMessage(), null);
            }
            return result;
        }
    }
}
