using Lorbenia.Beldebex.DSigXadesStandalone.Utils;
using Lorbenia.Beldebex.DSigXadesExtenderStandalone.Utils;
using System;
using System.Reflection;
using System.Windows.Forms;


namespace Lorbenia.Beldebex.DSigXadesStandalone.Invokers
{
    /// <summary>
    /// Trida zajistujici volani COM objektu
    /// </summary>
    class XmlDataContainerInvoker : IDInvoker
    {
        /// <summary>
        /// This is matched as a substring anywhere in the method name, and removed, before
        /// dispatch.
        /// </summary>
        public static string Prefix = "dsignerBp.xdc.";
        /// <summary>
        /// type definition of used COM component
        /// </summary>
        private Type typeXdc;
        /// <summary>
        /// activator value of used COM component
        /// </summary>
        private object activatorXdc;

        /// <summary>
        /// Vola COM metodu definovanou v objektu rpcObj.
        /// </summary>
        /// <param name="rpcObj">rpcObj - RPC objekt s informacemi o volane metode a jejich parametrech.</param>
        /// <returns>rpcResult - RPC objekt s navratovou hodnotou volane metody nebo chybou.</returns>
        public RpcObject InvokeMethod(RpcObject rpcObj)
        {
            // The reply always carries the request Id, including on the error path, so the caller
            // can match it to its request.
            RpcObject rpcResult = new RpcObject(rpcObj.Id);
            try
            {
                // A request must carry neither Error nor Result. Both are reply fields, and either
                // one makes the request be rejected with -111.
                if (rpcObj.Error != null)
                    throw new Exception("wrong input: error message");

                if (rpcObj.Result != null)
                    throw new Exception("wrong input: result message");

                // Every occurrence of the prefix is removed, not only a leading one, so
                // "dsignerBp.xdc.getXdcVersion" and a bare "getXdcVersion" both reach the same
                // case. Matching below is case-insensitive because the name is lowered.
                string method = rpcObj.Method.Replace(Prefix, "");
                switch (method.ToLowerInvariant())
                {
                    case "initialize":
                        // The initialize handlers build their own reply and report failures
                        // through Error instead of throwing, so their -110 and component codes are
                        // not replaced by -111.
                        rpcResult = methodInitialize(rpcObj);
                        break;
                    case "initialize2":
                        rpcResult = methodInitialize2(rpcObj);
                        break;
                    case "geterrormessage":
                        // Getter cases put the raw value into Result. Any exception from the COM
                        // call, including calling before initialize, reaches the outer catch.
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = methodGetErrorMessage();
                        break;
                    case "getxdcxmldata":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propXdcXMLData();
                        break;
                    case "getxdcusedxsd":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propXdcUsedXSD();
                        break;
                    case "getxdcusedxslt":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propXdcUsedXSLT();
                        break;
                    case "getxdcidentifier":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propXdcIdentifier();
                        break;
                    case "getxdcversion":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propXdcVersion();
                        break;
                    case "getxsdreferenceuri":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propXsdReferenceURI();
                        break;
                    case "getxsdreferencetransformalg":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propXsdReferenceTransformAlg();
                        break;
                    case "getxsdreferencedigestmethod":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propXsdReferenceDigestMethod();
                        break;
                    case "getxsdreferencedigestvalue":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propXsdReferenceDigestValue();
                        break;
                    case "getxslreferenceuri":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propXslReferenceURI();
                        break;
                    case "getxslreferencetransformalg":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propXslReferenceTransformAlg();
                        break;
                    case "getxslreferencedigestmethod":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propXslReferenceDigestMethod();
                        break;
                    case "getxslreferencedigestvalue":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propXslReferenceDigestValue();
                        break;
                    case "getxslmediadestinationtypedescription":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propXslMediaDestinationTypeDescription();
                        break;
                    case "getxslxsltlanguage":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propXslXSLTLanguage();
                        break;
                    case "getxsltargetenvironment":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propXslTargetEnvironment();
                        break;
                    case "getxdcincluderefs":
                        rpcResult = new RpcObject(rpcObj.Id);
                        // This is the only getter that returns a bool. The cast throws if the
                        // component returns a non-boolean, and that surfaces as -111.
                        rpcResult.Result = propXdcIncludeRefs();
                        break;
                    case "getxdcnamespaceuri":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propXdcNamespaceURI();
                        break;
                    default:
                        // Unknown names are reported with the name after prefix removal but in
                        // their original case.
                        throw new Exception("Neznama metoda: " + method);
                }
                return rpcResult;
            }
            catch (Exception e)
            {
                rpcResult = new RpcObject(rpcObj.Id);
                // Every exception not handled inside a handler maps to code -111, with the full
                // exception text, including the stack trace, in the message.
                rpcResult.Error = new RpcError(-111, "XmlDataContainerInvoker.InvokeMethod: unexcepted exception: " + e.ToString(), "");
                return rpcResult;
            }
        }

        /// <summary>
        /// Inicializuje XmlDataContainer zadanym XmlDataContainer-Id
        /// </summary>
        /// <param name="rpcObj">RPC objekt s informacemi o volane metode a jejich parametrech.</param>
        /// <returns>rpcResult - RPC objekt s navratovou hodnotou volane metody nebo chybou.</returns>
        private RpcObject methodInitialize(RpcObject rpcObj)
        {
            RpcObject rpcResult = new RpcObject(rpcObj.Id);

            try
            {
                // Each initialize call creates a new COM instance and replaces the previous one,
                // so any state the earlier instance held is no longer reachable from the getters.
                // Passing true makes a missing ProgID throw, which lands in the catch below.
                typeXdc = ProgIdTypes.GetTypeFromProgID("DSig.XmlDataContainer", true);
                activatorXdc = Activator.CreateInstance(typeXdc);

                // rpcObj.Params goes to the COM method as-is, so its count and order must match
                // the component's Initialize signature. A mismatch throws and is reported as -110,
                // the same code as an unregistered component.
                int result = (int)typeXdc.InvokeMember("Initialize",
                BindingFlags.InvokeMethod, null,
                activatorXdc, rpcObj.Params);

                if (result == 0)
                {
                    rpcResult.Result = 0;
                }
                else
                {
                    // A nonzero return is passed through as the error code, with the component's
                    // own last error text. This call happens right after Initialize so that the
                    // text belongs to this failure.
                    rpcResult.Error = new RpcError(result, (string)methodGetErrorMessage(), null);
                }
                return rpcResult;
            }
            catch
            {
                // Any failure here, whether the ProgID is missing, creation fails, the result is
                // not an int, or the arguments are wrong, is reduced to -110. The exception detail
                // is not kept.
                rpcResult.Result = null;
                rpcResult.Error = new RpcError(-110, "XmlDataContainerInvoker.methodInitialize: XmlPlugin is not available.", null);
                return rpcResult;
            }
        }

        /// <summary>
        /// Inicializuje XmlDataContainer zadanym XmlDataContainer-Id emptyData a emptySignature
        /// </summary>
        /// <param name="rpcObj">RPC objekt s informacemi o volane metode a jejich parametrech.</param>
        /// <returns>rpcResult - RPC objekt s navratovou hodnotou volane metody nebo chybou.</returns>
        private RpcObject methodInitialize2(RpcObject rpcObj)
        {
            RpcObject rpcResult = new RpcObject(rpcObj.Id);

            try
            {
                typeXdc = ProgIdTypes.GetTypeFromProgID("DSig.XmlDataContainer", true);
                activatorXdc = Activator.CreateInstance(typeXdc);

                // This mirrors methodInitialize except for the COM method name. A change to error
                // handling in one should be made in both.
                int result = (int)typeXdc.InvokeMember("Initialize2",
                BindingFlags.InvokeMethod, null,
                activatorXdc, rpcObj.Params);

                if (result == 0)
                {
                    rpcResult.Result = 0;
                }
                else
                {
                    rpcResult.Error = new RpcError(result, (string)methodGetErrorMessage(), null);
                }
                return rpcResult;
            }
            catch
            {
                rpcResult.Result = null;
                rpcResult.Error = new RpcError(-110, "XmlDataContainerInvoker.methodInitialize2: XmlPlugin is not available.", null);
                return rpcResult;
            }
        }

        /// <summary>
        /// Enables to return text error message for latest error that has been raised in context of calling thread.
        /// </summary>
        /// <returns>Text chybove zpravy.</returns>
        private string methodGetErrorMessage()
        {
            // This needs typeXdc and activatorXdc set by an earlier initialize call. Otherwise the
            // null field throws and the caller gets -111 from InvokeMethod. A null return from the
            // component also throws, through ToString.
            return typeXdc.InvokeMember("GetErrorMessage",
                BindingFlags.InvokeMethod, null,
                activatorXdc, null).ToString();
        }


        #region properties

        /// <summary>
        /// Gets a XDC Identifier.
        /// </summary>
        /// <returns>Hodnota vlastnosti.</returns>
        private string propXdcIdentifier()
        {
            // This and the other string getters call ToString on the COM result, so a null
            // property value throws and the caller gets -111 rather than a null Result.
            return typeXdc.InvokeMember("XdcIdentifier",
                BindingFlags.GetProperty, null,
                activatorXdc, null).ToString();
        }

        /// <summary>
        /// Gets a XDC include digest references in output.
        /// </summary>
        /// <returns>Hodnota vlastnosti.</returns>
        private bool propXdcIncludeRefs()
        {
            // This reads a COM property, so BindingFlags.GetProperty is used and no arguments are
            // passed.
            return (bool)typeXdc.InvokeMember("XdcIncludeRefs",
                BindingFlags.GetProperty, null,
                activatorXdc, null);
        }

        /// <summary>
        /// Gets the XSD used by xdc.
        /// </summary>
        /// <returns>Hodnota vlastnosti.</returns>
        private string propXdcUsedXSD()
        {
            return typeXdc.InvokeMember("XdcUsedXSD",
                BindingFlags.GetProperty, null,
                activatorXdc, null).ToString();
        }

        /// <summary>
        /// Gets the XSLT used by xdc.
        /// </summary>
        /// <returns>Hodnota vlastnosti.</returns>
        private string propXdcUsedXSLT()
        {
            return typeXdc.InvokeMember("XdcUsedXSLT",
                BindingFlags.GetProperty, null,
                activatorXdc, null).ToString();
        }

        /// <summary>
        /// Gets a XDC Version.
        /// </summary>
        /// <returns>Hodnota vlastnosti.</returns>
        private string propXdcVersion()
        {
            return typeXdc.InvokeMember("XdcVersion",
                BindingFlags.GetProperty, null,
                activatorXdc, null).ToString();
        }

        /// <summary>
        /// Gets an XML data contained in xdc.
        /// </summary>
        /// <returns>Hodnota vlastnosti.</returns>
        private string propXdcXMLData()
        {
            return typeXdc.InvokeMember("XdcXMLData",
                BindingFlags.GetProperty, null,
                activatorXdc, null).ToString();
        }

        /// <summary>
        /// Gets the XSD reference URI.
        /// </summary>
        /// <returns>Hodnota vlastnosti.</returns>
        private string propXsdReferenceURI()
        {
            return typeXdc.InvokeMember("XsdReferenceURI",
                BindingFlags.GetProperty, null,
                activatorXdc, null).ToString();
        }

        /// <summary>
        /// Gets the XSD reference transform algorithm.
        /// </summary>
        /// <returns>Hodnota vlastnosti.</returns>
        private string propXsdReferenceTransformAlg()
        {
            return typeXdc.InvokeMember("XsdReferenceTransformAlg",
                BindingFlags.GetProperty, null,
                activatorXdc, null).ToString();
        }

        /// <summary>
        /// Gets the XSD reference digest method.
        /// </summary>
        /// <returns>Hodnota vlastnosti.</returns>
        private string propXsdReferenceDigestMethod()
        {
            return typeXdc.InvokeMember("XsdReferenceDigestMethod",
                BindingFlags.GetProperty, null,
                activatorXdc, null).ToString();
        }

        /// <summary>
        /// Gets the XSD reference digest value.
        /// </summary>
        /// <returns>Hodnota vlastnosti.</returns>
        private string propXsdReferenceDigestValue()
        {
            return typeXdc.InvokeMember("XsdReferenceDigestValue",
                BindingFlags.GetProperty, null,
                activatorXdc, null).ToString();
        }

        /// <summary>
        /// Gets the XSL media destination type description.
        /// </summary>
        /// <returns>Hodnota vlastnosti.</returns>
        private string propXslMediaDestinationTypeDescription()
        {
            return typeXdc.InvokeMember("XslMediaDestinationTypeDescription",
                BindingFlags.GetProperty, null,
                activatorXdc, null).ToString();
        }

        /// <summary>
        /// Gets the XSL reference URI.
        /// </summary>
        /// <returns>Hodnota vlastnosti.</returns>
        private string propXslReferenceURI()
        {
            return typeXdc.InvokeMember("XslReferenceURI",
                BindingFlags.GetProperty, null,
                activatorXdc, null).ToString();
        }

        /// <summary>
        /// Gets the XSL reference transform algorithm.
        /// </summary>
        /// <returns>Hodnota vlastnosti.</returns>
        private string propXslReferenceTransformAlg()
        {
            return typeXdc.InvokeMember("XslReferenceTransformAlg",
                BindingFlags.GetProperty, null,
                activatorXdc, null).ToString();
        }

        /// <summary>
        /// Gets the XSL reference digest method.
        /// </summary>
        /// <returns>Hodnota vlastnosti.</returns>
        private string propXslReferenceDigestMethod()
        {
            return typeXdc.InvokeMember("XslReferenceDigestMethod",
                BindingFlags.GetProperty, null,
                activatorXdc, null).ToString();
        }

        /// <summary>
        /// Gets the XSL reference digest value.
        /// </summary>
        /// <returns>Hodnota vlastnosti.</returns>
        private string propXslReferenceDigestValue()
        {
            return typeXdc.InvokeMember("XslReferenceDigestValue",
                BindingFlags.GetProperty, null,
                activatorXdc, null).ToString();
        }

        /// <summary>
        /// Gets the XSL target environment.
        /// </summary>
        /// <returns>Hodnota vlastnosti.</returns>
        private string propXslTargetEnvironment()
        {
            return typeXdc.InvokeMember("XslTargetEnvironment",
                BindingFlags.GetProperty, null,
                activatorXdc, null).ToString();
        }

        /// <summary>
        /// Gets the XSLT language of the XSL.
        /// </summary>
        /// <returns>Hodnota vlastnosti.</returns>
        private string propXslXSLTLanguage()
        {
            return typeXdc.InvokeMember("XslXSLTLanguage",
                BindingFlags.GetProperty, null,
                activatorXdc, null).ToString();
        }

        /// <summary>
        /// Gets an XDC namespace URI.
        /// </summary>
        /// <returns>Hodnota vlastnosti.</returns>
        private string propXdcNamespaceURI()
        {
            return typeXdc.InvokeMember("XdcNamespaceURI",
                BindingFlags.GetProperty, null,
                activatorXdc, null).ToString();
        }
        #endregion
    }
}
