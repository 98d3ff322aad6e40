/*
 * Validates the arguments for a base64 text object and wraps them in a TxtObject, throwing
 * SignatureException with ErrorCode.OBJECT_ERROR at the first failed check. The checks run in this
 * order: a non-blank description, an id matching a fixed pattern, text made only of characters XML
 * allows, and an absolute URI as the format identifier. The lock serializes calls made on the same
 * plugin instance.
 */
using Lorbenia.Kep.DSigner.Error;
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace Lorbenia.Kep.DSigner.Xades.Plugins.Txt
{
    internal class TxtPlugin : MarshalByRefObject, ITxtPlugin
    {
        public TxtPlugin()
        {
        }

    #region ITxtPlugin Members

        private Boolean isStringNullOrEmpty(String str)
        {
          if (str == null) return true;
          if (str.Trim().Length == 0) return true;

          return false;
        }

        public Object CreateObject(String objectId,
                                   String objectDescription,
                                   String sourceTxt,
                                   String objectFormatIdentifier)
        {
            lock (this)
            {
                // Whitespace-only descriptions count as empty because isStringNullOrEmpty trims
                // before testing the length.
                if (isStringNullOrEmpty(objectDescription))
                {
                  throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR),
                    "TxtPlugin.CreateObject 1: objectDescription="+objectDescription+" is empty.");
                }

                // The id must start with a letter or '_' and continue with letters, digits, '.',
                // '-' or '_'. For example, "Txt_1.txt" passes, while "1.txt" and "a/b" fail.
                Regex regex = new Regex(@"^([a-zA-Z_][a-zA-Z0-9.\-_]*)$");

                if (isStringNullOrEmpty(objectId) || !regex.IsMatch(objectId))
                {
                  throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR),
                    "TxtPlugin.CreateObject 2: objectId=" + objectId + " has some invalid characters. Allowed regex characters are ^([a-zA-Z_][a-zA-Z0-9.\\-_]*)$");
                }

                // check wanted xml format of txt
                try
                {
                    // The text is written as element content and parsed back with Normalization
                    // on, so the reader rejects characters XML does not allow. Markup characters
                    // such as '<' are escaped by the writer and pass.
                    StringWriter sw = new StringWriter();
                    XmlTextWriter xw = new XmlTextWriter(sw);
                    xw.WriteStartElement("test");
                    xw.WriteString(sourceTxt);
                    xw.WriteEndElement();
                    xw.Close();

                    XmlTextReader xmlReader = new XmlTextReader(sw.ToString(), XmlNodeType.Element, null);
                    xmlReader.Normalization = true;
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.PreserveWhitespace = true;
                    xmlDocument.Load(xmlReader);
                }
                catch (Exception ex)
                {
                  throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR),
                    "TxtPlugin.CreateObject 3: sourceTxt contains invalid characters. Error=" + ex.ToString());
                }
                
                // check that objectFormatIdentifier is a valid Uri
                String nameOfvariable = "objectFormatIdentifier";
                try
                {
                    // Unlike in TxtBpPlugin, this check always runs. A null identifier makes Uri
                    // throw ArgumentNullException and a relative one such as "abc" throws
                    // UriFormatException; both are reported as OBJECT_ERROR.
                    new Uri(objectFormatIdentifier);
                }
                catch (Exception ex)
                {
                    throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR),
                      "TxtPlugin.CreateObject 4: " + nameOfvariable +" is incorrect Uri. Error=" + ex.ToString());
                }

                return new TxtObject(objectId, objectDescription,sourceTxt, objectFormatIdentifier);
            }
        }
      #endregion

    }
}
