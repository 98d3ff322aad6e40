/*
 * Builds and reads an XML message container: a header of message and party identifiers, followed
 * by a list of objects. Each object is either an XML fragment or a Base64 string, with descriptive
 * attributes. A caller first runs one of the two Initialize overloads, either from separate header
 * values or by parsing an existing container. Both fill the MessageContainerInfo held in mci and
 * set isInitialized, which every later public method except GetVersion and the COM hooks checks
 * first. Objects are then appended and read back by index, and GetMessageContainer writes header
 * and objects in the same namespace that parseMessageContainer reads. Errors are caught inside
 * each method, which returns a negative code, empty string or null and keeps the text in
 * ErrorMessage.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Win32;
using System.Xml;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Lorbenia.Beldebex.DSigXadesExtender
{
    /// <summary>
    /// Vytvorenie/spracovanie kontajnera správy
    /// </summary>
    [ProgId("DSig.MessageContainer")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("DDF4F095-AB1E-43F3-8D76-AB95431D7D47")]
    public class MessageContainer : IMessageContainer, IObjectSafety
    {
        /// <summary>
        /// COM registration hook; key arrives with a HKEY_CLASSES_ROOT\ prefix, which is stripped
        /// so the rest can be opened under Registry.ClassesRoot for writing; it then adds an empty
        /// Control subkey and records the assembly's CodeBase under InprocServer32, so if either
        /// key is absent the null key throws.
        /// </summary>
        [ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");
            RegistryKey rk = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
            rk.CreateSubKey("Control").Close();
            RegistryKey ip = rk.OpenSubKey("InprocServer32", true);
            ip.SetValue("CodeBase", Assembly.GetExecutingAssembly().CodeBase);
            ip.Close();
            rk.Close();
        }

        /// <summary>
        /// COM unregistration hook; takes the same key form as RegisterClass and removes the
        /// Control subkey, where the false argument suppresses an error if it is already gone.
        /// </summary>
        [ComUnregisterFunction]
        public static void UnregisterClass(string key)
        {
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");
            RegistryKey rk = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
            rk.DeleteSubKey("Control", false);
            rk.OpenSubKey("InprocServer32", true);
            rk.DeleteSubKey("CodeBase", false);
            rk.Close();
        }

        /// <summary>
        /// Answers IObjectSafety for any interface id by reporting 3 as both the supported and the
        /// enabled options and returning 0, the COM success code.
        /// </summary>
        public int GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions)
        {
            pdwSupportedOptions = 3;
            pdwEnabledOptions = 3;
            return 0;
        }

        /// <summary>
        /// Accepts whatever options are requested without storing them and reports success.
        /// </summary>
        public int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions)
        {
            return 0;
        }


        /// <summary>
        /// Vytvorenie/spracovanie kontajnera správy
        /// </summary>
        public MessageContainer()
        {

        }

        /// <summary>
        /// Null until an Initialize call succeeds; a new successful Initialize replaces it,
        /// discarding any objects added before.
        /// </summary>
        private MessageContainerInfo mci = null;
        /// <summary>
        /// Guard read by every data method; set false by a failed Initialize even when an earlier
        /// container is still held in mci.
        /// </summary>
        private bool isInitialized = false;
        /// <summary>
        /// Text of the latest failure; only the two Initialize overloads reset it to "", so a later
        /// successful Add or Get leaves an older message in place.
        /// </summary>
        private string errorMessage = null;


        /// <summary>
        /// Chybová hláška v prípade výskytu chyby - vráti posledný výskyt
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
        }


        /// <summary>
        /// Inicializácia kontajnera správy
        /// </summary>
        /// <param name="messageId">Jednoznačný identifikátor odosielanej správy</param>
        /// <param name="senderId">Jednoznačný identifikátor odosielateľa</param>
        /// <param name="recipientId">Jednoznačný identifikátor prijímateľa</param>
        /// <param name="messageType">Typ odosielanej správy</param>
        /// <param name="messageSubject">Predmet správy</param>
        /// <param name="senderBusinessReference">Obchodný referenčný identifikátor odosielateľa</param>
        /// <param name="recipientBusinessReference">Obchodný referenčný identifikátor prijímateľa</param>
        public void Initialize(
            string messageId, string senderId, string recipientId, string messageType,
            string messageSubject, string senderBusinessReference, string recipientBusinessReference
            )
        {
            try
            {
                errorMessage = "";
                // Whitespace-only subject and business references become null in the constructor,
                // so GetMessageContainer later omits those elements.
                mci = new MessageContainerInfo
                    (messageId, senderId, recipientId, messageType,
                    messageSubject, senderBusinessReference, recipientBusinessReference
                    );
                isInitialized = true;
            }
            catch (Exception ex)
            {
                // A failure here leaves mci as it was, but the cleared flag makes every other
                // method refuse to use it.
                errorMessage = "MessageContainer.Initialize 1: " + ex.ToString();
                isInitialized = false;
            }
        }


        /// <summary>
        /// Inicializácia kontajnera správy
        /// </summary>
        /// <param name="mc">Kontajner správy vo formáte XML</param>
        public void Initialize(string mc)
        {
            try
            {
                errorMessage = "";
                // A missing required header element makes SelectSingleNode return null, so the
                // NullReferenceException lands in the catch below.
                mci = parseMessageContainer(mc);
                isInitialized = true;
            }
            catch (Exception ex)
            {
                errorMessage = "MessageContainer.Initialize 2: " + ex.ToString();
                isInitialized = false;
            }
        }


        /// <summary>
        /// Zistí, či bol kontajner správy inicializovaný
        /// </summary>
        /// <returns>Vráti TRUE, ak inicializácia prebehla úspešne</returns>
        public bool IsInitialized()
        {
            return isInitialized;
        }


        /// <summary>
        /// Pridá do kontajnera správy objekt vo formáte XML
        /// </summary>
        /// <param name="id">Atribút obsahujúci hodnotu Id pre daný objekt</param>
        /// <param name="name">Názov daného objektu</param>
        /// <param name="description">Popis daného objektu</param>
        /// <param name="classAttr">Atribúty zaradenia daného objektu</param>
        /// <param name="isSigned">Podpísanie náležitosti daného objektu</param>
        /// <param name="mimeType">Typ ukladaného dokumentu daného objektu</param>
        /// <param name="objectData">Objekt v XML formáte (raw XML)</param>
        /// <returns>Číslo chyby: 0 - v poriadku, viac info v ErrorMessage</returns>
        public int AddXMLObject(string id, string name, string description, string classAttr,
                                int isSigned, string mimeType, string objectData)
        {
            try
            {
                // Return codes shared with AddBase64Object: 0 success, -20 not initialized, -15
                // empty input, -99 any exception.
                if (!isInitialized)
                {
                    errorMessage = "MessageContainer.AddXMLObject 1: Inicializácia bola neúspešná.";
                    return -20;
                }

                if (String.IsNullOrWhiteSpace(objectData))
                {
                    errorMessage = "MessageContainer.AddXMLObject 2: Vstupný objekt je prázdny.";
                    return -15;
                }

                // Element context parses the string as element content; XmlDocument.Load then
                // accepts a single root element only, so text or several top-level elements throw
                // and yield -99.
                XmlTextReader xr = new XmlTextReader(objectData, XmlNodeType.Element, null);
                xr.Normalization = true;
                // With no resolver, external DTDs and entities are not fetched during parsing.
                xr.XmlResolver = null;

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(xr);
                xr.Close();

                // Stores the re-serialised document rather than the input string, with Encoding
                // fixed to "XML" so the container records how ObjectData is held.
                mci.ObjectInfoList.Add(new ObjectInfo(id, name, description, classAttr, I2B(isSigned), mimeType, "XML",
                    getOutputXml(xmlDoc)));

                return 0;
            }
            catch (Exception ex)
            {
                errorMessage = "MessageContainer.AddXMLObject 3: " + ex.ToString();
                return -99;
            }
        }


        /// <summary>
        /// Pridá do kontajnera správy objekt v textovom resp. binárnom formáte v Base64 kóde.
        /// Nie je možné pridávať dáta v Base64 kóde s hlavičkou (áno je možné v textovom formáte)
        /// </summary>
        /// <param name="id">Atribút obsahujúci hodnotu Id pre daný objekt</param>
        /// <param name="name">Názov daného objektu</param>
        /// <param name="description">Popis daného objektu</param>
        /// <param name="classAttr">Atribúty zaradenia daného objektu</param>
        /// <param name="isSigned">Podpísanie náležitosti daného objektu</param>
        /// <param name="mimeType">Typ ukladaného dokumentu daného objektu (MIME)</param>
        /// <param name="objectDataBase64">Objekt v textovom resp. binárnom formáte v Base64 kóde (obsahuje danú elementárnu časť kontajnera)</param>
        public int AddBase64Object(string id, string name, string description, string classAttr,
                                   int isSigned, string mimeType, string objectDataBase64)
        {
            try
            {
                if (!isInitialized)
                {
                    errorMessage = "MessageContainer.AddBase64Object 1: Inicializácia bola neúspešná.";
                    return -20;
                }


                if (String.IsNullOrWhiteSpace(objectDataBase64))
                {
                    errorMessage = "MessageContainer.AddBase64Object 2: Vstupný objekt je prázdny.";
                    return -15;
                }

                // Decoded only to validate; invalid Base64 throws FormatException and returns -99,
                // while the original string, not the bytes, is stored.
                Convert.FromBase64String(objectDataBase64);

                mci.ObjectInfoList.Add(new ObjectInfo(id, name, description, classAttr, I2B(isSigned), mimeType,
                    "Base64", objectDataBase64));

                return 0;
            }
            catch (Exception ex)
            {
                errorMessage = "MessageContainer.AddBase64Object 3: " + ex.ToString();
                return -99;
            }
        }


        /// <summary>
        /// Vráti kontajner správy ako XML prvok.
        /// </summary>
        /// <returns>Kontajner správy</returns>
        public string GetMessageContainer()
        {
            try
            {
                if (!isInitialized)
                {
                    errorMessage = "MessageContainer.GetMessageContainer 1: Inicializácia bola neúspešná.";
                    return "";
                }

                // An empty container is reported as an error rather than written out with no
                // Object elements.
                if (mci.ObjectInfoList.Count == 0)
                {
                    errorMessage = "MessageContainer.GetMessageContainer 2: MessageContainer neobsahuje žiadny objekt.";
                    return "";
                }

                // WriteStartDocument is never called, so the output carries no XML declaration.
                StringWriter sw = new StringWriter();
                XmlTextWriter xw = new XmlTextWriter(sw);

                xw.WriteStartElement(mcPrefix, "MessageContainer", mcNs);
                // The four required header elements are written unconditionally; the three
                // optional ones follow only when non-null.
                xw.WriteElementString(mcPrefix, "MessageId", mcNs, mci.MessageId);
                xw.WriteElementString(mcPrefix, "SenderId", mcNs, mci.SenderId);
                xw.WriteElementString(mcPrefix, "RecipientId", mcNs, mci.RecipientId);
                xw.WriteElementString(mcPrefix, "MessageType", mcNs, mci.MessageType);
                if (mci.MessageSubject != null)
                    xw.WriteElementString(mcPrefix, "MessageSubject", mcNs, mci.MessageSubject);
                if (mci.SenderBusinessReference != null)
                    xw.WriteElementString(mcPrefix, "SenderBusinessReference", mcNs, mci.SenderBusinessReference);
                if (mci.RecipientBusinessReference != null)
                    xw.WriteElementString(mcPrefix, "RecipientBusinessReference", mcNs, mci.RecipientBusinessReference);

                foreach (ObjectInfo oi in mci.ObjectInfoList)
                {
                    xw.WriteStartElement(mcPrefix, "Object", mcNs);
                    xw.WriteAttributeString("Id", oi.Id);
                    if (oi.Name != null)
                        xw.WriteAttributeString("Name", oi.Name);
                    if (oi.Description != null)
                        xw.WriteAttributeString("Description", oi.Description);
                    xw.WriteAttributeString("Class", oi.ClassAttr);
                    if (oi.IsSigned != null)
                        xw.WriteAttributeString("IsSigned", oi.IsSigned.ToString().ToLower());
                    xw.WriteAttributeString("MimeType", oi.MimeType);
                    xw.WriteAttributeString("Encoding", oi.Encoding);
                    // ObjectData is inserted unescaped: an XML object becomes child markup and a
                    // Base64 object becomes text, matching what parseMessageContainer reads back
                    // through InnerXml.
                    xw.WriteRaw(oi.ObjectData);
                    xw.WriteEndElement();
                }

                xw.WriteEndElement();
                xw.Flush();
                xw.Close();

                return removeBOM(sw.ToString());
            }
            catch (Exception ex)
            {
                errorMessage = "MessageContainer.GetMessageContainer 3: " + ex.ToString();
                return "";
            }
        }


        /// <summary>
        /// Vráti informáciu o kontajneri dokumentov ako object.
        /// </summary>
        /// <returns>Object s informáciou o kontajneri</returns>
        public MessageContainerInfo GetMessageContainerInfo()
        {
            try
            {
                if (!isInitialized)
                {
                    errorMessage = "MessageContainer.GetMessageContainerInfo 1: Inicializácia bola neúspešná.";
                    return null;
                }

                if (mci.ObjectInfoList.Count == 0)
                {
                    errorMessage = "MessageContainer.GetMessageContainerInfo 2: MessageContainer neobsahuje žiadny objekt.";
                    return null;
                }

                // Returns the live instance, so changes the caller makes alter this container.
                return mci;
            }
            catch (Exception ex)
            {
                errorMessage = "MessageContainer.GetMessageContainerInfo 3: " + ex.ToString();
                return null;
            }
        }


        /// <summary>
        /// Vráti informáciu o kontajneri dokumentov v danom formáte.
        /// </summary>
        /// <param name="type">Typ výstupu: 0 - XML, 1 - JSON</param>
        /// <returns>Reťazec s informáciou o kontajneri</returns>
        public string GetMessageContainerInfo(int type)
        {
            try
            {
                if (!isInitialized)
                {
                    errorMessage = "MessageContainer.GetMessageContainerInfo 1: Inicializácia bola neúspešná.";
                    return "";
                }

                if (mci.ObjectInfoList.Count == 0)
                {
                    errorMessage = "MessageContainer.GetMessageContainerInfo 2: MessageContainer neobsahuje žiadny objekt.";
                    return "";
                }

                if (type == 0) //xml
                {
                    MemoryStream mStream = new MemoryStream();
                    XmlTextWriter xtWriter = new XmlTextWriter(mStream, Encoding.UTF8);
                    // XmlSerializer writes public members only, so the internal ObjectInfoList,
                    // and with it every object, is left out.
                    XmlSerializer x = new XmlSerializer(mci.GetType());
                    x.Serialize(xtWriter, mci);

                    return Encoding.UTF8.GetString(mStream.ToArray());
                }
                else if (type == 1) //json
                {
                    // Like the XML branch, JavaScriptSerializer sees only public properties, so
                    // the output holds the header fields without objects.
                    return new JavaScriptSerializer().Serialize(mci);
                }
                else
                {
                    errorMessage = "MessageContainer.GetMessageContainerInfo 3: Neznámy typ výstupu.";
                    return "";
                }
            }
            catch (Exception ex)
            {
                errorMessage = "MessageContainer.GetMessageContainerInfo 4: " + ex.ToString();
                return "";
            }
        }


        /// <summary>
        /// Vráti počet dokumentov v kontajneri správy.
        /// </summary>
        /// <returns>Počet dokumentov v kontajneri</returns>
        public int GetObjectCount()
        {
            try
            {
                if (!isInitialized)
                {
                    errorMessage = "MessageContainer.GetObjectCount 1: Inicializácia bola neúspešná.";
                    return -1;
                }

                // Unlike the Get methods above, zero is a normal result here, not an error.
                return mci.ObjectInfoList.Count;
            }
            catch (Exception ex)
            {
                errorMessage = "MessageContainer.GetObjectCount 2: " + ex.ToString();
                return -99;
            }
        }


        /// <summary>
        /// Vráti informácie o danom dokumente (v danom kontajneri správy) na základe pozície dokumentu v zozname.
        /// </summary>
        /// <param name="i">Index dokumentu</param>
        /// <returns>Informácia o danom objekte</returns>
        public ObjectInfo GetObjectInfo(int i)
        {
            try
            {
                if (!isInitialized)
                {
                    errorMessage = "MessageContainer.GetObjectInfo 1: Inicializácia bola neúspešná.";
                    return null;
                }

                // An index outside 0..Count-1 throws ArgumentOutOfRangeException, which the catch
                // turns into null plus a message.
                return mci.ObjectInfoList[i];
            }
            catch (Exception ex)
            {
                errorMessage = "MessageContainerInfo.GetObjectInfo 2: " + ex.ToString();
                return null;
            }
        }


        /// <summary>
        /// Vráti informácie o danom dokumente (v danom kontajneri správy) na základe pozície dokumentu v danom formáte.
        /// </summary>
        /// <param name="i">Index dokumentu</param>
        /// <param name="type">Typ výstupu: 0 - XML, 1 - JSON</param>
        /// <returns>Reťazec s informáciou o danom objekte</returns>
        public string GetObjectInfo(int i, int type)
        {
            try
            {
                if (!isInitialized)
                {
                    errorMessage = "MessageContainer.GetObjectInfo_2 1: Inicializácia bola neúspešná.";
                    return "";
                }

                ObjectInfo oi = mci.ObjectInfoList[i];

                if (type == 0) //xml
                {
                    MemoryStream mStream = new MemoryStream();
                    XmlTextWriter xtWriter = new XmlTextWriter(mStream, Encoding.UTF8);
                    // ObjectData is internal, so the serialized object holds attributes only, with
                    // ClassAttr written as a Class element.
                    XmlSerializer x = new XmlSerializer(oi.GetType());
                    x.Serialize(xtWriter, oi);

                    return Encoding.UTF8.GetString(mStream.ToArray());
                }
                else if (type == 1) //json
                {
                    // JSON is assembled by hand; jsonEscape supplies escaped string contents
                    // without surrounding quotes, and IsSigned is written as a bare true, false or
                    // null.
                    return "{\"Id\":\"" + jsonEscape(oi.Id) +
                        "\",\"Name\":\"" + (oi.Name != null ? jsonEscape(oi.Name) : "null") +
                        "\",\"Description\":\"" + (oi.Description != null ? jsonEscape(oi.Description) : "null") +
                        "\",\"Class\":\"" + jsonEscape(oi.ClassAttr) + "\",\"IsSigned\":" +
                        (oi.IsSigned != null ? oi.IsSigned.ToString().ToLower() : "null") + ",\"MimeType\":\"" +
                        jsonEscape(oi.MimeType) + "\",\"Encoding\":\"" + jsonEscape(oi.Encoding) + "\"}";
                }
                else
                {
                    errorMessage = "MessageContainerInfo.GetObjectInfo_2 2: Neznámy typ výstupu.";
                    return "";
                }
            }
            catch (Exception ex)
            {
                errorMessage = "MessageContainerInfo.GetObjectInfo_2 3: " + ex.ToString();
                return "";
            }
        }


        /// <summary>
        /// Vráti obsah daného dokumentu v kontajneri.
        /// </summary>
        /// <param name="i">Index dokumentu</param>
        /// <returns>Obsah dokumentu</returns>
        public string GetObjectData(int i)
        {
            try
            {
                if (!isInitialized)
                {
                    errorMessage = "MessageContainer.GetObjectData 1: Inicializácia bola neúspešná.";
                    return "";
                }

                // Returns the stored form: re-serialised XML for XML objects, the original Base64
                // text for Base64 objects.
                return mci.ObjectInfoList[i].ObjectData;
            }
            catch (Exception ex)
            {
                errorMessage = "MessageContainerInfo.GetObjectData 2: " + ex.ToString();
                return "";
            }
        }


        /// <summary>
        /// Vráti verziu.
        /// </summary>
        /// <returns>Reťazec s informáciou o verzií</returns>
        public string GetVersion()
        {
            try
            {
                // Returns a small JSON object with a fixed name and the executing assembly's
                // version; any failure yields null rather than an ErrorMessage entry.
                return "{" +
                        "\"name\":\"D.Signer/XAdES MessageContainer .NET\"," +
                        "\"version\":\"" + Assembly.GetExecutingAssembly().GetName().Version.ToString() + "\"" +
                        "}";
            }
            catch
            {
                return null;
            }
        }



        /// <summary>
        /// Prefix and namespace used both to write elements in GetMessageContainer and to bind the
        /// XPath prefix in parseMessageContainer, so both stay in step.
        /// </summary>
        static readonly string mcPrefix = "mc";
        static readonly string mcNs = "http://schemas.gov.sk/core/MessageContainer/1.0";


        private MessageContainerInfo parseMessageContainer(string mc)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlTextReader xr;

            // A fresh NameTable per parse; the namespace manager below is built on the document's
            // name table, which comes from this reader.
            xr = new XmlTextReader(new StringReader(mc), new NameTable());
            xr.Normalization = true;
            xr.XmlResolver = null;

            // Keeping whitespace means each Object's InnerXml carries its content exactly as it
            // appeared, formatting included.
            xmlDoc.PreserveWhitespace = true;
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xr);

            XmlNamespaceManager nsm = new XmlNamespaceManager(xmlDoc.NameTable);
            nsm.AddNamespace(mcPrefix, mcNs);

            // Required elements are dereferenced directly; absent optional ones give "", which the
            // constructor turns into null.
            MessageContainerInfo mi = new MessageContainerInfo
                (
                    xmlDoc.SelectSingleNode("mc:MessageContainer/mc:MessageId", nsm).InnerText,
                    xmlDoc.SelectSingleNode("mc:MessageContainer/mc:SenderId", nsm).InnerText,
                    xmlDoc.SelectSingleNode("mc:MessageContainer/mc:RecipientId", nsm).InnerText,
                    xmlDoc.SelectSingleNode("mc:MessageContainer/mc:MessageType", nsm).InnerText,
                    xmlDoc.SelectSingleNode("mc:MessageContainer/mc:MessageSubject", nsm) != null ? xmlDoc.SelectSingleNode("mc:MessageContainer/mc:MessageSubject", nsm).InnerText : "",
                    xmlDoc.SelectSingleNode("mc:MessageContainer/mc:SenderBusinessReference", nsm) != null ? xmlDoc.SelectSingleNode("mc:MessageContainer/mc:SenderBusinessReference", nsm).InnerText : "",
                    xmlDoc.SelectSingleNode("mc:MessageContainer/mc:RecipientBusinessReference", nsm) != null ? xmlDoc.SelectSingleNode("mc:MessageContainer/mc:RecipientBusinessReference", nsm).InnerText : ""
                );

            // Objects are added in document order, so indexes used by GetObjectInfo and
            // GetObjectData follow that order.
            XmlNodeList mcl = xmlDoc.SelectNodes("mc:MessageContainer/mc:Object", nsm);

            foreach (XmlNode node in mcl)
            {
                // Id, Class, MimeType and Encoding are required; a missing one throws
                // NullReferenceException, while Name, Description and IsSigned may be absent.
                string sId = node.Attributes["Id"].InnerText;
                string sName = node.Attributes["Name"] == null ? null : node.Attributes["Name"].InnerText;
                string sDescription = node.Attributes["Description"] == null ? null : node.Attributes["Description"].InnerText;
                string sClassAttr = node.Attributes["Class"].InnerText;
                bool? bIsSigned = null;

                if (node.Attributes["IsSigned"] != null)
                {
                    // Convert.ToBoolean accepts "true" or "false" in any case with surrounding
                    // whitespace; other text throws FormatException out to Initialize.
                    bIsSigned = Convert.ToBoolean(node.Attributes["IsSigned"].InnerText);
                }

                ObjectInfo oi = new ObjectInfo(sId, sName, sDescription, sClassAttr, bIsSigned,
                    node.Attributes["MimeType"].InnerText, node.Attributes["Encoding"].InnerText, node.InnerXml);
                mi.ObjectInfoList.Add(oi);
            }

            return mi; ;
        }


        /// <summary>
        /// Maps the COM-friendly int to a nullable flag: -1 gives null (attribute omitted), 0 gives
        /// false, 5 gives true.
        /// </summary>
        internal static bool? I2B(int i)
        {
            if (i < 0) return null;
            else if (i > 0) return true; else return false;
        }


        /// <summary>
        /// The writer's default UTF-8 encoding emits a byte order mark, which GetString keeps as
        /// U+FEFF; removeBOM strips it so the fragment starts with '&lt;'.
        /// </summary>
        private string getOutputXml(XmlDocument xmlDoc)
        {
            MemoryStream mStream = new MemoryStream();
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();

            // Auto conformance lets the document be written as a fragment, and the declaration is
            // omitted so the result can be embedded inside an Object element.
            xmlWriterSettings.ConformanceLevel = ConformanceLevel.Auto;
            xmlWriterSettings.NewLineHandling = NewLineHandling.Entitize;
            xmlWriterSettings.OmitXmlDeclaration = true;

            XmlWriter w = XmlWriter.Create(mStream, xmlWriterSettings);

            xmlDoc.WriteTo(w);
            w.Close();

            return removeBOM(Encoding.UTF8.GetString(mStream.ToArray()));
        }

        /// <summary>
        /// Escapes via the serializer and drops its outer quotes: a"b serializes to "a\"b" and
        /// comes back as a\"b; null gives "".
        /// </summary>
        private static string jsonEscape(string s)
        {
            if (s == null) return "";
            string q = new JavaScriptSerializer().Serialize(s);
            return q.Substring(1, q.Length - 2);
        }

        private string removeBOM(string input)
        {
            int ix = input.IndexOf('<');
            if (ix > 0)
                input = input.Substring(ix, input.Length - ix);

            return input;
        }

    }
}
