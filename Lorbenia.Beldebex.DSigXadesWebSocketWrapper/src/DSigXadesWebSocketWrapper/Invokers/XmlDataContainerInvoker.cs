/*
 * Serves JSON-RPC calls whose method names carry the dsignerBp.xdc. prefix by driving a COM
 * component, created from a ProgID, through late-bound reflection. InvokeMethod strips the prefix,
 * matches the rest case-insensitively, and routes it either to one of two initializers or to a
 * getter that reads one property of the component. The initializers create the component and store
 * its Type and instance in fields. Every getter and the error-message call then reuse those
 * fields, so an initialize call must create the instance before any getter can work. Each reply
 * reuses the request id, and failures come back as RpcError values rather than exceptions.
 */
using System;
using Lorbenia.Beldebex.Fleck;
using System.Security.Cryptography;
using System.Reflection;
using Lorbenia.Beldebex.DSigXadesWebSocketWrapper.Utils;
using Lorbenia.Beldebex.DSigXadesExtenderStandalone.Utils;

namespace Lorbenia.Beldebex.DSigXadesWebSocketWrapper.Invokers
{
   internal class XmlDataContainerInvoker:IDInvoker
    {
        /// <summary>
        /// Removed from the incoming method name before dispatch; Replace removes every occurrence,
        /// not only a leading one.
        /// </summary>
        public static string Prefix = "dsignerBp.xdc.";

        /// <summary>
        /// Type resolved from the ProgID by the latest initialize call; it is null until then, so a
        /// getter called earlier throws inside InvokeMethod and comes back as error -111.
        /// </summary>
        Type typeXdc;
        /// <summary>
        /// Component instance shared by all later calls on this invoker; each initialize call
        /// replaces it with a freshly created one.
        /// </summary>
        object activatorXdc;

        public XmlDataContainerInvoker() { }

        /// <summary>
        /// Single entry point. Every outcome, success or failure, is a new RpcObject carrying the
        /// request's id, so the caller can send the return value straight back as the reply.
        /// </summary>
        public RpcObject InvokeMethod(RpcObject rpcObj)
        {
            RpcObject result = new RpcObject(rpcObj.Id);
            try
            {
                // A request must carry neither an error nor a result; a message that is itself a
                // response is rejected with code -111.
                if (rpcObj.Error != null) throw new Exception("wrong input: error message");
                if (rpcObj.Result != null) throw new Exception("wrong input: result message");

                // Example: "dsignerBp.xdc.getXdcVersion" becomes "getXdcVersion", which is
                // lowercased to "getxdcversion" for the switch. A null Method throws here and ends
                // up as error -111.
                string methodName = rpcObj.Method.Replace(Prefix, "");
                switch (methodName.ToLowerInvariant())
                {
                    // The initializers build the whole response themselves, including their own
                    // error codes, instead of only filling Result.
                    case ("initialize"):
                        result = methodInitialize(rpcObj);
                        break;
                    case ("initialize2"):
                        result = methodInitialize2(rpcObj);
                        break;
                    // Each getter case builds a fresh response with the same id and puts the
                    // component's value in Result; geterrormessage returns the component's last
                    // error text.
                    case ("geterrormessage"):
                        result = new RpcObject(rpcObj.Id);
                        result.Result = methodGetErrorMessage();
                        break;
                    case ("getxdcxmldata"):
                        result = new RpcObject(rpcObj.Id);
                        result.Result = propXdcXMLData();
                        break;
                    case ("getxdcusedxsd"):
                        result = new RpcObject(rpcObj.Id);
                        result.Result = propXdcUsedXSD();
                        break;
                    case ("getxdcusedxslt"):
                        result = new RpcObject(rpcObj.Id);
                        result.Result = propXdcUsedXSLT();
                        break;
                    case ("getxdcidentifier"):
                        result = new RpcObject(rpcObj.Id);
                        result.Result = propXdcIdentifier();
                        break;
                    case ("getxdcversion"):
                        result = new RpcObject(rpcObj.Id);
                        result.Result = propXdcVersion();
                        break;
                    case ("getxsdreferenceuri"):
                        result = new RpcObject(rpcObj.Id);
                        result.Result = propXsdReferenceURI();
                        break;
                    case ("getxsdreferencetransformalg"):
                        result = new RpcObject(rpcObj.Id);
                        result.Result = propXsdReferenceTransformAlg();
                        break;
                    case ("getxsdreferencedigestmethod"):
                        result = new RpcObject(rpcObj.Id);
                        result.Result = propXsdReferenceDigestMethod();
                        break;
                    case ("getxsdreferencedigestvalue"):
                        result = new RpcObject(rpcObj.Id);
                        result.Result = propXsdReferenceDigestValue();
                        break;
                    case ("getxslreferenceuri"):
                        result = new RpcObject(rpcObj.Id);
                        result.Result = propXslReferenceURI();
                        break;
                    case ("getxslreferencetransformalg"):
                        result = new RpcObject(rpcObj.Id);
                        result.Result = propXslReferenceTransformAlg();
                        break;
                    case ("getxslreferencedigestmethod"):
                        result = new RpcObject(rpcObj.Id);
                        result.Result = propXslReferenceDigestMethod();
                        break;
                    case ("getxslreferencedigestvalue"):
                        result = new RpcObject(rpcObj.Id);
                        result.Result = propXslReferenceDigestValue();
                        break;
                    case ("getxslmediadestinationtypedescription"):
                        result = new RpcObject(rpcObj.Id);
                        result.Result = propXslMediaDestinationTypeDescription();
                        break;
                    case ("getxslxsltlanguage"):
                        result = new RpcObject(rpcObj.Id);
                        result.Result = propXslXSLTLanguage();
                        break;
                    case ("getxsltargetenvironment"):
                        result = new RpcObject(rpcObj.Id);
                        result.Result = propXslTargetEnvironment();
                        break;
                    case ("getxdcincluderefs"):
                        result = new RpcObject(rpcObj.Id);
                        result.Result = propXdcIncludeRefs();
                        break;
                    case ("getxdcnamespaceuri"):
                        result = new RpcObject(rpcObj.Id);
                        result.Result = propXdcNamespaceURI();
                        break;
                    // An unknown name throws, so the catch below turns it into error -111 whose
                    // message includes the stripped name.
                    default: throw new Exception("Neznama metoda: " + methodName);
                }

                return result;
            }
            catch (Exception ex)
            {
                // Reached by failed input checks, unknown methods and throwing getters. The
                // initializers catch their own failures and return before this point.
                result = new RpcObject(rpcObj.Id);
                result.Error = new RpcError(-111, "XmlDataContainerInvoker.InvokeMethod: unexcepted exception: " + ex.ToString(), "");
                return result;
            }
        }

        /// <summary>
        /// Resolves the ProgID and creates a new component instance. It then calls the instance's
        /// Initialize method, passing the request params positionally as the argument array; the
        /// return value must be an int.
        /// </summary>
        private RpcObject methodInitialize(RpcObject rpcObj) {
            RpcObject result = new RpcObject(rpcObj.Id);

            try
            {

                // instanciovanie spravneho pluginu
                typeXdc = ProgIdTypes.GetTypeFromProgID("DSig.XmlDataContainer", throwOnError: true);
                // Stored before Initialize runs, so the new instance stays in place for later
                // getters even when Initialize returns a non-zero code.
                activatorXdc = Activator.CreateInstance(type: typeXdc);
                

                int initResult = (int)typeXdc.InvokeMember(
                                    "Initialize",
                                    BindingFlags.InvokeMethod,
                                    null,
                                    activatorXdc,
                                    rpcObj.Params
                                    );


                // Zero means success. Any other value becomes the error code, paired with the
                // component's own error text from GetErrorMessage.
                if (initResult == 0) result.Result = 0;
                else result.Error = new RpcError(initResult, methodGetErrorMessage(), null);

                return result;
            }
            catch 
            {
                // Every exception lands here and is reported as code -110 with no detail. That
                // covers an unresolved ProgID, a failed creation, a throwing Initialize, a non-int
                // return value, or a failing GetErrorMessage.
                result.Result = null;
                result.Error = new RpcError(-110, "XmlDataContainerInvoker.methodInitialize: Any component is not available.", null);
                return result;
            }
        }

        /// <summary>
        /// Same flow as methodInitialize, but it calls Initialize2 on the component; failures also
        /// map to -110, with a different message.
        /// </summary>
        private RpcObject methodInitialize2(RpcObject rpcObj)
        {
            RpcObject result = new RpcObject(rpcObj.Id);

            try
            {

                // instanciovanie spravneho pluginu
                typeXdc = ProgIdTypes.GetTypeFromProgID("DSig.XmlDataContainer", throwOnError: true);
                activatorXdc = Activator.CreateInstance(type: typeXdc);


                int initResult = (int)typeXdc.InvokeMember(
                                    "Initialize2",
                                    BindingFlags.InvokeMethod,
                                    null,
                                    activatorXdc,
                                    rpcObj.Params
                                    );


                if (initResult == 0) result.Result = 0;
                else result.Error = new RpcError(initResult, methodGetErrorMessage(), null);

                return result;
            }
            catch 
            {
                result.Result = null;
                result.Error = new RpcError(-110, "XmlDataContainerInvoker.methodInitialize2: XmlPlugin is not available.", null);
                return result;
            }
        }

        /// <summary>
        /// Reads the component's last error text. It serves both the geterrormessage call and the
        /// message of a non-zero initialize result. It throws if no instance exists yet or if the
        /// call returns null.
        /// </summary>
        private string methodGetErrorMessage()
        {
            return typeXdc.InvokeMember(
                "GetErrorMessage",
                BindingFlags.InvokeMethod,
                null,
                activatorXdc,
                null
                ).ToString();
        }

        /// <summary>
        /// Each property reader below fetches one named property from the stored instance,
        /// late-bound, and returns it as text. A null property value makes ToString throw, which
        /// InvokeMethod reports as -111.
        /// </summary>
        private string propXdcIdentifier()
        {
            string result = typeXdc.InvokeMember("XdcIdentifier", BindingFlags.GetProperty, null, activatorXdc, null)
                .ToString();
            return result;
        }
        /// <summary>
        /// The only reader that keeps its value typed: it unboxes to bool, so a value of any other
        /// type throws an invalid cast.
        /// </summary>
        private bool propXdcIncludeRefs()
        {
            return (bool)typeXdc.InvokeMember("XdcIncludeRefs", BindingFlags.GetProperty, null, activatorXdc, null);
        }
        private string propXdcUsedXSD() {
            return typeXdc.InvokeMember("XdcUsedXSD", BindingFlags.GetProperty, null, activatorXdc, null)
                .ToString();
        }
        private string propXdcUsedXSLT()
        {
            return typeXdc.InvokeMember("XdcUsedXSLT", BindingFlags.GetProperty, null, activatorXdc, null)
                .ToString();
        }
        private string propXdcVersion()
        {
            return typeXdc.InvokeMember("XdcVersion", BindingFlags.GetProperty, null, activatorXdc, null)
                .ToString();
        }
        private string propXdcXMLData()
        {
            return typeXdc.InvokeMember("XdcXMLData", BindingFlags.GetProperty, null, activatorXdc, null)
                .ToString();
        }
        private string propXsdReferenceURI()
        {
            string result = typeXdc.InvokeMember("XsdReferenceURI", BindingFlags.GetProperty, null, activatorXdc, null)
                .ToString();
            return result;
        }
        private string propXsdReferenceTransformAlg()
        {
            string result = typeXdc.InvokeMember("XsdReferenceTransformAlg", BindingFlags.GetProperty, null, activatorXdc, null)
                .ToString();

            return result;
        }
        private string propXsdReferenceDigestMethod()
        {
            string result = typeXdc.InvokeMember("XsdReferenceDigestMethod", BindingFlags.GetProperty, null, activatorXdc, null)
                .ToString();

            return result;
        }
        private string propXsdReferenceDigestValue()
        {
            return typeXdc.InvokeMember("XsdReferenceDigestValue", BindingFlags.GetProperty, null, activatorXdc, null)
                .ToString();
        }
        private string propXslMediaDestinationTypeDescription()
        {
            string result = typeXdc.InvokeMember("XslMediaDestinationTypeDescription", BindingFlags.GetProperty, null, activatorXdc, null)
                .ToString();

            return result;
        }
        private string propXslReferenceURI()
        {
            string result = typeXdc.InvokeMember("XslReferenceURI", BindingFlags.GetProperty, null, activatorXdc, null)
                .ToString();
            return result;
        }
        private string propXslReferenceTransformAlg()
        {
            string result = typeXdc.InvokeMember("XslReferenceTransformAlg", BindingFlags.GetProperty, null, activatorXdc, null)
                .ToString();
            return result;
        }
        private string propXslReferenceDigestMethod()
        {
            string result = typeXdc.InvokeMember("XslReferenceDigestMethod", BindingFlags.GetProperty, null, activatorXdc, null)
                .ToString();
            return result;
        }
        private string propXslReferenceDigestValue()
        {
            string result = typeXdc.InvokeMember("XslReferenceDigestValue", BindingFlags.GetProperty, null, activatorXdc, null)
                .ToString();
            return result;
        }
        private string propXslTargetEnvironment()
        {
            string result = typeXdc.InvokeMember("XslTargetEnvironment", BindingFlags.GetProperty, null, activatorXdc, null)
                .ToString();

            return result;
        }
        private string propXslXSLTLanguage()
        {
            string result = typeXdc.InvokeMember("XslXSLTLanguage", BindingFlags.GetProperty, null, activatorXdc, null)
                .ToString();

            return result;
        }
        private string propXdcNamespaceURI()
        {
            return typeXdc.InvokeMember("XdcNamespaceURI", BindingFlags.GetProperty, null, activatorXdc, null)
                .ToString();
        }
    }
}
