/*
 * Exposes the DSig.XmlDataContainer component to callers that name operations by string, using
 * late-bound reflection in the same dispatch style as the signer invoker. The constructor only
 * stores the application id. The component instance is created by initialize or initialize2, and
 * every getter reads typeXdc and activatorXdc, so one of those two calls must come first. Most
 * getters read one property and return it as a string, or null when it is not a string;
 * XdcIncludeRefs is unboxed to bool. Initialization failures reach the caller as AppException when
 * the component reports a nonzero status, and as DBridgeException otherwise.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXades.Invokers
{
    public class DSignerXadesXdcInvoker : IDInvoker
    {
        /// <summary>
        /// Null until initialize or initialize2 runs. Each such call replaces both with a new
        /// instance, so data loaded into the previous one is no longer reachable.
        /// </summary>
        private Type typeXdc;
        private object activatorXdc;
        private string appId;

        /// <summary>
        /// Creates no component, so an unregistered ProgID is only noticed when initialize or
        /// initialize2 runs.
        /// </summary>
        public DSignerXadesXdcInvoker(string appId)
        {
            this.appId = appId;
        }

        public object InvokeMethod(string methodName, object[] args)
        {
            // unknownMethod always throws, so a null or blank name never reaches ToLowerInvariant
            // below.
            if (string.IsNullOrWhiteSpace(methodName))
            {
                unknownMethod(methodName, args);
            }

            args = Tools.CastArguments(args);
            Object result;

            // Names are matched after invariant lower-casing, so "GetXdcVersion" and
            // "getxdcversion" reach the same case.
            switch (methodName.ToLowerInvariant())
            {
                case "initialize"                           : methodInitialize(args); result = null; break;
                case "initialize2"                          : methodInitialize2(args);result = null; break;

                // Needs an instance. Before any initialize call typeXdc is null and the call
                // throws NullReferenceException rather than AppException.
                case "geterrormessage"                      : result = methodGetErrorMessage(); break;
                case "getxdcxmldata"                        : result = propXdcXMLData(); break;
                case "getxdcusedxsd"                        : result = propXdcUsedXSD(); break;
                case "getxdcusedxslt"                       : result = propXdcUsedXSLT(); break;
                case "getxdcidentifier"                     : result = propXdcIdentifier(); break;
                case "getxdcversion"                        : result = propXdcVersion(); break;
                case "getxsdreferenceuri"                   : result = propXsdReferenceURI(); break;
                case "getxsdreferencetransformalg"          : result = propXsdReferenceTransformAlg(); break;
                case "getxsdreferencedigestmethod"          : result = propXsdReferenceDigestMethod(); break;
                case "getxsdreferencedigestvalue"           : result = propXsdReferenceDigestValue(); break;
                case "getxslreferenceuri"                   : result = propXslReferenceURI(); break;
                case "getxslreferencetransformalg"          : result = propXslReferenceTransformAlg(); break;
                case "getxslreferencedigestmethod"          : result = propXslReferenceDigestMethod(); break;
                case "getxslreferencedigestvalue"           : result = propXslReferenceDigestValue(); break;
                case "getxslmediadestinationtypedescription": result = propXslMediaDestinationTypeDescription(); break;
                case "getxslxsltlanguage"                   : result = propXslXSLTLanguage(); break;
                case "getxsltargetenvironment"              : result = propXslTargetEnvironment(); break;
                case "getxdcincluderefs"                    : result = propXdcIncludeRefs(); break;
                case "getxdcnamespaceuri"                   : result = propXdcNamespaceURI(); break;


                case "echoorigin"                           : result = methodEchoOrigin(args); break;
                // unknownMethod always throws; the assignment only satisfies definite assignment
                // of result.
                default                                     : unknownMethod(methodName, args); result = null; break;
            }


            return result;
        }


        /// <summary>
        /// Builds the same message as the signer invoker: the application id, the method name, and
        /// the comma-separated runtime argument types, with null written for null arguments.
        /// </summary>
        private void unknownMethod(String methodName, object[] arguments, Exception e = null)
        {
            // Vytvorenie stringu so zoznamom typov vstupov.
            StringBuilder types = new StringBuilder();
            List<object> args = arguments == null ? new List<object>(0) : new List<object>(arguments);
            foreach (object arg in args)
            {
                if (arg == null) { types.Append("null" + ","); }
                else             { types.Append(arg.GetType().FullName + ","); }
            }
            if (types.Length > 0) { types.Remove(types.Length - 1, 1); }   // Vymaže poslednú čiarku.

            String details = string.Format("Unknown method {0}: {1}({2})", appId, methodName, types);
            throw new DBridgeException(DBridgeException.DB_UNKNOWN_METHOD, details, e);
        }
        /// <summary>
        /// Passes args straight to the component's Initialize. A nonzero status is reported with
        /// the fixed code -200, not the returned status, together with the component's
        /// GetErrorMessage text.
        /// </summary>
        private void methodInitialize(object[] args)
        {
            try
            {
                typeXdc = Type.GetTypeFromProgID("DSig.XmlDataContainer", true);
                activatorXdc = Activator.CreateInstance(typeXdc);

                // The cast requires a boxed Int32; any other return value raises
                // InvalidCastException, which the general catch wraps.
                int result = (int)typeXdc.InvokeMember("Initialize", BindingFlags.InvokeMethod, null, activatorXdc, args);

                // A nonzero status is thrown with the component's own message, and the
                // catch below passes it on unwrapped.
                if (result != 0)
                {
                    throw new AppException(-200, methodGetErrorMessage());
                }

            }
            catch (AppException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Any other exception, such as an unregistered ProgID or a failure inside
                // InvokeMember, becomes a DBridgeException with code DB_GENERAL_ERROR and the
                // original as its inner exception.
                throw new DBridgeException(DBridgeException.DB_GENERAL_ERROR, "XmlDataContainerInvoker.methodInitialize: XmlPlugin is not available.", e);
            }
        }

        /// <summary>
        /// Works exactly like methodInitialize but calls Initialize2, and its error text names
        /// methodInitialize2.
        /// </summary>
        private void methodInitialize2(object[] args)
        {
            try
            {
                typeXdc = Type.GetTypeFromProgID("DSig.XmlDataContainer", true);
                activatorXdc = Activator.CreateInstance(typeXdc);

                int result = (int)typeXdc.InvokeMember("Initialize2", BindingFlags.InvokeMethod, null, activatorXdc, args);

                if (result != 0)
                {
                    throw new AppException(-200, methodGetErrorMessage());
                }
            }
            catch (AppException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new DBridgeException(DBridgeException.DB_GENERAL_ERROR, "XmlDataContainerInvoker.methodInitialize2: XmlPlugin is not available.", e);
            }
        }

        private string methodGetErrorMessage()
        {
            // GetErrorMessage is invoked as a method, not read as a property. During
            // initialization it runs on the instance that has just reported failure.
            Object result = typeXdc.InvokeMember("GetErrorMessage", BindingFlags.InvokeMethod, null, activatorXdc, null);
            return result as string;
        }

        private string propXdcIdentifier()
        {
            // Like the getters that follow, this reads one property of the current container and
            // turns a non-string value into null.
            Object result = typeXdc.InvokeMember("XdcIdentifier", BindingFlags.GetProperty, null, activatorXdc, null);
            return result as string;
        }

        private bool propXdcIncludeRefs()
        {
            Object result = typeXdc.InvokeMember("XdcIncludeRefs", BindingFlags.GetProperty, null, activatorXdc, null);
            // The only getter that does not return a string. The unboxing cast throws
            // NullReferenceException for null and InvalidCastException for a value that is not a
            // bool.
            return (bool)result;
        }

        private string propXdcUsedXSD()
        {
            Object result = typeXdc.InvokeMember("XdcUsedXSD", BindingFlags.GetProperty, null, activatorXdc, null);
            return result as string;
        }

        private string propXdcUsedXSLT()
        {
            Object result = typeXdc.InvokeMember("XdcUsedXSLT", BindingFlags.GetProperty, null, activatorXdc, null);
            return result as string;
        }

        private string propXdcVersion()
        {
            Object result = typeXdc.InvokeMember("XdcVersion", BindingFlags.GetProperty, null, activatorXdc, null);
            return result as string;
        }

        private string propXdcXMLData()
        {
            Object result = typeXdc.InvokeMember("XdcXMLData", BindingFlags.GetProperty, null, activatorXdc, null);
            return result as string;
        }

        private string propXsdReferenceURI()
        {
            Object result = typeXdc.InvokeMember("XsdReferenceURI", BindingFlags.GetProperty, null, activatorXdc, null);
            return result as string;
        }

        private string propXsdReferenceTransformAlg()
        {
            Object result = typeXdc.InvokeMember("XsdReferenceTransformAlg", BindingFlags.GetProperty, null, activatorXdc, null);
            return result as string;
        }

        private string propXsdReferenceDigestMethod()
        {
            Object result = typeXdc.InvokeMember("XsdReferenceDigestMethod", BindingFlags.GetProperty, null, activatorXdc, null);
            return result as string;
        }

        private string propXsdReferenceDigestValue()
        {
            Object result = typeXdc.InvokeMember("XsdReferenceDigestValue", BindingFlags.GetProperty, null, activatorXdc, null);
            return result as string;
        }

        private string propXslMediaDestinationTypeDescription()
        {
            Object result = typeXdc.InvokeMember("XslMediaDestinationTypeDescription", BindingFlags.GetProperty, null, activatorXdc, null);
            return result as string;
        }

        private string propXslReferenceURI()
        {
            Object result = typeXdc.InvokeMember("XslReferenceURI", BindingFlags.GetProperty, null, activatorXdc, null);
            return result as string;
        }

        private string propXslReferenceTransformAlg()
        {
            Object result = typeXdc.InvokeMember("XslReferenceTransformAlg", BindingFlags.GetProperty, null, activatorXdc, null);
            return result as string;
        }

        private string propXslReferenceDigestMethod()
        {
            Object result = typeXdc.InvokeMember("XslReferenceDigestMethod", BindingFlags.GetProperty, null, activatorXdc, null);
            return result as string;
        }

        private string propXslReferenceDigestValue()
        {
            Object result = typeXdc.InvokeMember("XslReferenceDigestValue", BindingFlags.GetProperty, null, activatorXdc, null);
            return result as string;
        }

        private string propXslTargetEnvironment()
        {
            Object result = typeXdc.InvokeMember("XslTargetEnvironment", BindingFlags.GetProperty, null, activatorXdc, null);
            return result as string;
        }

        private string propXslXSLTLanguage()
        {
            Object result = typeXdc.InvokeMember("XslXSLTLanguage", BindingFlags.GetProperty, null, activatorXdc, null);
            return result as string;
        }

        private string propXdcNamespaceURI()
        {
            Object result = typeXdc.InvokeMember("XdcNamespaceURI", BindingFlags.GetProperty, null, activatorXdc, null);
            return result as string;
        }

        private string methodEchoOrigin(object[] args)
        {
            // Touches no component. It needs exactly one Origin argument and returns its GetValue
            // result; null args or any other count throws AppException -200.
            if (args != null && args.Length == 1)
            {
                String result = ((Origin)args[0]).GetValue();
                return result;
            }
            throw new AppException(-200, "args is null");
        }
    }
}
