/*
 * Validates the arguments for a plain-text object and wraps them in a TxtBpObject, throwing
 * SignatureException with ErrorCode.OBJECT_ERROR at the first failed check. The checks run in this
 * order: objectId as a relative file path, then the text as XML character content, then the
 * optional format identifier as an absolute URI. The lock serializes calls made on the same plugin
 * instance.
 */
using Lorbenia.Kep.DSigner.Error;
using System;
using System.IO;
using System.Xml;

namespace Lorbenia.Kep.DSigner.Xades.Plugins.Txt
{
    internal class TxtBpPlugin : MarshalByRefObject, ITxtBpPlugin
    {
        public TxtBpPlugin()
        {
        }

    #region ITxtBpPlugin Members

        /// <summary>
        /// Whitespace-only strings count as empty here, unlike the string.IsNullOrEmpty test used
        /// below for objectFormatIdentifier.
        /// </summary>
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

                String fileName = Path.GetFileName(objectId);
                String directory = Path.GetDirectoryName(objectId);


                // objectId may contain directories, but no character that is invalid in a file
                // name or path. Any spelling of META-INF is refused because the id is upper-cased
                // before the comparison; for example, "docs/a.txt" passes while "meta-inf/a.txt"
                // fails.
                if (fileName.IndexOfAny(Path.GetInvalidFileNameChars()) > -1 || (directory != null && directory.IndexOfAny(Path.GetInvalidPathChars()) > -1) || objectId.ToUpper().Contains("META-INF"))
                {
                    throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR), "TxtBpPlugin.CreateObject 2: objectId=" + objectId + " has some invalid characters not allowed for filename or path.");
                }

                // Rooted ids such as "C:\a.txt" are refused, so objectId stays relative.
                if (Path.IsPathRooted(objectId))
                {
                  throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR), "TxtBpPlugin.CreateObject 3: objectId=" + objectId + " contains a root.");
                }

                try // checking txt against invalid characters
                {
                    // The text is written as element content and parsed back with Normalization
                    // on, so the reader rejects characters XML does not allow. Markup characters
                    // such as '<' and '&' are escaped by the writer and pass.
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
                  throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR), "TxtBpPlugin.CreateObject 4: sourceTxt contains invalid characters. Error=" + ex.ToString());
                }

                try
                {
                    // Only a non-empty identifier is checked. Uri(String) accepts only absolute
                    // URIs, so "urn:x" passes while "abc" throws.
                    if (!string.IsNullOrEmpty(objectFormatIdentifier))
                    {
                        new Uri(objectFormatIdentifier);
                    }
                }
                catch (Exception ex)
                {
                    throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR),
                      "TxtBpPlugin.CreateObject 4: objectFormatIdentifier is incorrect Uri. Error=" + ex.ToString());
                }

                return new TxtBpObject(objectId, objectDescription, sourceTxt,objectFormatIdentifier);
            }
        }
      #endregion

    }
}
