using System;
using System.Collections.Generic;
using System.Reflection;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXades.Invokers
{
    /// <summary>
    /// Reads the fields of an XML data container. Unlike the signer invoker, nothing is created in
    /// the constructor, so every getter fails until initialize or initialize2 has succeeded.
    /// </summary>
    public class DSignerXadesXdcInvoker : IDInvoker
    {
        /// <summary>
        /// Null until an initialize call succeeds. A failed initialize may still leave the new
        /// instance here.
        /// </summary>
        private Type typeXdc;
        private object activatorXdc;
        private string appId;


        public DSignerXadesXdcInvoker(string appId)
        {
            this.appId = appId;
        }

        #region IDInvoker Members

        /// <summary>
        /// The same error rules as the signer invoker apply: GenericException passes through, and
        /// any other exception is unwrapped into AppException.
        /// </summary>
        public object InvokeMethod(string methodName, object[] args)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(methodName))
                {
                    unknownMethod(methodName, args, null);
                }

                args = Tools.CastArguments(args);


                switch (methodName.ToLowerInvariant())
                {
                    // Each initialize creates a new container, replacing the previous one and all
                    // its values.
                    case "initialize": methodInitialize(args); return null;
                    case "initialize2": methodInitialize2(args); return null;
                    case "geterrormessage": return methodGetErrorMessage(); 
                    case "getxdcxmldata": return propXdcXMLData();
                    case "getxdcusedxsd": return propXdcUsedXSD();
                    case "getxdcusedxslt": return propXdcUsedXSLT();
                    case "getxdcidentifier": return propXdcIdentifier();
                    case "getxdcversion": return propXdcVersion();
                    case "getxsdreferenceuri": return propXsdReferenceURI();
                    case "getxsdreferencetransformalg": return propXsdReferenceTransformAlg();
                    case "getxsdreferencedigestmethod": return propXsdReferenceDigestMethod();
                    case "getxsdreferencedigestvalue": return propXsdReferenceDigestValue();
                    case "getxslreferenceuri": return propXslReferenceURI();
                    case "getxslreferencetransformalg": return propXslReferenceTransformAlg();
                    case "getxslreferencedigestmethod": return propXslReferenceDigestMethod();
                    case "getxslreferencedigestvalue": return propXslReferenceDigestValue();
                    case "getxslmediadestinationtypedescription": return propXslMediaDestinationTypeDescription(); 
                    case "getxslxsltlanguage": return propXslXSLTLanguage();
                    case "getxsltargetenvironment": return propXslTargetEnvironment();
                    case "getxdcincluderefs": return propXdcIncludeRefs();
                    case "getxdcnamespaceuri": return propXdcNamespaceURI();
                    case "echoorigin": return methodEchoOrigin(args);
                    default: unknownMethod(methodName, args, null); return null;
                }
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

        #endregion

        /// <summary>
        /// Always throws DB_UNKNOWN_METHOD and lists the runtime type of each argument.
        /// </summary>
        private void unknownMethod(string methodName, object[] arguments, Exception e)
        {
            System.Text.StringBuilder parameterTypes = new System.Text.StringBuilder();

            foreach (object par in (arguments == null ? new List<object>(0) : new List<object>(arguments)))
            {
                if (par == null)
                {
                    parameterTypes.Append("null,");
                }
                else
                {
                    parameterTypes.Append(par.GetType().FullName + ",");
                }
            }

            if (parameterTypes.Length > 0)
            {
                parameterTypes.Remove(parameterTypes.Length - 1, 1);
            }

            string message = string.Format("Unknown method {0}: {1}({2})", appId, methodName, parameterTypes);

            throw new DBridgeException(DBridgeException.DB_UNKNOWN_METHOD, message, e);
        }

        /// <summary>
        /// A non-zero result is raised as an AppException with the container's message,
        /// which the catch passes on unwrapped; any other failure becomes a DB_GENERAL_ERROR.
        /// </summary>
        private void methodInitialize(object[] args)
        {
            try
            {
                typeXdc = typeof(Lorbenia.Beldebex.DSigXades.Plugins.Utils.XmlDataContainer);
                activatorXdc = Activator.CreateInstance(typeXdc);
                if ((int)typeXdc.InvokeMember("Initialize", BindingFlags.InvokeMethod, null, activatorXdc, args) != 0)
                {
                    // The container's error message is read before anything else can replace it.
                    throw new AppException(-200, methodGetErrorMessage());

                }

            }
            catch (AppException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new DBridgeException(DBridgeException.DB_GENERAL_ERROR, "XmlDataContainerInvoker.methodInitialize: XmlPlugin is not available.", e);
            }
        }

        /// <summary>
        /// Same as methodInitialize, except that it calls Initialize2 on a new container.
        /// </summary>
        private void methodInitialize2(object[] args)
        {
            try
            {
                typeXdc = typeof(Lorbenia.Beldebex.DSigXades.Plugins.Utils.XmlDataContainer);
                activatorXdc = Activator.CreateInstance(typeXdc);
                if ((int)typeXdc.InvokeMember("Initialize2", BindingFlags.InvokeMethod, null, activatorXdc, args) != 0)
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

        /// <summary>
        /// Returns null when there is no container yet, because InvokeMember with a null target on
        /// an instance member throws, so this is only safe after initialize.
        /// </summary>
        private string methodGetErrorMessage()
        {
            return typeXdc.InvokeMember("GetErrorMessage", BindingFlags.InvokeMethod, null, activatorXdc, null) as string;
        }

        #region props

        private string propXdcIdentifier()
        {
            return typeXdc.InvokeMember("XdcIdentifier", BindingFlags.GetProperty, null, activatorXdc, null) as string;
        }

        /// <summary>
        /// Unboxed with a cast, so a null value throws instead of returning false.
        /// </summary>
        private bool propXdcIncludeRefs()
        {
            return (bool)typeXdc.InvokeMember("XdcIncludeRefs", BindingFlags.GetProperty, null, activatorXdc, null);
        }

        private string propXdcUsedXSD()
        {
            return typeXdc.InvokeMember("XdcUsedXSD", BindingFlags.GetProperty, null, activatorXdc, null) as string;
        }

        private string propXdcUsedXSLT()
        {
            return typeXdc.InvokeMember("XdcUsedXSLT", BindingFlags.GetProperty, null, activatorXdc, null) as string;
        }

        private string propXdcVersion()
        {
            return typeXdc.InvokeMember("XdcVersion", BindingFlags.GetProperty, null, activatorXdc, null) as string;
        }

        private string propXdcXMLData()
        {
            return typeXdc.InvokeMember("XdcXMLData", BindingFlags.GetProperty, null, activatorXdc, null) as string;
        }
        private string propXsdReferenceURI()
        {
            return typeXdc.InvokeMember("XsdReferenceURI", BindingFlags.GetProperty, null, activatorXdc, null) as string;
        }

        private string propXsdReferenceTransformAlg()
        {
            return typeXdc.InvokeMember("XsdReferenceTransformAlg", BindingFlags.GetProperty, null, activatorXdc, null) as string;
        }

        private string propXsdReferenceDigestMethod()
        {
            return typeXdc.InvokeMember("XsdReferenceDigestMethod", BindingFlags.GetProperty, null, activatorXdc, null) as string;
        }

        private string propXsdReferenceDigestValue()
        {
            return typeXdc.InvokeMember("XsdReferenceDigestValue", BindingFlags.GetProperty, null, activatorXdc, null) as string;
        }

        private string propXslMediaDestinationTypeDescription()
        {
            return typeXdc.InvokeMember("XslMediaDestinationTypeDescription", BindingFlags.GetProperty, null, activatorXdc, null) as string;
        }

        private string propXslReferenceURI()
        {
            return typeXdc.InvokeMember("XslReferenceURI", BindingFlags.GetProperty, null, activatorXdc, null) as string;
        }

        private string propXslReferenceTransformAlg()
        {
            return typeXdc.InvokeMember("XslReferenceTransformAlg", BindingFlags.GetProperty, null, activatorXdc, null) as string;
        }

        private string propXslReferenceDigestMethod()
        {
            return typeXdc.InvokeMember("XslReferenceDigestMethod", BindingFlags.GetProperty, null, activatorXdc, null) as string;
        }

        private string propXslReferenceDigestValue()
        {
            return typeXdc.InvokeMember("XslReferenceDigestValue", BindingFlags.GetProperty, null, activatorXdc, null) as string;
        }

        private string propXslTargetEnvironment()
        {
            return typeXdc.InvokeMember("XslTargetEnvironment", BindingFlags.GetProperty, null, activatorXdc, null) as string;
        }

        private string propXslXSLTLanguage()
        {
            return typeXdc.InvokeMember("XslXSLTLanguage", BindingFlags.GetProperty, null, activatorXdc, null) as string;
        }

        private string propXdcNamespaceURI()
        {
            return typeXdc.InvokeMember("XdcNamespaceURI", BindingFlags.GetProperty, null, activatorXdc, null) as string;
        }

        /// <summary>
        /// Needs exactly one Origin argument; any other count gives -200.
        /// </summary>
        private string methodEchoOrigin(object[] args)
        {
            if (args != null && args.Length == 1)
            {
                return ((Origin)args[0]).GetValue();
            }
            throw new AppException(-200, "args is null");
        }

        #endregion

    }

}
