/*
 * Loads an STS XML message file, decodes the payload held in its first OP element whose dmDiFormat
 * attribute is Base64, and derives routing values: a channel path, sender and receiver codes, a
 * correlation GUID, and one source and one target channel URI. The constructor loads the file and
 * calls ParseDocument. ParseDocument calls ExtractPayload to decode the OP content, either
 * directly or through AuthorizationInfo, and then reads dmEscrowTime, telesluzbaId and
 * telesluzbaVysledekId from the whole document. The results sit in private fields behind Get/Set
 * pairs, and callers may overwrite them afterwards. BuildMessageBody wraps the whole loaded
 * document, not the decoded payload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using Lorbenia.Beldebex.AuthorizationInfo;
using Lorbenia.eDesk.Bulk.Sender.Console.G2GServiceReference;

namespace Lorbenia.eDesk.Bulk.Sender.Console.Model
{
    /// <summary>
    /// Třída reprezentuje STS rozhraní
    /// </summary>
    public sealed class StsMessage
    {
	  private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Loaded document; the OP search, getNameSpace and getElem all run on it rather than on
        /// the decoded payload.
        /// </summary>
        private XDocument _xdoc;
        private FileInfo _file;
        /// <summary>
        /// Backs GetMessageId; ParseDocument never assigns it, only SetMessageId does.
        /// </summary>
        private Guid _idGroup;
        /// <summary>
        /// _typ, _version and _idMessage back the channel path, sender code and receiver code
        /// respectively.
        /// </summary>
        private string _typ;
        private string _version;
        private string _idMessage;
        /// <summary>
        /// Correlation id, filled by ParseDocument from the dmEscrowTime element.
        /// </summary>
        private Guid _roleId;

        /// <summary>
        /// One-element array built from telesluzbaId; _channelResultId below is built the same way
        /// from telesluzbaVysledekId.
        /// </summary>
        private ArrayOfChannelInfoTypeChannelChannel[] _channelId;

        private ArrayOfChannelInfoTypeChannelChannel[] _channelResultId;


        private XNamespace _xmlns = "http://isds.czechpoint.cz/v20";

        /// <summary>
        /// Builds the qualified names that getElem looks up; parsing runs in the constructor, so
        /// changing this field affects only later explicit ParseDocument calls.
        /// </summary>
        public XNamespace MessageNamespace = "http://isds.czechpoint.cz/v20";

        /// <summary>
        /// Vstupni parametr jako xml soubor
        /// </summary>

        public StsMessage(FileInfo message)
        {
            _file = message;
         

            // XDocument.Load throws for a missing file or malformed XML, so construction fails
            // before any parsing.
            _xdoc = XDocument.Load(message.FullName);

            if (!validace())
            {
                throw new System.Exception(_file.FullName + " není validní xml soubor STS.");
            }
            // Parsing runs eagerly, so a constructed instance already holds every derived value,
            // and any parse exception propagates out of the constructor.
            ParseDocument();
        }

        #region

        public Guid GetMessageId()
        {
            return _idGroup;
        }

        public void SetMessageId(Guid value)
        {
            _idGroup = value;
        }

        public string GetChannelPath()
        {
            return _typ;

        }

        public void SetChannelPath(string value)
        {
            _typ = value;
        }

        public string GetSenderCode()
        {
            return _version;
        }

        public void SetSenderCode(string value)
        {
            _version = value;
        }

        public string GetReceiverCode()
        {
            return _idMessage;
        }

        public void SetReceiverCode(string value)
        {
            _idMessage = value;
        }

        public Guid GetCorrelationId()
        {
            return _roleId;
        }

        public void SetCorrelationId(Guid value)
        {
            _roleId = value;
        }

        public ArrayOfChannelInfoTypeChannelChannel[] GetSourceChannels()
        {
            return _channelId;
        }

        public void SetSourceChannels(ArrayOfChannelInfoTypeChannelChannel[] value)
        {
            _channelId = value;
        }


        public ArrayOfChannelInfoTypeChannelChannel[] GetTargetChannels()
        {
            return _channelResultId;
        }

        public void SetTargetChannels(ArrayOfChannelInfoTypeChannelChannel[] value)
        {
            _channelResultId = value;
        }

        #endregion

        #region Convert methods

        public SKTalkMessageBody BuildMessageBody()
        {
            var xmlDocument = new XmlDocument();
            // Copies the XDocument into an XmlDocument through a reader because Any takes
            // System.Xml XmlElement objects.
            xmlDocument.Load(_xdoc.CreateReader());

            var messageData = new SKTalkMessageBody();
            // The root of the full loaded file becomes the only Any element.
            messageData.Any = new XmlElement[] { xmlDocument.DocumentElement };

            return messageData;
        }

        #endregion

        public void ParseDocument()
        {
            _log.Debug("nactiProStandardZpravTyp");
            
            Regex xregex = new System.Text.RegularExpressions.Regex(@"^(http:\/\/)?([^\/]+)\/(0*[1-9][0-9]*)\/(0*[1-9][0-9]*)$");
            bool objectIsBase64Encoded = false;

            // The flag starts false and is set by ExtractPayload according to which decoder
            // handled the OP content.
            XElement xeDS = ExtractPayload(ref objectIsBase64Encoded);
            XElement xe = nact("tms", xeDS);
            // When the flag ends true, the payload element itself supplies the namespace for the
            // regex, not a nested tms element.
            if (objectIsBase64Encoded)
                xe = xeDS;

            // getNameSpace returns the dmEncryptAlg attribute of the same kind of OP element that
            // ExtractPayload used.
            if (getNameSpace() == "edesk.bulk.common/1.0")
            {
                // The channel path is dmEncryptAlg, "edesk.bulk.common/1.0": sender code before
                // the '/', receiver code after it.
                SetChannelPath(getNameSpace());
                SetSenderCode(GetChannelPath().Split('/')[0]);
                SetReceiverCode(GetChannelPath().Split('/')[1]);
            }
            else if(xe != null)
            {
                Match xmatch = xregex.Match(xe.Name.NamespaceName);
                SetSenderCode(xmatch.Groups[3].Value);
                SetReceiverCode(xmatch.Groups[4].Value);
            }
            else
            {
                // Requires at least one '/' in dmEncryptAlg; otherwise index [1] throws
                // IndexOutOfRangeException.
                SetChannelPath(getNameSpace());
                SetSenderCode(GetChannelPath().Split('/')[0]);
                SetReceiverCode(GetChannelPath().Split('/')[1]);
            }


            SetCorrelationId(Guid.Parse(getElem((MessageNamespace + "dmEscrowTime").ToString()).Value));

            var xauxChannelInfo = new ArrayOfChannelInfoTypeChannelChannel
            {
                ChannelInfoURI = getElem((MessageNamespace + "telesluzbaId").ToString()).Value
            };
            SetSourceChannels(new[] { xauxChannelInfo });


            var xauxChannelResultInfo = new ArrayOfChannelInfoTypeChannelChannel
            {
                ChannelInfoURI = getElem((MessageNamespace + "telesluzbaVysledekId").ToString()).Value
            };
            SetTargetChannels(new[] { xauxChannelResultInfo });

        }


        #region Helper methods

        /// <summary>
        /// Odstrani obal pokud je obsahem zprava eDesk.Bulk.Common
        /// </summary>
        /// <param name="fIsBase64Encoded"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public XElement ExtractPayload(ref bool fIsBase64Encoded)
        {
            string json = string.Empty;
            try
            {
                // Zjisteni typu xml elemntu podle obsahu v OP
                XElement edeskBulkCommon = nact(_xdoc, "OP").FirstOrDefault(el => (string)el.Attribute("dmDiFormat") == "Base64");
                
                // Only the first OP element with dmDiFormat="Base64" is used; any later ones are
                // ignored.
                if (edeskBulkCommon != null)
                {
                    // When dmEncryptAlg is anything other than Base64, the OP element is returned
                    // undecoded.
                    if (edeskBulkCommon.Attribute("dmEncryptAlg").Value == "Base64")
                    {
                        string objectData = edeskBulkCommon.Attribute("objectData").Value;
                        // objectData selects the decoder: the direct base64 decodes leave the flag
                        // untouched, GetXdc(string) and NactiObsahZprava set it, and the
                        // two-argument GetXdc sets it from the authorized object's content.
                        switch (objectData)
                        {
                            case "TWVzc2FnZVN0YXR1c0luZm8":
                            case "aXNkcy5kb2tEbWVudA==":
                                json = Encoding.UTF8.GetString(Convert.FromBase64String(edeskBulkCommon.Value));
                                break;
                            case "bm90aWZpa2FjZVppc3RlbmkuMa2":
                            case "aXNkcy5kb2tEbWVudKw":
                            case "aXNkcy5kb2tEbWVudA":
                            case "ZGVzay5kb2tEbWVudKw":
                                json = GetXdc(edeskBulkCommon.Value);
                                fIsBase64Encoded = true;
                                break;
                            case "a29kT3BlcmFjZQ==":
                                json = NactiObsahZprava(edeskBulkCommon.Value);
                                fIsBase64Encoded = true;
                                break;
                            case "TWVzc2FnZVN0YXR1c0luZm8=":
                                json = GetXdc(edeskBulkCommon.Value, ref fIsBase64Encoded);
                                break;
                            default:
                                json = Encoding.UTF8.GetString(Convert.FromBase64String(edeskBulkCommon.Value));
                                break;
                        }
                        // Strips surrounding tabs and line breaks, then drops everything before
                        // the first '<' so that XElement.Parse receives text that starts with
                        // markup.
                        json = json.Trim('\t', '\r', '\n');
                        json = SubstringFromXmlStart(json);
                        return XElement.Parse(json);
                    }
                    return edeskBulkCommon;
                }
                // This throw is caught by the handler below too, so callers see it only as the
                // InnerException of the wrapping exception.
                throw new Exception("V datove zprave nebyl nalezen element OP");
            }
            catch (Exception ex)
            {
                // Every failure, whether a missing OP element, bad base64, an AuthorizationInfo
                // error or invalid XML, is rethrown as one exception with the cause as
                // InnerException.
                throw new Exception("V datove zprave se nepodarilo rozpoznat xdcData", ex);
            }

        }

        // Provadi deserializaci dat Xdc
        private string GetXdc(string base64)
        {
            // Only the first authorized object is used; First() throws InvalidOperationException
            // when there is none.
            var authorizationInfo = new AuthorizationInfo(base64, null, null);

            var authorizedObject = authorizationInfo.GetAuthorizedObjectInfo().First();

            return authorizedObject.XdcData;
        }

        private string GetXdc(string base64, ref bool fIsBase64Encoded)
        {
            var authorizationInfo = new AuthorizationInfo(base64, null, null);

            var authorizedObject = authorizationInfo.GetAuthorizedObjectInfo().First();

            // With no byte content, StringData is returned and the caller treats the payload
            // element itself as the message.
            if (authorizedObject.ByteData == null || authorizedObject.ByteData.Length == 0)
            {
                fIsBase64Encoded = true;
                return authorizedObject.StringData;
            }

            // With byte content, the bytes are decoded as UTF-8 and the flag is cleared, so
            // ParseDocument looks for a nested tms element.
            fIsBase64Encoded = false;
            return UTF8Encoding.UTF8.GetString(authorizedObject.ByteData);
        }

        private string NactiObsahZprava(string base64)
        {
            var authorizationInfo = new AuthorizationInfo(base64, null, null);
            var authorizedObject = authorizationInfo.GetAuthorizedObjectInfo().First();
            // ByteData is decoded as UTF-8 without a fallback to StringData.
            var data = UTF8Encoding.UTF8.GetString(authorizedObject.ByteData);
            return data;
        }

        /// <summary>
        /// Odstrani nadpis retezce tzn. bere od znaku &lt; po konec
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private string SubstringFromXmlStart(string input)
        {
            // For example "abc<x/>" becomes "<x/>"; with no '<', IndexOf gives -1 and Substring
            // throws ArgumentOutOfRangeException, which ExtractPayload wraps.
            return input.Substring(input.IndexOf('<'));
        }

        /// <summary>
        /// Z prvotniho XML ziskava plny obsah zanoreneho XML
        /// </summary>
        /// <param name="sou"></param>Prvotni zdrojovy XML
        /// <param name="sName"></param> Hledany nazev xml elementu
        /// <returns></returns>
        private static List<XElement> nact(XDocument sou, string sName)
        {
            var xresult = new List<XElement>();
            // DescendantNodes of the document includes the root element; text, comment and other
            // non-element nodes are skipped, and matches are returned in document order.
            foreach (var node in sou.DescendantNodes())
            {
                if (!(node is XElement))
                    continue;
                var xauxE = (XElement)node;
                // Compares the local name only, so an element in any namespace matches.
                if (xauxE.Name.LocalName.Equals(sName))
                {
                    xresult.Add(xauxE);
                }
            }
            return xresult;
        }


        private string getNameSpace()
        {
            // Uses Root.Descendants, which leaves out the root itself; if no matching OP element
            // or no dmEncryptAlg attribute exists, the chained calls throw NullReferenceException.
            return _xdoc.Root.Descendants()
            .Where(el => el.Name.LocalName == "OP" && (string)el.Attribute("dmDiFormat") == "Base64")
            .FirstOrDefault()
            .Attribute("dmEncryptAlg").Value;
        }


        private string getNameSpace1()
        {
            return _xdoc.Root.Descendants()

            .Where(el => el.Name.LocalName == "OP" && (string)el.Attribute("dmDiFormat") == "Base64")
            .FirstOrDefault()
            .Attribute("dmDiFormat").Value;
        }





        /// <summary>
        /// Najde prvni vyskyt xml elementu s danym nazvem tagu.
        /// </summary>
        /// <param name="sName"></param>Hledany nazev xml elementu
        /// <returns></returns>
        private XElement getElem(string sName)
        {
            try
            {
                // The string converts to an XName, so an expanded "{namespace}local" string must
                // match namespace and local name together; when nothing matches, the result is
                // null.
                var xe = _xdoc.Descendants().FirstOrDefault(el => el.Name == sName);
                return xe;
            }
            catch (Exception ex)
            {
                return null;
            }
        }


        /// <summary>
        /// Najde prvni vyskyt vnorene xml elementu s danym nazvem tagu.
        /// </summary>
        /// <param name="sName"></param>Hledany nazev xml elementu
        /// <returns></returns>
        private XElement nact(string sName, XElement fromXml)
        {
            try
            {
                XElement xe;
                // The starting element itself counts as a match before its descendants are
                // searched.
                if (fromXml.Name.LocalName == sName)
                {
                    xe = fromXml;
                }
                else
                {
                    // Local-name comparison again, so the first descendant with that name in any
                    // namespace is returned, or null.
                    xe = fromXml.Descendants().FirstOrDefault(el => el.Name.LocalName == sName);
                }
                return xe;
            }
            catch (Exception ex)
            {
                // A null fromXml raises NullReferenceException here, so that case also returns
                // null.
                return null;
            }
        }


        private bool validace()
        {
            var result = true;

            return result;
        }

        #endregion

    }

}
