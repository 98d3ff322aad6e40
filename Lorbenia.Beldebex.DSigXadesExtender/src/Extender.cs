using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;

using Microsoft.Win32;
using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.Pkcs;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Lorbenia.Beldebex.BCCrypto.Crypto;
using Lorbenia.Beldebex.BCCrypto.Security;
using Lorbenia.Beldebex.DSigXadesExtender.Utils;

namespace Lorbenia.Beldebex.DSigXadesExtender
{
    /// <summary>
    /// Registered for COM under this ProgId and class id. AutoDual makes a dual class interface for
    /// the public members, so script hosts can call them by name through IDispatch. IObjectSafety
    /// lets a host query the option flags returned further down.
    /// </summary>
    [ProgId("DSig.Extender")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("7445977A-A7A4-4364-9462-B83D5DF9A7C8")]
    public class Extender : IExtender, IObjectSafety
    {
        #region Fields

        /// <summary>
        /// Root-element namespaces of the three DataSignatures container formats.
        /// detectDataSignaturesVersion returns a root namespace, and every container operation
        /// compares it with these three to choose MES, MES_1_1 or MES_2_0 in that order.
        /// </summary>
        private const string nsDataSignatures10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_data_signatures/v1.0";
        private const string nsDataSignatures11 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_data_signatures/v1.1";
        private const string nsDataSignatures20 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_data_signatures/v2.0";

        /// <summary>
        /// Root-element namespaces of the three DataEnvelope formats, reported by
        /// getXadesBeldebexType. A container version takes envelopes of its own version or older:
        /// 1.0 takes only v1.0, 1.1 takes v1.0 and v1.1, and 2.0 takes all three.
        /// </summary>
        private const string nsXBeldebex10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.0";
        private const string nsXBeldebex11 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.1";
        private const string nsXBeldebex20 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v2.0";

        /// <summary>
        /// The ds and xades prefixes are bound to these in every namespace manager the class
        /// builds. The v1.4.1 namespace is used only to find an ArchiveTimeStamp of that version
        /// during classification.
        /// </summary>
        private const string nsDs = "http://www.w3.org/2000/09/xmldsig#";
        private const string nsXades = "http://uri.etsi.org/01903/v1.3.2#";
        private const string nsXadesv141 = "http://uri.etsi.org/01903/v1.4.1#";

        /// <summary>
        /// Prefix and namespace written on DocumentUnauthorized documents. The same namespace is
        /// required when such a document is read back or classified.
        /// </summary>
        private const string prefixDocumentUnauthorized10 = "unauthorized";
        private const string nsDocumentUnauthorized10 = "http://www.lorbenia.sk/ekr/unauthorized/v1.0";

        /// <summary>
        /// Prefix and namespace that CreateNewRegistration writes on the Registration root and that
        /// GetRegistrationInfo requires on input.
        /// </summary>
        private const string prefixRegistration10 = "reg";
        private const string nsRegistration10 = "http://www.lorbenia.sk/ekr/registration/v1.0";

        /// <summary>
        /// Status text of the most recent call, read through ErrorMessage. Nearly every public
        /// method overwrites it, and on success it usually holds the Ok text from
        /// getErrorMessageMES11.
        /// </summary>
        private string errorMessage = "";
        /// <summary>
        /// Registration XML last built by CreateNewRegistration. It is empty until that succeeds
        /// and is cleared again by Initialize.
        /// </summary>
        private string registration = "";
        /// <summary>
        /// Stored documents as raw XML strings, kept in the order they were added.
        /// CreateNewRegistration writes them all in this order.
        /// </summary>
        private List<string> documents = new List<string>();
        /// <summary>
        /// Index of the selected document, or -1 when none is selected, as after construction and
        /// Initialize. Creators and InsertDataSignatures set it to the last index and
        /// MoveToDocument sets it directly. The DataSignatures and DocumentUnauthorized getters,
        /// GetDocumentType and AddDataEnvelopeToExistingDataSignatures all act on this slot.
        /// </summary>
        private int documentIndex = -1;

        /// <summary>
        /// Result of getXadesBeldebexType, with levels ordered by how many layers of unsigned
        /// properties an envelope carries. Only Epes and T are accepted as input when a container
        /// is built or extended.
        /// </summary>
        internal enum XadesBeldebexType
        {
            Unknown = 0,
            XadesBeldebexEpes = 1,
            XadesBeldebexT = 2,
            XadesBeldebexX1 = 3,
            XadesBeldebexA = 4
        };

        #endregion

        #region COM-Registration
        /// <summary>
        /// Registrovanie triedy do COM na Windows OS.
        /// </summary>
        /// <param name="key"></param>
        [ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it
            StringBuilder sb = new StringBuilder(key);
            // Registry.ClassesRoot.OpenSubKey expects a path relative to the hive, but the
            // registration function gets a full key path. Removing the hive prefix leaves the
            // CLSID part to open.
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");
            // Open the CLSID\{guid} key for write access
            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
            // And create the 'Control' key - this allows it to show up in
            // the ActiveX control container           
            k.CreateSubKey("Control").Close();

            // Next create the CodeBase entry - needed if not string named and GACced.
            RegistryKey inprocServer = k.OpenSubKey("InprocServer32", true);
            // The value goes under InprocServer32 of the same CLSID key, which is opened writable,
            // and holds the location of the running assembly.
            inprocServer.SetValue("CodeBase", Assembly.GetExecutingAssembly().CodeBase);
            inprocServer.Close();
            
            // Finally close the main key
            k.Close();
        }

        /// <summary>
        /// Odregistrovanie triedy z COM na Windows OS.
        /// </summary>
        /// <param name="key"></param>
        [ComUnregisterFunction]
        public static void UnregisterClass(string key)
        {
            // Mirrors RegisterClass: the same prefix strip turns the full key path into one
            // relative to ClassesRoot.
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");
            // Open HKCR\CLSID\{guid} for write access
            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
            // Remove the 'Control' key if it exists
            k.DeleteSubKey("Control", false);
            // Open  HKCR\CLSID\{guid}\InprocServer32 for write access
            k.OpenSubKey("InprocServer32", true);
            // Remove the 'CodeBase' key if it exists
            k.DeleteSubKey("CodeBase", false);
            // Finally close the main key
            k.Close();
        }

        #endregion

        #region IObjectSafety Members
        /// <summary>
        /// Rozhranie IObjectSafety.GetInterfaceSafetyOptions.
        /// </summary>
        /// <param name="riid"></param>
        /// <param name="pdwSupportedOptions"></param>
        /// <param name="pdwEnabledOptions"></param>
        /// <returns></returns>
        public int GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions)
        {
            // Both out values get the same two flags, untrusted caller and untrusted data,
            // whatever riid asks for. The method always reports success (0), so a host sees both
            // options as supported and enabled on every interface it asks about.
            pdwSupportedOptions = (int)(CONSTANTS.INTERFACESAFE_FOR_UNTRUSTED_CALLER | CONSTANTS.INTERFACESAFE_FOR_UNTRUSTED_DATA);
            pdwEnabledOptions = (int)(CONSTANTS.INTERFACESAFE_FOR_UNTRUSTED_CALLER | CONSTANTS.INTERFACESAFE_FOR_UNTRUSTED_DATA);
            return 0; // S_OK
        }

        /// <summary>
        /// Rozhranie IObjectSafety.SetInterfaceSafetyOptions.
        /// </summary>
        /// <param name="riid"></param>
        /// <param name="dwOptionSetMask"></param>
        /// <param name="dwEnabledOptions"></param>
        /// <returns></returns>
        public int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions)
        {
            // Accepts any mask and enabled options without storing them. Returning 0 tells the
            // host the request succeeded.
            return 0; // S_OK
        }
        #endregion


        #region IExtender Members
       
        #region Properties

        /// <summary>
        /// Vlastnosť s chybovou správou.
        /// </summary>
        public string ErrorMessage
        {
            // Texts from the getErrorMessage mappers begin with the enum member name.
            // MoveToDocument, OpenFile, the DocumentUnauthorized and Registration methods and
            // verification failures write their own free text instead.
            get { return errorMessage; }
        }

        #endregion


        #region Common Methods

        /// <summary>
        /// Getter verzie knižnice.
        /// </summary>
        /// <returns></returns>
        public string GetVersion()
        {
            // Builds a two-field JSON object, name and version, by string concatenation. The
            // version is the executing assembly's four-part version. Any failure returns null so
            // the COM caller never gets an exception.
            try
            {
                // Name knižnice.
                string result = "{" + @"""name"":""D.Signer/XAdES Extender .NET""," +
                    // Version knižnice.
                    @"""version"":""" + Assembly.GetExecutingAssembly().GetName().Version.ToString() + @"""" + "}";
                return result;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Property DataSignatures - aktualny dokument.
        /// </summary>
        public string DataSignatures
        {
            get
            {
                // getDocumentType returns 0 only for a DataSignatures root in one of the three
                // known namespaces. Any other current document, or no selection at all, gives an
                // empty string instead of an exception. With no selection, getDocumentType also
                // writes the exception text into ErrorMessage.
                if (getDocumentType() == 0)
                {
                    return documents[documentIndex];
                }
                return "";
            }
        }

        /// <summary>
        /// Property DocumentUnauthorized - aktualny dokument.
        /// </summary>
        public string DocumentUnauthorized
        {
            get
            {
                // Returns the selected document only when getDocumentType reports 1, which means a
                // DocumentUnauthorized root in nsDocumentUnauthorized10. Otherwise the result is
                // an empty string.
                if (getDocumentType() == 1)
                {
                    return documents[documentIndex];
                }
                return "";
            }
        }

        /// <summary>
        /// Getter XML podania pre eKR.
        /// </summary>
        public string Registration
        {
            get
            {
                return registration;
            }
        }

        /// <summary>
        /// Getter base64 podania pre eKR.
        /// </summary>
        public string RegistrationBase64
        {
            get
            {
                // Returns the UTF-8 bytes of the stored registration XML as Base64, so the caller
                // gets it as plain ASCII text.
                return Convert.ToBase64String(Encoding.UTF8.GetBytes(registration));
            }
        }

        /// <summary>
        /// Getter počtu dokumentov v zozname.
        /// </summary>
        /// <returns></returns>
        public int GetDocumentCount()
        {
            // The status is reset to Ok, so a caller reading ErrorMessage afterwards does not see
            // a failure left by an earlier call.
            errorMessage = getErrorMessageMES11(MES_1_1.MESError.Ok);
            return documents.Count;
        }

        /// <summary>
        /// Posun na dokument podľa indexu. 
        /// Následné operácie v IExtender.Interface sa vykonávajú v kontexte tohto dokumentu.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public int MoveToDocument(int index)
        {
            // Valid indexes run from 0 to Count-1. With three documents, 3 or -1 is rejected with
            // -2 and the selection stays as it was. With an empty list Count-1 is -1, so every
            // index fails.
            if ((index < 0) || (index > documents.Count - 1))
            {
                errorMessage = "-2 - Index je mimo povoleného rozsahu.";
                return -2;
            }
            documentIndex = index;
            errorMessage = getErrorMessageMES11(MES_1_1.MESError.Ok);
            return 0;
        }

        /// <summary>
        /// Getter typu dokumentu.
        /// 
        /// </summary>
        /// <returns></returns>
        public int GetDocumentType()
        {
            // Returns 0 for a DataSignatures container and 1 for a DocumentUnauthorized document.
            // It returns -1 for a DataSignatures root in another namespace or an unrecognised root
            // name, and -99 when reading fails, including when nothing is selected.
            return getDocumentType();
        }

        /// <summary>
        /// Inicializácia knižnice.
        /// </summary>
        public void Initialize()
        {
            // Vyprázdnim atribúty knižnice.
            errorMessage = getErrorMessageMES11(MES_1_1.MESError.Ok);
            // The list is replaced with a new one and documentIndex goes back to -1. Until a
            // document is created, inserted or selected, the DataSignatures and
            // DocumentUnauthorized getters therefore return empty strings.
            registration = "";
            documentIndex = -1;
            documents = new List<string>();
        }

        /// <summary>
        /// Spustenie FileOpen okna, podla zadanych parametrov. Ak nie su zadane, nazadava sa defaultne.
        /// </summary>
        /// <param name="title"></param>
        /// <param name="filter"></param>
        /// <param name="readBinary"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public string OpenFile(string title, string filter, int readBinary, int type)
        {
            try
            {
                // Title and Filter are set only for non-empty arguments, so null or empty keeps
                // the dialog's defaults.
                OpenFileDialog openFileDialog = new OpenFileDialog();
                if (!String.IsNullOrEmpty(title))
                {
                    openFileDialog.Title = title;
                }
                if (!String.IsNullOrEmpty(filter))
                {
                    openFileDialog.Filter = filter;
                }

                // Any result other than OK, such as the user closing the dialog, sets the cancel
                // message and returns an empty string. The method never throws, because reading
                // and serialising run inside the try whose catch returns an empty string.
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    OpenFileInfo ofi = new OpenFileInfo();
                    ofi.FileNameWithPath = openFileDialog.FileName;
                    ofi.FileName = Path.GetFileName(openFileDialog.FileName);
                    ofi.FileExtension = Path.GetExtension(openFileDialog.FileName);
                    // A readBinary value of exactly 1 reads raw bytes into FileContentBase64 and
                    // leaves FileContent empty. Any other value reads the file as text.
                    if (readBinary == 1)
                    {
                        // Načítavam obsah súboru ako binár do base64 textu - pre ďakš. spracovanie v jsone.
                        ofi.FileContentBase64 = Convert.ToBase64String(File.ReadAllBytes(openFileDialog.FileName));
                        ofi.FileContent = "";
                    }
                    else
                    {
                        // Načítavam obsah súboru ako text.
                        ofi.FileContent = File.ReadAllText(openFileDialog.FileName);
                        // Here the Base64 encodes the text after re-encoding it as UTF-8, not the
                        // file's raw bytes. A file with a byte-order mark, or one in another
                        // Unicode encoding, therefore gives different Base64 than readBinary 1
                        // would.
                        ofi.FileContentBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(ofi.FileContent));
                    }
                    // Vrátim informáciu o súbore v json alebo xml formáte podľa typu vrátane konvertovaného obsahu, prázdne stringy v prípade nespracovania.
                    if (type == 0)
                    {
                        // XML
                        StringWriter result = new StringWriter();
                        // A type of 0 produces an OpenFileInfo element with one child per field,
                        // in the order below, with values escaped by WriteElementString. Any other
                        // type falls through to JSON.
                        XmlTextWriter writer = new XmlTextWriter(result);
                        writer.WriteStartElement("OpenFileInfo");
                        writer.WriteElementString("FileNameWithPath", ofi.FileNameWithPath);
                        writer.WriteElementString("FileName", ofi.FileName);
                        writer.WriteElementString("FileExtension", ofi.FileExtension);
                        writer.WriteElementString("FileContentBas64", ofi.FileContentBase64);
                        writer.WriteElementString("FileContent", ofi.FileContent);
                        writer.WriteEndElement();
                        // Close ends the writer and flushes it before the text is read from the
                        // underlying StringWriter.
                        writer.Close();
                        errorMessage = getErrorMessageMES11(MES_1_1.MESError.Ok);
                        return result.ToString();
                    }
                    else
                    {
                        // JSON
                        System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
                        // JavaScriptSerializer turns OpenFileInfo's public properties into a JSON
                        // object, with the file content embedded as a JSON string.
                        String result = jss.Serialize(ofi);
                        errorMessage = getErrorMessageMES11(MES_1_1.MESError.Ok);
                        return result;
                    }
                }
                else
                {
                    errorMessage = "OpenFile: show dialog cancelled";
                    return "";
                }
            }
            catch (Exception ex)
            {
                // ErrorMessage gets the full exception text, stack trace included, and the caller
                // gets the same empty string as for a cancelled dialog. Only ErrorMessage tells
                // the two cases apart.
                errorMessage = "OpenFile: " + ex.ToString();
                return "";
            }
        }

        #endregion

        #region DataSignatures Methods

        /// <summary>
        /// Metóda vytvorí nové dátové zarážky s jedným dátovým objektom.
        /// </summary>
        /// <param name="inDataEnvelope">Elektronický podpis k dátovému objektu vo formáte OD BELDEBEX. Podporovaný form. podpisu pre <code>"1.0"</code>, <code>"1.1"</code>, <code>"2.0"</code>: XAdES-EPES, XAdES-T, XAdES-T BELDEBEX.</param>
        /// <param name="inURI">URI dátových zarážiek.</param>
        /// <param name="inID">ID dátových zarážiek.</param>
        /// <param name="inDescription">Popis dátových zarážiek.</param>
        /// <param name="dataSignaturesVersion">Verzia formátu knižnice pre dátové zarážky: "1.0", "1.1", "2.0"</param>
        /// <returns>V prípade úspešného vykonania agregovaného požiadavku metód vráti hodnotu 0. V prípade chyby vráti kód <em>kladnej hodnoty</em> chyby.
        /// V prípade vnútornej chyby knižnice vráti kód <em>zápornej hodnoty</em> chyby.</returns>
        public int CreateNewDataSignatures(string inDataEnvelope, string inURI, string inID, string inDescription, string dataSignaturesVersion)
        {
            // The status is cleared first, and every exit below sets it again.
            errorMessage = "";
            string confVer = "";
            // Classification also returns the envelope's root namespace in confVer. Only EPES and
            // T envelopes pass, so an envelope classed X1 or A, or one that fails to parse,
            // returns -3 before the version string is even checked.
            XadesBeldebexType xadesType = getXadesBeldebexType(inDataEnvelope, out confVer);
            if (!((xadesType == XadesBeldebexType.XadesBeldebexEpes) || (xadesType == XadesBeldebexType.XadesBeldebexT)))
            {
                errorMessage = getErrorMessageMES11(MES_1_1.MESError.BadInputXades);
                return -3;
            }
            List<string> dataEnvelopeList = new List<string>();
            List<string> registrationList = new List<string>();
            string doc = "";
            // The new container holds exactly this one envelope and an empty registration list.
            dataEnvelopeList.Add(inDataEnvelope);
            // Version compatibility check. For "1.1", a v1.0 or v1.1 envelope passes but a v2.0
            // envelope gets -3. An unknown version string such as "3.0" gets -9 with the
            // BadMESDocument text.
            switch (dataSignaturesVersion)
            {
                case "1.0":
                    if ((confVer != nsXBeldebex10))
                    {
                        errorMessage = getErrorMessageMES11(MES_1_1.MESError.BadInputXades);
                        return -3;
                    }
                    break;
                case "1.1":
                    if (!((confVer == nsXBeldebex10) || (confVer == nsXBeldebex11)))
                    {
                        errorMessage = getErrorMessageMES11(MES_1_1.MESError.BadInputXades);
                        return -3;
                    }
                    break;
                case "2.0":
                    if (!((confVer == nsXBeldebex10) || (confVer == nsXBeldebex11) || (confVer == nsXBeldebex20)))
                    {
                        errorMessage = getErrorMessageMES11(MES_1_1.MESError.BadInputXades);
                        return -3;
                    }
                    break;
                default:
                    errorMessage = getErrorMessageMES11(MES_1_1.MESError.BadMESDocument);
                    return -9;
            }

            // Each version branch uses its own MES class and its own error-text mapper. On success
            // the new container is appended and selected. On failure nothing is stored, and the
            // class's error enum value is returned cast to int.
            if (dataSignaturesVersion == "1.0")
            {
                MES mes = new MES();
                MES.MESError ret = mes.CreateMES(dataEnvelopeList, registrationList, inURI, inID, inDescription, out doc);
                errorMessage = getErrorMessageMES10(ret);
                if (ret == MES.MESError.Ok)
                {
                    documents.Add(doc);
                    documentIndex = documents.Count - 1;
                    return 0;
                }
                else
                    return (int)ret;

            }
            else if (dataSignaturesVersion == "1.1")
            {
                MES_1_1 mes = new MES_1_1();
                MES_1_1.MESError ret = mes.CreateMES(dataEnvelopeList, registrationList, inURI, inID, inDescription, out doc);
                errorMessage = getErrorMessageMES11(ret);
                if (ret == MES_1_1.MESError.Ok)
                {
                    documents.Add(doc);
                    documentIndex = documents.Count - 1;
                    return 0;
                }
                else
                    return (int)ret;
            }
            else
            {
                MES_2_0 mes = new MES_2_0();
                MES_2_0.MESError ret = mes.CreateMES(dataEnvelopeList, registrationList, inURI, inID, inDescription, out doc);
                errorMessage = getErrorMessageMES20(ret);
                if (ret == MES_2_0.MESError.Ok)
                {
                    documents.Add(doc);
                    documentIndex = documents.Count - 1;
                    return 0;
                }
                else
                    return (int)ret;
            }
        }

        /// <summary>
        /// Metóda vytvorí nové dátové zarážky s jedným dátovým objektom. 
        /// </summary>
        /// <param name="inDataEnvelope">Elektronický podpis k dátovému objektu vo formáte OD BELDEBEX. Podporovaný form. podpisu: XAdES-EPES, XAdES-T, XAdES-T BELDEBEX.</param>
        /// <param name="inURI">URI dátových zarážiek.</param>
        /// <param name="inID">ID dátových zarážiek.</param>
        /// <param name="inDescription">Popis dátových zarážiek.</param>
        /// <returns>V prípade úspešného vykonania agregovaného požiadavku metód vráti hodnotu 0. V prípade chyby vráti kód <em>kladnej hodnoty</em> chyby.
        /// V prípade vnútornej chyby knižnice vráti kód <em>zápornej hodnoty</em> chyby.</returns>
        public int CreateNewDataSignatures(string inDataEnvelope, string inURI, string inID, string inDescription)
        {
            // Pouzije sa verzia 1.1.
            return CreateNewDataSignatures(inDataEnvelope, inURI, inID, inDescription, "1.1");
        }

        /// <summary>
        /// Metóda pridá nový dátový objekt do zoznamu dátových objektov a k nej asociovanej dátovej zarážky.
        /// </summary>
        /// <param name="inDataSignatures">Aktuálny načítaný obsah dátových zarážiek. Musia byť konzistentné, teda na pridanie nového dátového objektu BELDEBEX musí byť načítaný dátové zarážky buď 2.0 formy, resp. na spracovanie univerzálnych BELDEBEX musí byť načítaný dátové zarážky 1.0 formy.</param>
        /// <param name="inDataEnvelope">Elektronický podpis k dátovému objektu vo formáte XAdES-T XML alebo XAdES-T-BELDEBEX XML.</param>
        /// <returns>V prípade úspešného vykonania agregovaného požiadavku metód vráti hodnotu 0. V prípade chyby vráti kód <em>kladnej hodnoty</em> chyby.
        /// V prípade vnútornej chyby knižnice vráti kód <em>zápornej hodnoty</em> chyby.</returns>
        public int AddDataEnvelopeToExistingDataSignatures(string inDataSignatures, string inDataEnvelope)
        {
            // The container passed in is rebuilt with the envelope added, and the result
            // overwrites the selected document rather than taking a new slot. The caller must
            // first select the slot that holds this container. With nothing selected, the
            // assignment throws and the catch returns -9.
            errorMessage = "";

            List<string> dataEnvelopeList = new List<string>();
            List<string> registrationList = new List<string>();
            string inURI, inID, inDescription;

            string newDataSignatures = "";
            string xBeldebexNS = "";
            // The envelope is checked first, so anything other than EPES or T returns -3 whatever
            // the container is.
            XadesBeldebexType xadesType = getXadesBeldebexType(inDataEnvelope, out xBeldebexNS);
            if (!((xadesType == XadesBeldebexType.XadesBeldebexEpes) || (xadesType == XadesBeldebexType.XadesBeldebexT)))
            {
                errorMessage =  getErrorMessageMES11(MES_1_1.MESError.BadInputXades);
                return -3;
            }

            try
            {
                // The container version is read only from the root element's namespace. An
                // unreadable input or an unknown namespace reaches the final else branch and
                // returns -9.
                string signerGeneratorNS = detectDataSignaturesVersion(inDataSignatures);
                if (signerGeneratorNS == nsDataSignatures10)
                {
                    if ((xBeldebexNS != nsXBeldebex10))
                    {
                        errorMessage = getErrorMessageMES11(MES_1_1.MESError.BadInputXades);
                        return -3;
                    }
                    MES mes = new MES();
                    // Decomposing splits the container into its envelopes, registrations, URI, ID
                    // and description. Appending the new envelope and passing the same metadata to
                    // CreateMES gives a container with the same identity and one more envelope.
                    // For example, a container with two envelopes comes back with three, the new
                    // one last.
                    MES.MESError ret = mes.DecomposeMES(inDataSignatures, out dataEnvelopeList, out registrationList, out inURI, out inID, out inDescription);
                    if (ret != MES.MESError.Ok)
                    {
                        errorMessage = getErrorMessageMES10(ret);
                        return (int)ret;
                    }
                    dataEnvelopeList.Add(inDataEnvelope);
                    ret = mes.CreateMES(dataEnvelopeList, registrationList, inURI, inID, inDescription, out newDataSignatures);
                    errorMessage = getErrorMessageMES10(ret);
                    if (ret != MES.MESError.Ok)
                    {
                        return (int)ret;
                    }
                    // Reached only when CreateMES succeeded, so a failed rebuild leaves the stored
                    // document untouched.
                    documents[documentIndex] = newDataSignatures;
                }
                else if (signerGeneratorNS == nsDataSignatures11)
                {
                    if (!((xBeldebexNS == nsXBeldebex10) || (xBeldebexNS == nsXBeldebex11)))
                    {
                        errorMessage = getErrorMessageMES11(MES_1_1.MESError.BadInputXades);
                        return -3;
                    }
                    MES_1_1 mes = new MES_1_1();
                    MES_1_1.MESError ret = mes.DecomposeMES(inDataSignatures, out dataEnvelopeList, out registrationList, out inURI, out inID, out inDescription);
                    if (ret != MES_1_1.MESError.Ok)
                    {
                        errorMessage = getErrorMessageMES11(ret);
                        return (int)ret;
                    }
                    dataEnvelopeList.Add(inDataEnvelope);
                    ret = mes.CreateMES(dataEnvelopeList, registrationList, inURI, inID, inDescription, out newDataSignatures);
                    errorMessage = getErrorMessageMES11(ret);
                    if (ret != MES_1_1.MESError.Ok)
                    {
                        return (int)ret;
                    }
                    documents[documentIndex] = newDataSignatures;
                }
                else if (signerGeneratorNS == nsDataSignatures20)
                {
                    if ( !((xBeldebexNS == nsXBeldebex10) || (xBeldebexNS == nsXBeldebex11) || (xBeldebexNS == nsXBeldebex20)))
                    {
                        errorMessage = getErrorMessageMES20(MES_2_0.MESError.BadInputXades);
                        return -3;
                    }
                    MES_2_0 mes = new MES_2_0();
                    MES_2_0.MESError ret = mes.DecomposeMES(inDataSignatures, out dataEnvelopeList, out registrationList, out inURI, out inID, out inDescription);
                    if (ret != MES_2_0.MESError.Ok)
                    {
                        errorMessage = getErrorMessageMES20(ret);
                        return (int)ret;
                    }
                    dataEnvelopeList.Add(inDataEnvelope);
                    ret = mes.CreateMES(dataEnvelopeList, registrationList, inURI, inID, inDescription, out newDataSignatures);
                    errorMessage = getErrorMessageMES20(ret);
                    if (ret != MES_2_0.MESError.Ok)
                    {
                        return (int)ret;
                    }
                    documents[documentIndex] = newDataSignatures;
                }
                else
                {
                    errorMessage = getErrorMessageMES20(MES_2_0.MESError.BadMESDocument);
                    return -9;
                }
            }
            catch
            {
                errorMessage = getErrorMessageMES11(MES_1_1.MESError.BadMESDocument);
                return -9;
            }
            // On success ErrorMessage keeps the Ok text set by the last CreateMES mapping.
            return 0;
        }

    
        /// <summary>
        /// Metóda vloží existujúci kód dátových zarážiek do zoznamu dokumentov.
        /// </summary>
        /// <param name="inDataSignatures">K tejto metóde môže byť vstupom univerzálne dátové zarážie 1.0 formy (univerzálne BELDEBEX), alebo nového BELDEBEX balíka 2.0 formy, ktorý sa môže vyktvoriť pomocou metódy <code>CreateNewBELDEBEX</code> alebo pomocou metódy <code>AddDigitalSignatures</code>.</param>
        /// <returns>V prípade úspešného vykonania agregovaného požiadavku metód vráti hodnotu 0. V prípade chyby vráti kód <em>kladnej hodnoty</em> chyby.
        /// V prípade vnútornej chyby knižnice vráti kód <em>zápornej hodnoty</em> chyby.</returns>
        public int InsertDataSignatures(string inDataSignatures)
        {
            errorMessage = "";

            List<string> dataEnvelopeList = new List<string>();
            List<string> registrationList = new List<string>();
            string inURI, inID, inDescription;

            // Decomposing with the version-matched class serves only as validation here. Its
            // outputs are discarded.
            try
            {
                string signerGeneratorNS = detectDataSignaturesVersion(inDataSignatures);
                if (signerGeneratorNS == nsDataSignatures10)
                {
                    MES mes = new MES();
                    MES.MESError ret = mes.DecomposeMES(inDataSignatures, out dataEnvelopeList, out registrationList, out inURI, out inID, out inDescription);
                    if (ret != MES.MESError.Ok)
                    {
                        errorMessage = getErrorMessageMES10(ret);
                        return (int)ret;
                    }
                }
                else if (signerGeneratorNS == nsDataSignatures11)
                {
                    MES_1_1 mes = new MES_1_1();
                    MES_1_1.MESError ret = mes.DecomposeMES(inDataSignatures, out dataEnvelopeList, out registrationList, out inURI, out inID, out inDescription);
                    if (ret != MES_1_1.MESError.Ok)
                    {
                        errorMessage = getErrorMessageMES11(ret);
                        return (int)ret;
                    }
                }
                else if (signerGeneratorNS == nsDataSignatures20)
                {
                    MES_2_0 mes = new MES_2_0();
                    MES_2_0.MESError ret = mes.DecomposeMES(inDataSignatures, out dataEnvelopeList, out registrationList, out inURI, out inID, out inDescription);
                    if (ret != MES_2_0.MESError.Ok)
                    {
                        errorMessage = getErrorMessageMES20(ret);
                        return (int)ret;
                    }
                }
                else
                {
                    errorMessage = getErrorMessageMES11(MES_1_1.MESError.BadMESDocument);
                    return -9;
                }
            }
            catch
            {
                errorMessage = getErrorMessageMES11(MES_1_1.MESError.BadMESDocument);
                return -9;
            }
            // The caller's string is stored unchanged, not rebuilt, so existing signatures and
            // formatting stay exactly as supplied. It is appended and becomes the selected
            // document. On this success path ErrorMessage stays empty instead of holding the Ok
            // text.
            documents.Add(inDataSignatures);
            documentIndex = documents.Count - 1;
            return 0;
        }


        /// <summary>
        /// Metóda vráti údaje o dátových objektoch z dátových zarážiek.
        /// </summary>
        /// <param name="inDataSignatures">Dátové zarážky.</param>
        /// <returns>Údaje o dátových objektoch v objekte typu DataSignaturesInfo.</returns>
        public DataSignaturesInfo GetDataSignaturesInfo(string inDataSignatures)
        {
            // All lists are created up front, so a container with no objects, signatures or
            // dispatch notes still returns empty lists rather than nulls.
            DataSignaturesInfo result = new DataSignaturesInfo();
            result.ObjectIdList = new List<string>();
            result.SignatureIdList = new List<string>();
            result.SignatureInfoList = new List<SignatureInfo>();
            result.DispatchObjectInfoList = new List<DispatchObjectInfo>();
            result.DataEnvelopeList = new List<string>();

            try
            {
                // The raw root namespace is returned to the caller as DataSignaturesVersion, and
                // the branches below compare it with the three constants.
                result.DataSignaturesVersion = detectDataSignaturesVersion(inDataSignatures);

                XmlDocument xDoc = new XmlDocument();
                // Whitespace is preserved so Data taken through InnerXml keeps its original
                // layout. XmlResolver is null so loading does not resolve any external resources.
                xDoc.PreserveWhitespace = true;
                xDoc.XmlResolver = null;
                xDoc.LoadXml(inDataSignatures);

                XmlNamespaceManager xNS = new XmlNamespaceManager(xDoc.NameTable);
                xNS.AddNamespace("ds", nsDs);
                xNS.AddNamespace("xades", nsXades);

                // Id, URI and Description come from root attributes and default to empty text when
                // absent.
                if (xDoc.DocumentElement.Attributes.GetNamedItem("Id") != null)
                {
                    result.Id = xDoc.DocumentElement.Attributes.GetNamedItem("Id").Value;
                }
                else
                {
                    result.Id = "";
                }
                if (xDoc.DocumentElement.Attributes.GetNamedItem("URI") != null)
                {
                    result.Uri = xDoc.DocumentElement.Attributes.GetNamedItem("URI").Value;
                }
                else
                {
                    result.Uri = "";
                }
                if (xDoc.DocumentElement.Attributes.GetNamedItem("Description") != null)
                {
                    result.Description = xDoc.DocumentElement.Attributes.GetNamedItem("Description").Value;
                }
                else
                {
                    result.Description = "";
                }
                // All three version branches parse objects and signatures the same way. Versions
                // 1.1 and 2.0 also read the Objects under DispatchNotesData. Each branch ends by
                // decomposing the container with its own MES class to fill DataEnvelopeList.
                if (result.DataSignaturesVersion == nsDataSignatures10)
                {
                    xNS.AddNamespace("xzepds", nsDataSignatures10);

                    // vyparsujem si Id objektov
                    foreach (XmlNode xN in xDoc.SelectNodes("xzepds:DataSignatures/ds:Object", xNS))
                    {
                        // Negenerujem Id pre Object obsahujuci VerifDataObject
                        if (xN.SelectSingleNode("*[1][@DataTarget]", xNS) == null)
                        {
                            // An Object whose first child element has a DataTarget attribute holds
                            // verification data for another object and is left out. Every other
                            // top-level Object must have an Id; a missing one throws, and the
                            // whole call returns null.
                            string objectId = xN.Attributes.GetNamedItem("Id").Value;
                            result.ObjectIdList.Add(objectId);
                        }
                    }

                    // Vyparsujem si Id podpisov a podpisovacich certifikatov
                    foreach (XmlNode xN in xDoc.SelectNodes("xzepds:DataSignatures/ds:Signature", xNS))
                    {
                        SignatureInfo sI = new SignatureInfo();

                        // Every Signature must carry an Id. getSigningCertificate returns the
                        // embedded certificate whose digest matches SigningCertificate, or empty
                        // text when no CertDigest exists. It throws when no certificate matches,
                        // which ends the whole call in the catch.
                        string signatureId = xN.Attributes.GetNamedItem("Id").Value;
                        result.SignatureIdList.Add(signatureId);

                        // Ulozim.
                        sI.SignatureId = signatureId;
                        sI.SignedObjectInfoList = new List<SignedObjectInfo>();
                        sI.X509CertificateDataBase64 = getSigningCertificate(xN, xNS);

                        // Each object is tried against each signature, and getSignedObjectInfo
                        // returns null when this signature has no reference chain to the object.
                        // That null check is what narrows SignedObjectInfoList to the objects the
                        // signature covers. With objects A and B and a signature that references
                        // only A, the list holds just A.
                        foreach (string objectId in result.ObjectIdList)
                        {
                            SignedObjectInfo soI;
                            soI = getSignedObjectInfo(xDoc, xNS, objectId, signatureId);
                            if (soI != null)
                            {
                                // Ulozim.
                                sI.SignedObjectInfoList.Add(soI);
                            }
                        }

                        // The match is on the qualified name, so the version element is found only
                        // when the document uses the literal prefix xzep. The loop stops at the
                        // first match.
                        foreach (XmlNode xN1 in xN.SelectNodes("ds:Object/ds:SignatureProperties/ds:SignatureProperty/*", xNS))
                        {
                            if (xN1.Name == "xzep:SignatureVersion")
                            {
                                //Ulozim.
                                sI.SignatureVersion = xN1.InnerText;
                                break;
                            }
                        }

                        // The xzep prefix is rebound to this signature's version namespace before
                        // the ProductInfos query, so each signature's product entries are read in
                        // its own namespace. If no SignatureVersion was found the value is null,
                        // registering it throws, and the call returns null.
                        xNS.AddNamespace("xzep", sI.SignatureVersion);

                        sI.ProductInfos = new List<ProductInfo>();
                        foreach (XmlNode xN1 in xN.SelectNodes("ds:Object/ds:SignatureProperties/ds:SignatureProperty/xzep:ProductInfos/xzep:ProductInfo", xNS))
                        {
                            ProductInfo pI = new ProductInfo();
                            // ProductName and ProductVersion are both required. A ProductInfo
                            // missing either one makes SelectSingleNode return null, and the call
                            // fails into the catch.
                            pI.ProductName = xN1.SelectSingleNode("xzep:ProductName", xNS).InnerText;
                            pI.ProductVersion = xN1.SelectSingleNode("xzep:ProductVersion", xNS).InnerText;

                            sI.ProductInfos.Add(pI);
                        }

                        result.SignatureInfoList.Add(sI);
                    }

                    List<string> dataEnvelopeList = new List<string>();
                    List<string> registrationList = new List<string>();

                    string inURI, inID, inDescription;
                    MES.MESError ret;
                    MES mes = new MES();
                    {
                        // The container is parsed again by MES to collect the raw envelopes. If
                        // decomposing fails, the call returns null with that class's error text
                        // even though the parsing above succeeded.
                        ret = mes.DecomposeMES(inDataSignatures, out dataEnvelopeList, out registrationList, out inURI, out inID, out inDescription);
                        if (ret != MES.MESError.Ok)
                        {
                            errorMessage = getErrorMessageMES10(ret);
                            return null;
                        }
                        result.DataEnvelopeList = new List<string>(dataEnvelopeList);
                    }
                }
                else if (result.DataSignaturesVersion == nsDataSignatures11)
                {
                    xNS.AddNamespace("xzepds", nsDataSignatures11);

                    // vyparsujem si Id objektov
                    foreach (XmlNode xN in xDoc.SelectNodes("xzepds:DataSignatures/ds:Object", xNS))
                    {
                        // Negenerujem Id pre Object obsahujuci VerifDataObject
                        if (xN.SelectSingleNode("*[1][@DataTarget]", xNS) == null)
                        {
                            string objectId = xN.Attributes.GetNamedItem("Id").Value;
                            result.ObjectIdList.Add(objectId);
                        }
                    }

                    // Dispatch objects are looked up by Id anywhere in the document. Unlike signed
                    // objects, a failed lookup here is not skipped: it stops the whole call with
                    // BadMESDocument.
                    foreach (XmlNode xN in xDoc.SelectNodes("xzepds:DataSignatures/xzepds:DispatchNotesData/ds:Object", xNS))
                    {
                        string objectId = xN.Attributes.GetNamedItem("Id").Value;

                        DispatchObjectInfo dNR = getDispatchObjectInfo(xDoc, xNS, objectId);
                        if (dNR != null)
                        {
                            // A fresh DispatchObjectInfo is added with the same four fields,
                            // giving one entry per Object under DispatchNotesData, in document
                            // order.
                            result.DispatchObjectInfoList.Add(new DispatchObjectInfo { ObjectId = dNR.ObjectId, MimeType = dNR.MimeType, Data = dNR.Data, Encoding = dNR.Encoding });
                        }
                        else
                        {
                            errorMessage = getErrorMessageMES11(MES_1_1.MESError.BadMESDocument);
                            return null;
                        }
                    }

                    // Vyparsujem si Id podpisov a podpisovacich certifikatov
                    foreach (XmlNode xN in xDoc.SelectNodes("xzepds:DataSignatures/ds:Signature", xNS))
                    {
                        SignatureInfo sI = new SignatureInfo();

                        string signatureId = xN.Attributes.GetNamedItem("Id").Value;
                        result.SignatureIdList.Add(signatureId);

                        // Ulozim.
                        sI.SignatureId = signatureId;
                        sI.SignedObjectInfoList = new List<SignedObjectInfo>();
                        sI.X509CertificateDataBase64 = getSigningCertificate(xN, xNS);

                        foreach (string objectId in result.ObjectIdList)
                        {
                            SignedObjectInfo soI;
                            soI = getSignedObjectInfo(xDoc, xNS, objectId, signatureId);
                            if (soI != null)
                            {
                                // Ulozim.
                                sI.SignedObjectInfoList.Add(soI);
                            }
                        }

                        foreach (XmlNode xN1 in xN.SelectNodes("ds:Object/ds:SignatureProperties/ds:SignatureProperty/*", xNS))
                        {
                            if (xN1.Name == "xzep:SignatureVersion")
                            {
                                //Ulozim.
                                sI.SignatureVersion = xN1.InnerText;
                                break;
                            }
                        }

                        xNS.AddNamespace("xzep", sI.SignatureVersion);

                        sI.ProductInfos = new List<ProductInfo>();
                        foreach (XmlNode xN1 in xN.SelectNodes("ds:Object/ds:SignatureProperties/ds:SignatureProperty/xzep:ProductInfos/xzep:ProductInfo", xNS))
                        {
                            ProductInfo pI = new ProductInfo();
                            pI.ProductName = xN1.SelectSingleNode("xzep:ProductName", xNS).InnerText;
                            pI.ProductVersion = xN1.SelectSingleNode("xzep:ProductVersion", xNS).InnerText;

                            sI.ProductInfos.Add(pI);
                        }

                        result.SignatureInfoList.Add(sI);
                    }

                    List<string> dataEnvelopeList = new List<string>();
                    List<string> registrationList = new List<string>();

                    string inURI, inID, inDescription;
                    MES_1_1.MESError ret;
                    MES_1_1 mes_1_1 = new MES_1_1();
                    {
                        ret = mes_1_1.DecomposeMES(inDataSignatures, out dataEnvelopeList, out registrationList, out inURI, out inID, out inDescription);
                        if (ret != MES_1_1.MESError.Ok)
                        {
                            errorMessage = getErrorMessageMES11(ret);
                            return null;
                        }
                        result.DataEnvelopeList = new List<string>(dataEnvelopeList);
                    }
                }
                else if (result.DataSignaturesVersion == nsDataSignatures20)
                {
                    // Same parsing as the 1.1 branch, with the 2.0 namespace bound to xzepds and
                    // MES_2_0 used for decomposing.
                    xNS.AddNamespace("xzepds", nsDataSignatures20);

                    // vyparsujem si Id objektov
                    foreach (XmlNode xN in xDoc.SelectNodes("xzepds:DataSignatures/ds:Object", xNS))
                    {
                        // Negenerujem Id pre Object obsahujuci VerifDataObject
                        if (xN.SelectSingleNode("*[1][@DataTarget]", xNS) == null)
                        {
                            string objectId = xN.Attributes.GetNamedItem("Id").Value;
                            result.ObjectIdList.Add(objectId);
                        }
                    }

                    foreach (XmlNode xN in xDoc.SelectNodes("xzepds:DataSignatures/xzepds:DispatchNotesData/ds:Object", xNS))
                    {
                        string objectId = xN.Attributes.GetNamedItem("Id").Value;

                        DispatchObjectInfo dNR = getDispatchObjectInfo(xDoc, xNS, objectId);
                        if (dNR != null)
                        {
                            result.DispatchObjectInfoList.Add(new DispatchObjectInfo { ObjectId = dNR.ObjectId, MimeType = dNR.MimeType, Data = dNR.Data, Encoding = dNR.Encoding });
                        }
                        else
                        {
                            errorMessage = getErrorMessageMES11(MES_1_1.MESError.BadMESDocument);
                            return null;
                        }
                    }

                    // Vyparsujem si Id podpisov a podpisovacich certifikatov
                    foreach (XmlNode xN in xDoc.SelectNodes("xzepds:DataSignatures/ds:Signature", xNS))
                    {
                        SignatureInfo sI = new SignatureInfo();

                        string signatureId = xN.Attributes.GetNamedItem("Id").Value;
                        result.SignatureIdList.Add(signatureId);

                        // Ulozim.
                        sI.SignatureId = signatureId;
                        sI.SignedObjectInfoList = new List<SignedObjectInfo>();
                        sI.X509CertificateDataBase64 = getSigningCertificate(xN, xNS);

                        foreach (string objectId in result.ObjectIdList)
                        {
                            SignedObjectInfo soI;
                            soI = getSignedObjectInfo(xDoc, xNS, objectId, signatureId);
                            if (soI != null)
                            {
                                // Ulozim.
                                sI.SignedObjectInfoList.Add(soI);
                            }
                        }

                        foreach (XmlNode xN1 in xN.SelectNodes("ds:Object/ds:SignatureProperties/ds:SignatureProperty/*", xNS))
                        {
                            if (xN1.Name == "xzep:SignatureVersion")
                            {
                                //Ulozim.
                                sI.SignatureVersion = xN1.InnerText;
                                break;
                            }
                        }

                        xNS.AddNamespace("xzep", sI.SignatureVersion);

                        sI.ProductInfos = new List<ProductInfo>();
                        foreach (XmlNode xN1 in xN.SelectNodes("ds:Object/ds:SignatureProperties/ds:SignatureProperty/xzep:ProductInfos/xzep:ProductInfo", xNS))
                        {
                            ProductInfo pI = new ProductInfo();
                            pI.ProductName = xN1.SelectSingleNode("xzep:ProductName", xNS).InnerText;
                            pI.ProductVersion = xN1.SelectSingleNode("xzep:ProductVersion", xNS).InnerText;

                            sI.ProductInfos.Add(pI);
                        }

                        result.SignatureInfoList.Add(sI);
                    }

                    List<string> dataEnvelopeList = new List<string>();
                    List<string> registrationList = new List<string>();

                    string inURI, inID, inDescription;
                    MES_2_0.MESError ret;
                    MES_2_0 mes_2_0 = new MES_2_0();
                    {
                        ret = mes_2_0.DecomposeMES(inDataSignatures, out dataEnvelopeList, out registrationList, out inURI, out inID, out inDescription);
                        if (ret != MES_2_0.MESError.Ok)
                        {
                            errorMessage = getErrorMessageMES20(ret);
                            return null;
                        }
                        result.DataEnvelopeList = new List<string>(dataEnvelopeList);
                    }
                }
                else
                {
                    errorMessage = getErrorMessageMES11(MES_1_1.MESError.BadMESDocument);
                    return null;
                }
            }
            catch
            {
                // Any exception above, from malformed XML to a missing required attribute or
                // certificate, returns null with the BadMESDocument text.
                errorMessage = getErrorMessageMES11(MES_1_1.MESError.BadMESDocument);
                return null;
            }

            // The Ok status is set only after a version branch has finished completely.
            errorMessage = getErrorMessageMES11(MES_1_1.MESError.Ok);
            return result;
        }

        /// <summary>
        /// Metóda vráti údaje o dátových objektoch z dátových zarážiek v serializovanej syntaxi objektu <code>DataSignatureInfo</code>. 
        /// </summary>
        /// <param name="inDataSignatures">Dátové zarážky.</param>
        /// <param name="type">Definuje výstupnu syntaxu pre 'serializovaný' objekt, moznosti: 0=XML, 1=JSON.</param>
        /// <returns>Údaje o dátových objektoch v serializovanej syntaxi objektu <code>DataSignatureInfo</code>.</returns>
        public string GetDataSignaturesInfo(string inDataSignatures, int type)
        {
            DataSignaturesInfo dsi;
            // Parsing goes through the overload that returns an object. A null from it has already
            // set a specific status, which the else branch below replaces with the generic
            // BadMESDocument text.
            dsi = this.GetDataSignaturesInfo(inDataSignatures);
            if (dsi != null)
            {
                try
                {
                    // A type of 0 selects XML; every other value, not only 1, selects JSON.
                    if (type == 0)
                    {
                        StringWriter result = new StringWriter();
                        XmlTextWriter writer = new XmlTextWriter(result);

                        // DataSignaturesInfo         
                        writer.WriteStartElement("DataSignaturesInfo");

                        // The element order here defines the XML output format. Each list is
                        // preceded by a sibling element holding its count, taken from the info
                        // object's count properties.
                        writer.WriteElementString("Id", dsi.Id);
                        writer.WriteElementString("Uri", dsi.Uri);
                        writer.WriteElementString("Description", dsi.Description);
                        writer.WriteElementString("DataSignaturesVersion", dsi.DataSignaturesVersion);

                        // DataSignaturesInfo.SignatureInfoList
                        writer.WriteElementString("SignatureInfoListCount", dsi.SignatureInfoListCount.ToString());
                        writer.WriteStartElement("SignatureInfoList");
                        foreach (SignatureInfo sI in dsi.SignatureInfoList)
                        {
                            writer.WriteStartElement("SignatureInfo");

                            writer.WriteElementString("SignatureId", sI.SignatureId);

                            // DataSignaturesInfo.SignatureInfoList.SignedObjectInfoList
                            writer.WriteElementString("SignedObjectInfoListCount", sI.SignedObjectInfoListCount.ToString());
                            writer.WriteStartElement("SignedObjectInfoList");
                            foreach (SignedObjectInfo soI in sI.SignedObjectInfoList)
                            {
                                writer.WriteStartElement("SignedObjectInfo");

                                writer.WriteElementString("ObjectId", soI.ObjectId);
                                writer.WriteElementString("Description", soI.Description);
                                writer.WriteElementString("ObjectIdentifier", soI.ObjectIdentifier);
                                writer.WriteElementString("MimeType", soI.MimeType);

                                // DataSignaturesInfo.SignatureInfoList.SignedObjectInfoList.Data
                                writer.WriteStartElement("Data");
                                // WriteRaw inserts Data without escaping, so XML object content
                                // appears as markup and Base64 content as text. Data must itself
                                // be well-formed content for the output to stay well-formed.
                                writer.WriteRaw(soI.Data);
                                writer.WriteEndElement();

                                writer.WriteElementString("Encoding", soI.Encoding);

                                writer.WriteElementString("VerifDataObjectVersion", soI.VerifDataObjectVersion);

                                // DataSignaturesInfo.SignatureInfoList.SignedObjectInfoList.VerifDataObjectParams
                                writer.WriteStartElement("VerifDataObjectParams");
                                // Each parameter key becomes an element name. getSignedObjectInfo
                                // only uses fixed keys such as SchemaReferenceURI or
                                // PDFAConformanceLevel, so the names are always the same.
                                foreach (KeyValuePair<string, string> kvp in soI.VerifDataObjectParams)
                                {
                                    writer.WriteElementString(kvp.Key, kvp.Value);
                                }
                                writer.WriteEndElement();

                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();

                            writer.WriteElementString("X509CertificateDataBase64", sI.X509CertificateDataBase64);
                            writer.WriteElementString("SignatureVersion", sI.SignatureVersion);

                            // DataSignaturesInfo.SignatureInfoList.ProductInfos
                            writer.WriteStartElement("ProductInfos");
                            foreach (ProductInfo pI in sI.ProductInfos)
                            {
                                writer.WriteStartElement("ProductInfo");

                                writer.WriteElementString("ProductName", pI.ProductName);
                                writer.WriteElementString("ProductVersion", pI.ProductVersion);

                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();

                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();

                        writer.WriteElementString("DispatchObjectInfoListCount", dsi.DispatchObjectInfoListCount.ToString());
                        writer.WriteStartElement("DispatchObjectInfoList");
                        foreach (DispatchObjectInfo dNR in dsi.DispatchObjectInfoList)
                        {
                            writer.WriteStartElement("DispatchObjectInfo");

                            writer.WriteElementString("ObjectId", dNR.ObjectId);
                            writer.WriteElementString("MimeType", dNR.MimeType);
                            // Dispatch data goes through WriteElementString, unlike signed-object
                            // Data, so XML content here comes out as escaped text.
                            writer.WriteElementString("Data", dNR.Data);
                            writer.WriteElementString("Encoding", dNR.Encoding);

                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();

                        writer.WriteElementString("ObjectIdListCount", dsi.ObjectIdListCount.ToString());
                        writer.WriteStartElement("ObjectIdList");
                        foreach (string objectId in dsi.ObjectIdList)
                        {
                            writer.WriteElementString("ObjectId", objectId);
                        }
                        writer.WriteEndElement();

                        writer.WriteElementString("SignatureIdListCount", dsi.SignatureIdListCount.ToString());
                        writer.WriteStartElement("SignatureIdList");
                        foreach (string signatureId in dsi.SignatureIdList)
                        {
                            writer.WriteElementString("SignatureId", signatureId);
                        }
                        writer.WriteEndElement();

                        writer.WriteElementString("DataEnvelopeListCount", dsi.DataEnvelopeListCount.ToString());
                        writer.WriteStartElement("DataEnvelopeList");
                        foreach (string dataEnvelope in dsi.DataEnvelopeList)
                        {
                            writer.WriteStartElement("DataEnvelope");
                            // Each envelope is written raw, as its complete signed XML, inside its
                            // own DataEnvelope wrapper.
                            writer.WriteRaw(dataEnvelope);
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();

                        writer.WriteEndElement();

                        writer.Close();
                        errorMessage = getErrorMessageMES11(MES_1_1.MESError.Ok);
                        return result.ToString();
                    }
                    else
                    {
                        // JSON covers the same info object through its public properties, so the
                        // element order and count elements above do not apply.
                        System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
                        String result = jss.Serialize(dsi);
                        errorMessage = getErrorMessageMES11(MES_1_1.MESError.Ok);
                        return result;
                    }
                }
                catch
                {
                    // A failure while writing or serialising gives an empty string with the
                    // BadMESDocument text.
                    errorMessage = getErrorMessageMES11(MES_1_1.MESError.BadMESDocument);
                    return "";
                }
            }
            else
            {
                errorMessage = getErrorMessageMES11(MES_1_1.MESError.BadMESDocument);
                return "";
            }
        }

        /// <summary>
        /// Metóda verifikuje platnosť dátových objektov v aktuálnom zozname dokumentov podľa objektu typu DataSignaturesInfo.
        /// </summary>
        /// <param name="inDataSignatures"></param>
        /// <returns>V prípade úspešného vykonania agregovaného požiadavku metód vráti hodnotu 0. V prípade chyby vráti kód <em>kladnej hodnoty</em> chyby,
        /// V prípade vnútornej chyby knižnice vráti kód <em>zápornej hodnoty</em> chyby.</returns>
        public int VerifyDataSignatures(string inDataSignatures)
        {
            // Verification works on the container passed in, not on the stored documents, and
            // leaves the document list unchanged.
            errorMessage = "";

            List<string> dataEnvelopeList = new List<string>();
            List<string> registrationList = new List<string>();
            string inURI, inID, inDescription;

            try
            {
                // Decomposing both checks the container and produces the envelopes whose
                // signatures are verified below.
                string signerGeneratorNS = detectDataSignaturesVersion(inDataSignatures);
                if (signerGeneratorNS == nsDataSignatures10)
                {
                    MES mes = new MES();
                    MES.MESError ret = mes.DecomposeMES(inDataSignatures, out dataEnvelopeList, out registrationList, out inURI, out inID, out inDescription);
                    if (ret != MES.MESError.Ok)
                    {
                        errorMessage = getErrorMessageMES10(ret);
                        return (int)ret;
                    }
                }
                else if (signerGeneratorNS == nsDataSignatures11)
                {
                    MES_1_1 mes = new MES_1_1();
                    MES_1_1.MESError ret = mes.DecomposeMES(inDataSignatures, out dataEnvelopeList, out registrationList, out inURI, out inID, out inDescription);
                    if (ret != MES_1_1.MESError.Ok)
                    {
                        errorMessage = getErrorMessageMES11(ret);
                        return (int)ret;
                    }
                }
                else if (signerGeneratorNS == nsDataSignatures20)
                {
                    MES_2_0 mes = new MES_2_0();
                    MES_2_0.MESError ret = mes.DecomposeMES(inDataSignatures, out dataEnvelopeList, out registrationList, out inURI, out inID, out inDescription);
                    if (ret != MES_2_0.MESError.Ok)
                    {
                        errorMessage = getErrorMessageMES20(ret);
                        return (int)ret;
                    }
                }
                else
                {
                    errorMessage = getErrorMessageMES11(MES_1_1.MESError.BadMESDocument);
                    return -9;
                }

                // Overím hodnoty podpisu
                foreach (string dataEnvelopeStr in dataEnvelopeList)
                {
                    // Each envelope is loaded into its own document, so the Id lookups and
                    // canonicalisation below see only that envelope's XML, not the whole
                    // container.
                    XmlDocument xDoc = new XmlDocument();
                    xDoc.PreserveWhitespace = true;
                    xDoc.XmlResolver = null;
                    xDoc.LoadXml(dataEnvelopeStr);

                    XmlNamespaceManager xNS = new XmlNamespaceManager(xDoc.NameTable);
                    xNS.AddNamespace("ds", nsDs);
                    xNS.AddNamespace("xades", nsXades);

                    XmlNode xN_Signature;
                    // Only the first Signature anywhere in the envelope is verified.
                    xN_Signature = xDoc.SelectSingleNode("//ds:Signature", xNS);

                    // overim poziadavku ds:DataObjectFormat ds:Reference[@URI]
                    // hodnoty ds:Reference[@URI]
                    foreach (XmlNode xN in xDoc.SelectNodes("//ds:Signature/*//ds:Reference[@URI]", xNS))
                    {
                        // The query finds every Reference with a URI below any child of Signature,
                        // so both SignedInfo references and Manifest references inside ds:Object
                        // are checked. Only the first Transform is read, and its algorithm is the
                        // canonicalisation passed to canonicalize.
                        string uri = xN.Attributes.GetNamedItem("URI").Value;

                        string transformMethod = xN.SelectSingleNode("ds:Transforms/ds:Transform", xNS).Attributes.GetNamedItem("Algorithm").Value;
                        string digestMethod = xN.SelectSingleNode("ds:DigestMethod", xNS).Attributes.GetNamedItem("Algorithm").Value;
                        string digestValue = normalizeB64(xN.SelectSingleNode("ds:DigestValue", xNS).InnerText);

                        XmlNode xNode = xN_Signature.SelectSingleNode("//*[@Id=\"" + uri.Substring(1) + "\"]");
                        // Two digests are computed from two copies of the target. v uses the copy
                        // that gains only the namespaces its own elements use; w uses the copy
                        // that also inherits every ancestor declaration. The reference passes when
                        // either digest equals the stored value, which is compared in normalised
                        // Base64.
                        string v = Convert.ToBase64String(computeDigest(canonicalize(beforeCanonicalize(xNode, true), transformMethod), digestMethod));
                        string w = Convert.ToBase64String(computeDigest(canonicalize(beforeCanonicalize(xNode), transformMethod), digestMethod));

                        if ((v != digestValue) && (w != digestValue))
                        {
                            // The first reference that fails stops verification of the whole
                            // container with -12, and the message names its URI.
                            errorMessage = string.Format("Nesprávna hodnota odtlačku referencovaného objektu s Id={0}.", uri);
                            return -12;
                        }
                    }

                    // overiim hodnoty podpis
                    byte[] certificateData = Convert.FromBase64String(getSigningCertificate(xN_Signature, xNS));
                    // The signing certificate is the embedded one whose digest matches
                    // SigningCertificate. When none matches, getSigningCertificate throws and the
                    // result is -9, not -13.
                    byte[] signatureValue = Convert.FromBase64String(xN_Signature.SelectSingleNode("ds:SignatureValue", xNS).InnerText);
                    XmlNode xN_SignedInfo = xN_Signature.SelectSingleNode("ds:SignedInfo", xNS);
                    // The canonicalisation and signature algorithms are read from each SignedInfo,
                    // so every envelope can use its own.
                    string canonicalizationMethod = xN_Signature.SelectSingleNode("ds:SignedInfo/ds:CanonicalizationMethod", xNS).Attributes.GetNamedItem("Algorithm").Value;
                    string signatureMethod = xN_Signature.SelectSingleNode("ds:SignedInfo/ds:SignatureMethod", xNS).Attributes.GetNamedItem("Algorithm").Value;

                    // Tu pre istotu podporím oba verzie canonikalizácie, prvu verzia ako to predpisal ETSI a druha ako to bolo v implementácií D.Signer (nechajúc parent node s pôvodnými hodnotami).
                    byte[] v1 = canonicalize(beforeCanonicalize(xN_SignedInfo, true), canonicalizationMethod);
                    // v2 is tried first and v1 only if v2 fails, so when both fail modError holds
                    // the message from the v1 attempt.
                    byte[] v2 = canonicalize(beforeCanonicalize(xN_SignedInfo), canonicalizationMethod);

                    string modError = "";
                    // Verify
                    if (!verifySign(certificateData, signatureValue, v2, signatureMethod, out modError)
                        && !verifySign(certificateData, signatureValue, v1, signatureMethod, out modError))
                    {
                        // Returned when SignedInfo verifies under the certificate's public key in
                        // neither canonical form.
                        errorMessage = string.Format("Chyba počas overovania hodnoty podpisu. Detail: {0}.", modError);
                        return -13;
                    }
                }
            }
            catch
            {
                // Any exception ends as -9. Examples are unreadable Base64, a missing required
                // node, or a reference whose transform or digest URI canonicalize or computeDigest
                // does not handle.
                errorMessage = getErrorMessageMES11(MES_1_1.MESError.BadMESDocument);
                return -9;
            }

            errorMessage = getErrorMessageMES11(MES_1_1.MESError.Ok);
            return 0;
        }
    
        #endregion

        #region DocumentUnauthorized Methods

        /// <summary>
        /// Metóda vytvorí nový dokument <code>DocumentUnauthorized</code> a uloží si ho.
        /// </summary>
        /// <param name="inURI">Volitelný URI pre <code>DocumentUnauthorized</code>.</param>
        /// <param name="inID">Volitelný ID pre <code>DocumentUnauthorized</code>.</param>
        /// <param name="inDescription">Volitelný popis pre <code>DocumentUnauthorized</code>.</param>
        /// <param name="objectData">Data neautorizovaného objektu.</param>
        /// <param name="inObjectID">Volitelný ID pre neautorizovaný objekt.</param>
        /// <param name="inObjectMimeType">Volitelný MimeType pre neautorizovaný objekt.</param>
        /// <param name="inObjectEncoding">Volitelný Encoding pre neautorizovaný objekt.</param>
        /// <param name="inObjectIdentifier">Volitelný ObjectIdentifier pre neautorizovaný objekt.</param>
        /// <returns>Kladná/Záporná hodnota. V prípade úspešného vykonania agregovaného požiadavku metód vráti hodnotu 0. V prípade chyby vráti kód <em>kladnej
        /// hodnoty</em> chyby reprezentovaný enumeratívnymi hodnotami vo výčtovom type MESError. V prípade vnútornej chyby knižnice vráti kód <em>zápornej hodnoty</em> chyby.</returns>
        public int CreateNewDocumentUnauthorized
            (
            string inURI,
            string inID,
            string inDescription,
            string objectData,
            string inObjectID,
            string inObjectMimeType,
            string inObjectEncoding,
            string inObjectIdentifier
            )
        {
            try
            {
            StringWriter result = new StringWriter();
            XmlTextWriter writer = new XmlTextWriter(result);
            // The document is built in memory: an unauthorized:DocumentUnauthorized root with one
            // unauthorized:Object child. Each attribute is written only when its argument is
            // non-empty.
            writer.WriteStartElement(prefixDocumentUnauthorized10, "DocumentUnauthorized", nsDocumentUnauthorized10);

            if (!String.IsNullOrEmpty(inID))
            {
                writer.WriteAttributeString("Id", inID);
            }
            if (!String.IsNullOrEmpty(inURI))
            {
                writer.WriteAttributeString("URI", inURI);
            }
            if (!String.IsNullOrEmpty(inDescription))
            {
                writer.WriteAttributeString("Description", inDescription);
            }

            {
                writer.WriteStartElement(prefixDocumentUnauthorized10, "Object", nsDocumentUnauthorized10);
                if (!String.IsNullOrEmpty(inObjectID))
                {
                    writer.WriteAttributeString("Id", inObjectID);
                }
                if (!String.IsNullOrEmpty(inObjectMimeType))
                {
                    writer.WriteAttributeString("MimeType", inObjectMimeType);
                }
                if (!String.IsNullOrEmpty(inObjectEncoding))
                {
                    writer.WriteAttributeString("Encoding", inObjectEncoding);
                }
                if (!String.IsNullOrEmpty(inObjectIdentifier))
                {
                    writer.WriteAttributeString("Identifier", inObjectIdentifier);
                }

                // objectData goes in as-is through WriteRaw, so XML content becomes child markup
                // of Object, while plain text containing < or & must already be escaped.
                writer.WriteRaw(objectData);

                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.Flush();
            writer.Close();

            // The new document is appended and selected, so the DocumentUnauthorized getter and
            // GetDocumentType now refer to it.
            documents.Add(result.ToString());
            documentIndex = documents.Count - 1;
            errorMessage = getErrorMessageMES11(MES_1_1.MESError.Ok);
            return 0;
            }
            catch (Exception ex)
            {
                // Returns -99 with the full exception text, and nothing is appended in that case.
                errorMessage = "CreateNewDocumentUnauthorized: err=" + ex.ToString();
                return -99;
            }
        }

        /// <summary>
        /// Metóda vráti objekt s informáciami o <code>DocumentUnauthorized</code> - DocumentUnauthorizedInfo.
        /// </summary>
        /// <param name="inDocumentUnauthorized">Podanie vo formáte <code>DocumentUnauthorized</code>.</param>
        /// <returns>Objekt s informáciami o <code>DocumentUnauthorized</code> - DocumentUnauthorizedInfo.</returns>
        public DocumentUnauthorizedInfo GetDocumentUnauthorizedInfo(string inDocumentUnauthorized)
        {
            DocumentUnauthorizedInfo result = new DocumentUnauthorizedInfo();
            result.UnauthorizedObjectInfoList = new List<UnauthorizedObjectInfo>();

            try
            {
                XmlDocument xDoc = new XmlDocument();
                xDoc.PreserveWhitespace = true;
                xDoc.XmlResolver = null;
                xDoc.LoadXml(inDocumentUnauthorized);

                // The root must be DocumentUnauthorized in nsDocumentUnauthorized10, otherwise the
                // call returns null.
                if ((xDoc.DocumentElement.LocalName != "DocumentUnauthorized") || (xDoc.DocumentElement.NamespaceURI != nsDocumentUnauthorized10))
                {
                    errorMessage = "Nekorektný vstup DocumentUnauthorized.";
                    return null;
                }

                if (xDoc.DocumentElement.Attributes.GetNamedItem("Id") != null)
                {
                    result.Id = xDoc.DocumentElement.Attributes.GetNamedItem("Id").Value;
                }
                else
                {
                    result.Id = "";
                }
                if (xDoc.DocumentElement.Attributes.GetNamedItem("URI") != null)
                {
                    result.Uri = xDoc.DocumentElement.Attributes.GetNamedItem("URI").Value;
                }
                else
                {
                    result.Uri = "";
                }
                if (xDoc.DocumentElement.Attributes.GetNamedItem("Description") != null)
                {
                    result.Description = xDoc.DocumentElement.Attributes.GetNamedItem("Description").Value;
                }
                else
                {
                    result.Description = "";
                }

                // Every child node of the root must be an Object element in the same namespace.
                // Because whitespace is preserved, whitespace or a comment between Objects also
                // counts as a child node and makes the call return null. The compact output of
                // CreateNewDocumentUnauthorized contains neither.
                foreach (XmlNode xN in xDoc.DocumentElement.ChildNodes)
                {
                    if ((xN.LocalName != "Object") || (xN.NamespaceURI != nsDocumentUnauthorized10))
                    {
                        errorMessage = "Nekorektný vstup DocumentUnauthorized.";
                        return null;
                    }

                    UnauthorizedObjectInfo uoi = new UnauthorizedObjectInfo();

                    // A missing attribute becomes empty text, the same default used for the root's
                    // attributes.
                    if (xN.Attributes.GetNamedItem("Id") != null)
                    {
                        uoi.Id = xN.Attributes.GetNamedItem("Id").Value;
                    }
                    else
                    {
                        uoi.Id = "";
                    }
                    if (xN.Attributes.GetNamedItem("MimeType") != null)
                    {
                        uoi.MimeType = xN.Attributes.GetNamedItem("MimeType").Value;
                    }
                    else
                    {
                        uoi.MimeType = "";
                    }
                    if (xN.Attributes.GetNamedItem("Encoding") != null)
                    {
                        uoi.Encoding = xN.Attributes.GetNamedItem("Encoding").Value;
                    }
                    else
                    {
                        uoi.Encoding = "";
                    }
                    if (xN.Attributes.GetNamedItem("Identifier") != null)
                    {
                        uoi.Identifier = xN.Attributes.GetNamedItem("Identifier").Value;
                    }
                    else
                    {
                        uoi.Identifier = "";
                    }
                    
                    // Data is the raw inner markup, so it returns what
                    // CreateNewDocumentUnauthorized wrote with WriteRaw.
                    uoi.Data = xN.InnerXml;
                    result.UnauthorizedObjectInfoList.Add(uoi);
                }
                
            }
            catch
            {
                errorMessage = "Nekorektný vstup DocumentUnauthorized.";
                return null;
            }

            errorMessage = getErrorMessageMES11(MES_1_1.MESError.Ok);
            return result;
        }

        /// <summary>
        /// Metóda vráti údaje o neautorizovaných objektoch z <code>DocumentUnauthorized</code> v serializovanej syntaxi objektu <code>DocumentUnauthorizedInfo</code> 
        /// </summary>
        /// <param name="inDocumentUnauthorized">Podanie <code>DocumentUnauthorized</code>.</param>
        /// <param name="type">Definuje výstupnu syntaxu pre 'serializovaný' objekt, moznosti: 0=XML, 1=JSON.</param>
        /// <returns>Údaje o dátových objektoch v serializovanej syntaxi objektu <code>DocumentUnauthorizedInfo</code>.</returns>
        public string GetDocumentUnauthorizedInfo(string inDocumentUnauthorized, int type)
        {
            // A parse failure replaces the specific status with the generic invalid-input text. A
            // type of 0 gives XML and any other value gives JSON.
            DocumentUnauthorizedInfo de = this.GetDocumentUnauthorizedInfo(inDocumentUnauthorized);
            if (de != null)
            {
                try
                {
                    if (type == 0)
                    {
                        StringWriter result = new StringWriter();
                        XmlTextWriter writer = new XmlTextWriter(result);

                        writer.WriteStartElement("DocumentUnauthorizedInfo");

                        writer.WriteElementString("Id", de.Id);
                        writer.WriteElementString("Uri", de.Uri);
                        writer.WriteElementString("Description", de.Description);

                        writer.WriteElementString("UnauthorizedObjectInfoListCount", de.UnauthorizedObjectInfoListCount.ToString());
                        writer.WriteStartElement("UnauthorizedObjectInfoList");
                        foreach (UnauthorizedObjectInfo uoi in de.UnauthorizedObjectInfoList)
                        {
                            writer.WriteStartElement("UnauthorizedObjectInfo");

                            writer.WriteElementString("Id", uoi.Id);
                            writer.WriteElementString("MimeType", uoi.MimeType);
                            writer.WriteElementString("Encoding", uoi.Encoding);
                            writer.WriteElementString("Identifier", uoi.Identifier);

                            writer.WriteStartElement("Data");
                            // Written raw, matching how Data was read as inner markup.
                            writer.WriteRaw(uoi.Data);
                            writer.WriteEndElement();

                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();

                        writer.WriteEndElement();

                        writer.Close();
                        errorMessage = getErrorMessageMES11(MES_1_1.MESError.Ok);
                        return result.ToString();
                    }
                    else
                    {
                        System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
                        String result = jss.Serialize(de);
                        errorMessage = getErrorMessageMES11(MES_1_1.MESError.Ok);
                        return result;
                    }
                }
                catch
                {
                    errorMessage = "Nekorektný vstup DocumentUnauthorized.";
                    return "";
                }
            }
            else
            {
                errorMessage = "Nekorektný vstup DocumentUnauthorized.";
                return "";
            }
        }

        #endregion

        #region Registration Methods

        /// <summary>
        /// Metóda vytvorí nové podanie pre eKR.
        /// </summary>
        /// <param name="inURI">Volitelný URI pre eKR podanie.</param>
        /// <param name="inID">Volitelný ID pre eKR podanie.</param>
        /// <param name="inDescription">Volitelný popis pre eKR podanie.</param>
        /// <param name="inExternalIdentifier">Volitelný externý ID pre eKR podanie.</param>
        /// <param name="inBusinessIdentifier">Volitelný BussinesId pre eKR podanie.</param>
        /// <returns>Kladná/Záporná hodnota. Pri chybe vráti -14. V prípade úspešného vykonania agregovaného požiadavku metód vráti hodnotu 0. V prípade vnútornej chyby knižnice vráti kód <em>zápornej hodnoty</em> chyby.
        /// </returns>
        public int CreateNewRegistration(string inURI, string inID, string inDescription, string inExternalIdentifier, string inBusinessIdentifier)
        {
            // At least one stored document is required. Otherwise the call returns -14 and any
            // earlier registration stays stored.
            if (documents.Count < 1) 
            {
                errorMessage = "Zoznam dokumentov v podaní je prázdny.";
                return -14;
            }
            try
            {
                StringWriter result = new StringWriter();
                XmlTextWriter writer = new XmlTextWriter(result);

                // The root is reg:Registration, with each optional attribute written only when its
                // argument is non-empty.
                writer.WriteStartElement(prefixRegistration10, "Registration", nsRegistration10);

                if (!String.IsNullOrEmpty(inID))
                {
                    writer.WriteAttributeString("Id", inID);
                }
                if (!String.IsNullOrEmpty(inURI))
                {
                    writer.WriteAttributeString("URI", inURI);
                }
                if (!String.IsNullOrEmpty(inDescription))
                {
                    writer.WriteAttributeString("Description", inDescription);
                }
                if (!String.IsNullOrEmpty(inExternalIdentifier))
                {
                    writer.WriteAttributeString("ExternalIdentifier", inExternalIdentifier);
                }
                if (!String.IsNullOrEmpty(inBusinessIdentifier))
                {
                    writer.WriteAttributeString("BusinessIdentifier", inBusinessIdentifier);
                }

                // Every stored document, not only the selected one, is written raw as a direct
                // child, in list order, so GetRegistrationInfo can later split them apart by root
                // element. For example, after creating a DataSignatures container and then a
                // DocumentUnauthorized, the registration holds both, container first.
                foreach (string document in documents)
                {
                    writer.WriteRaw(document);
                }

                writer.WriteEndElement();

                writer.Flush();
                writer.Close();

                // Only a fully written registration replaces the stored one; after an exception
                // the previous value stays.
                this.registration = result.ToString();
                errorMessage = getErrorMessageMES11(MES_1_1.MESError.Ok);
                return 0;
            }
            catch (Exception ex)
            {
                errorMessage = "CreateNewRegistration: err=" + ex.ToString();
                return -99;
            }
        }

        /// <summary>
        /// Metóda vráti objekt s informáciami o registrácii - RegistrationInfo.
        /// </summary>
        /// <param name="inRegistration">Podanie vo formáte <code>Registration</code>.</param>
        /// <returns>Objekt s informáciami o registrácii - RegistrationInfo.</returns>
        public RegistrationInfo GetRegistrationInfo(string inRegistration)
        {
            RegistrationInfo result = new RegistrationInfo();
            result.DocumentInfoList = new List<DocumentInfo>();

            try
            {
                XmlDocument xDoc = new XmlDocument();
                xDoc.PreserveWhitespace = true;
                xDoc.XmlResolver = null;
                xDoc.LoadXml(inRegistration);

                // The root must be Registration in nsRegistration10, otherwise the call returns
                // null.
                if ((xDoc.DocumentElement.LocalName != "Registration") || (xDoc.DocumentElement.NamespaceURI != nsRegistration10))
                {
                    errorMessage = "Nekorektný vstup Registration.";
                    return null;
                }

                if (xDoc.DocumentElement.Attributes.GetNamedItem("Id") != null)
                {
                    result.Id = xDoc.DocumentElement.Attributes.GetNamedItem("Id").Value;
                }
                else
                {
                    result.Id = "";
                }
                if (xDoc.DocumentElement.Attributes.GetNamedItem("URI") != null)
                {
                    result.Uri = xDoc.DocumentElement.Attributes.GetNamedItem("URI").Value;
                }
                else
                {
                    result.Uri = "";
                }
                if (xDoc.DocumentElement.Attributes.GetNamedItem("Description") != null)
                {
                    result.Description = xDoc.DocumentElement.Attributes.GetNamedItem("Description").Value;
                }
                else
                {
                    result.Description = "";
                }
                if (xDoc.DocumentElement.Attributes.GetNamedItem("ExternalIdentifier") != null)
                {
                    result.ExternalIdentifier = xDoc.DocumentElement.Attributes.GetNamedItem("ExternalIdentifier").Value;
                }
                else
                {
                    result.ExternalIdentifier = "";
                }
                if (xDoc.DocumentElement.Attributes.GetNamedItem("BusinessIdentifier") != null)
                {
                    result.BusinessIdentifier = xDoc.DocumentElement.Attributes.GetNamedItem("BusinessIdentifier").Value;
                }
                else
                {
                    result.BusinessIdentifier = "";
                }

                // Each child node becomes one DocumentInfo with its outer XML as Data. The type is
                // 0 for DataSignatures in one of the three container namespaces, 1 for
                // DocumentUnauthorized in its namespace, and -1 for anything else. A
                // DataSignatures element in another namespace falls past the first check and ends
                // as -1. Whitespace or comment nodes between documents also appear as -1 entries.
                foreach (XmlNode xN in xDoc.DocumentElement.ChildNodes)
                {
                    if (xN.LocalName == "DataSignatures")
                    {
                        if ((xN.NamespaceURI == nsDataSignatures10) || (xN.NamespaceURI == nsDataSignatures11) || (xN.NamespaceURI == nsDataSignatures20))
                        {
                            result.DocumentInfoList.Add(new DocumentInfo { Data = xN.OuterXml, DocumentType = 0 });
                            continue;
                        }
                    }

                    if ((xN.LocalName == "DocumentUnauthorized") && (xN.NamespaceURI == nsDocumentUnauthorized10))
                    {
                        result.DocumentInfoList.Add(new DocumentInfo { Data = xN.OuterXml, DocumentType = 1 });
                    }
                    else
                    {
                        result.DocumentInfoList.Add(new DocumentInfo { Data = xN.OuterXml, DocumentType = -1 });
                    }
                }
            }
            catch
            {
                errorMessage = "Nekorektný vstup Registration.";
                return null;
            }

            errorMessage = getErrorMessageMES11(MES_1_1.MESError.Ok);
            return result;
        }

        /// <summary>
        /// Metóda vráti údaje o obsahu registrácie v serializovanej syntaxi objektu <code>RegistrationInfo</code>.
        /// </summary>
        /// <param name="inRegistration">Registrácia.</param>
        /// <param name="type">Definuje výstupnu syntaxu pre 'serializovaný' objekt, moznosti: 0=XML, 1=JSON.</param>
        /// <returns>Údaje o obsahu registrácie v serializovanej syntaxi objektu <code>RegistrationInfo</code>.</returns>
        public string GetRegistrationInfo(string inRegistration, int type)
        {
            // A parse failure replaces the specific status with the generic invalid-input text. A
            // type of 0 gives XML and any other value gives JSON.
            RegistrationInfo de = this.GetRegistrationInfo(inRegistration);
            if (de != null)
            {
                try
                {
                    if (type == 0)
                    {
                        StringWriter result = new StringWriter();
                        XmlTextWriter writer = new XmlTextWriter(result);

                        // RegistrationInfo               
                        writer.WriteStartElement("RegistrationInfo");

                        writer.WriteElementString("Id", de.Id);
                        writer.WriteElementString("Uri", de.Uri);
                        writer.WriteElementString("Description", de.Description);
                        writer.WriteElementString("ExternalIdentifier", de.ExternalIdentifier);
                        writer.WriteElementString("BusinessIdentifier", de.BusinessIdentifier);

                        writer.WriteElementString("DocumentInfoListCount", de.DocumentInfoListCount.ToString());
                        writer.WriteStartElement("DocumentInfoList");
                        foreach (DocumentInfo di in de.DocumentInfoList)
                        {
                            writer.WriteStartElement("DocumentInfo");

                            writer.WriteElementString("DocumentType", di.DocumentType.ToString());

                            writer.WriteStartElement("Data");
                            // Each document's XML is written raw, so it appears as markup inside
                            // its Data element.
                            writer.WriteRaw(di.Data);
                            writer.WriteEndElement();

                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();

                        writer.WriteEndElement();

                        writer.Close();
                        errorMessage = getErrorMessageMES11(MES_1_1.MESError.Ok);
                        return result.ToString();
                    }
                    else
                    {
                        System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
                        String result = jss.Serialize(de);
                        errorMessage = getErrorMessageMES11(MES_1_1.MESError.Ok);
                        return result;
                    }
                }
                catch
                {
                    errorMessage = "Nekorektný vstup Registration.";
                    return "";
                }
            }
            else
            {
                errorMessage = "Nekorektný vstup Registration.";
                return "";
            }
        }

        #endregion

        #region DataEnvelope Methods

        /// <summary>
        /// Metóda vraciajúca obsah DataEnvelope v štruktúre DataEnvelopeInfo.
        /// </summary>
        /// <param name="inDataEnvelope">DataEnvelope</param>
        /// <returns></returns>
        public DataEnvelopeInfo GetDataEnvelopeInfo(string inDataEnvelope)
        {
            DataEnvelopeInfo result = new DataEnvelopeInfo();

            try
            {
                // The envelope's root namespace is bound to xzep below. It decides which version's
                // SignatureVersion and ProductInfos elements match.
                string ns = detectDataEnvelopeVersion(inDataEnvelope);

                XmlDocument xDoc = new XmlDocument();
                xDoc.PreserveWhitespace = true;
                xDoc.XmlResolver = null;
                xDoc.LoadXml(inDataEnvelope);

                XmlNamespaceManager xNS = new XmlNamespaceManager(xDoc.NameTable);
                xNS.AddNamespace("ds", nsDs);
                xNS.AddNamespace("xades", nsXades);

                if (xDoc.DocumentElement.Attributes.GetNamedItem("Id") != null)
                {
                    result.Id = xDoc.DocumentElement.Attributes.GetNamedItem("Id").Value;
                }
                else
                {
                    result.Id = "";
                }
                if (xDoc.DocumentElement.Attributes.GetNamedItem("URI") != null)
                {
                    result.Uri = xDoc.DocumentElement.Attributes.GetNamedItem("URI").Value;
                }
                else
                {
                    result.Uri = "";
                }
                if (xDoc.DocumentElement.Attributes.GetNamedItem("Description") != null)
                {
                    result.Description = xDoc.DocumentElement.Attributes.GetNamedItem("Description").Value;
                }
                else
                {
                    result.Description = "";
                }

                // Here xzep is the envelope's root namespace for every query, so SignatureVersion
                // is matched by namespace, not by a literal prefix as in the container parsing.
                xNS.AddNamespace("xzep", ns);

                // The path is absolute, so the root must be DataEnvelope in that namespace.
                // Otherwise the list is empty, the Signature lookup below returns null, and the
                // dereference ends in the catch.
                XmlNodeList objectNodesList = xDoc.SelectNodes("/xzep:DataEnvelope/ds:Object", xNS);

                // Vyparsujem si Id objektov
                List<string> objectIdsList = new List<string>();
                foreach (XmlNode xN in objectNodesList)
                {
                    // Negenerujem Id pre Object obsahujuci VerifDataObject
                    if (xN.SelectSingleNode("*[1][@DataTarget]", xNS) == null)
                    {
                        // Objects whose first child element carries DataTarget are skipped as
                        // verification data; every other Object must have an Id.
                        string objectId = xN.Attributes.GetNamedItem("Id").Value;
                        objectIdsList.Add(objectId);
                    }
                }

                // Vyparsujem si Id podpisu a podpisovacich certifikatov
                XmlNode xN_Signature = xDoc.SelectSingleNode("xzep:DataEnvelope/ds:Signature", xNS);
                SignatureInfo sI = new SignatureInfo();

                // The Signature Id, SignatureVersion and each ProductName and ProductVersion are
                // required. If any is missing the code throws, and the method returns null with
                // the BadInputXades text.
                sI.SignatureId = xN_Signature.Attributes.GetNamedItem("Id").Value;
                sI.SignedObjectInfoList = new List<SignedObjectInfo>();
                sI.X509CertificateDataBase64 = getSigningCertificate(xN_Signature, xNS);

                foreach (string objectId in objectIdsList)
                {
                    SignedObjectInfo soI;
                    // As with containers, objects this signature does not reference come back null
                    // and are left out of SignedObjectInfoList.
                    soI = getSignedObjectInfo(xDoc, xNS, objectId, sI.SignatureId);
                    if (soI != null)
                    {
                        sI.SignedObjectInfoList.Add(soI);
                    }
                }

                sI.SignatureVersion = xN_Signature.SelectSingleNode("ds:Object/ds:SignatureProperties/ds:SignatureProperty/xzep:SignatureVersion", xNS).InnerText;

                sI.ProductInfos = new List<ProductInfo>();
                foreach (XmlNode xN in xN_Signature.SelectNodes("ds:Object/ds:SignatureProperties/ds:SignatureProperty/xzep:ProductInfos/xzep:ProductInfo", xNS))
                {
                    ProductInfo pI = new ProductInfo();
                    pI.ProductName = xN.SelectSingleNode("xzep:ProductName", xNS).InnerText;
                    pI.ProductVersion = xN.SelectSingleNode("xzep:ProductVersion", xNS).InnerText;

                    sI.ProductInfos.Add(pI);
                }

                // nahadzem do dátového typu DataEnvelopeInfo
                result.SignatureInfo = sI; 
            }
            catch
            {
                // Any failure in parsing returns null with the BadInputXades text.
                errorMessage = getErrorMessageMES11(MES_1_1.MESError.BadInputXades);
                return null;
            }

            errorMessage = getErrorMessageMES11(MES_1_1.MESError.Ok);
            return result;            
        }


        /// <summary>
        /// Metóda vracia informácie o DataEnvelope v štruktúre DataEnvelopeInfo v xml/json.
        /// </summary>
        /// <param name="inDataEnvelope">DataEnvelope</param>
        /// <param name="type">0=xml, 1=json</param>
        /// <returns></returns>
        public string GetDataEnvelopeInfo(string inDataEnvelope, int type)
        {
            DataEnvelopeInfo de;
            // Uses the same layout rules as the container serialiser, but with a single
            // SignatureInfo element instead of a list.
            de = this.GetDataEnvelopeInfo(inDataEnvelope);
            if (de != null)
            {
                try
                {
                    if (type == 0)
                    {
                        StringWriter result = new StringWriter();
                        XmlTextWriter writer = new XmlTextWriter(result);

                        // DataEnvelopeInfo               
                        writer.WriteStartElement("DataEnvelopeInfo");

                        writer.WriteElementString("Id", de.Id);
                        writer.WriteElementString("Uri", de.Uri);
                        writer.WriteElementString("Description", de.Description);

                        // DataEnvelopeInfo.SignatureInfo                        
                        {
                            // SignatureInfo is set before GetDataEnvelopeInfo returns a non-null
                            // result, so it is present here.
                            SignatureInfo sI = de.SignatureInfo;

                            writer.WriteStartElement("SignatureInfo");

                            writer.WriteElementString("SignatureId", sI.SignatureId);

                            // DataEnvelopeInfo.SignatureInfo.SignedObjectInfoList
                            writer.WriteElementString("SignedObjectInfoListCount", sI.SignedObjectInfoListCount.ToString());
                            writer.WriteStartElement("SignedObjectInfoList");
                            foreach (SignedObjectInfo soI in sI.SignedObjectInfoList)
                            {
                                writer.WriteStartElement("SignedObjectInfo");

                                writer.WriteElementString("ObjectId", soI.ObjectId);
                                writer.WriteElementString("Description", soI.Description);
                                writer.WriteElementString("ObjectIdentifier", soI.ObjectIdentifier);
                                writer.WriteElementString("MimeType", soI.MimeType);

                                // DataEnvelopeInfo.SignatureInfo.SignedObjectInfoList.Data
                                writer.WriteStartElement("Data");
                                writer.WriteRaw(soI.Data);
                                writer.WriteEndElement();

                                writer.WriteElementString("Encoding", soI.Encoding);

                                writer.WriteElementString("VerifDataObjectVersion", soI.VerifDataObjectVersion);

                                // DataEnvelopeInfo.SignatureInfo.SignedObjectInfoList.VerifDataObjectParams
                                writer.WriteStartElement("VerifDataObjectParams");
                                foreach (KeyValuePair<string, string> kvp in soI.VerifDataObjectParams)
                                {
                                    writer.WriteElementString(kvp.Key, kvp.Value);
                                }
                                writer.WriteEndElement();

                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();

                            writer.WriteElementString("X509CertificateDataBase64", sI.X509CertificateDataBase64);
                            writer.WriteElementString("SignatureVersion", sI.SignatureVersion);

                            // DataEnvelopeInfo.SignatureInfo.SignedObjectInfoList.ProductInfos
                            writer.WriteStartElement("ProductInfos");

                            foreach (ProductInfo pI in sI.ProductInfos)
                            {
                                writer.WriteStartElement("ProductInfo");

                                writer.WriteElementString("ProductName", pI.ProductName);
                                writer.WriteElementString("ProductVersion", pI.ProductVersion);

                                writer.WriteEndElement();
                            }

                            writer.WriteEndElement();

                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement();

                        writer.Close();
                        errorMessage = getErrorMessageMES11(MES_1_1.MESError.Ok);
                        return result.ToString();
                    }
                    else
                    {
                        System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
                        String result = jss.Serialize(de);
                        errorMessage = getErrorMessageMES11(MES_1_1.MESError.Ok);
                        return result;
                    }
                }
                catch
                {
                    errorMessage = getErrorMessageMES11(MES_1_1.MESError.BadMESDocument);
                    return "";
                }
            }
            else
            {
                errorMessage = getErrorMessageMES11(MES_1_1.MESError.BadMESDocument);
                return "";
            }
        }
        #endregion

        #endregion

        #region Private Methods
        /// <summary>
        /// Detekcia verzie generátora dátových zarážiek.
        /// </summary>
        /// <param name="inDataSignatures">Dátové zarážky.</param>
        /// <returns>Reťazec s namespace dátových zarážiek.</returns>
        private string detectDataSignaturesVersion(string inDataSignatures)
        {
            try
            {
                // The reader advances only to the first element and returns its namespace, so the
                // rest of the document is not checked here. With no element, or input that cannot
                // be read, it returns empty text, which matches none of the version constants.
                XmlTextReader reader = new XmlTextReader(new StringReader(inDataSignatures));
                // XmlResolver is null so no external resources are resolved. Namespaces must be
                // true for NamespaceURI to be filled in.
                reader.XmlResolver = null;
                reader.Normalization = false;
                reader.Namespaces = true;
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        return reader.NamespaceURI;
                    }
                }
                return "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Detekcia verzie dátovej obálky.
        /// </summary>
        /// <param name="inDataEnvelope">Dátova obálka.</param>
        /// <returns>Reťazec s namespace dátovej obálky.</returns>
        private string detectDataEnvelopeVersion(string inDataEnvelope)
        {
            try
            {
                // Same first-element namespace probe as detectDataSignaturesVersion, applied to a
                // DataEnvelope.
                XmlTextReader reader = new XmlTextReader(new StringReader(inDataEnvelope));
                reader.XmlResolver = null;
                reader.Normalization = false;
                reader.Namespaces = true;
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        return reader.NamespaceURI;
                    }
                }
                return "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Getter chybovej hlášky pre MES 2.0.
        /// </summary>
        /// <param name="err"></param>
        /// <returns></returns>
        private string getErrorMessageMES20(MES_2_0.MESError err)
        {
            // The text is the enum member name followed by a Slovak description. For example,
            // BadInputXades gives "BadInputXades - Nekorektný vstup XML Xades.". A value with no
            // case, including an undefined number, gets the default wording after its name or
            // number.
            switch (err)
            {
                case MES_2_0.MESError.Ok:
                    return err + " - Operácia bola vykonaná úspešne.";
                case MES_2_0.MESError.BadInputXades:
                    return err + " - Nekorektný vstup XML Xades.";
                case MES_2_0.MESError.ObjectDuplicity:
                    return err + " - Duplicitné objectID.";
                case MES_2_0.MESError.SignatureObjectDuplicity:
                    return err + " - Duplicitné signatureID.";
                case MES_2_0.MESError.BadInputDataObject:
                    return err + " - Nekorektné XML dátového objektu.";
                case MES_2_0.MESError.DataObjectIdMissing:
                    return err + " - Chýba atribút ID pre dátový objekt.";
                case MES_2_0.MESError.DataObjectXmlnsRootMissing:
                    return err + " - Chýba namespace pre dátový objekt.";
                case MES_2_0.MESError.BadMESDocument:
                    return err + " - Nekorektný vstup XML DataSignatures.";
                case MES_2_0.MESError.UnreferencedDataObjectFound:
                    return err + " - Nereferencovaný dátový objekt.";
                case MES_2_0.MESError.InconsistentSignatureVersion:
                    return err + " - Nekonzistentná verzia podpisu v namespace a SignatureProperties.";
                default:
                    return err + " - Bližšie nešpecifikovaná chyba.";
            }
        }

        /// <summary>
        /// Getter chybovej hlášky pre MES 1.1.
        /// </summary>
        /// <param name="err"></param>
        /// <returns></returns>
        private string getErrorMessageMES11(MES_1_1.MESError err)
        {
            // Same mapping for MES_1_1 values. The class also uses this mapper for its own Ok and
            // generic failure texts on the 1.0 and 2.0 paths.
            switch (err)
            {
                case MES_1_1.MESError.Ok:
                    return err + " - Operácia bola vykonaná úspešne.";
                case MES_1_1.MESError.BadInputXades:
                    return err + " - Nekorektný vstup XML Xades.";
                case MES_1_1.MESError.ObjectDuplicity:
                    return err + " - Duplicitné objectID.";
                case MES_1_1.MESError.SignatureObjectDuplicity:
                    return err + " - Duplicitné signatureID.";
                case MES_1_1.MESError.BadInputDataObject:
                    return err + " - Nekorektné XML dátového objektu.";
                case MES_1_1.MESError.DataObjectIdMissing:
                    return err + " - Chýba atribút ID pre dátový objekt.";
                case MES_1_1.MESError.DataObjectXmlnsRootMissing:
                    return err + " - Chýba namespace pre dátový objekt.";
                case MES_1_1.MESError.BadMESDocument:
                    return err + " - Nekorektný vstup XML DataSignatures.";
                case MES_1_1.MESError.UnreferencedDataObjectFound:
                    return err + " - Nereferencovaný dátový objekt.";
                case MES_1_1.MESError.InconsistentSignatureVersion:
                    return err + " - Nekonzistentná verzia podpisu v namespace a SignatureProperties.";
                default:
                    return err + " - Bližšie nešpecifikovaná chyba.";
            }
        }

        /// <summary>
        /// Getter chybovej hlášky pre MES 1.0.
        /// </summary>
        /// <param name="err"></param>
        /// <returns></returns>
        private string getErrorMessageMES10(MES.MESError err)
        {
            // This mapper has no cases for UnreferencedDataObjectFound or
            // InconsistentSignatureVersion; any value not listed gets the default wording.
            switch (err)
            {
                case MES.MESError.Ok:
                    return err + " - Operácia bola vykonaná úspešne.";
                case MES.MESError.BadInputXades:
                    return err + " - Nekorektný vstup XML Xades.";
                case MES.MESError.ObjectDuplicity:
                    return err + " - Duplicitné objectID.";
                case MES.MESError.SignatureObjectDuplicity:
                    return err + " - Duplicitné signatureID.";
                case MES.MESError.BadInputDataObject:
                    return err + " - Nekorektné XML dátového objektu.";
                case MES.MESError.DataObjectIdMissing:
                    return err + " - Chýba atribút ID pre dátový objekt.";
                case MES.MESError.DataObjectXmlnsRootMissing:
                    return err + " - Chýba namespace pre dátový objekt.";
                case MES.MESError.BadMESDocument:
                    return err + " - Nekorektný vstup XML DataSignatures.";
                default:
                    return err + " - Bližšie nešpecifikovaná chyba.";
            }
        }
    
        /// <summary>
        /// Extrakcia informácií o podpísanom objekte.
        /// </summary>
        /// <param name="xDoc"></param>
        /// <param name="xNS"></param>
        /// <param name="objectId"></param>
        /// <param name="signtureId"></param>
        /// <returns></returns>
        private SignedObjectInfo getSignedObjectInfo(XmlDocument xDoc, XmlNamespaceManager xNS, string objectId, string signtureId)
        {
            // Returns null whenever a step of the chain below finds nothing, because the null
            // dereference lands in the catch. Callers use that null to leave out objects the given
            // signature does not reference.
            SignedObjectInfo result = new SignedObjectInfo { ObjectId = objectId };

            try
            {
                // The Object is found by Id anywhere in the document, and its Encoding defaults to
                // empty text.
                XmlNode xN = xDoc.SelectSingleNode("//ds:Object[@Id=\"" + objectId + "\"]", xNS);
                if (xN.Attributes.GetNamedItem("Encoding") != null)
                {
                    result.Encoding = xN.Attributes.GetNamedItem("Encoding").Value;
                }
                else
                {
                    result.Encoding = "";
                }
                // Pre typ base64 robim normalizaciu, aby mohla trebárs nasledne verifikovat objektovy odtlacok.
                if (result.Encoding.EndsWith("base64"))
                {
                    // Content of any Encoding ending in base64 is re-encoded to canonical Base64
                    // without line breaks or spaces, so it can be compared or decoded later.
                    // Content that is not Base64 makes normalizeB64 throw, and the method returns
                    // null.
                    result.Data = normalizeB64(xN.InnerXml);
                }
                else
                {
                    result.Data = xN.InnerXml;
                }

                // The object may be referenced straight from SignedInfo or through a Manifest
                // inside the signature. When a Manifest Reference points at #objectId, the
                // Manifest's Id replaces the object Id as the target. For example, object obj1
                // listed in manifest man1 is looked up as the SignedInfo Reference with URI #man1.
                string refUri = objectId;
                xN = xDoc.SelectSingleNode("//ds:Signature[@Id=\"" + signtureId + "\"]/ds:Object/ds:Manifest/ds:Reference[@URI=\"#" + objectId + "\"]", xNS);
                if (xN != null)
                {
                    refUri = xN.SelectSingleNode("..", xNS).Attributes.GetNamedItem("Id").Value;
                }

                // V dokeumnte nemusi byt signed properties z neznameho dovodu (ale mali by byt)!
                xN = xDoc.SelectSingleNode("//ds:Signature[@Id=\"" + signtureId + "\"]/ds:SignedInfo/ds:Reference[@URI=\"#" + refUri + "\"]", xNS);
                // DataObjectFormat points at the SignedInfo Reference's own Id: with Reference Id
                // ref1, the entry sought has ObjectReference #ref1. A missing Reference, or one
                // without an Id, makes the method return null.
                refUri = xN.Attributes.GetNamedItem("Id").Value;
                xN = xDoc.SelectSingleNode("//ds:Signature[@Id=\"" + signtureId + "\"]/ds:Object/xades:QualifyingProperties/xades:SignedProperties/xades:SignedDataObjectProperties/xades:DataObjectFormat[@ObjectReference=\"#" + refUri + "\"]", xNS);

                // Description, ObjectIdentifier/Identifier and MimeType are all required inside
                // the DataObjectFormat.
                result.Description = xN.SelectSingleNode("xades:Description", xNS).InnerText;
                result.ObjectIdentifier = xN.SelectSingleNode("xades:ObjectIdentifier/xades:Identifier", xNS).InnerText;
                result.MimeType = xN.SelectSingleNode("xades:MimeType", xNS).InnerText;

                // The verification-data element is any child of a ds:Object whose DataTarget is
                // #objectId. Its namespace becomes VerifDataObjectVersion and is bound to vdo on
                // the shared manager before the vdo: queries. If there is no such element, the
                // object returns null.
                XmlNode xN_2 = xDoc.SelectSingleNode("//ds:Object/*[@DataTarget=\"#" + objectId + "\"]", xNS);
                xNS.AddNamespace("vdo", xN_2.NamespaceURI);
                result.VerifDataObjectVersion = xN_2.NamespaceURI;
                result.VerifDataObjectParams = new Dictionary<string, string>();
                // Parameters depend on the element's qualified name. XMLVerificationDataReferences
                // gives six schema and visual-transform reference entries with their Base64
                // digests normalised. PDFVerificationData gives PDFAConformanceLevel. Any other
                // name, including a prefixed one, leaves the dictionary empty.
                if (xN_2.Name == "XMLVerificationDataReferences")
                {
                    result.VerifDataObjectParams.Add("SchemaReferenceURI", xN_2.SelectSingleNode("vdo:SchemaReference/ds:Reference", xNS).Attributes["URI"].Value);
                    result.VerifDataObjectParams.Add("SchemaReferenceDigestMethod", xN_2.SelectSingleNode("vdo:SchemaReference/ds:Reference/ds:DigestMethod", xNS).Attributes["Algorithm"].Value);
                    result.VerifDataObjectParams.Add("SchemaReferenceDigestValue", normalizeB64(xN_2.SelectSingleNode("vdo:SchemaReference/ds:Reference/ds:DigestValue", xNS).InnerText));
                    result.VerifDataObjectParams.Add("VisualTransformReferenceURI", xN_2.SelectSingleNode("vdo:VisualTransformReference/ds:Reference", xNS).Attributes["URI"].Value);
                    result.VerifDataObjectParams.Add("VisualTransformReferenceDigestMethod", xN_2.SelectSingleNode("vdo:VisualTransformReference/ds:Reference/ds:DigestMethod", xNS).Attributes["Algorithm"].Value);
                    result.VerifDataObjectParams.Add("VisualTransformReferenceDigestValue", normalizeB64(xN_2.SelectSingleNode("vdo:VisualTransformReference/ds:Reference/ds:DigestValue", xNS).InnerText));
                }
                else if (xN_2.Name == "PDFVerificationData")
                {
                    result.VerifDataObjectParams.Add("PDFAConformanceLevel", xN_2.SelectSingleNode("vdo:PDFAConformanceLevel", xNS).InnerText);
                }
            }
            catch
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Builds dispatch-object info from the Object with the given Id anywhere in the document.
        /// Data is the raw inner XML without Base64 normalisation, and Encoding and MimeType
        /// default to empty text. Any exception, such as no Object with that Id, returns null.
        /// </summary>
        private DispatchObjectInfo getDispatchObjectInfo(XmlDocument xDoc, XmlNamespaceManager xNS, string objectId)
        {
            DispatchObjectInfo result = new DispatchObjectInfo { ObjectId = objectId };

            try
            {
                XmlNode xN = xDoc.SelectSingleNode("//ds:Object[@Id=\"" + objectId + "\"]", xNS);
                
                result.Data = xN.InnerXml;
                
                if (xN.Attributes.GetNamedItem("Encoding") != null)
                {
                    result.Encoding = xN.Attributes.GetNamedItem("Encoding").Value;
                }
                else
                {
                    result.Encoding = "";
                }
                
                if (xN.Attributes.GetNamedItem("MimeType") != null)
                {
                    result.MimeType = xN.Attributes.GetNamedItem("MimeType").Value;
                }
                else
                {
                    result.MimeType = "";
                }
            }
            catch
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Classifies an envelope by the unsigned-property elements under its Signature and reports
        /// the root namespace through xBeldebexNS. The checks run in order. A Signature gives Epes,
        /// and a SignatureTimeStamp raises it to T. All three X1 elements give X1.
        /// CertificateValues and RevocationValues with an ArchiveTimeStamp in either XAdES
        /// namespace give A. A partial set at the X1 level, or of the v1.3.2 archival elements,
        /// returns Unknown.
        /// </summary>
        private XadesBeldebexType getXadesBeldebexType(string inDataEnvelope, out string xBeldebexNS)
        {
            XadesBeldebexType result = XadesBeldebexType.Unknown;
            xBeldebexNS = "";

            try
            {
                string s_1 = "/xzep:DataEnvelope/ds:Signature";
                string s_2 = s_1 + "/ds:Object/xades:QualifyingProperties/xades:UnsignedProperties/xades:UnsignedSignatureProperties";

                XmlDocument xDoc = new XmlDocument();
                xDoc.PreserveWhitespace = true;
                xDoc.XmlResolver = null;
                xDoc.LoadXml(inDataEnvelope);

                XmlNamespaceManager xNS = new XmlNamespaceManager(xDoc.NameTable);
                xNS.AddNamespace("ds", nsDs);
                xNS.AddNamespace("xades", nsXades);
                xNS.AddNamespace("xadesv141", nsXadesv141);
                // xzep is bound to whatever namespace the root has, so the paths only require the
                // root's local name to be DataEnvelope. xBeldebexNS is set here, so it holds the
                // root namespace even when the result is Unknown; it stays empty only if loading
                // fails.
                xNS.AddNamespace("xzep", xDoc.DocumentElement.NamespaceURI);
                xBeldebexNS = xDoc.DocumentElement.NamespaceURI;
                
                if (xDoc.SelectSingleNode(s_1, xNS) != null)
                {
                    result = XadesBeldebexType.XadesBeldebexEpes;
                }
                else
                {
                    return result;
                }
                if (xDoc.SelectSingleNode(s_2 + "/xades:SignatureTimeStamp", xNS) != null)
                {
                    result = XadesBeldebexType.XadesBeldebexT;
                }
                else
                {
                    return result;
                }

                XmlNode xN_CompleteCertificateRefs = xDoc.SelectSingleNode(s_2 + "/xades:CompleteCertificateRefs", xNS);
                XmlNode xN_CompleteRevocationRefs = xDoc.SelectSingleNode(s_2 + "/xades:CompleteRevocationRefs", xNS);
                XmlNode xN_SigAndRefsTimeStamp = xDoc.SelectSingleNode(s_2 + "/xades:SigAndRefsTimeStamp", xNS);
                // Example: all three present gives X1, SigAndRefsTimeStamp alone returns Unknown,
                // and none present keeps T and moves on to the archival check.
                if ((xN_CompleteCertificateRefs != null)
                        && (xN_CompleteRevocationRefs != null)
                        && (xN_SigAndRefsTimeStamp != null))
                {
                    result = XadesBeldebexType.XadesBeldebexX1;
                }
                else if ((xN_CompleteCertificateRefs != null)
                        || (xN_CompleteRevocationRefs != null)
                        || (xN_SigAndRefsTimeStamp != null))
                {
                    return XadesBeldebexType.Unknown;
                }
                
                XmlNode xN_CertificateValues = xDoc.SelectSingleNode(s_2 + "/xades:CertificateValues", xNS);
                XmlNode xN_RevocationValues = xDoc.SelectSingleNode(s_2 + "/xades:RevocationValues", xNS);
                XmlNode xN_ArchiveTimeStamp = xDoc.SelectSingleNode(s_2 + "/xades:ArchiveTimeStamp", xNS);
                XmlNode xN_ArchiveTimeStampv141 = xDoc.SelectSingleNode(s_2 + "/xadesv141:ArchiveTimeStamp", xNS);
                
                // CertificateValues and RevocationValues together with a v1.3.2 ArchiveTimeStamp
                // give A. The next branch gives A for the same pair with a v1.4.1
                // ArchiveTimeStamp.
                if ((xN_CertificateValues != null)
                    && (xN_RevocationValues != null)
                    && (xN_ArchiveTimeStamp != null))
                {
                    result = XadesBeldebexType.XadesBeldebexA;
                }
                else if  ((xN_CertificateValues != null)
                        && (xN_RevocationValues != null)
                        && (xN_ArchiveTimeStampv141 != null))
                {
                    result = XadesBeldebexType.XadesBeldebexA;
                }
                else if ((xN_CertificateValues != null)
                    || (xN_RevocationValues != null)
                    || (xN_ArchiveTimeStamp != null))
                {
                    return XadesBeldebexType.Unknown;
                }
            }
            catch
            {
                return XadesBeldebexType.Unknown;
            }

            return result;
        }

        /// <summary>
        /// Full preparation: both namespace steps run, so the copy inherits every ancestor
        /// namespace declaration.
        /// </summary>
        private XmlDocument beforeCanonicalize(XmlNode node)
        {
            return beforeCanonicalize(node, false);
        }

        /// <summary>
        /// Returns a standalone copy of inputNode whose root carries the namespace declarations
        /// needed to canonicalise it as if it were still in place. Step one records the namespace
        /// of each ancestor element's prefix, nearest first. It then declares on the copy's root
        /// each namespace used in the copy that no root attribute already holds and that an
        /// ancestor bound to the same prefix. Step two, skipped when firstStepOnly is true, adds
        /// every ancestor xmlns declaration the root lacks.
        /// </summary>
        private XmlDocument beforeCanonicalize(XmlNode inputNode, bool firstStepOnly)
        {
            Hashtable namespaceList = new Hashtable();
            Hashtable newNamespaceList = new Hashtable();
            XmlNode node = inputNode;
            string strNamespace;

            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            // The copy is separate from the source document, so attributes added below never
            // change the XML being verified.
            doc.LoadXml(node.OuterXml);

            // The walk stops below the document node, so the recorded prefixes come only from
            // element ancestors. The first, nearest entry for each prefix is kept.
            while ((node.ParentNode != null) && (node.ParentNode.NodeType != XmlNodeType.Document))
            {
                node = node.ParentNode;
                if (node.Prefix.Length == 0)
                {
                    strNamespace = "xmlns";
                }
                else
                {
                    strNamespace = "xmlns:" + node.Prefix;
                }

                if (!(namespaceList.Contains(strNamespace)))
                {
                    namespaceList.Add(strNamespace, node.NamespaceURI);
                }
            }

            XmlParserContext context = new XmlParserContext(null, null, null, XmlSpace.Preserve);
            // The reader walks a string snapshot of the copy taken before any attribute is added,
            // so appending declarations during the loop does not affect what it reads.
            XmlTextReader xR = new XmlTextReader(doc.DocumentElement.OuterXml, XmlNodeType.Element, context);
            while (xR.Read())
            {
                if (xR.NodeType == XmlNodeType.Element)
                {
                    bool isFound = true;
                    // A namespace already present as the value of any root attribute is skipped.
                    // An appended declaration is such a value, so each namespace is added at most
                    // once even when many elements use it.
                    for (int i = 0; (i < doc.DocumentElement.Attributes.Count) & (isFound); i++)
                    {
                        if (doc.DocumentElement.Attributes[i].Value == xR.NamespaceURI)
                        {
                            isFound = false;
                        }
                    }
                    if (isFound && (xR.NamespaceURI.Length != 0))
                    {
                        if (xR.Prefix.Length == 0)
                        {
                            strNamespace = "xmlns";
                        }
                        else
                        {
                            strNamespace = "xmlns:" + xR.Prefix;
                        }
                        // A declaration is added only when an ancestor used the same prefix for
                        // the same namespace. For example, with ancestor xzep:DataEnvelope in
                        // namespace N, a copied xzep element in N gives the root xmlns:xzep=N,
                        // while a namespace no ancestor element used under that prefix gets
                        // nothing.
                        if ((namespaceList.Contains(strNamespace)) && ((string)namespaceList[strNamespace] == xR.NamespaceURI))
                        {
                            XmlAttribute newAtt = doc.CreateAttribute(strNamespace);
                            newAtt.Value = xR.NamespaceURI;
                            doc.DocumentElement.Attributes.Append(newAtt);
                        }
                    }
                }
            }
            xR.Close();

            if (!firstStepOnly)
            {
                // Step two starts by recording the xmlns attributes the root already has, so
                // ancestor values never override them.
                node = doc.DocumentElement;
                if (node.Attributes != null)
                {
                    foreach (XmlAttribute att in node.Attributes)
                    {
                        if (att.Name.StartsWith("xmlns") && !(newNamespaceList.Contains(att.Name)))
                        {
                            newNamespaceList.Add(att.Name, att.Value);
                        }
                    }
                }

                namespaceList.Clear();
                node = inputNode;
                // This walk covers every ancestor up to the document node, which has no attributes
                // and is skipped by the null check. For each name, the nearest declaration wins.
                while (node.ParentNode != null)
                {
                    node = node.ParentNode;
                    if (node.Attributes != null)
                    {
                        foreach (XmlAttribute att in node.Attributes)
                        {
                            if (att.Name.StartsWith("xmlns") && !(newNamespaceList.Contains(att.Name)) && !(namespaceList.Contains(att.Name)))
                            {
                                namespaceList.Add(att.Name, att.Value);
                            }
                        }
                    }
                }
                // For example, a SignedInfo copy whose root declares only xmlns:ds, under a
                // DataEnvelope declaring xmlns:ds, xmlns:xzep and xmlns:xades, gains xmlns:xzep
                // and xmlns:xades here. It gains neither in step one, which is why the two
                // variants canonicalise to different bytes.
                foreach (string att in namespaceList.Keys)
                {
                    XmlAttribute attr = doc.CreateAttribute(att);
                    attr.Value = (string)namespaceList[att];
                    doc.DocumentElement.Attributes.Append(attr);
                }
            }
            return doc;
        }

        /// <summary>
        /// Turns a prepared copy into the bytes to digest or verify. Inclusive C14N without
        /// comments serialises the whole copy, while the Base64 transform decodes the root's text
        /// content. Any other algorithm URI gives null.
        /// </summary>
        private byte[] canonicalize(XmlDocument xml, string algorithm)
        {
            if (algorithm == "http://www.w3.org/TR/2001/REC-xml-c14n-20010315")
            {
                XmlDsigC14NTransform canonMethod = new XmlDsigC14NTransform(false);
                canonMethod.LoadInput(xml);
                return ((MemoryStream)canonMethod.GetOutput()).ToArray();
            }
            else if (algorithm == "http://www.w3.org/2000/09/xmldsig#base64")
            {
                return Convert.FromBase64String(xml.DocumentElement.InnerText);
            }
            return null;
        }

        /// <summary>
        /// Maps the four digest-method URIs to SHA-1, SHA-256, SHA-384 and SHA-512 and hashes
        /// inData. Any other URI returns null, and the caller's Base64 conversion of that null
        /// throws.
        /// </summary>
        private byte[] computeDigest(byte[] inData, string digestAlg)
        {
            switch (digestAlg)
            {
                case "http://www.w3.org/2000/09/xmldsig#sha1":
                    SHA1Managed sha1 = new SHA1Managed();
                    return sha1.ComputeHash(inData);
                case "http://www.w3.org/2001/04/xmlenc#sha256":
                    SHA256Managed sha256 = new SHA256Managed();
                    return sha256.ComputeHash(inData);
                case "http://www.w3.org/2001/04/xmldsig-more#sha384":
                    SHA384Managed sha384 = new SHA384Managed();
                    return sha384.ComputeHash(inData);
                case "http://www.w3.org/2001/04/xmlenc#sha512":
                    SHA512Managed sha512 = new SHA512Managed();
                    return sha512.ComputeHash(inData);
            }
            return null;
        }

        /// <summary>
        /// Checks the signature over data with the public key from the DER certificate bytes. The
        /// signer name joins the digest from the signature-method URI with the key type from the
        /// public-key OID; an RSA key with the RSA-SHA256 method gives "sha256withrsa". The out
        /// errorMessage hides the field, so this method never changes ErrorMessage itself.
        /// </summary>
        private bool verifySign(byte[] certificateData, byte[] signature, byte[] data, string digestAlg, out string errorMessage)
        {
            try
            {
                SubjectPublicKeyInfo publicKeyInfo = X509CertificateStructure.GetInstance(Asn1Object.FromByteArray(certificateData)).SubjectPublicKeyInfo;
                AsymmetricKeyParameter key = PublicKeyFactory.CreateKey(publicKeyInfo);
                
                String signer = "";
                switch (digestAlg)
                {
                    case "http://www.w3.org/2000/09/xmldsig#rsa-sha1":
                        signer = "sha1";
                        break;
                    case "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256":
                        signer = "sha256";
                        break;
                    case "http://www.w3.org/2001/04/xmldsig-more#rsa-sha384":
                        signer = "sha384";
                        break;
                    case "http://www.w3.org/2001/04/xmldsig-more#rsa-sha512":
                        signer = "sha512";
                        break;
                }

                switch (publicKeyInfo.AlgorithmID.ObjectID.Id)
                {
                    case "1.2.840.10040.4.1": // dsaEncryption - DSA			    
                        {
                            signer += "withdsa";
                            break;
                        }
                    case "1.2.840.113549.1.1.1": // rsaEncryption - RSA         
                        {
                            signer += "withrsa";
                            break;
                        }
                    default:
                        errorMessage = "verifySign 5: Unknown key algId = " + publicKeyInfo.AlgorithmID.ObjectID.Id;
                        return false;
                }

                // Set before verifying, so the chosen signer name is in the out message if an
                // exception follows. When verification succeeds, the caller ignores this text.
                errorMessage = "verifySign 8: Creating signer: " + signer;

                ISigner s = SignerUtilities.GetSigner(signer);
                s.Init(false, key);
                s.BlockUpdate(data, 0, data.Length);
                bool result = s.VerifySignature(signature);
                if (!result)
                {
                    // When the check returns false, the message includes the data, signature and
                    // certificate in Base64 for diagnosis.
                    errorMessage = "verifySign 9: VerifySignature=false: dataB64=" + Convert.ToBase64String(data) + Environment.NewLine
                        + "signatureB64=" + Convert.ToBase64String(signature) + Environment.NewLine
                        + "certificateDataB64=" + Convert.ToBase64String(certificateData);
                }
                return result;
            }
            catch (Exception ex)
            {
                errorMessage = "verifySign 10: " + ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Reads only up to the first element of the selected document and classifies it by local
        /// name and namespace. With no selection the list indexer throws, and the method returns
        /// -99 after writing the exception to ErrorMessage.
        /// </summary>
        private int getDocumentType()
        {
            try
            {
                XmlTextReader reader = new XmlTextReader(new StringReader(documents[documentIndex]));
                reader.XmlResolver = null;
                reader.Normalization = false;
                reader.Namespaces = true;
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        string ns = reader.NamespaceURI;

                        switch (reader.LocalName)
                        {
                            case "DataSignatures":
                                if ((ns == nsDataSignatures10) || (ns == nsDataSignatures11) || (ns == nsDataSignatures20))
                                {
                                    return 0;
                                }
                                return -1;
                            case "DocumentUnauthorized":
                                if (ns == nsDocumentUnauthorized10)
                                {
                                    return 1;
                                }
                                return 0;
                            default:
                                return -1;
                        }
                    }
                }
                return -1;
            }
            catch (Exception ex)
            {
                errorMessage = "getDocumentType err=" + ex.ToString();
                return -99;
            }
        }

        /// <summary>
        /// Finds the signing certificate among the KeyInfo X509Data entries by digest. The method
        /// and expected value come from the first SigningCertificate Cert's CertDigest. The first
        /// X509Data whose X509Certificate hashes to that value is returned in canonical Base64. No
        /// CertDigest returns empty text, and no match throws. Only the first X509Certificate in
        /// each X509Data is considered.
        /// </summary>
        private string getSigningCertificate(XmlNode xN, XmlNamespaceManager xNS)
        {
            XmlNodeList xNc = xN.SelectNodes("ds:KeyInfo/ds:X509Data", xNS);

            XmlNode xN_SigAlg = xN.SelectSingleNode("ds:Object/xades:QualifyingProperties/xades:SignedProperties/xades:SignedSignatureProperties/xades:SigningCertificate/xades:Cert/xades:CertDigest", xNS);
            if (xN_SigAlg == null)
            {
                return "";
            }
            string digestMethod = xN_SigAlg.SelectSingleNode("ds:DigestMethod", xNS).Attributes.GetNamedItem("Algorithm").Value;
            string digestValue = normalizeB64(xN_SigAlg.SelectSingleNode("ds:DigestValue", xNS).InnerText);

            foreach (XmlNode xNcert in xNc)
            {
                byte[] certificateBytes = Convert.FromBase64String(xNcert.SelectSingleNode("ds:X509Certificate", xNS).InnerText);
                if (Convert.ToBase64String(computeDigest(certificateBytes, digestMethod)) == digestValue)
                {
                    return Convert.ToBase64String(certificateBytes);
                }
            }
            throw new Exception("Can't find signing certificate.");
        }

        /// <summary>
        /// Round-trips Base64 through bytes to get the canonical encoding, dropping the line breaks
        /// and spaces often wrapped into XML values, so digests compare as plain strings. Input
        /// that is not Base64 throws, with the offending text in the message.
        /// </summary>
        private static string normalizeB64(string inputB64)
        {
            try
            {
                return Convert.ToBase64String(Convert.FromBase64String(inputB64));
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("normalizeB64: element doesn't contain base64 data '{0}', exception='{1}'.", inputB64, ex.Message));
            }
        }
        #endregion
    }
}
