using System;
using System.Linq;
using System.Runtime.Remoting.Lifetime;
using System.Text.RegularExpressions;
using System.Xml;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
    /// <summary>
    /// Wrapper for XmlObject.
    /// </summary>
    public class XmlPlugin: MarshalByRefObject, IXmlPlugin
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public XmlPlugin()
        { }

        /// <summary>
        /// Returns XML object with input parameters.
        /// Original version of the plugin using only TXT transform type.
        /// </summary>
        /// <param name="objectId">Object ID.</param>
        /// <param name="objectDescription">Object description.</param>
        /// <param name="sourceXml">Input XML data.</param>
        /// <param name="sourceXsd">Input XSD data.</param>
        /// <param name="namespaceUri">Namespace of the XSD.</param>
        /// <param name="xsdReference">Input XSD reference.</param>
        /// <param name="sourceXsl">Input XSL data.</param>
        /// <param name="xslReference">Input XSL reference.</param>
        /// <param name="errorMessage">String containing error message if the function returns null.</param>
        /// <returns>Input values as XmlObject, or null if an error occured.</returns>
        public object CreateObject(string objectId, string objectDescription, string sourceXml,
                                   string sourceXsd, string namespaceUri,
                                   string xsdReference, string sourceXsl, string xslReference,
                                   out string errorMessage)
        {
            // This entry point always produces TXT with version "1.0". That version value is how
            // consumers can tell it apart from CreateObject2 results.
            return createObject(objectId, objectDescription, sourceXml, sourceXsd, namespaceUri,
                                xsdReference, sourceXsl, xslReference, "TXT", "1.0", out errorMessage);
        }

        /// <summary>
        /// Returns XML object with input parameters.
        /// </summary>
        /// <param name="objectId">Object ID.</param>
        /// <param name="objectDescription">Object description.</param>
        /// <param name="sourceXml">Input XML data.</param>
        /// <param name="sourceXsd">Input XSD data.</param>
        /// <param name="namespaceUri">Namespace of the XSD.</param>
        /// <param name="xsdReference">Input XSD reference.</param>
        /// <param name="sourceXsl">Input XSL data.</param>
        /// <param name="xslReference">Input XSL reference.</param>
        /// <param name="transformType">TXT or HTML.</param>
        /// <param name="errorMessage">String containing error message if the function returns null.</param>
        /// <returns>Input values as XmlObject, or null if an error occured.</returns>
        public object CreateObject2(string objectId, string objectDescription, string sourceXml,
                                    string sourceXsd, string namespaceUri,
                                    string xsdReference, string sourceXsl, string xslReference,
                                    string transformType, out string errorMessage)
        {
            errorMessage = "";
            // A null transformType throws to the caller instead of setting errorMessage. The
            // case-insensitive match accepts "txt" or "Html". Both branches pass version "2.0".
            switch (transformType.ToUpper())
            {
                case "TXT":
                    return createObject(objectId, objectDescription, sourceXml, sourceXsd, namespaceUri,
                                xsdReference, sourceXsl, xslReference, "TXT", "2.0", out errorMessage);

                case "HTML":
                    return createObject(objectId, objectDescription, sourceXml, sourceXsd, namespaceUri,
                                xsdReference, sourceXsl, xslReference, "HTML", "2.0", out errorMessage);

                default:
                    // Code 100 keeps this message distinct from the createObject codes 1 to 4.
                    errorMessage = "CreateObject2 100: " + transformType+ " is unknown.";
                    return null;
            }
        }

        /// <summary>
        /// Returns an XmlObject built from parameters with values if input parameters are valid.
        /// </summary>
        /// <param name="objectId">Object ID.</param>
        /// <param name="objectDescription">Object description.</param>
        /// <param name="sourceXml">Input XML data.</param>
        /// <param name="sourceXsd">Input XSD data.</param>
        /// <param name="namespaceUri">Namespace of the XSD.</param>
        /// <param name="xsdReference">Input XSD reference.</param>
        /// <param name="sourceXsl">Input XSL data.</param>
        /// <param name="xslReference">Input XSL reference.</param>
        /// <param name="transformType">TXT or HTML.</param>
        /// <param name="version">Version.</param>
        /// <param name="errorMessage">String containing error message if the function returns null.</param>
        /// <returns>Input values as XmlObject, or null if an error occured.</returns>
        private object createObject(string objectId, string objectDescription, string sourceXml,
                                    string sourceXsd, string namespaceUri,
                                    string xsdReference, string sourceXsl, string xslReference,
                                    string transformType, string version, out string errorMessage)
        {
            // Serializes calls on this instance. As a MarshalByRefObject, one instance can be
            // shared by remote callers through proxies.
            lock (this)
            {
                // Every return path must assign the out parameter, so it starts empty and is
                // overwritten only on failure.
                errorMessage = "";

                if (string.IsNullOrEmpty(objectDescription))
                {
                    errorMessage = "XmlPlugin.CreateObject 1: objectDescription=" + objectDescription + " is empty.";
                    return null;
                }

                // The first character must be a letter or underscore, and the rest letters,
                // digits, '.', '-' or '_'. For example, "a.b-1" passes while "1a" and "a b" fail.
                Regex re = new Regex(@"^([a-zA-Z_][a-zA-Z0-9.\-_]*)$");
                if (string.IsNullOrEmpty(objectId) || !re.IsMatch(objectId))
                {
                    errorMessage = "XmlPlugin.CreateObject 2: objectId=" + objectId + " has some invalid characters. Allowed regex characters are ^([a-zA-Z_][a-zA-Z0-9.\\-_]*)$";
                    return null;
                }

                string xmlDocName = "sourceXml";
                try
                {
                    // The stripping runs inside the try, so a null document is reported as error 3
                    // under the current xmlDocName. The stripped text, not the caller's text, is
                    // what the returned XmlObject stores.
                    sourceXml = removeBOM(sourceXml);
                    XmlDocument xmlDoc = new XmlDocument();
                    // One XmlDocument is reused, and each LoadXml replaces the previous content.
                    // This only checks that each input is well-formed. The XML is never validated
                    // against the XSD, and the XSL is never compiled.
                    xmlDoc.LoadXml(sourceXml);

                    // xmlDocName must be updated before each step so the catch names the document
                    // that failed. Moving a step ahead of its name change would blame the wrong
                    // input.
                    xmlDocName = "sourceXsd";
                    sourceXsd = removeBOM(sourceXsd);
                    xmlDoc.LoadXml(sourceXsd);

                    xmlDocName = "sourceXsl";
                    sourceXsl = removeBOM(sourceXsl);
                    xmlDoc.LoadXml(sourceXsl);
                }
                catch (Exception ex)
                {
                    // ex.ToString() adds the exception type and stack trace to the message, not
                    // just the reason.
                    errorMessage = "XmlPlugin.CreateObject 3: " + xmlDocName + " is incorrect xml document. Error=" + ex.ToString();
                    return null;
                }

                try
                {
                    xmlDocName = "namespaceUri";
                    // Empty or whitespace-only namespaceUri skips the check and is stored
                    // untrimmed. A null value throws inside the try and comes back as error 4
                    // naming namespaceUri.
                    if (namespaceUri.Trim() != "")  //namespaceUri can be empty
                    {
                        // The Uri is built only to test parsing and is then discarded. This
                        // constructor rejects relative strings, so both references must be
                        // absolute.
                        Uri uri1 = new Uri(namespaceUri);
                    }

                    xmlDocName = "xsdReference";
                    Uri uri2 = new Uri(xsdReference);
                    xmlDocName = "xslReference";
                    Uri uri3 = new Uri(xslReference);
                }
                catch (Exception ex)
                {
                    errorMessage = "XmlPlugin.CreateObject 4: " + xmlDocName + " is incorrect Uri. Error=" + ex.ToString();
                    return null;
                }

                errorMessage = "";
                return new XmlObject(objectId, objectDescription, sourceXml, sourceXsd,
                                      namespaceUri, xsdReference, sourceXsl, xslReference, transformType, version);
            }
        }

        /// <summary>
        /// Removes BOM from input string.
        /// </summary>
        /// <param name="input">Input string.</param>
        /// <returns>Input string without BOM.</returns>
        static string removeBOM(string input)
        {
            int i = input.IndexOf('<');
            if (i > 0)
            {
                input = input.Substring(i, input.Length - i);
            }

            return input;
        }
    }

    /// <summary>
    /// Object for transferring XML data to plugin.
    /// </summary>
    class XmlObject : MarshalByRefObject
    {
        /// <summary>
        /// The constructor overwrites every field, so these "" defaults never survive construction.
        /// </summary>
        string objectId = "";

        string objectDescription = "";

        string sourceXml = "";

        string sourceXsd = "";

        string namespaceUri = "";

        string xsdReference = "";

        string sourceXsl = "";

        string xslReference = "";

        /// <summary>
        /// TXT or HTML.
        /// </summary>
        string transformType = "";

        /// <summary>
        /// "1.0", "2.0", EmptyOrNull
        /// </summary>
        string version = "";

        /// <summary>
        /// Constructor including version.
        /// </summary>
        /// <param name="objectId">Object ID.</param>
        /// <param name="objectDescription">Object description.</param>
        /// <param name="sourceXml">Input XML data.</param>
        /// <param name="sourceXsd">Input XSD data.</param>
        /// <param name="namespaceUri">Namespace of the XSD.</param>
        /// <param name="xsdReference">Input XSD reference.</param>
        /// <param name="sourceXsl">Input XSL data.</param>
        /// <param name="xslReference">Input XSL reference.</param>
        /// <param name="transformType">TXT or HTML.</param>
        /// <param name="version">Version.</param>
        public XmlObject(string objectId, string objectDescription, string sourceXml, string sourceXsd,
            string namespaceUri, string xsdReference, string sourceXsl,
            string xslReference, string transformType, string version)
        {
            this.objectId = objectId;
            this.objectDescription = objectDescription;
            this.sourceXml = sourceXml;
            this.sourceXsd = sourceXsd;
            this.namespaceUri = namespaceUri;
            this.xsdReference = xsdReference;
            this.sourceXsl = sourceXsl;
            this.xslReference = xslReference;
            this.transformType = transformType;
            this.version = version;
        }

        /// <summary>
        /// Returns Object ID.
        /// </summary>
        public string ObjectId
        {
            get { return objectId; }
        }

        /// <summary>
        /// Returns Object description.
        /// </summary>
        public string ObjectDescription
        {
            get { return objectDescription; }
        }

        /// <summary>
        /// Returns input XML data.
        /// </summary>
        public string SourceXml
        {
            get { return sourceXml; }
        }

        /// <summary>
        /// Returns input XSD data.
        /// </summary>
        public string SourceXsd
        {
            get { return sourceXsd; }
        }

        /// <summary>
        /// Returns namespace of the XSD.
        /// </summary>
        public string NamespaceUri
        {
            get { return namespaceUri; }
        }

        /// <summary>
        /// Returns XSD reference.
        /// </summary>
        public string XsdReference
        {
            get { return xsdReference; }
        }

        /// <summary>
        /// Returns input XSL data.
        /// </summary>
        public string SourceXsl
        {
            get { return sourceXsl; }
        }

        /// <summary>
        /// Returns input XSL reference.
        /// </summary>
        public string XslReference
        {
            get { return xslReference; }
        }

        public string TransformType
        {
            get { return transformType; }
        }

        /// <summary>
        /// Returns 1.0, 2.0 or empty string.
        /// </summary>
        public string Version
        {
            get { return version; }
        }

        /// <summary>
        /// Lists the values of the XmlObject, one per line.
        /// </summary>
        /// <returns>XmlObject values as text.</returns>
        public override string ToString()
        {
            string nl = System.Environment.NewLine;
            // Embeds the full XML, XSD and XSL texts, so the result can be as large as all inputs
            // combined.
            string result = "" + "objectId=" + objectId + nl +
                                 "objectDescription=" + objectDescription + nl +
                                 "sourceXml=" + sourceXml + nl +
                                 "sourceXsd=" + sourceXsd + nl +
                                 "namespaceUri=" + namespaceUri + nl +
                                 "xsdReference=" + xsdReference + nl +
                                 "sourceXsl=" + sourceXsl + nl +
                                 "xslReference=" + xslReference + nl +
                                 "transformType=" + transformType + nl +
                                 "version=" + version;

            return result;
        }
    }
}
