using System;
using System.IO;
using System.Linq;
using System.Xml;
using Lorbenia.Beldebex.DSignerSvrXades.Plugins.Utils;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
    public class XmlBpPlugin : MarshalByRefObject, IXmlBpPlugin
    {
        public static readonly string XDC_NAMESPACE_URI_V1_0 = XmlDataContainer.XDC_NAMESPACE_URI_V1_0;
        public static readonly string XDC_NAMESPACE_URI_V1_1 = XmlDataContainer.XDC_NAMESPACE_URI_V1_1;
        public const string MEDIA_DESTINATION_TYPE_DESC_TXT = "TXT";
        public const string MEDIA_DESTINATION_TYPE_DESC_HTML = "HTML";

        public XmlBpPlugin() : base() { }

        public Object CreateObject(
            string objectId,
            string objectDescription,
            string objectFormatIdentifier,
            string xdcXMLData,
            string xdcIdentifier,
            string xdcVersion,
            string xdcUsedXSD,
            string xsdReferenceURI,
            string xdcUsedXSLT,
            string xslReferenceURI,
            string xslMediaDestinationDescription,
            string xslXSLTLanguage,
            string xslTargetEnvironment,
            Boolean xdcIncludeRefs,
            string xdcNamespaceURI,
            out string errorMessage)
        {
            lock (this)
            {
                errorMessage = "";

                if (xslMediaDestinationDescription != MEDIA_DESTINATION_TYPE_DESC_TXT && xslMediaDestinationDescription != MEDIA_DESTINATION_TYPE_DESC_HTML)
                {
                    errorMessage = "XmlBpPlugin.CreateObject 1: XslMediaDestinationDescription '" + xslMediaDestinationDescription + "' is unknown.";
                    return null;
                }

                if (xdcNamespaceURI != XmlDataContainer.XDC_NAMESPACE_URI_V1_0 && xdcNamespaceURI != XmlDataContainer.XDC_NAMESPACE_URI_V1_1)
                {
                    errorMessage = "XmlBpPlugin.CreateObject 2: XdcNamespaceURI '" + xdcNamespaceURI + "' is unknown.";
                    return null;
                }

                if (Path.GetFileName(objectId).IndexOfAny(Path.GetInvalidFileNameChars()) > -1
                    || (Path.GetDirectoryName(objectId) != null && Path.GetDirectoryName(objectId).IndexOfAny(Path.GetInvalidPathChars()) > -1)
                    || objectId.ToUpper().Contains("META-INF"))
                {
                    errorMessage = "XmlBpPlugin.CreateObject 3: objectId=" + objectId + " has some invalid characters not allowed for filename or path.";
                    return null;
                }

                if (Path.IsPathRooted(objectId))
                {
                    errorMessage = "XmlBpPlugin.CreateObject 4: objectId=" + objectId + " contains a root.";
                    return null;
                }

                string t = "sourceXml";
                try
                {
                    xdcXMLData = RemoveBOM(xdcXMLData);
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.LoadXml(xdcXMLData);

                    t = "sourceXsd";
                    xdcUsedXSD = RemoveBOM(xdcUsedXSD);

                    XmlDocument xmldoc2 = new XmlDocument();
                    xmldoc2.LoadXml(xdcUsedXSD);

                    t = "sourceXsl";
                    xdcUsedXSLT = RemoveBOM(xdcUsedXSLT);

                    XmlDocument xmldoc3 = new XmlDocument();
                    xmldoc3.LoadXml(xdcUsedXSLT);
                }
                catch (Exception ex)
                {
                    errorMessage = "XmlBpPlugin.CreateObject 5: " + t + " is incorrect xml document. Error=" + ex.ToString();
                    return null;
                }

                try
                {
                    t = "xsdReference";
                    Uri uri1 = new Uri(xsdReferenceURI);
                    t = "xslReference";
                    Uri uri2 = new Uri(xslReferenceURI);

                    if (!String.IsNullOrEmpty(objectFormatIdentifier))
                    {
                        t = "objectFormatIdentifier";
                        Uri uri3 = new Uri(objectFormatIdentifier);
                    }

                    t = "xdcNamespaceURI";
                    Uri uri4 = new Uri(xdcNamespaceURI);
                }
                catch (Exception ex)
                {
                    errorMessage = "XmlBpPlugin.CreateObject 6: " + t + " is incorrect Uri. Error=" + ex.ToString();
                    return null;
                }

                errorMessage = "";

                return new XmlBpObject(objectId,
                        objectDescription,
                        objectFormatIdentifier,
                        xdcXMLData,
                        xdcIdentifier,
                        xdcVersion,
                        xdcUsedXSD,
                        xsdReferenceURI,
                        xdcUsedXSLT,
                        xslReferenceURI,
                        xslMediaDestinationDescription,
                        xslXSLTLanguage,
                        xslTargetEnvironment,
                        xdcIncludeRefs,
                        xdcNamespaceURI,
                        "");
            }
        }

        public Object CreateObject2(
            string objectId,
            string objectDescription,
            string objectFormatIdentifier,
            string xdcXDCB64,
            string xdcUsedXSD,
            string xdcUsedXSLT,
            out string errorMessage)
        {
            lock (this)
            {
                errorMessage = "";

                XmlDataContainer xdc = new XmlDataContainer();
                int errCode;

                if ((errCode = xdc.Initialize2(xdcXDCB64)) != 0)
                {
                    errorMessage = "XmlBpPlugin.CreateObject2 1: XDC parse error: errorCode= " + errCode + " errorMessage=" + xdc.GetErrorMessage();
                    return null;
                }

                if (xdc.XslMediaDestinationTypeDescription != MEDIA_DESTINATION_TYPE_DESC_TXT && xdc.XslMediaDestinationTypeDescription != MEDIA_DESTINATION_TYPE_DESC_HTML)
                {
                    errorMessage = "XmlBpPlugin.CreateObject2 2: XslMediaDestinationDescription '" + xdc.XslMediaDestinationTypeDescription + "' is unknown.";
                    return null;
                }

                if (Path.GetFileName(objectId).IndexOfAny(Path.GetInvalidFileNameChars()) > -1 || (Path.GetDirectoryName(objectId) != null && Path.GetDirectoryName(objectId).IndexOfAny(Path.GetInvalidPathChars()) > -1) || objectId.ToUpper().Contains("META-INF"))
                {
                    errorMessage = "XmlBpPlugin.CreateObject2 2: objectId=" + objectId + " has some invalid characters not allowed for filename or path.";
                    return null;
                }

                if (Path.IsPathRooted(objectId))
                {
                    errorMessage = "XmlBpPlugin.CreateObject2 3: objectId=" + objectId + " contains a root.";
                    return null;
                }

                string xmlData = RemoveBOM(xdc.XdcXMLData);
                

                if (xdc.XdcIncludeRefs)
                {
                    if (String.IsNullOrEmpty(xdcUsedXSD) || String.IsNullOrEmpty(xdcUsedXSLT))
                    {
                        errorMessage = "XmlBpPlugin.CreateObject2 6: XDC includes references of XSD anf XSL only. Parameters xdcUsedXSD and xdcUsedXSLT are empty.";
                        return null;
                    }
                    xdcUsedXSD = RemoveBOM(xdcUsedXSD);
                    xdcUsedXSLT = RemoveBOM(xdcUsedXSLT);
                    if (!xdc.MatchesReferences(xdcUsedXSD, xdcUsedXSLT))
                    {
                        errorMessage = "XmlBpPlugin.CreateObject2 7: xdcUsedXSD or xdcUsedXSLT does not match the digest of its reference in the XDC.";
                        return null;
                    }
                }
                else
                {
                    xdcUsedXSD = xdc.XdcUsedXSD;
                    xdcUsedXSLT = xdc.XdcUsedXSLT;
                }
                
                {
                    String t = "";
                    try
                    {
                        if (!String.IsNullOrEmpty(xdc.XsdReferenceURI))
                        {
                            t = "xsdReference";
                            Uri uri1 = new Uri(xdc.XsdReferenceURI);
                        }

                        if (!String.IsNullOrEmpty(xdc.XslReferenceURI))
                        {
                            t = "xslReference";
                            Uri uri2 = new Uri(xdc.XslReferenceURI);
                        }

                        if (!String.IsNullOrEmpty(objectFormatIdentifier))
                        {
                            t = "objectFormatIdentifier";
                            Uri uri3 = new Uri(objectFormatIdentifier);
                        }

                        t = "xdcNamespaceURI";
                        Uri uri4 = new Uri(xdc.XdcNamespaceURI);
                    }
                    catch (Exception ex)
                    {
                        errorMessage = "XmlBpPlugin.CreateObject2 4: " + t + " is incorrect Uri. Error=" + ex.ToString();
                        return null;
                    }
                }

                errorMessage = "";

                return new XmlBpObject(objectId,
                        objectDescription,
                        objectFormatIdentifier,
                        xmlData,
                        xdc.XdcIdentifier,
                        xdc.XdcVersion,
                        xdcUsedXSD,
                        xdc.XsdReferenceURI,
                        xdcUsedXSLT,
                        xdc.XslReferenceURI,
                        xdc.XslMediaDestinationTypeDescription,
                        xdc.XslXSLTLanguage,
                        xdc.XslTargetEnvironment,
                        xdc.XdcIncludeRefs,
                        xdc.XdcNamespaceURI,
                        xdcXDCB64);
            }
        }

        internal static string RemoveBOM(string input)
        {
            int i = input.IndexOf('<');
            if (i > 0)
            {
                input = input.Substring(i, input.Length - i);
            }

            return input;
        }
    }
}
