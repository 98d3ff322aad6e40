/*
 * Signs a batch of input files in XAdES, ASiC (BP) or PAdES form and writes each signed result, or
 * an error file, to the output folder, with a report of every item. Process drives the run. It
 * binds three shared signature objects to the signer from SignerProvider and checks paths and
 * licence. It then either adds every file to one signature through GetSignUpTogetherPart, or signs
 * each file on its own through SignDocument, which first re-adds the objects of any existing
 * signature. AddObjectByType overloads route each object by MIME type to the
 * TSSubRuleFor_AddObjectByType_* adders, and SignUpTogether or SignUpTogetherPAdES produce the
 * signed content, with an optional TSA timestamp and DataSignatures wrapping. Several things carry
 * state between these calls: the signature objects, _beldebex, _beldebexAsic, the conformance
 * dictionary, the mutable usePades/useXades flags and the shared configuration. For that reason
 * Process calls RefreshSignatureObject after each non-PAdES signing.
 */
using Lorbenia.Commerce.SignatureDetail.Forms;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Licence;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.eForm;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.Output;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SignUp;
using Lorbenia.eGOV.DBulkSignerClient.eForm;
using Lorbenia.Kep.DSigner;
using Lorbenia.Kep.DSigner.Error;
using Lorbenia.Kep.DSigner.Pades;
using Lorbenia.Kep.DSigner.Pdf;
using Lorbenia.Kep.DSigner.Pkcs11BulkSignerManaged;
using Lorbenia.Kep.DSigner.Xades;
using Lorbenia.Kep.DSigner.Xades.Plugins.Xml;
using Lorbenia.Beldebex.DSigXadesExtender;
using log4net;
using pdftron.PDF;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp
{
  /// <summary>
  /// One instance serves one batch. The constructor fixes the inputs and options, and Process is
  /// the entry point. The other members are private steps, apart from the static helpers for form
  /// metadata and PAdES positions, which callers can also use without an instance.
  /// </summary>
  public class DoSignUp
  {
    /// <summary>
    /// ValidateInputParams checks that this folder exists. Process uses only its last folder name,
    /// to name together-mode output, because each file in _files already carries its own full path.
    /// </summary>
    private readonly string _inPath;
    /// <summary>
    /// Root folder for every output and error file. It must exist before Process runs, or
    /// ValidateInputParams fails the whole run.
    /// </summary>
    private readonly string _outPath;
    /// <summary>
    /// When true, each signature made by SignUpTogether or SignUpTogetherPAdES is sent to the
    /// active TSA server for a timestamp, and ValidateInputParams requires that server to have an
    /// address.
    /// </summary>
    private readonly bool _timeStamp;
    /// <summary>
    /// Chooses in Process between one signature over all files and one signature per file.
    /// </summary>
    private readonly bool _signUpTogether;
    /// <summary>
    /// The run changes this configuration object. EkrRezim rewrites SignatureProfile.Kod to
    /// _XADES11, and a literal backslash-n in OwnText is turned into a real newline, so later files
    /// and any later reader of the object see the changed values.
    /// </summary>
    private ConfigurationDBulkSigner _config;
    private List<DocumentToSignUpModel> _files;
    /// <summary>
    /// Created in the constructor and emptied by RefreshSignatureObject.
    /// </summary>
    private ArrayList _KepSignUpErrorCollection;
    /// <summary>
    /// XAdES signature object for the _XADES10, _XADES11 and _XADES20 profiles. Process creates it,
    /// the adders put objects into it until SignUpTogether signs, and RefreshSignatureObject
    /// replaces it before the next file.
    /// </summary>
    private XadesSignature _KepSignature;
    /// <summary>
    /// Counterpart used for every other profile. Its signed output is an ASiC container, which
    /// SignUpTogether base64-encodes, rather than XML text.
    /// </summary>
    private XadesBpSignature _KepBpSignature;
    /// <summary>
    /// PAdES object shared by SignUpTogetherPAdES and IsAlreadySignedDocument. Both call Initialize
    /// and LoadPdf before using it, so RefreshSignatureObject never replaces it.
    /// </summary>
    private PadesSignature _KepPadesSignature;
    /// <summary>
    /// Filled from LicenseConfiguration in the constructor, or left null when that call throws.
    /// </summary>
    private readonly Lorbenia.Licensing.Client.DotNetLicenseBoxBase _myLicenseBox;
    /// <summary>
    /// SignDocument recreates this for each file it adds under a XAdES profile, and EkrRezim
    /// recreates it in SignUpTogether. SignUpTogether uses it to build DataSignatures, and the
    /// two-argument DsError reads its ErrorMessage.
    /// </summary>
    private Extender _beldebex;
    /// <summary>
    /// Set by SignDocument only when an already signed file is handled under a non-XAdES profile.
    /// SignUpTogether reuses it to join the new container with the existing one.
    /// </summary>
    private Lorbenia.Beldebex.AsicFactory.AsicFactory _beldebexAsic;
    /// <summary>
    /// Maps the ObjectId of each object from an existing XAdES signature to its PDF conformance
    /// level. SignDocument fills it, and nothing in this class clears it during the instance's
    /// life.
    /// </summary>
    private Dictionary<string, RequiredConformanceLevel> _PDFButaConformCollection;
    /// <summary>
    /// This flag is mutable. Any signing call made while useXades is true, or in EkrRezim, sets it
    /// to false for the rest of the run. That also changes which writer Process picks and whether
    /// Process refreshes the signature object after a PDF.
    /// </summary>
    private bool usePades;
    /// <summary>
    /// EkrRezim turns this on even when the caller passed false.
    /// </summary>
    private bool useXades;
    /// <summary>
    /// Read only by SignUpTogetherPAdES. When false, no appearance position, text or picture is set
    /// on the PAdES signature.
    /// </summary>
    private bool pdfWithVisualization;
    /// <summary>
    /// Read by ValidateInputParams and OperationsOnFilesAfterSign.
    /// </summary>
    private DoSignUp.inFilesAfterSign afterSignAction;
    /// <summary>
    /// Target folder for moved input files. GetAfterSignPathSeparator adds a trailing backslash to
    /// it.
    /// </summary>
    private string afterSignPath;
    /// <summary>
    /// Visual positions for single files, matched by comparing PositionSetModel.Name with a file's
    /// full path. The constructor replaces this empty list with its argument.
    /// </summary>
    private List<PositionSetModel> pdfPositionSets = new List<PositionSetModel>();

    /// <summary>
    /// Only stores the options and logs them. Nothing is read from disk and no signer is touched
    /// until Process runs. For example, usePades false together with a Selected _PADES format in
    /// the global configuration still gives usePades true.
    /// </summary>
    public DoSignUp(
      List<DocumentToSignUpModel> files,
      string inPath,
      string outPath,
      bool timeStamp,
      bool signUpTogether,
      bool usePades,
      bool useXades,
      bool pdfWithVisualization,
      DoSignUp.inFilesAfterSign inFilesAfterSign,
      string afterSignPath,
      ConfigurationDBulkSigner config,
      List<PositionSetModel> pdfPositionSets)
    {
      this._inPath = inPath;
      this._outPath = outPath;
      this._timeStamp = timeStamp;
      this._signUpTogether = signUpTogether;
      this._config = config;
      this._files = files;
      try
      {
        this._myLicenseBox = LicenseConfiguration.GetLicenseBox();
      }
      catch (Exception)
      {
        // A licence box that can't be built (under Mono its WPF half fails to load) stays null;
        // ValidateInputParams then finds no licence.
      }
      this._PDFButaConformCollection = new Dictionary<string, RequiredConformanceLevel>();
      // PAdES is switched on if the caller asks for it, or if any signature format in the globally
      // loaded configuration (not the config argument) has a lower-cased Kod equal to _PADES and
      // is Selected.
      this.usePades = usePades || ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.ParameterePodpisu.FormatyPodpisu.Any<FormatPodpisu>((Func<FormatPodpisu, bool>) (fp => fp.Kod.ToLower() == Constants._PADES && fp.Selected));
      this.useXades = useXades;
      this.pdfWithVisualization = pdfWithVisualization;
      this.afterSignAction = inFilesAfterSign;
      this.afterSignPath = afterSignPath;
      this.pdfPositionSets = pdfPositionSets;
      this._KepSignUpErrorCollection = new ArrayList();
      DBulkSignerLogger.logger.Info((object) "Inicializácia konkrétnej aplikácie spracovania podpisovania vybraných súborov.");
      DBulkSignerLogger.logger.DebugFormat("Parametre vstupu:", Array.Empty<object>());
      DBulkSignerLogger.logger.DebugFormat("Priečinok vstupu: {0}", (object) inPath);
      DBulkSignerLogger.logger.DebugFormat("Výstupný priečinok vybraných súborov: {0}", (object) outPath);
      DBulkSignerLogger.logger.DebugFormat("Požiadavka o pridanie časovej pečiatky: {0}", (object) timeStamp);
      DBulkSignerLogger.logger.DebugFormat("Spoločný podpis: {0}", (object) signUpTogether);
      DBulkSignerLogger.logger.DebugFormat("Použiť PAdES podpis: {0}", (object) usePades);
      DBulkSignerLogger.logger.DebugFormat("Použiť XAdES podpis: {0}", (object) useXades);
      DBulkSignerLogger.logger.DebugFormat("PDF v PAdES podpisoch s vizualizáciou: {0}", (object) pdfWithVisualization);
    }

    /// <summary>
    /// Appends a backslash unless one is already the last character: "archive" becomes "archive\"
    /// and "archive\" is kept. An empty afterSignPath makes the index -1, which throws
    /// IndexOutOfRangeException.
    /// </summary>
    private string GetAfterSignPathSeparator() => this.afterSignPath + (this.afterSignPath[this.afterSignPath.Length - 1] == '\\' ? string.Empty : "\\");

    /// <summary>
    /// Runs only after an output file has been written, with one file in per-file mode or all files
    /// in together mode. Each file has its own try, so a locked or missing file is logged and the
    /// others are still handled. PonechatSuborVPriecinku matches neither branch and leaves the
    /// files where they are.
    /// </summary>
    private void OperationsOnFilesAfterSign(List<DocumentToSignUpModel> files)
    {
      foreach (DocumentToSignUpModel file in files)
      {
        try
        {
          if (this.afterSignAction == DoSignUp.inFilesAfterSign.VymazatSuborPoPodpisani)
          {
            DBulkSignerLogger.logger.DebugFormat("VYMAZANIE PODPISANÉHO: {0}", (object) file.FullFileName);
            System.IO.File.Delete(file.FullFileName);
          }
          else if (this.afterSignAction == DoSignUp.inFilesAfterSign.PresunutSuborPoPodpisani)
          {
            // The destination keeps only the bare file name, so two inputs with the same name from
            // different folders end up at the same target.
            string destFileName = this.GetAfterSignPathSeparator() + file.FileName;
            DBulkSignerLogger.logger.DebugFormat("PRESUNIE PODPISANÉHO: Zdroj {0}; Cieľ {1}", (object) file.FullFileName, (object) destFileName);
            // The move is a copy with overwrite followed by a delete, so a file of that name
            // already in the archive is replaced. If the delete fails after the copy, the file
            // remains in both places and only a log entry records it.
            System.IO.File.Copy(file.FullFileName, destFileName, true);
            System.IO.File.Delete(file.FullFileName);
          }
        }
        catch (Exception ex)
        {
          DBulkSignerLogger.logger.Error((object) "Problém pri operáciach vstupného adresára.", ex);
        }
      }
    }

    /// <summary>
    /// Reads one input file in full and wraps it as an Object64Filename. Content64 is base64 only
    /// for the extensions compared here. Every other file, XML included, is decoded to text with
    /// its byte-order mark removed, so each caller must know per type whether Content64 holds
    /// base64 or text.
    /// </summary>
    private Object64Filename TSSubRuleForExistingXadesSignatures(
      DocumentToSignUpModel file)
    {
      DBulkSignerLogger.logger.DebugFormat("TS pravidlo pre potenciálne XAdES podpisy {0}", (object) file.FullFileName);
      string extension = Path.GetExtension(file.FileName).ToLower();
      // The lower-cased extension is compared with the Constants values. PDF has to stay in this
      // group, because IsAlreadySignedDocument and SignUpTogetherPAdES decode Content64 with
      // Convert.FromBase64String.
      bool flag = extension == Constants._DOCX || extension == Constants._PDF || extension == Constants._PNG || extension == Constants._TXT || extension == Constants._ZIP;
      DBulkSignerLogger.logger.DebugFormat("Extension: {0}; IsSubRule4: {1}", (object) extension, (object) flag);
      byte[] Content = this.FileToByteArray(file.FullFileName);
      return new Object64Filename()
      {
        FileName = file.FileName,
        FullFileName = file.FullFileName,
        Content64 = flag ? ContentTo64Base.MemoContentTo64Base(Content) : Tools.RemoveBOM(ContentTo64Base.ConvertToStringByEncoding(Content))
      };
    }

    /// <summary>
    /// Loads every selected file into memory, in input order, before any signing starts. Used only
    /// in together mode, where all contents go into one signature.
    /// </summary>
    private List<Object64Filename> Load64FilesToSign(List<DocumentToSignUpModel> vstupneSubory)
    {
      DBulkSignerLogger.logger.Debug((object) "Vstupné súbory pre podpísanie načítať.");
      List<Object64Filename> files = new List<Object64Filename>();
      vstupneSubory.ForEach((Action<DocumentToSignUpModel>) (file => files.Add(this.TSSubRuleForExistingXadesSignatures(file))));
      return files;
    }

    /// <summary>
    /// File.ReadAllBytes throws for a missing or locked file. Nothing here catches that, so
    /// Process's general catch ends the run.
    /// </summary>
    private byte[] FileToByteArray(string filePath)
    {
      DBulkSignerLogger.logger.Debug((object) "Súbor na pole bajtov.");
      return System.IO.File.ReadAllBytes(filePath);
    }

    /// <summary>
    /// Adds one new input file to the active signature object. The adder is chosen from the MIME
    /// type that DoSignUpHelper derives from the file name alone. DOCX content goes through a text
    /// adder. An unsupported type throws a plain Exception, which escapes SignDocument and stops
    /// the whole Process loop.
    /// </summary>
    private void AddObjectByType(Object64Filename file)
    {
      switch (DoSignUpHelper.GetDocumentMimeType(file.FileName))
      {
        case Constants._TEXT_XML:
          string namespaceUri;
          IEFormMetada eFormularObject;
          // XML needs form metadata first. The root element's namespace selects the form
          // definition whose XSD and XSLT are embedded with the object.
          DoSignUp.ParseXmlToGetParameters(file.Content64, out eFormularObject, out namespaceUri, file.FileName, this._config);
          this.TSSubRuleFor_AddObjectByType_XML(file, eFormularObject, namespaceUri);
          break;
        case Constants._IMAGE_PNG:
          this.TSSubRuleFor_AddObjectByType_PNG(file);
          break;
        case Constants._APPLICATION_PDF:
          this.TSSubRuleFor_AddObjectByType_PDF(file);
          break;
        case "image/jpeg":
          this.TSSubRuleFor_AddObjectByType_JPG(file);
          break;
        case Constants._WORD_DOCX:
          this.TSSubRuleFor_AddObjectByType_DOCX(file);
          break;
        case Constants._TEXT_PLAIN:
          this.TSSubRuleFor_AddObjectByType_TXT(file);
          break;
        default:
          throw new Exception(string.Format("Nepodporovaný typ dokumentu: '{0}'.", (object) file.FileName));
      }
    }

    /// <summary>
    /// Re-adds an object taken from an existing XAdES signature, so that the new signature covers
    /// it again. MIME types are compared exactly with literal strings, and JPEG or DOCX objects are
    /// refused here.
    /// </summary>
    private void AddObjectByType(SignedObjectInfo signedObj)
    {
      string mimeType = signedObj.MimeType;
      if (!(mimeType == "text/xml"))
      {
        if (!(mimeType == "application/pdf"))
        {
          if (!(mimeType == "image/png"))
          {
            if (!(mimeType == "text/plain"))
              throw new Exception(string.Format("Nepodporovaný typ objektu: '{0}'.", (object) signedObj.ObjectId));
            this.TSSubRuleFor_AddObjectByType_TXT(signedObj);
          }
          else
            this.TSSubRuleFor_AddObjectByType_PNG(signedObj);
        }
        else
          this.TSSubRuleFor_AddObjectByType_PDF(signedObj);
      }
      else
      {
        string namespaceUri;
        IEFormMetada eFormularObject;
        // For existing objects the ObjectIdentifier is passed where a file name is expected, so
        // form lookup errors name the object rather than the file.
        DoSignUp.ParseXmlToGetParameters(signedObj.Data, out eFormularObject, out namespaceUri, signedObj.ObjectIdentifier, this._config);
        this.TSSubRuleFor_AddObjectByType_XML(signedObj, eFormularObject, namespaceUri);
      }
    }

    /// <summary>
    /// Re-adds an object from an existing ASiC-E container to the BP signature object. MIME types
    /// are matched with Contains, so a type that carries parameters, such as a charset, still
    /// matches.
    /// </summary>
    private void AddObjectByType(Lorbenia.Beldebex.AsicFactory.SignedObjectInfo signedObj)
    {
      if (signedObj.MimeType.Contains(Constants._TEXT_XML))
      {
        // The base64 data is loaded into an XmlDataContainer, and its XdcXMLData, not the raw
        // data, is what gets parsed for form metadata.
        XmlDataContainer xmlDataContainer = new XmlDataContainer();
        xmlDataContainer.Initialize2(signedObj.DataB64);
        string namespaceUri;
        IEFormMetada eFormularObject;
        DoSignUp.ParseXmlToGetParameters(xmlDataContainer.XdcXMLData, out eFormularObject, out namespaceUri, signedObj.ObjectPathName, this._config);
        this.TSSubRuleFor_AddObjectByType_XML(signedObj, eFormularObject, namespaceUri);
      }
      else if (signedObj.MimeType.Contains(Constants._APPLICATION_PDF))
        this.TSSubRuleFor_AddObjectByType_PDF(signedObj);
      else if (signedObj.MimeType.Contains(Constants._IMAGE_PNG))
        this.TSSubRuleFor_AddObjectByType_PNG(signedObj);
      else if (signedObj.MimeType.Contains(Constants._TEXT_PLAIN))
        this.TSSubRuleFor_AddObjectByType_TXT(signedObj);
      else
        throw new Exception(string.Format("Nepodporovaný typ objektu: '{0}'.", (object) signedObj.ObjectIdentifier));
    }

    /// <summary>
    /// Together-mode worker: adds every file to one signature object and signs once. The out lists
    /// are replaced by the ones that SignDocument returns. A failure while adding an object does
    /// not reach these lists; it throws instead.
    /// </summary>
    private string GetSignUpTogetherPart(
      IEnumerable<Object64Filename> sada64Dokumentov,
      out List<string> errorList,
      out List<string> detailInfoList,
      LicenseType? licenseType)
    {
      errorList = new List<string>();
      detailInfoList = new List<string>();
      // useXades takes precedence over usePades. This path never calls SignUpTogetherPAdES, so the
      // flags matter here only for later checks in Process.
      if (this.useXades)
        this.usePades = false;
      // EkrRezim forces the _XADES11 profile by writing into the shared configuration, and the
      // change lasts for the rest of the instance's use.
      if (this._config.VseobecneNastavenia.EkrRezim)
      {
        this._config.ParameterePodpisu.SignatureProfile.Kod = Constants._XADES11;
        this.usePades = false;
        this.useXades = true;
      }
      // Count enumerates the sequence once more; the list that Process passes in is already built.
      DBulkSignerLogger.logger.InfoFormat("Počet súborov v množine na podpísanie: {0}", (object) sada64Dokumentov.Count<Object64Filename>());
      foreach (Object64Filename source in sada64Dokumentov)
      {
        DBulkSignerLogger.logger.InfoFormat("Informácie o vstupnom súbore {0}:\r\nObsah z {1};\r\nPrípona: {2}", (object) source.FileName, (object) source.FileName, (object) Path.GetExtension(source.FileName).ToLower());
        this.AddObjectByType(source);
      }
      // Signs with no existing signature and no input file, so EkrRezim wrapping uses the
      // configured DataSignaturesID.
      return this.SignDocument(out errorList, out detailInfoList, licenseType);
    }

    /// <summary>
    /// Per-file signing. A PDF with usePades goes straight to PAdES. Otherwise an already signed
    /// file has the objects of its existing XAdES or ASiC-E signature re-added, and an unsigned
    /// file is added itself; SignUpTogether then signs and, for existing signatures, merges the
    /// result. signatureVersion returns the existing XAdES SignatureVersion for Process's
    /// next_update check and stays null otherwise.
    /// </summary>
    private string SignDocument(
      Object64Filename file,
      out List<string> errorList,
      out List<string> detailInfoList,
      LicenseType? licenseType,
      out string signatureVersion)
    {
      string Cades_data64_string = string.Empty;
      signatureVersion = (string) null;
      errorList = new List<string>();
      detailInfoList = new List<string>();
      if (this.useXades)
        this.usePades = false;
      DBulkSignerLogger.logger.InfoFormat("Informácie o vstupnom súbore {0} - prípona: {1}", (object) file.FileName, (object) Path.GetExtension(file.FileName).ToLower());
      // Computed before EkrRezim switches the profile. For a PDF this also loads the file into the
      // PAdES object.
      bool alreadySignedDocument = this.IsAlreadySignedDocument(file);
      if (this._config.VseobecneNastavenia.EkrRezim)
      {
        this._config.ParameterePodpisu.SignatureProfile.Kod = Constants._XADES11;
        this.usePades = false;
        this.useXades = true;
      }
      List<string> signErrors;
      List<string> signDetails;
      // The MIME type here comes from the file name only, because the byte array passed is null.
      if (Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common.MimeType.GetMimeType((byte[]) null, file.FileName) == Constants._APPLICATION_PDF && this.usePades)
      {
        Cades_data64_string = this.SignUpTogetherPAdES(out signErrors, out signDetails, licenseType, file);
      }
      else
      {
        if (alreadySignedDocument)
        {
          ISignatureProperties parameterePodpisu = this._config.ParameterePodpisu;
          // An already signed PDF is refused when PAdES is off. The file ends with this error and
          // empty content, and nothing is added to any signature object.
          if (!this.usePades && Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common.MimeType.GetMimeType((byte[]) null, file.FileName) == Constants._APPLICATION_PDF)
          {
            errorList.Add("PAdES nepodpisuje už podpísaný dokument.");
            return string.Empty;
          }
          // For the ASiC profile an existing signature must sit in an ASiC container; for the
          // XAdES profiles it must be a BELDEBEX structure. A mismatch ends this file with an error and
          // empty content.
          if (parameterePodpisu.SignatureProfile.Kod == Constants._ASIC && this.IsAlreadySignedDocument(file))
          {
            if (!DoSignUpHelper.IsAsic(file.Content64))
            {
              errorList.Add("Chyba pri podpisovaní vybraného súboru (Štruktúra kontajnera nie je ASiC).");
              return string.Empty;
            }
          }
          else if (parameterePodpisu.SignatureProfile.Kod == Constants._XADES20 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES11 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES10)
          {
            if (this.IsAlreadySignedDocument(file) && !DoSignUpHelper.IsBeldebex(file.Content64))
            {
              errorList.Add("Chyba pri podpisovaní vybraného súboru (Štruktúra kontajnera nie je XAdES).");
              return string.Empty;
            }
          }
          // Under the XAdES profiles the new signature has to cover every object of the existing
          // one, so the objects are collected first and then re-added one by one.
          if (parameterePodpisu.SignatureProfile.Kod == Constants._XADES20 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES11 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES10)
          {
            Dictionary<string, SignedObjectInfo> dictionary = new Dictionary<string, SignedObjectInfo>();
            this._beldebex = new Extender();
            // When the content is not a bare data envelope, objects are gathered from every
            // signature in it. An ObjectId that appears in several signatures is kept once, using
            // the first one seen.
            if (!DoSignUpHelper.IsBeldebexDataEnvelope(file.Content64))
            {
              List<SignatureInfo> signatureInfoList = this._beldebex.GetDataSignaturesInfo(file.Content64).SignatureInfoList;
              // The null-conditional chain leaves signatureVersion null when the envelope info or
              // any part of it is missing.
              signatureVersion = this._beldebex.GetDataEnvelopeInfo(file.Content64)?.SignatureInfo?.SignatureVersion;
              foreach (SignatureInfo signatureInfo in signatureInfoList)
              {
                foreach (SignedObjectInfo signedObjectInfo in signatureInfo.SignedObjectInfoList)
                {
                  if (!dictionary.ContainsKey(signedObjectInfo.ObjectId))
                    dictionary.Add(signedObjectInfo.ObjectId, signedObjectInfo);
                }
              }
            }
            else
            {
              DataEnvelopeInfo dataEnvelopeInfo = this._beldebex.GetDataEnvelopeInfo(file.Content64);
              // ToDictionary throws ArgumentException if two objects in the envelope share an
              // ObjectId, and that ends the whole run through Process's general catch.
              dictionary = dataEnvelopeInfo?.SignatureInfo?.SignedObjectInfoList?.ToDictionary<SignedObjectInfo, string, SignedObjectInfo>((Func<SignedObjectInfo, string>) (si => si.ObjectId), (Func<SignedObjectInfo, SignedObjectInfo>) (si => si));
              signatureVersion = this._beldebex.GetDataEnvelopeInfo(file.Content64)?.SignatureInfo?.SignatureVersion;
            }
            foreach (SignedObjectInfo signedObjectInfo in dictionary.Values)
            {
              // The PDF conformance level of each existing object is stored under its ObjectId
              // before the object is added again. The dictionary lives for the whole run, and a
              // key that is already present is overwritten.
              this._PDFButaConformCollection[signedObjectInfo.ObjectId] = DoSignUpHelper.GetConformanceLevel(signedObjectInfo.VerifDataObjectParams.SingleOrDefault<KeyValuePair<string, string>>((Func<KeyValuePair<string, string>, bool>) (v => v.Key == "pdf_compliance")).Value);
              this.AddObjectByType(signedObjectInfo);
            }
          }
          else
          {
            // Every non-XAdES profile is treated as ASiC here. The container is parsed from the
            // base64 content together with the file name.
            this._beldebexAsic = new Lorbenia.Beldebex.AsicFactory.AsicFactory();
            this._beldebexAsic.Initialize(Constants._SECURITY_CONTEXT, file.Content64, file.FileName);
            if (!this._beldebexAsic.IsInitialized())
            {
              // An unrecognised container records an error but does not return. Signing still
              // runs, and the recorded error makes Process write a failure file for this input.
              errorList.Add("Chyba pri podpisovaní vybraného súboru (Nepodporovaný formát dokumentu).");
            }
            else if (this._beldebexAsic.GetType() == Lorbenia.Beldebex.AsicFactory.AsicType.ASIC_E_XADES)
            {
              Dictionary<string, Lorbenia.Beldebex.AsicFactory.SignedObjectInfo> dictionary;
              // DoSignUpHelper removes duplicate objects before they are re-added to the BP
              // signature object.
              DoSignUpHelper.GetUniqueSignedObjectsList_ASIC(out dictionary, this._beldebexAsic);
              foreach (Lorbenia.Beldebex.AsicFactory.SignedObjectInfo obj in dictionary.Values)
                this.AddObjectByType(obj);
            }
            else
              throw new Exception(string.Format("Vytvorenie elektronického podpisu nie je podporované pre tento dokument", Array.Empty<object>()));
            _ = this._beldebexAsic.GetInfo().SignatureInfoList;
          }
        }
        else
        {
          // Replaces any Extender left over from the previous file before the unsigned file is
          // added as a new object.
          this._beldebex = new Extender();
          this.AddObjectByType(file);
        }
        // alreadySignedDocument is passed as isdataSignature, which tells SignUpTogether to merge
        // the new signature into the existing content of file.
        Cades_data64_string = this.SignUpTogether(out signErrors, out signDetails, licenseType, alreadySignedDocument, file);
      }
      // signErrors is assigned only on the PAdES or SignUpTogether path; the early returns above
      // leave before it is read.
      errorList.AddRange((IEnumerable<string>) signErrors);
      detailInfoList.AddRange((IEnumerable<string>) signDetails);
      return Cades_data64_string;
    }

    /// <summary>
    /// Called by Process after each non-PAdES file and at the end of together mode. Only the object
    /// for the active profile family is replaced, and only if Process has already created it. The
    /// PAdES object and _beldebex are left as they are.
    /// </summary>
    private void RefreshSignatureObject()
    {
      ISignatureProperties parameterePodpisu = this._config.ParameterePodpisu;
      if (parameterePodpisu.SignatureProfile.Kod == Constants._XADES20 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES11 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES10)
      {
        if (this._KepSignature != null)
        {
          // A new XadesSignature bound to the current signer drops every object that was added for
          // the previous file.
          this._KepSignature = new XadesSignature();
          this._KepSignature.SetSigner((Lorbenia.Kep.DSigner.Signers.ISigner) SignerProvider.GetSigner());
        }
      }
      else if (this._KepBpSignature != null)
      {
        this._KepBpSignature = new XadesBpSignature();
        this._KepBpSignature.SetSigner((Lorbenia.Kep.DSigner.Signers.ISigner) SignerProvider.GetSigner());
      }
      this._KepSignUpErrorCollection.Clear();
    }

    /// <summary>
    /// The error text is the DSignerException message, then a blank line, then its data.
    /// </summary>
    private string GetExceptionInfo(global::Lorbenia.Kep.DSigner.Error.DSignerException ex) => ex.GetMessage() + Environment.NewLine + Environment.NewLine + ex.GetData();

    /// <summary>
    /// Signs everything already added to the active signature object and returns the result as a
    /// string: signed XML for the XAdES profiles, a base64 ASiC container otherwise. Later steps
    /// add a timestamp and DataSignatures wrapping, each replacing that string. Only
    /// DSignerException is caught here, so other exceptions, including a missing TSA response, end
    /// the Process run. The last parameter is the input file.
    /// </summary>
    private string SignUpTogether(
      out List<string> errorList,
      out List<string> detailInfoList,
      LicenseType? licenseType,
      bool isdataSignature,
      Object64Filename signatureTimeStampFileContent)
    {
      errorList = new List<string>();
      detailInfoList = new List<string>();
      string input = string.Empty;
      ISignatureProperties parameterePodpisu = this._config.ParameterePodpisu;
      Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses.ITsaServer casovaPecatkaServer = this._config.CasovaPecatkaServer;
      DBulkSignerLogger.logger.Info((object) "Podpísanie pod spoločným podpisom.");
      DBulkSignerLogger.logger.InfoFormat("Bol získaný ElPodpis: {0}", (object) parameterePodpisu.SignatureProfile.Nazov);
      try
      {
        // For a STANDARD licence the signer is set up again before every signature. The nullable
        // comparison is true only when a value is present and equals STANDARD.
        if (licenseType.GetValueOrDefault() == LicenseType.STANDARD && licenseType.HasValue)
          SignerProvider.InitializeSigner();
        if (parameterePodpisu.SignatureProfile.Kod == Constants._XADES20 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES11 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES10)
        {
          // Each DateTime.Now call is separate, so a logged ID can differ by a millisecond from
          // the one passed to Sign below. The format uses hh, a 12-hour hour with no AM/PM marker,
          // so 14:05 is written as 02-05.
          DBulkSignerLogger.logger.DebugFormat("DataEnvelopeID: {0}; DigestAlg: {1}; SigPolicy: {2}; DataEnvelopeID: {3}; DataEnvelopeUri: {4}; DataEnvelopeDescription: {5}", (object) (parameterePodpisu.DataEnvelopeID + DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss-fff")), (object) Enum.GetName(typeof (DigitalnyOdtlacok), (object) parameterePodpisu.DigestAlg), (object) parameterePodpisu.SigPolicy, (object) (string.IsNullOrEmpty(parameterePodpisu.DataEnvelopeID) ? string.Format("id-file-xmldsig-{0}", (object) DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss-fff")) : parameterePodpisu.DataEnvelopeID), (object) parameterePodpisu.DataEnvelopeUri, (object) parameterePodpisu.DataEnvelopeDescription);
          // XAdES 1.0 gets only the envelope ID, digest, policy and certificate. Versions 1.1 and
          // 2.0 also get the data envelope ID, URI and description, and a time-based ID is used
          // when DataEnvelopeID is empty.
          if (parameterePodpisu.SignatureProfile.Kod == Constants._XADES10)
            this._KepSignature.Sign(parameterePodpisu.DataEnvelopeID + DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss-fff"), Enum.GetName(typeof (DigitalnyOdtlacok), (object) parameterePodpisu.DigestAlg), parameterePodpisu.SigPolicy, SignerProvider.GetSigner().GetSelectedSigningCertificate());
          else if (parameterePodpisu.SignatureProfile.Kod == Constants._XADES11)
            this._KepSignature.Sign11(parameterePodpisu.DataEnvelopeID + DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss-fff"), Enum.GetName(typeof (DigitalnyOdtlacok), (object) parameterePodpisu.DigestAlg), parameterePodpisu.SigPolicy, SignerProvider.GetSigner().GetSelectedSigningCertificate(), string.IsNullOrEmpty(parameterePodpisu.DataEnvelopeID) ? string.Format("id-file-xmldsig-{0}", (object) DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss-fff")) : parameterePodpisu.DataEnvelopeID, parameterePodpisu.DataEnvelopeUri, parameterePodpisu.DataEnvelopeDescription);
          else
            this._KepSignature.Sign20(parameterePodpisu.DataEnvelopeID + DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss-fff"), Enum.GetName(typeof (DigitalnyOdtlacok), (object) parameterePodpisu.DigestAlg), parameterePodpisu.SigPolicy, SignerProvider.GetSigner().GetSelectedSigningCertificate(), string.IsNullOrEmpty(parameterePodpisu.DataEnvelopeID) ? string.Format("id-file-xmldsig-{0}", (object) DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss-fff")) : parameterePodpisu.DataEnvelopeID, parameterePodpisu.DataEnvelopeUri, parameterePodpisu.DataEnvelopeDescription);
        }
        else
        {
          DBulkSignerLogger.logger.DebugFormat("ModelDataEnvelopeID: {0}; DigestAlg: {1}; SigPolicy: {2}", (object) (parameterePodpisu.DataEnvelopeID + DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss-fff")), (object) Enum.GetName(typeof (DigitalnyOdtlacok), (object) parameterePodpisu.DigestAlg), (object) parameterePodpisu.SigPolicy);
          // Every non-XAdES profile signs through the BP object, with the same four inputs as
          // XAdES 1.0.
          this._KepBpSignature.Sign(parameterePodpisu.DataEnvelopeID + DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss-fff"), Enum.GetName(typeof (DigitalnyOdtlacok), (object) parameterePodpisu.DigestAlg), parameterePodpisu.SigPolicy, SignerProvider.GetSigner().GetSelectedSigningCertificate());
        }
        DBulkSignerLogger.logger.Info((object) "KEP podpísaný dokument vo formáte CAdES UTF-8.");
        // The BP result is bytes and is base64-encoded; the XAdES result is already XML text.
        input = !(parameterePodpisu.SignatureProfile.Kod == Constants._XADES20 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES11 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES10) ? ContentTo64Base.MemoContentTo64Base(this._KepBpSignature.GetSignatureWithASiCEnvelope()) : this._KepSignature.GetSignedXmlWithEnvelope();
        // The timestamp request is built over the signature just made, so it has to come after
        // Sign and before any DataSignatures wrapping.
        if (this._timeStamp)
        {
          DBulkSignerLogger.logger.Info((object) "Požiadavka o TS podpis.");
          byte[] nextUpdateDeis1;
          if (parameterePodpisu.SignatureProfile.Kod == Constants._XADES20 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES11 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES10)
            nextUpdateDeis1 = this._KepSignature.GetSignatureTimeStampRequest(casovaPecatkaServer.TsaPolicyId, Enum.GetName(typeof (DigitalnyOdtlacok), (object) casovaPecatkaServer.DigestAlg));
          else
            nextUpdateDeis1 = this._KepBpSignature.GetSignatureTimeStampRequest(casovaPecatkaServer.TsaPolicyId, Enum.GetName(typeof (DigitalnyOdtlacok), (object) casovaPecatkaServer.DigestAlg));
          byte[] bytes = (byte[]) null;
          DBulkSignerLogger.logger.DebugFormat("TsaCertLocation: {0}", (object) Enum.GetName(typeof (AuthentifikacnyCertifikat), (object) casovaPecatkaServer.TsaCertLocation));
          // AccetpInvalidSSL is passed straight to the client. How the TSA is reached depends on
          // TsaCertLocation: a certificate from the store, basic authentication, or otherwise a
          // PFX file.
          SignatureClient signatureClient = new SignatureClient(casovaPecatkaServer.AccetpInvalidSSL);
          if (casovaPecatkaServer.TsaCertLocation == AuthentifikacnyCertifikat.CertStore)
            bytes = signatureClient.SignWithStoreCertificate(nextUpdateDeis1, casovaPecatkaServer.TsaAuthCertIssuer, casovaPecatkaServer.TsaAuthCertSerialNumber, casovaPecatkaServer.Uri);
          else if (casovaPecatkaServer.TsaCertLocation == AuthentifikacnyCertifikat.BasicAuthentification)
            bytes = signatureClient.PostSignatureRequest(nextUpdateDeis1, (X509CertificateCollection) null, casovaPecatkaServer.TsaBasicAuthUserName, casovaPecatkaServer.TsaBasicAuthPassword, casovaPecatkaServer.Uri);
          else
          {
            // The PFX password is stored encrypted. PasswordProtectionHelper is tried first, and
            // StringCipher only when that returns null. PersistKeySet keeps the imported private
            // key in the user key store after this call.
            byte[] rawData = System.IO.File.ReadAllBytes(casovaPecatkaServer.TsaPfxPath);
            StringCipher stringCipher = new StringCipher();
            X509Certificate2Collection certificate2Collection = new X509Certificate2Collection();
            certificate2Collection.Import(rawData, PasswordProtectionHelper.Decrypt(casovaPecatkaServer.TsaPfxPassword) ?? stringCipher.Decrypt(casovaPecatkaServer.TsaPfxPassword), X509KeyStorageFlags.UserKeySet | X509KeyStorageFlags.PersistKeySet);
            bytes = signatureClient.SignWithCertificates(nextUpdateDeis1, (X509CertificateCollection) certificate2Collection, casovaPecatkaServer.Uri);
          }
          // A null response throws a plain Exception. This method does not catch it, so the batch
          // ends in Process's general catch.
          if (bytes == null)
            throw new Exception("Chyba pri pripájaní cez SSL/TLS autentifikáciu klient-server.");
          // The timestamp token is merged into the signature object, and input is rebuilt from it,
          // replacing the result without a timestamp.
          if (parameterePodpisu.SignatureProfile.Kod == Constants._XADES20 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES11 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES10)
            this._KepSignature.CreateXAdESBeldebexT(bytes, (byte[]) null);
          else
            this._KepBpSignature.CreateXAdESBeldebexBpT(bytes, (byte[]) null);
          DBulkSignerLogger.logger.Info((object) "Dokument vo formáte CAdES UTF-8 s TS podpisom.");
          input = !(parameterePodpisu.SignatureProfile.Kod == Constants._XADES20 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES11 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES10) ? ContentTo64Base.MemoContentTo64Base(this._KepBpSignature.GetSignatureAndTimeStampWithASiCEnvelope()) : this._KepSignature.GetSignedXmlWithEnvelopeAndTimeStamp();
          DBulkSignerLogger.logger.DebugFormat("Bolo získané TS: {0}", (object) parameterePodpisu.SignatureProfile.Nazov);
        }
        if (this._config.VseobecneNastavenia.EkrRezim)
        {
          // EKR mode wraps the signature in a new DataSignatures. Its ID is the last '_' segment
          // of the file name minus four characters; for example, "x_12345.xml" gives "12345".
          // Without an input file, the configured DataSignaturesID is used.
          string str1 = parameterePodpisu.DataSignaturesID;
          if (signatureTimeStampFileContent != null)
          {
            string[] strArray = signatureTimeStampFileContent.FileName.Split('_');
            // A file name without '_' uses the whole name. A last segment shorter than four
            // characters throws ArgumentOutOfRangeException.
            str1 = strArray[strArray.Length - 1].Substring(0, strArray[strArray.Length - 1].Length - 4);
          }
          // A new Extender is created here, so any earlier _beldebex state, including its
          // ErrorMessage, is discarded.
          this._beldebex = new Extender();
          // Extender calls report success as 0. Any other value leaves input unchanged and records
          // _beldebex.ErrorMessage as an error.
          if (this._beldebex.CreateNewDataSignatures(input, parameterePodpisu.DataSignaturesUri, str1, parameterePodpisu.DataSignaturesDescription, "1.1") == 0)
            input = this._beldebex.DataSignatures;
          else
            this.DsError(ref errorList, "Chyba pri pripájaní nového enveloped obálky dát");
        }
        else if (isdataSignature)
        {
          if (parameterePodpisu.SignatureProfile.Kod == Constants._XADES20 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES11 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES10)
          {
            // For a bare data envelope, a new DataSignatures is built around it and the new
            // envelope is appended. For an existing DataSignatures, that document is loaded and
            // the new envelope is appended to it. The element name follows the active XAdES
            // profile (Extender takes it as the DataSignatures version "1.0", "1.1" or "2.0").
            if (DoSignUpHelper.IsBeldebexDataEnvelope(signatureTimeStampFileContent.Content64))
            {
              string localName = string.Empty;
              if (parameterePodpisu.SignatureProfile.Kod == Constants._XADES10)
                localName = "1.0";
              else if (parameterePodpisu.SignatureProfile.Kod == Constants._XADES11)
                localName = "1.1";
              else if (parameterePodpisu.SignatureProfile.Kod == Constants._XADES20)
                localName = "2.0";
              // A new DataSignatures is first built around the existing envelope, and the freshly
              // signed envelope is then added to Extender's own DataSignatures result.
              if (this._beldebex.CreateNewDataSignatures(signatureTimeStampFileContent.Content64, parameterePodpisu.DataSignaturesUri, parameterePodpisu.DataSignaturesID, parameterePodpisu.DataSignaturesDescription, localName) == 0)
              {
                if (this._beldebex.AddDataEnvelopeToExistingDataSignatures(this._beldebex.DataSignatures, input) == 0)
                  input = this._beldebex.DataSignatures;
                else
                  this.DsError(ref errorList, "Chyba pri pripájaní nového enveloped obálky dát");
              }
              else
                this.DsError(ref errorList, "Chyba pri pripájaní nového enveloped obálky dát");
            }
            else if (this._beldebex.InsertDataSignatures(signatureTimeStampFileContent.Content64) == 0)
            {
              // The existing file content, not Extender's state, is passed as the target; the
              // merged document is read back from DataSignatures.
              if (this._beldebex.AddDataEnvelopeToExistingDataSignatures(signatureTimeStampFileContent.Content64, input) == 0)
                input = this._beldebex.DataSignatures;
              else
                this.DsError(ref errorList, "Chyba pri pripájaní nového enveloped obálky dát");
            }
            else
              this.DsError(ref errorList, "Chyba pri pripájaní nového enveloped obálky dát");
          }
          else
          {
            // Reinitialised without content, after which JoinContainers combines the new container
            // with the existing one. SignDocument must already have set _beldebexAsic, and it does
            // so for an already signed file under a non-XAdES profile.
            this._beldebexAsic.Initialize(Constants._SECURITY_CONTEXT);
            if (this._beldebexAsic.IsInitialized())
            {
              string joinedContainer;
              this._beldebexAsic.JoinContainers(input, signatureTimeStampFileContent.Content64, out joinedContainer);
              input = joinedContainer;
            }
            else
              this.DsError(ref errorList, "Chyba pri pripájaní nového enveloped obálky dát");
          }
        }
        else if (this._config.ParameterePodpisu.IsDataSignature)
        {
          // Unsigned input with IsDataSignature: XAdES results are wrapped in a new DataSignatures
          // using the configured ID, while BP results stay as they are.
          if (parameterePodpisu.SignatureProfile.Kod == Constants._XADES20 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES11 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES10)
          {
            // In together mode no Extender has been created yet, so one is made here.
            if (this._beldebex == null)
              this._beldebex = new Extender();
            string localName = string.Empty;
            if (parameterePodpisu.SignatureProfile.Kod == Constants._XADES10)
              localName = "1.0";
            else if (parameterePodpisu.SignatureProfile.Kod == Constants._XADES11)
              localName = "1.1";
            else if (parameterePodpisu.SignatureProfile.Kod == Constants._XADES20)
              localName = "2.0";
            if (this._beldebex.CreateNewDataSignatures(input, parameterePodpisu.DataSignaturesUri, parameterePodpisu.DataSignaturesID, parameterePodpisu.DataSignaturesDescription, localName) == 0)
              input = this._beldebex.DataSignatures;
            else
              this.DsError(ref errorList, "Chyba pri pripájaní nového enveloped obálky dát");
          }
        }
        DBulkSignerLogger.logger.DebugFormat("Časový podpis pripojený k XAdES podpisu: {0}", (object) parameterePodpisu.SignatureProfile.Nazov);
      }
      catch (global::Lorbenia.Kep.DSigner.Error.DSignerException ex)
      {
        // A SignerException clears the shared signer in SignerProvider. The error then goes into
        // errorList, and input keeps whatever was produced before the failure, which Process
        // writes to the error output.
        if (ex is global::Lorbenia.Kep.DSigner.Error.SignerException)
          SignerProvider.SetSigner((Pkcs11BulkSignerExt) null);
        this.DsError(ref errorList, "Chyba pri podpisovaní (spoločný podpis).", parameterePodpisu.SignatureProfile, ex);
      }
      return input;
    }

    /// <summary>
    /// Looks up form details in EFORM.XML from AdresarFormularovEKR by following a chain of tables.
    /// Konsolidačný celok gives KODKC, Rok gives KODKR, Zverejnenie gives OPISKR, Zverejnenie_XSD
    /// gives KODKS, and XSD supplies the outputs. Each step uses DataTable.Select with the UCINNAOD
    /// and ROKPOCATKU conditions built below. A step that finds nothing logs an error and returns
    /// false, and any exception is logged and also gives false.
    /// </summary>
    private static bool Db64_Load(
      ConfigurationDBulkSigner config,
      string digData,
      out string urlConset_,
      out string eFormPopis_,
      out string popisFormulara,
      out string xsdUri,
      out string xsdData64,
      out string signUri64,
      out string xsltData64,
      out string xsltUri)
    {
      eFormPopis_ = string.Empty;
      popisFormulara = string.Empty;
      xsdUri = string.Empty;
      xsdData64 = string.Empty;
      signUri64 = string.Empty;
      xsltData64 = string.Empty;
      xsltUri = string.Empty;
      // urlConset_ returns the code that was actually searched, which is digData unless the
      // shortened retry below is used.
      urlConset_ = digData;
      try
      {
        DataSet dataSet = new DataSet();
        dataSet.ReadXml(Path.Combine(config.VseobecneNastavenia.AdresarFormularovEKR, "EFORM.XML"));
        DataRow[] rows;
        int num1 = -1;
        int num2 = -1;
        int num3 = -1;
        // The filter text is concatenated from parts, and digData is inserted between quotes
        // unescaped. A quote inside digData breaks the expression, Select throws, and the method
        // returns false.
        DataTable table1 = dataSet.Tables["Konsolidačný celok[el.form]"];
        string[] strArray1 = new string[5]
        {
          "Z_USTAVU_KODZ = '",
          digData,
          "' AND KODKC <> -1 AND UCINNAOD <= cast('",
          null,
          null
        };
        DateTime now = DateTime.Now;
        strArray1[3] = now.ToString("yyyy-MM-dd");
        strArray1[4] = "' and ROKPOCATKU <> 9999";
        rows = table1.Select(string.Concat(strArray1));
        // When the full code finds nothing, the search is retried with its last two characters
        // dropped, so "12345" becomes "123". A code shorter than two characters throws, which
        // returns false.
        if (rows.Length == 0)
        {
          urlConset_ = digData.Substring(0, digData.Length - 2);
          DataTable table2 = dataSet.Tables["Konsolidačný celok[el.form]"];
          string[] strArray2 = new string[5]
          {
            "Z_USTAVU_KODZ = '",
            urlConset_,
            "' AND KODKC <> -1 AND UCINNAOD <= cast('",
            null,
            null
          };
          now = DateTime.Now;
          strArray2[3] = now.ToString("yyyy-MM-dd");
          strArray2[4] = "' and ROKPOCATKU <> 9999";
          rows = table2.Select(string.Concat(strArray2));
        }
        // Picks the first row that has no UCINNADO value, or whose UCINNADO is now or later; rows
        // that have already expired are skipped. With row A expired and row B without an end date,
        // B is chosen.
        for (int index = 0; index < rows.Length; ++index)
        {
          if (rows[index].Table.Columns.Contains("UCINNADO") && rows[index]["UCINNADO"].ToString().Length > 0)
          {
            DateTime dateTime = DateTime.Parse(rows[index]["UCINNADO"].ToString());
            now = DateTime.Now;
            if (!(dateTime >= now))
              continue;
            num1 = Convert.ToInt32(rows[index]["KODKC"].ToString());
            break;
          }
          num1 = Convert.ToInt32(rows[index]["KODKC"].ToString());
          break;
        }
        if (num1 == -1)
        {
          DBulkSignerLogger.logger.Error((object) "Požadovaný formulár nebol nájdený.");
          return false;
        }
        // KODKC is inserted unquoted, as a number, whereas the KODKR filters that follow put it in
        // quotes.
        DataTable table3 = dataSet.Tables["Rok[el.form]"];
        string[] strArray3 = new string[5]
        {
          "KODKC = ",
          num1.ToString(),
          " AND UCINNAOD <= cast('",
          null,
          null
        };
        now = DateTime.Now;
        strArray3[3] = now.ToString("yyyy-MM-dd");
        strArray3[4] = "' and ROKPOCATKU <> 9999";
        rows = table3.Select(string.Concat(strArray3));
        for (int index = 0; index < rows.Length; ++index)
        {
          if (rows[index].Table.Columns.Contains("UCINNADO") && rows[index]["UCINNADO"].ToString().Length > 0)
          {
            DateTime dateTime = DateTime.Parse(rows[index]["UCINNADO"].ToString());
            now = DateTime.Now;
            if (!(dateTime >= now))
              continue;
            num2 = Convert.ToInt32(rows[index]["KODKR"].ToString());
            break;
          }
          num2 = Convert.ToInt32(rows[index]["KODKR"].ToString());
          break;
        }
        if (num2 == -1)
        {
          DBulkSignerLogger.logger.Error((object) "Požadovaný formulár nebol nájdený.");
          return false;
        }
        DataTable table4 = dataSet.Tables["Zverejnenie[el.form]"];
        string[] strArray4 = new string[5]
        {
          "KODKR = '",
          num2.ToString(),
          "' AND UCINNAOD <= cast('",
          null,
          null
        };
        now = DateTime.Now;
        strArray4[3] = now.ToString("yyyy-MM-dd");
        strArray4[4] = "' and ROKPOCATKU <> 9999";
        rows = table4.Select(string.Concat(strArray4));
        for (int index = 0; index < rows.Length; ++index)
        {
          if (rows[index].Table.Columns.Contains("UCINNADO") && rows[index]["UCINNADO"].ToString().Length > 0)
          {
            DateTime dateTime = DateTime.Parse(rows[index]["UCINNADO"].ToString());
            now = DateTime.Now;
            if (!(dateTime >= now))
              continue;
            eFormPopis_ = rows[index]["OPISKR"].ToString();
            break;
          }
          eFormPopis_ = rows[index]["OPISKR"].ToString();
          break;
        }
        // An OPISKR value that is itself empty also counts as not found.
        if (eFormPopis_ == string.Empty)
        {
          DBulkSignerLogger.logger.Error((object) "Požadovaný formulár nebol nájdený.");
          return false;
        }
        DataTable table5 = dataSet.Tables["Zverejnenie_XSD[el.form]"];
        string[] strArray5 = new string[5]
        {
          "KODKZ = '",
          num2.ToString(),
          "' AND UCINNAOD <= cast('",
          null,
          null
        };
        now = DateTime.Now;
        strArray5[3] = now.ToString("yyyy-MM-dd");
        strArray5[4] = "' and ROKPOCATKU <> 9999";
        rows = table5.Select(string.Concat(strArray5));
        for (int index = 0; index < rows.Length; ++index)
        {
          if (rows[index].Table.Columns.Contains("UCINNADO") && rows[index]["UCINNADO"].ToString().Length > 0)
          {
            DateTime dateTime = DateTime.Parse(rows[index]["UCINNADO"].ToString());
            now = DateTime.Now;
            if (!(dateTime >= now))
              continue;
            num3 = Convert.ToInt32(rows[index]["KODKS"].ToString());
            break;
          }
          num3 = Convert.ToInt32(rows[index]["KODKS"].ToString());
          break;
        }
        if (num3 == -1)
        {
          DBulkSignerLogger.logger.Error((object) "Požadovaný formulár nebol nájdený.");
          return false;
        }
        DataTable table6 = dataSet.Tables["XSD[el.form]"];
        string[] strArray6 = new string[5]
        {
          "KODKS = ",
          num3.ToString(),
          " AND UCINNAOD <= cast('",
          null,
          null
        };
        now = DateTime.Now;
        strArray6[3] = now.ToString("yyyy-MM-dd");
        strArray6[4] = "' and ROKPOCATKU <> 9999";
        rows = table6.Select(string.Concat(strArray6));
        // Reset so that the check below reflects a row found in XSD[el.form], not the KODKS found
        // before it.
        num3 = -1;
        for (int index = 0; index < rows.Length; ++index)
        {
          if (rows[index].Table.Columns.Contains("UCINNADO") && rows[index]["UCINNADO"].ToString().Length > 0)
          {
            DateTime dateTime = DateTime.Parse(rows[index]["UCINNADO"].ToString());
            now = DateTime.Now;
            if (!(dateTime >= now))
              continue;
            num3 = Convert.ToInt32(rows[index]["KODKC"].ToString());
            break;
          }
          num3 = Convert.ToInt32(rows[index]["KODKC"].ToString());
          break;
        }
        if (num3 == -1)
        {
          DBulkSignerLogger.logger.Error((object) "Požadovaný formulár nebol nájdený.");
          return false;
        }
        // The six outputs come from rows[0] of the XSD[el.form] selection. Columns are read as
        // strings, so the XSD and XSL contents stay exactly as stored.
        popisFormulara = rows[0]["POPIS"].ToString();
        xsdUri = rows[0]["XSDURI"].ToString();
        xsdData64 = rows[0]["OBSAHXSD"].ToString();
        signUri64 = rows[0]["PODPISURI"].ToString();
        xsltData64 = rows[0]["OBSAHXSL"].ToString();
        xsltUri = rows[0]["XSLURI"].ToString();
        return true;
      }
      catch (Exception ex)
      {
        DBulkSignerLogger.logger.Error((object) ("Xsd Chyba: " + ex.Message));
        return false;
      }
    }

    /// <summary>
    /// Creates a PAdES signature for one PDF and returns the signed PDF as base64, or an empty
    /// string when signing fails. Location, contact and reason come from the global configuration.
    /// With pdfWithVisualization, a visible appearance is placed from an existing field, a per-file
    /// position or the configured position sets. With _timeStamp the PAdES-T result replaces the
    /// plain signature.
    /// </summary>
    private string SignUpTogetherPAdES(
      out List<string> errorList,
      out List<string> detailInfoList,
      LicenseType? licenseType,
      Object64Filename file)
    {
      errorList = new List<string>();
      detailInfoList = new List<string>();
      PadesVisualisation v = (PadesVisualisation) null;
      string signedPdf64 = string.Empty;
      byte[] signature = (byte[]) null;
      DateTime signingTime = DateTime.MinValue;
      Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses.ITsaServer casovaPecatkaServer = this._config.CasovaPecatkaServer;
      ISignatureProperties parameterePodpisu = this._config.ParameterePodpisu;
      DBulkSignerLogger.logger.Info((object) "Podpísanie pod spoločným podpisom.");
      try
      {
        if (licenseType.GetValueOrDefault() == LicenseType.STANDARD && licenseType.HasValue)
          SignerProvider.InitializeSigner();
        this._KepPadesSignature.Initialize();
        this._KepPadesSignature.LoadPdf(Convert.FromBase64String(file.Content64), (string) null);
        // The number of existing signatures decides conversion. When there are one or more, PDF/A
        // conversion is switched off and the level is set to 0, so a PDF that already carries a
        // signature is signed without conversion.
        int signatureCount = this._KepPadesSignature.GetSignatureCount();
        this._KepPadesSignature.SetLocation(ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.ParameterePodpisu.PdfParameters.PAdESParameters?.Location);
        this._KepPadesSignature.SetContactInfo(ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.ParameterePodpisu.PdfParameters.PAdESParameters?.ContactInfo);
        this._KepPadesSignature.SetReason(ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.ParameterePodpisu.PdfParameters.PAdESParameters?.Reason);
        // Without PAdESParameters the level defaults to PDFA_1B and conversion to true; otherwise
        // both come from the configuration.
        RequiredConformanceLevel conform = this._config.ParameterePodpisu.PdfParameters.PAdESParameters == null ? RequiredConformanceLevel.PDFA_1B : (RequiredConformanceLevel) (int) this._config.ParameterePodpisu.PdfParameters.PAdESParameters.ConformanceLevel;
        bool flag = this._config.ParameterePodpisu.PdfParameters.PAdESParameters == null || this._config.ParameterePodpisu.PdfParameters.PAdESParameters.PDF_Level.Convert;
        if (signatureCount > 0)
        {
          flag = false;
          conform = 0;
        }
        if (this.pdfWithVisualization)
        {
          DBulkSignerLogger.logger.Info((object) "Pre-nastavenie vizualizácie PAdES podpisu.");
          byte[] buffer = Convert.FromBase64String(file.Content64);
          // A second pdftron copy of the document is opened only to read the page count and page
          // sizes for positioning.
          PDFDoc pdfDoc = new PDFDoc(buffer, buffer.Length);
          bool flag1 = true;
          // With Priority set, an existing signature field named FrameId is preferred. A PDF with
          // no fields falls back to coordinates. If fields exist but none is FrameId, null is
          // passed to SetSignatureAppearancePosition and no coordinates are set.
          if (this._config.Visualization.ExistingFrame.Priority)
          {
            DBulkSignerLogger.logger.DebugFormat("Hľadá sa rámik pre potenciálny podpis '{0}'.", (object) this._config.Visualization.ExistingFrame.FrameId);
            List<string> signatureFrames = this._KepPadesSignature.GetSignatureFrames();
            if (signatureFrames.Count == 0)
              flag1 = false;
            else if (signatureFrames.Contains(this._config.Visualization.ExistingFrame.FrameId))
              this._KepPadesSignature.SetSignatureAppearancePosition(this._config.Visualization.ExistingFrame.FrameId);
            else
              this._KepPadesSignature.SetSignatureAppearancePosition((string) null);
          }
          if (!this._config.Visualization.ExistingFrame.Priority || !flag1)
          {
            // A position chosen for this file by its full path takes precedence over the
            // configured position sets.
            v = this.GetVisualisationForSingleFile(file.FullFileName, pdfDoc);
            if (v == null)
              v = DoSignUp.GetConfigVisualisationData(pdfDoc, this._config);
            // page is fetched only for the log line below.
            Page page = pdfDoc.GetPage(v.PageNumber);
            DBulkSignerLogger.logger.DebugFormat("parametrePrepisu.PageNumber={0}, parametrePrepisu.TLX={1}, parametrePrepisu.TLY={2}, parametrePrepisu.BRX={3}, parametrePrepisu.BRY={4}, page.GetPageWidth()={5}, page.GetPageHeight()={6}", (object) v.PageNumber, (object) v.TopLeftX, (object) v.TopLeftY, (object) v.BottomRightX, (object) v.BottomRightY, (object) page.GetPageWidth(), (object) page.GetPageHeight());
            this._KepPadesSignature.SetSignatureAppearancePosition(v.PageNumber, v.TopLeftX, v.TopLeftY, v.BottomRightX, v.BottomRightY);
          }
          StringBuilder stringBuilder1 = new StringBuilder();
          // The appearance text is built from the selected signing certificate. Each enabled flag
          // adds one line, always in this fixed order.
          X509Certificate2 certificate1 = new X509Certificate2(SignerProvider.GetSigner().GetSelectedSigningCertificate());
          if (this._config.Visualization.AppearanceContent.Text.CommonName)
            stringBuilder1.AppendLine(string.Format("Subjekt:\t{0}", (object) certificate1.GetNameInfo(X509NameType.SimpleName, false)));
          if (this._config.Visualization.AppearanceContent.Text.SubjectDN)
            stringBuilder1.AppendLine(string.Format("SN:\t{0}", (object) certificate1.Subject));
          if (this._config.Visualization.AppearanceContent.Text.IssuerDN)
            stringBuilder1.AppendLine(string.Format("Vydal:\t{0}", (object) certificate1.IssuerName.Name));
          if (this._config.Visualization.AppearanceContent.Text.SerialNumber)
            stringBuilder1.AppendLine(string.Format("Sériové číslo:\t{0}", (object) certificate1.SerialNumber));
          if (this._config.Visualization.AppearanceContent.Text.NotAfter)
            stringBuilder1.AppendLine(string.Format("Platnosť:\t{0}", (object) certificate1.NotAfter.ToString()));
          if (this._config.Visualization.AppearanceContent.Text.SignatureDateTime)
            stringBuilder1.AppendLine(string.Format("V systéme dňa:\t{0}", (object) DateTime.Now.ToString()));
          if (!string.IsNullOrEmpty(this._config.Visualization.AppearanceContent.Text.OwnText))
          {
            // A literal backslash-n becomes a real newline only when no real newline is present.
            // The result is written back into the shared configuration, so later files get the
            // converted text directly.
            if (this._config.Visualization.AppearanceContent.Text.OwnText.Contains("\\n") && !this._config.Visualization.AppearanceContent.Text.OwnText.Contains("\n"))
              this._config.Visualization.AppearanceContent.Text.OwnText = this._config.Visualization.AppearanceContent.Text.OwnText.Replace("\\n", "\n");
            stringBuilder1.AppendLine(this._config.Visualization.AppearanceContent.Text.OwnText);
          }
          DBulkSignerLogger.logger.DebugFormat("PAdES txt:\r\n{0}", (object) stringBuilder1.ToString());
          this._KepPadesSignature.SetSignatureAppearanceText(stringBuilder1.ToString());
          if (!string.IsNullOrEmpty(this._config.Visualization.AppearanceContent.Picture))
          {
            DBulkSignerLogger.logger.DebugFormat("PAdES img:\r\n{0}", (object) this._config.Visualization.AppearanceContent.Picture);
            this._KepPadesSignature.SetSignatureAppearancePicture(Convert.FromBase64String(this._config.Visualization.AppearanceContent.Picture));
          }
        }
        // The policy comes from the single _PADES format in _config. Single throws
        // InvalidOperationException when there is none or more than one, and that ends the run in
        // Process.
        this._KepPadesSignature.Sign(Enum.GetName(typeof (DigitalnyOdtlacok), (object) parameterePodpisu.DigestAlg), this._config.ParameterePodpisu.FormatyPodpisu.Single<FormatPodpisu>((Func<FormatPodpisu, bool>) (fp => fp.Kod.ToLower() == Constants._PADES)).PodpisovaPolitika, new List<byte[]>()
        {
          SignerProvider.GetSigner().GetSelectedSigningCertificate()
        }, (List<byte[]>) null, conform, flag);
        signature = this._KepPadesSignature.GetPAdESSignature();
        // The UTC signing time is only logged.
        signingTime = this._KepPadesSignature.GetSigningTimeUtc();
        DBulkSignerLogger.logger.Info((object) string.Format("PAdES signing time:\t{0}", (object) signingTime));
        if (this._timeStamp)
        {
          DBulkSignerLogger.logger.Info((object) "Požiadavka o PAdES-T podpis.");
          // The TSA is reached in the same three ways as in SignUpTogether.
          byte[] timeStampRequest = this._KepPadesSignature.GetSignatureTimeStampRequest(casovaPecatkaServer.TsaPolicyId, Enum.GetName(typeof (DigitalnyOdtlacok), (object) casovaPecatkaServer.DigestAlg));
          byte[] bytes = (byte[]) null;
          DBulkSignerLogger.logger.DebugFormat("TsaCertLocation: {0}", (object) Enum.GetName(typeof (AuthentifikacnyCertifikat), (object) casovaPecatkaServer.TsaCertLocation));
          SignatureClient signatureClient = new SignatureClient(casovaPecatkaServer.AccetpInvalidSSL);
          if (casovaPecatkaServer.TsaCertLocation == AuthentifikacnyCertifikat.CertStore)
            bytes = signatureClient.SignWithStoreCertificate(timeStampRequest, casovaPecatkaServer.TsaAuthCertIssuer, casovaPecatkaServer.TsaAuthCertSerialNumber, casovaPecatkaServer.Uri);
          else if (casovaPecatkaServer.TsaCertLocation == AuthentifikacnyCertifikat.BasicAuthentification)
            bytes = signatureClient.PostSignatureRequest(timeStampRequest, (X509CertificateCollection) null, casovaPecatkaServer.TsaBasicAuthUserName, casovaPecatkaServer.TsaBasicAuthPassword, casovaPecatkaServer.Uri);
          else
          {
            byte[] rawData = System.IO.File.ReadAllBytes(casovaPecatkaServer.TsaPfxPath);
            StringCipher stringCipher = new StringCipher();
            X509Certificate2Collection certificate2Collection = new X509Certificate2Collection();
            certificate2Collection.Import(rawData, PasswordProtectionHelper.Decrypt(casovaPecatkaServer.TsaPfxPassword) ?? stringCipher.Decrypt(casovaPecatkaServer.TsaPfxPassword), X509KeyStorageFlags.UserKeySet | X509KeyStorageFlags.PersistKeySet);
            bytes = signatureClient.SignWithCertificates(timeStampRequest, (X509CertificateCollection) certificate2Collection, casovaPecatkaServer.Uri);
          }
          // A missing TSA response is a plain Exception, which this method's DSignerException
          // handlers do not catch.
          if (bytes == null)
            throw new Exception("Chyba pri pripájaní cez SSL/TLS autentifikáciu klient-server.");
          // Only the step that merges the timestamp is guarded. On failure, signature still holds
          // the plain PAdES signature and is still returned, while errorList receives the library
          // error and the client's last error, so Process writes the file as a failure.
          try
          {
            this._KepPadesSignature.CreatePAdESSignatureWithTimestamp(bytes, (byte[]) null);
            DBulkSignerLogger.logger.Info((object) "Dokument PAdES-T.");
            signature = this._KepPadesSignature.GetPAdESSignatureWithTimestamp();
            DBulkSignerLogger.logger.DebugFormat("Bol získaný PAdES-T: {0}", (object) parameterePodpisu.SignatureProfile.Nazov);
          }
          catch (global::Lorbenia.Kep.DSigner.Error.DSignerException ex)
          {
            DBulkSignerLogger.logger.Info((object) "Neúspešné pridanie TS.");
            string exceptionInfo = this.GetExceptionInfo(ex);
            errorList.Add(exceptionInfo);
            errorList.Add(signatureClient?.GetLastError());
            DBulkSignerLogger.logger.Error((object) exceptionInfo);
          }
        }
        signedPdf64 = Convert.ToBase64String(signature);
      }
      catch (global::Lorbenia.Kep.DSigner.Error.DSignerException ex)
      {
        // Anything added to errorList makes Process treat the file as failed. GetData is added
        // through "as string", so data that is not a string adds a null entry.
        if (ex is global::Lorbenia.Kep.DSigner.Error.SignerException)
          SignerProvider.SetSigner((Pkcs11BulkSignerExt) null);
        DBulkSignerLogger.logger.Info((object) "Chyba pri vzniku PAdES podpisu.");
        errorList.Add(ex.GetMessage());
        errorList.Add(ex.GetData() as string);
      }
      return signedPdf64;
    }

    /// <summary>
    /// Public entry for callers that hold base64 PDF content. It decodes the content and delegates
    /// to the PDFDoc overload.
    /// </summary>
    public static PadesVisualisation GetConfigVisualisationData(
      string pdfB64Data,
      ConfigurationDBulkSigner config)
    {
      byte[] buffer = Convert.FromBase64String(pdfB64Data);
      return DoSignUp.GetConfigVisualisationData(new PDFDoc(buffer, buffer.Length), config);
    }

    /// <summary>
    /// Resolves the visual signature box for the configured page. It first takes a position set
    /// with exactly this page size, then one within 5% in both width and height, then a box
    /// computed from the page size. For a 600 x 800 page with no matching set: TopLeftX = 300 +
    /// (300 - 240) / 2 = 330, TopLeftY = 60, BottomRightX = 570, BottomRightY = 140.
    /// </summary>
    private static PadesVisualisation GetConfigVisualisationData(
      PDFDoc pdfFile,
      ConfigurationDBulkSigner config)
    {
      int pageNumber = 1;
      // "POSLEDNA" selects the page count, which is the last page. Any other value must parse as
      // an integer, or Convert.ToInt32 throws FormatException.
      if (config.Visualization.AppearancePositionSets.PageNumber == "POSLEDNA")
        pageNumber = pdfFile.GetPageCount();
      else
        pageNumber = Convert.ToInt32(config.Visualization.AppearancePositionSets.PageNumber);
      Page page = pdfFile.GetPage(pageNumber);
      double width = page.GetPageWidth();
      double height = page.GetPageHeight();
      PositionSetModel positionSetModel = config.Visualization.AppearancePositionSets.PositionSets.Find((Predicate<PositionSetModel>) (ps => ps.PageWidth == width && ps.PageHeight == height));
      if (positionSetModel == null)
      {
        double fallbackRatio = 0.05;
        // The tolerance is relative to the actual page, so for a page 600 wide, sets from 570 to
        // 630 wide match. When several sets match, List.Find returns the first in list order.
        positionSetModel = config.Visualization.AppearancePositionSets.PositionSets.Find((Predicate<PositionSetModel>) (ps => Math.Abs(ps.PageWidth - width) <= width * fallbackRatio && Math.Abs(ps.PageHeight - height) <= height * fallbackRatio));
      }
      if (positionSetModel == null)
      {
        double num1 = Math.Min(width, height);
        double num2 = Math.Max(width, height);
        positionSetModel = new PositionSetModel();
        // The default box is 3/10 of the longer side wide and 1/10 of it high, centred on three
        // quarters of the page width. Its first corner is offset by 1/10 of the shorter side.
        positionSetModel.TopLeftX = width / 2.0 + (width / 2.0 - num2 * 3.0 / 10.0) / 2.0;
        positionSetModel.TopLeftY = num1 / 10.0;
        positionSetModel.BottomRightX = positionSetModel.TopLeftX + num2 * 3.0 / 10.0;
        positionSetModel.BottomRightY = positionSetModel.TopLeftY + num2 / 10.0;
      }
      return new PadesVisualisation(pageNumber, positionSetModel.TopLeftX, positionSetModel.TopLeftY, positionSetModel.BottomRightX, positionSetModel.BottomRightY);
    }

    /// <summary>
    /// Stores the rectangle of the last annotation on the configured page in the shared
    /// configuration's position sets, under that page's size. A set matching the size exactly or
    /// within 5% is updated. Otherwise a new set, named with the next number, is added. Only a
    /// square annotation supplies coordinates; any other valid annotation still adds the new set
    /// with PositionSetModel's initial coordinates.
    /// </summary>
    public static void SetConfigVisualisationData(
      PDFDoc pdf,
      ConfigurationDBulkSigner config)
    {
      bool flag = false;
      int num1 = 1;
      string idPrefix = "PositionSet";
      string namePrefix = "Pozicia";
      int pageNumber = 1;
      if (config.Visualization.AppearancePositionSets.PageNumber == "POSLEDNA")
        pageNumber = pdf.GetPageCount();
      else
        pageNumber = Convert.ToInt32(config.Visualization.AppearancePositionSets.PageNumber);
      if (!string.IsNullOrEmpty(config.Visualization.AppearanceContent.Text.OwnText) && config.Visualization.AppearanceContent.Text.OwnText.Contains("\\n") && !config.Visualization.AppearanceContent.Text.OwnText.Contains("\n"))
        config.Visualization.AppearanceContent.Text.OwnText = config.Visualization.AppearanceContent.Text.OwnText.Replace("\\n", "\n");
      Page page = pdf.GetPage(pageNumber);
      double width = page.GetPageWidth();
      double height = page.GetPageHeight();
      PositionSetModel positionSetModel = config.Visualization.AppearancePositionSets.PositionSets.Find((Predicate<PositionSetModel>) (ps => ps.PageWidth == width && ps.PageHeight == height));
      if (positionSetModel == null)
      {
        double fallbackRatio = 0.05;
        positionSetModel = config.Visualization.AppearancePositionSets.PositionSets.Find((Predicate<PositionSetModel>) (ps => Math.Abs(ps.PageWidth - width) <= width * fallbackRatio && Math.Abs(ps.PageHeight - height) <= height * fallbackRatio));
      }
      if (positionSetModel == null)
      {
        flag = true;
        positionSetModel = new PositionSetModel();
        List<PositionSetModel> list = config.Visualization.AppearancePositionSets.PositionSets.FindAll((Predicate<PositionSetModel>) (ps => ps.Name != null && ps.Name.StartsWith(namePrefix + "_")));
        int result = 0;
        // The number is one more than the highest numeric suffix among names starting "Pozicia_",
        // but a non-numeric suffix resets it to 1 at that point in the loop. Names Pozicia_2,
        // Pozicia_x and Pozicia_1, in that order, give 3, then 1, then 2.
        foreach (PositionSetModel positionSetModel1 in list)
        {
          if (int.TryParse(positionSetModel1.Name.Substring(namePrefix.Length + 1), out result))
          {
            if (result >= num1)
              num1 = result + 1;
          }
          else
            num1 = 1;
        }
      }
      // Takes the annotation with the highest index on that page. A missing or invalid one leaves
      // the position sets untouched; only the OwnText conversion above has then been applied.
      Annot annot = page.GetAnnot(page.GetNumAnnots() - 1);
      if (annot == null || !annot.IsValid())
        return;
      // The new set is added only once a valid annotation exists, so a page without annotations
      // adds no set.
      if (flag)
      {
        positionSetModel.Id = string.Format("{0}_{1}", (object) idPrefix, (object) num1);
        positionSetModel.Name = string.Format("{0}_{1}", (object) namePrefix, (object) num1);
        positionSetModel.PageWidth = width;
        positionSetModel.PageHeight = height;
        config.Visualization.AppearancePositionSets.PositionSets.Add(positionSetModel);
      }
      if (annot.GetType() != Annot.Type.e_Square)
        return;
      // The rectangle's x1/y1 and x2/y2 are copied unchanged into the top-left and bottom-right
      // fields.
      Rect rect = annot.GetRect();
      positionSetModel.TopLeftX = rect.x1;
      positionSetModel.TopLeftY = rect.y1;
      positionSetModel.BottomRightX = rect.x2;
      positionSetModel.BottomRightY = rect.y2;
    }

    /// <summary>
    /// Logs infoMessage, appends the exception's message and data to the list it is given, and logs
    /// that text as an error.
    /// </summary>
    private void DsError(
      ref List<string> detailInfoList,
      string infoMessage,
      FormatPodpisu sig,
      global::Lorbenia.Kep.DSigner.Error.DSignerException e)
    {
      DBulkSignerLogger.logger.Info((object) infoMessage);
      string exceptionInfo = this.GetExceptionInfo(e);
      detailInfoList.Add(exceptionInfo);
      DBulkSignerLogger.logger.Error((object) exceptionInfo);
    }

    /// <summary>
    /// This overload reads the error text from _beldebex, so _beldebex must already be set when it is called.
    /// Both overloads append to the list the caller passes, which in this class is always
    /// errorList, so every call marks the file as failed.
    /// </summary>
    private void DsError(
      ref List<string> detailInfoList,
      string infoMessage)
    {
      DBulkSignerLogger.logger.Info((object) infoMessage);
      detailInfoList.Add(this._beldebex.ErrorMessage);
      DBulkSignerLogger.logger.Error((object) this._beldebex.ErrorMessage);
    }

    /// <summary>
    /// Together-mode signing with no existing signature and no input file, so only the objects
    /// already added are signed.
    /// </summary>
    private string SignDocument(
      out List<string> errorList,
      out List<string> detailInfoList,
      LicenseType? licenseType)
    {
      return this.SignUpTogether(out errorList, out detailInfoList, licenseType, false, (Object64Filename) null);
    }

    /// <summary>
    /// Adds a new PNG as an object. The 10 ms pause keeps consecutive time-based object IDs, which
    /// carry milliseconds, apart. The ID is written back to file.ObjectID. XAdES profiles add the
    /// PNG under that ID; other profiles add it to the BP object named ID plus ".png". A
    /// DSignerException becomes a plain Exception naming the file, which ends the Process run.
    /// </summary>
    private void TSSubRuleFor_AddObjectByType_PNG(Object64Filename file)
    {
      IObjectCommonProperties pngParameters = this._config.ParameterePodpisu.PngParameters;
      ISignatureProperties parameterePodpisu = this._config.ParameterePodpisu;
      Thread.Sleep(10);
      // For example, prefix "obj-" at 14:05:09.123 gives "obj-", then the date, then 02-05-09-123,
      // because the hour is written in 12-hour form.
      string input = pngParameters.ObjIdentifierPrefix + DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss-fff");
      file.ObjectID = input;
      DBulkSignerLogger.logger.DebugFormat("objIdentifier: {0}", (object) input);
      DBulkSignerLogger.logger.DebugFormat("ModelObjDescription: {0}", (object) pngParameters.ObjDescription);
      DBulkSignerLogger.logger.DebugFormat("Bol získaný ElPodpis: {0}", (object) parameterePodpisu.SignatureProfile.Nazov);
      try
      {
        if (parameterePodpisu.SignatureProfile.Kod == Constants._XADES20 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES11 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES10)
          this._KepSignature.AddPngObject(input, pngParameters.ObjIdentifierPrefix, file.Content64, pngParameters.ObjDescription);
        else
          this._KepBpSignature.AddPngBpObject(input + ".png", pngParameters.ObjIdentifierPrefix, file.Content64, pngParameters.ObjDescription);
      }
      catch (global::Lorbenia.Kep.DSigner.Error.DSignerException ex)
      {
        throw new Exception("Problém s objektom: " + file.FileName + " pri pridávaní PNG objektu." + Environment.NewLine + ex.GetMessage());
      }
    }

    /// <summary>
    /// JPEG files reuse PngParameters and the PNG adders; only the BP object name ends in ".jpg".
    /// </summary>
    private void TSSubRuleFor_AddObjectByType_JPG(Object64Filename file)
    {
      IObjectCommonProperties pngParameters = this._config.ParameterePodpisu.PngParameters;
      ISignatureProperties parameterePodpisu = this._config.ParameterePodpisu;
      Thread.Sleep(10);
      string input = pngParameters.ObjIdentifierPrefix + DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss-fff");
      file.ObjectID = input;
      DBulkSignerLogger.logger.DebugFormat("objIdentifier: {0}", (object) input);
      DBulkSignerLogger.logger.DebugFormat("ModelObjDescription: {0}", (object) pngParameters.ObjDescription);
      DBulkSignerLogger.logger.DebugFormat("Bol získaný ElPodpis: {0}", (object) parameterePodpisu.SignatureProfile.Nazov);
      try
      {
        if (parameterePodpisu.SignatureProfile.Kod == Constants._XADES20 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES11 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES10)
          this._KepSignature.AddPngObject(input, pngParameters.ObjIdentifierPrefix, file.Content64, pngParameters.ObjDescription);
        else
          this._KepBpSignature.AddPngBpObject(input + ".jpg", pngParameters.ObjIdentifierPrefix, file.Content64, pngParameters.ObjDescription);
      }
      catch (global::Lorbenia.Kep.DSigner.Error.DSignerException ex)
      {
        throw new Exception("Problém s objektom: " + file.FileName + " pri pridávaní JPG objektu." + Environment.NewLine + ex.GetMessage());
      }
    }

    /// <summary>
    /// Re-adds a PNG from an existing XAdES signature under its original ObjectId. Description goes
    /// where new objects pass the prefix, and ObjectIdentifier where they pass the description.
    /// Only the XAdES object is used, because SignDocument reaches this only under XAdES profiles;
    /// PngParameters are read just for logging.
    /// </summary>
    private void TSSubRuleFor_AddObjectByType_PNG(SignedObjectInfo signedObj)
    {
      IObjectCommonProperties pngParameters = this._config.ParameterePodpisu.PngParameters;
      ISignatureProperties parameterePodpisu = this._config.ParameterePodpisu;
      Thread.Sleep(10);
      DBulkSignerLogger.logger.DebugFormat("signedObj.ObjectId: {0}", (object) signedObj.ObjectId);
      DBulkSignerLogger.logger.DebugFormat("ModelObjDescription: {0}", (object) pngParameters.ObjDescription);
      DBulkSignerLogger.logger.DebugFormat("Bol získaný ElPodpis: {0}", (object) parameterePodpisu.SignatureProfile.Nazov);
      try
      {
        this._KepSignature.AddPngObject(signedObj.ObjectId, signedObj.Description, signedObj.Data, signedObj.ObjectIdentifier);
      }
      catch (global::Lorbenia.Kep.DSigner.Error.DSignerException ex)
      {
        throw new Exception("Problém s objektom: " + signedObj.ObjectId + " pri pridávaní PNG objektu." + Environment.NewLine + ex.GetMessage());
      }
    }

    /// <summary>
    /// ASiC counterpart: the object goes into the BP signature object under its ObjectPathName,
    /// with its base64 DataB64.
    /// </summary>
    private void TSSubRuleFor_AddObjectByType_PNG(Lorbenia.Beldebex.AsicFactory.SignedObjectInfo signedObj)
    {
      IObjectCommonProperties pngParameters = this._config.ParameterePodpisu.PngParameters;
      ISignatureProperties parameterePodpisu = this._config.ParameterePodpisu;
      Thread.Sleep(10);
      DBulkSignerLogger.logger.DebugFormat("signedObj.ObjectId: {0}", (object) signedObj.ObjectIdentifier);
      DBulkSignerLogger.logger.DebugFormat("ModelObjDescription: {0}", (object) pngParameters.ObjDescription);
      DBulkSignerLogger.logger.DebugFormat("Bol získaný ElPodpis: {0}", (object) parameterePodpisu.SignatureProfile.Nazov);
      try
      {
        this._KepBpSignature.AddPngBpObject(signedObj.ObjectPathName, signedObj.Description, signedObj.DataB64, signedObj.ObjectIdentifier);
      }
      catch (global::Lorbenia.Kep.DSigner.Error.DSignerException ex)
      {
        throw new Exception("Problém s objektom: " + signedObj.ObjectIdentifier + " pri pridávaní PNG objektu." + Environment.NewLine + ex.GetMessage());
      }
    }

    /// <summary>
    /// Adds a new PDF object. The conformance level comes from PdfParameters, and conversion is on
    /// when PDF_Level is missing or its Convert is true. The ID and the BP name follow the PNG
    /// pattern, with ".pdf".
    /// </summary>
    private void TSSubRuleFor_AddObjectByType_PDF(Object64Filename file)
    {
      IObjectPDFProperties pdfParameters = this._config.ParameterePodpisu.PdfParameters;
      ISignatureProperties parameterePodpisu = this._config.ParameterePodpisu;
      RequiredConformanceLevel conform = (RequiredConformanceLevel) pdfParameters.ConformanceLevel;
      bool flag = this._config.ParameterePodpisu.PdfParameters.PDF_Level == null || this._config.ParameterePodpisu.PdfParameters.PDF_Level.Convert;
      DBulkSignerLogger.logger.DebugFormat("file.FileName: {0}", (object) file.FileName);
      Thread.Sleep(10);
      string input = pdfParameters.ObjIdentifierPrefix + DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss-fff");
      file.ObjectID = input;
      DBulkSignerLogger.logger.DebugFormat("objIdentifier: {0}", (object) input);
      DBulkSignerLogger.logger.DebugFormat("ModelObjDescription: {0}", (object) pdfParameters.ObjDescription);
      DBulkSignerLogger.logger.DebugFormat("Bol získaný ElPodpis: {0}", (object) parameterePodpisu.SignatureProfile.Nazov);
      try
      {
        if (parameterePodpisu.SignatureProfile.Kod == Constants._XADES20 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES11 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES10)
          this._KepSignature.AddPdfObject(input, pdfParameters.ObjIdentifierPrefix, file.Content64, string.Empty, pdfParameters.ObjDescription, conform, flag);
        else
          this._KepBpSignature.AddPdfBpObject(input + ".pdf", pdfParameters.ObjIdentifierPrefix, file.Content64, string.Empty, pdfParameters.ObjDescription, conform, flag);
      }
      catch (global::Lorbenia.Kep.DSigner.Error.DSignerException ex)
      {
        throw new Exception("Problém s objektom: " + file.FileName + " pri pridávaní PDF objektu." + Environment.NewLine + ex.GetMessage());
      }
    }

    /// <summary>
    /// Re-adds a PDF from an existing XAdES signature with level 0 and conversion off, passing Data
    /// and ObjectIdentifier as stored.
    /// </summary>
    private void TSSubRuleFor_AddObjectByType_PDF(SignedObjectInfo signedObj)
    {
      IObjectPDFProperties pdfParameters = this._config.ParameterePodpisu.PdfParameters;
      ISignatureProperties parameterePodpisu = this._config.ParameterePodpisu;
      RequiredConformanceLevel conform;
      // Looks up the level that SignDocument stored for this ObjectId; a missing key gives the
      // enum's default value.
      this._PDFButaConformCollection.TryGetValue(signedObj.ObjectId, out conform);
      DBulkSignerLogger.logger.DebugFormat("signedObj.ObjectId: {0}", (object) signedObj.ObjectId);
      Thread.Sleep(10);
      DBulkSignerLogger.logger.DebugFormat("ModelObjDescription: {0}", (object) pdfParameters.ObjDescription);
      DBulkSignerLogger.logger.DebugFormat("Bol získaný ElPodpis: {0}", (object) parameterePodpisu.SignatureProfile.Nazov);
      try
      {
        this._KepSignature.AddPdfObject(signedObj.ObjectId, signedObj.Description, signedObj.Data, string.Empty, signedObj.ObjectIdentifier, 0, false);
      }
      catch (global::Lorbenia.Kep.DSigner.Error.DSignerException ex)
      {
        throw new Exception("Problém s objektom: " + signedObj.ObjectId + " pri pridávaní PDF objektu." + Environment.NewLine + ex.GetMessage());
      }
    }

    /// <summary>
    /// ASiC PDF objects go into the BP object under ObjectPathName, also with level 0 and
    /// conversion off.
    /// </summary>
    private void TSSubRuleFor_AddObjectByType_PDF(Lorbenia.Beldebex.AsicFactory.SignedObjectInfo signedObj)
    {
      IObjectPDFProperties pdfParameters = this._config.ParameterePodpisu.PdfParameters;
      ISignatureProperties parameterePodpisu = this._config.ParameterePodpisu;
      DBulkSignerLogger.logger.DebugFormat("signedObj.ObjectId: {0}", (object) signedObj.ObjectIdentifier);
      Thread.Sleep(10);
      DBulkSignerLogger.logger.DebugFormat("ModelObjDescription: {0}", (object) pdfParameters.ObjDescription);
      DBulkSignerLogger.logger.DebugFormat("Bol získaný ElPodpis: {0}", (object) parameterePodpisu.SignatureProfile.Nazov);
      try
      {
        this._KepBpSignature.AddPdfBpObject(signedObj.ObjectPathName, signedObj.Description, signedObj.DataB64, string.Empty, signedObj.ObjectIdentifier, 0, false);
      }
      catch (global::Lorbenia.Kep.DSigner.Error.DSignerException ex)
      {
        throw new Exception("Problém s objektom: " + signedObj.ObjectIdentifier + " pri pridávaní PDF objektu." + Environment.NewLine + ex.GetMessage());
      }
    }

    /// <summary>
    /// New text files pass Content64 unchanged, and for .txt it is base64 because
    /// TSSubRuleForExistingXadesSignatures lists that extension. The BP name ends in ".txt".
    /// </summary>
    private void TSSubRuleFor_AddObjectByType_TXT(Object64Filename file)
    {
      IObjectCommonProperties txtParameters = this._config.ParameterePodpisu.TxtParameters;
      ISignatureProperties parameterePodpisu = this._config.ParameterePodpisu;
      DBulkSignerLogger.logger.DebugFormat("file.FileName: {0}", (object) file.FileName);
      Thread.Sleep(10);
      string input = txtParameters.ObjIdentifierPrefix + DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss-fff");
      file.ObjectID = input;
      DBulkSignerLogger.logger.DebugFormat("objIdentifier: {0}", (object) input);
      DBulkSignerLogger.logger.DebugFormat("ModelObjDescription: {0}", (object) txtParameters.ObjDescription);
      DBulkSignerLogger.logger.DebugFormat("Bol získaný ElPodpis: {0}", (object) parameterePodpisu.SignatureProfile.Nazov);
      try
      {
        if (parameterePodpisu.SignatureProfile.Kod == Constants._XADES20 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES11 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES10)
          this._KepSignature.AddTxtObject(input, txtParameters.ObjIdentifierPrefix, file.Content64, txtParameters.ObjDescription);
        else
          this._KepBpSignature.AddTxtBpObject(input + ".txt", txtParameters.ObjIdentifierPrefix, file.Content64, txtParameters.ObjDescription);
      }
      catch (global::Lorbenia.Kep.DSigner.Error.DSignerException ex)
      {
        throw new Exception("Problém s objektom: " + file.FileName + " pri pridávaní TXT objektu." + Environment.NewLine + ex.GetMessage());
      }
    }

    /// <summary>
    /// DOCX uses DocxParameters but the text adders, and its BP name also ends in ".txt"; only the
    /// error text marks it as DOCX.
    /// </summary>
    private void TSSubRuleFor_AddObjectByType_DOCX(Object64Filename file)
    {
      IObjectCommonProperties docxParameters = this._config.ParameterePodpisu.DocxParameters;
      ISignatureProperties parameterePodpisu = this._config.ParameterePodpisu;
      DBulkSignerLogger.logger.DebugFormat("file.FileName: {0}", (object) file.FileName);
      Thread.Sleep(10);
      string input = docxParameters.ObjIdentifierPrefix + DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss-fff");
      file.ObjectID = input;
      DBulkSignerLogger.logger.DebugFormat("objIdentifier: {0}", (object) input);
      DBulkSignerLogger.logger.DebugFormat("ModelObjDescription: {0}", (object) docxParameters.ObjDescription);
      DBulkSignerLogger.logger.DebugFormat("Bol získaný ElPodpis: {0}", (object) parameterePodpisu.SignatureProfile.Nazov);
      try
      {
        if (parameterePodpisu.SignatureProfile.Kod == Constants._XADES20 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES11 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES10)
          this._KepSignature.AddTxtObject(input, docxParameters.ObjIdentifierPrefix, file.Content64, docxParameters.ObjDescription);
        else
          this._KepBpSignature.AddTxtBpObject(input + ".txt", docxParameters.ObjIdentifierPrefix, file.Content64, docxParameters.ObjDescription);
      }
      catch (global::Lorbenia.Kep.DSigner.Error.DSignerException ex)
      {
        throw new Exception("Problém s objektom: " + file.FileName + " pri pridávaní TXT objektu. (Pre DOCX)." + Environment.NewLine + ex.GetMessage());
      }
    }

    /// <summary>
    /// Existing text objects carry base64 Data, which is decoded to a UTF-8 string before being
    /// re-added. Invalid base64 throws FormatException, which is not caught here.
    /// </summary>
    private void TSSubRuleFor_AddObjectByType_TXT(SignedObjectInfo signedObj)
    {
      IObjectCommonProperties txtParameters = this._config.ParameterePodpisu.TxtParameters;
      ISignatureProperties parameterePodpisu = this._config.ParameterePodpisu;
      Thread.Sleep(10);
      DBulkSignerLogger.logger.DebugFormat("signedObj.ObjectId: {0}", (object) signedObj.ObjectId);
      DBulkSignerLogger.logger.DebugFormat("ModelObjDescription: {0}", (object) txtParameters.ObjDescription);
      byte[] bytes = Convert.FromBase64String(signedObj.Data);
      string str = Encoding.UTF8.GetString(bytes);
      DBulkSignerLogger.logger.DebugFormat("Bol získaný ElPodpis: {0}", (object) parameterePodpisu.SignatureProfile.Nazov);
      try
      {
        this._KepSignature.AddTxtObject(signedObj.ObjectId, signedObj.Description, str, signedObj.ObjectIdentifier);
      }
      catch (global::Lorbenia.Kep.DSigner.Error.DSignerException ex)
      {
        throw new Exception("Problém s objektom: " + signedObj.ObjectId + " pri pridávaní TXT objektu." + Environment.NewLine + ex.GetMessage());
      }
    }

    /// <summary>
    /// ASiC counterpart: DataB64 is decoded the same way and added to the BP object under
    /// ObjectPathName.
    /// </summary>
    private void TSSubRuleFor_AddObjectByType_TXT(Lorbenia.Beldebex.AsicFactory.SignedObjectInfo signedObj)
    {
      IObjectCommonProperties txtParameters = this._config.ParameterePodpisu.TxtParameters;
      ISignatureProperties parameterePodpisu = this._config.ParameterePodpisu;
      Thread.Sleep(10);
      DBulkSignerLogger.logger.DebugFormat("signedObj.ObjectId: {0}", (object) signedObj.ObjectIdentifier);
      DBulkSignerLogger.logger.DebugFormat("ModelObjDescription: {0}", (object) txtParameters.ObjDescription);
      byte[] bytes = Convert.FromBase64String(signedObj.DataB64);
      string str = Encoding.UTF8.GetString(bytes);
      DBulkSignerLogger.logger.DebugFormat("Bol získaný ElPodpis: {0}", (object) parameterePodpisu.SignatureProfile.Nazov);
      try
      {
        this._KepBpSignature.AddTxtBpObject(signedObj.ObjectPathName, signedObj.Description, str, signedObj.ObjectIdentifier);
      }
      catch (global::Lorbenia.Kep.DSigner.Error.DSignerException ex)
      {
        throw new Exception("Problém s objektom: " + signedObj.ObjectIdentifier + " pri pridávaní TXT objektu." + Environment.NewLine + ex.GetMessage());
      }
    }

    /// <summary>
    /// Reads the root element of a form XML and resolves its metadata. Everything before the first
    /// '&lt;', such as a BOM or stray text, is removed. A string without '&lt;' makes IndexOf
    /// return -1, and Remove then throws ArgumentOutOfRangeException. The root namespace is
    /// returned and is passed, with the root's local name, to GetFormMetaData.
    /// </summary>
    public static void ParseXmlToGetParameters(
      string xmlText,
      out IEFormMetada eFormularObject,
      out string namespaceUri,
      string fileName,
      ConfigurationDBulkSigner config)
    {
      eFormularObject = (IEFormMetada) null;
      xmlText = xmlText.Remove(0, xmlText.IndexOf("<"));
      XmlDocument xmlDocument = new XmlDocument();
      DBulkSignerLogger.logger.DebugFormat("Kontrola formulára", Array.Empty<object>());
      xmlDocument.LoadXml(xmlText);
      DBulkSignerLogger.logger.DebugFormat("Namespace hlavičky formulára: {0}", (object) xmlDocument.DocumentElement.NamespaceURI);
      namespaceUri = xmlDocument.DocumentElement.NamespaceURI;
      string localName = xmlDocument.DocumentElement.LocalName;
      DoSignUp.GetFormMetaData(xmlDocument.DocumentElement.NamespaceURI, out eFormularObject, fileName, localName, config);
    }

    /// <summary>
    /// Finds and loads form metadata for a namespace URI. A .cep file in AdresarFormularov is
    /// looked up by form name and version, or by root element name for OWN_FORM_NAME namespaces.
    /// Outside EkrRezim, .cep files containing the URI are tried next, then a form package saved
    /// through UPVSForms. EkrRezim builds metadata from Db64_Load; other modes deserialise
    /// eFormMetada from the .cep file. A URI rejected by FileNameFromUri throws.
    /// </summary>
    private static void GetFormMetaData(
      string uriConSet,
      out IEFormMetada eFormularObject,
      string formName,
      string rootName,
      ConfigurationDBulkSigner config)
    {
      string path = (string) null;
      if (FileNameFromUri.IsOk(uriConSet))
      {
        string name = (string) null;
        string str2;
        if (!FileNameFromUri.ExtractFormName(uriConSet, out name, out str2))
          throw new Exception("Problém s ObsahujeObjekt: " + uriConSet);
        string eFormularov = config.VseobecneNastavenia.AdresarFormularov;
        DBulkSignerLogger.logger.DebugFormat("ID formulára: {0}; Priečinok formulárov: {1};", (object) (name + "~" + str2), (object) eFormularov);
        // For example, name F1 and version 2 look for a path containing "F1_V2_"; the first match
        // in enumeration order wins.
        path = !uriConSet.Contains(Constants.OWN_FORM_NAME) ? Directory.EnumerateFiles(eFormularov, "*.cep").FirstOrDefault<string>((Func<string, bool>) (i => i.Contains(name + "_V" + str2 + "_"))) : Directory.EnumerateFiles(eFormularov, "*.cep").FirstOrDefault<string>((Func<string, bool>) (i => i.Contains(rootName)));
        if (path == null && !config.VseobecneNastavenia.EkrRezim)
        {
          DirectoryInfo directoryInfo = new DirectoryInfo(eFormularov);
          // Reads in full every .cep file whose path contains OWN_FORM_NAME, and keeps those whose
          // text contains the URI. The query is deferred, so Count and FirstOrDefault each run it
          // and the files are read twice.
          IEnumerable<string> source = ((IEnumerable<FileInfo>) directoryInfo.GetFiles("*.cep", SearchOption.TopDirectoryOnly)).Where<FileInfo>((Func<FileInfo, bool>) (i => i.FullName.Contains(Constants.OWN_FORM_NAME))).Select(i => new
          {
            file = i,
            content = DoSignUp.LoadContentFile(i.FullName)
          }).Where(x => x.content.Contains(uriConSet)).Select(x => x.file.FullName);
          // More than one candidate is ambiguous and throws. The inner exception carries the form
          // code and version when a name was extracted.
          if (Enumerable.Count<string>(source) > 1)
            throw new Exception("Problém s ObsahujeObjekt: " + uriConSet, string.IsNullOrEmpty(name) ? (Exception) null : new Exception("Kód príslušného formulára: " + name + Environment.NewLine + "Verzia formulára: " + str2));
          path = source.FirstOrDefault<string>();
        }
        if (path == null && !config.VseobecneNastavenia.EkrRezim)
        {
          // SaveUPVSForm is called for the URI, and the package at GetFormPackagePath must then
          // exist. eFormMetaDataFromZip processes it into the global AdresarFormularov, after
          // which the name-and-version search is repeated.
          new UPVSForms().SaveUPVSForm(uriConSet);
          string formPackagePath = UPVSForms.GetFormPackagePath(uriConSet);
          if (!System.IO.File.Exists(formPackagePath))
            throw new Exception("Problém s objektom: " + formName + ", formulár sa nenašiel v elektronickom archíve!", string.IsNullOrEmpty(name) ? (Exception) null : new Exception("Kód príslušného formulára: " + name + Environment.NewLine + "Verzia formulára: " + str2));
          eFormMetaDataFromZip metaDataFromZip = new eFormMetaDataFromZip(formPackagePath, ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.AdresarFormularov);
          List<string> errorMessages;
          metaDataFromZip.Process(out errorMessages);
          if (errorMessages != null && errorMessages.Count > 0)
          {
            foreach (string message in errorMessages)
              DBulkSignerLogger.logger.Error((object) message);
            throw new Exception("Problém s objektom: " + formName + ", formulár sa nenašiel v elektronickom archíve!", string.IsNullOrEmpty(name) ? (Exception) null : new Exception("Kód príslušného formulára: " + name + Environment.NewLine + "Verzia formulára: " + str2));
          }
          path = Directory.EnumerateFiles(eFormularov, "*.cep").FirstOrDefault<string>((Func<string, bool>) (i => i.Contains(name + "_V" + str2 + "_")));
        }
        string urlConset_ = string.Empty;
        string eFormular_ = string.Empty;
        string popisFormulara = string.Empty;
        string xsdUri = string.Empty;
        string xsdData64 = string.Empty;
        string signUri64 = string.Empty;
        string xsltData64 = string.Empty;
        string xsltUri = string.Empty;
        try
        {
          if (config.VseobecneNastavenia.EkrRezim)
          {
            string[] strArray = formName.Split('_');
            // The database code is the last '_' segment of the form name minus its final four
            // characters, so "a_b_777.xml" gives "777".
            if (!DoSignUp.Db64_Load(config, strArray[strArray.Length - 1].Substring(0, strArray[strArray.Length - 1].Length - 4), out urlConset_, out eFormular_, out popisFormulara, out xsdUri, out xsdData64, out signUri64, out xsltData64, out xsltUri))
              throw new Exception("Nepodarilo sa načítať nastavenie pre formulár");
            eFormMetada eFormMetada = new eFormMetada();
            eFormMetada.UriXSD = xsdUri;
            eFormMetada.UriXSL = xsltUri;
            eFormMetada.XSD = xsdData64;
            eFormMetada.XSLT = xsltData64;
            eFormMetada.PopisFormulara = popisFormulara;
            eFormularObject = (IEFormMetada) eFormMetada;
          }
          else
          {
            DBulkSignerLogger.logger.Debug((object) "Load eForm metadata placed in common part");
            XmlSerializer xmlSerializer = new XmlSerializer(typeof (eFormMetada));
            // path can be null here when every search failed; StreamReader then throws
            // ArgumentNullException, and the catch below reports it.
            StreamReader streamReader = new StreamReader(path);
            try
            {
              eFormularObject = (IEFormMetada) (eFormMetada) xmlSerializer.Deserialize((TextReader) streamReader);
              streamReader.Close();
            }
            finally
            {
              streamReader.Dispose();
            }
            DBulkSignerLogger.logger.Debug((object) "Load eForm metadata placed in common part - DONE");
          }
        }
        catch (Exception)
        {
          // Every failure in this block, including Db64_Load returning false, becomes this one
          // message, and the original exception is not attached.
          throw new Exception(string.Format("Problém pri načítaní formulára {0} z {1}", (object) formName, (object) path));
        }
      }
      else
        throw new Exception("Problém s objektom: " + formName + ", nepodpísaná URI!");
    }

    /// <summary>
    /// Returns an empty string for a missing file, so such a file never matches the URI search.
    /// </summary>
    private static string LoadContentFile(string path)
    {
      string str = string.Empty;
      if (System.IO.File.Exists(path))
        str = System.IO.File.ReadAllText(path);
      return str;
    }

    /// <summary>
    /// Adds a new form XML object with its XSD and XSLT. XAdES 2.0 uses AddXmlObject2 with the
    /// transform type, 1.0/1.1 use AddXmlObject, and other profiles build a BP object named ID plus
    /// ".gsff". With mep set, the references become the namespace plus "/xsd" and "/xslt";
    /// otherwise the metadata's own references are used. XSD and XSLT are decoded from base64,
    /// except under EkrRezim for XAdES 1.0/1.1.
    /// </summary>
    private void TSSubRuleFor_AddObjectByType_XML(
      Object64Filename file,
      IEFormMetada eFormularObject,
      string namespaceUri)
    {
      ParametersByType xmlParameters = this._config.ParameterePodpisu.XmlParameters;
      ISignatureProperties parameterePodpisu = this._config.ParameterePodpisu;
      DBulkSignerLogger.logger.DebugFormat("file.FileName: {0}", (object) file.FileName);
      Thread.Sleep(10);
      string input = ((IObjectCommonProperties) xmlParameters).ObjIdentifierPrefix + DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss-fff");
      file.ObjectID = input;
      DBulkSignerLogger.logger.DebugFormat("objIdentifier: {0}", (object) input);
      DBulkSignerLogger.logger.DebugFormat("{0}: {1}", (object) "ModelUriConsetObject", (object) namespaceUri);
      DBulkSignerLogger.logger.Debug((object) "Tok BODY-------------------------");
      DBulkSignerLogger.logger.DebugFormat("{0}: {1}", (object) "ModelObjDescription", (object) eFormularObject.objectDescription);
      DBulkSignerLogger.logger.DebugFormat("{0}: {1}", (object) "ModelxsdReference", (object) eFormularObject.xsdReferencia);
      DBulkSignerLogger.logger.DebugFormat("{0}: {1}", (object) "ModelxsltReference", (object) eFormularObject.xsltReferencia);
      DBulkSignerLogger.logger.DebugFormat("{0}: {1}", (object) "ModelTransformType", (object) Enum.GetName(typeof (TransformType), (object) eFormularObject.transformType));
      DBulkSignerLogger.logger.DebugFormat("{0}: {1}", (object) "ModeltargetEnvironment", (object) eFormularObject.targetEnvironment);
      DBulkSignerLogger.logger.DebugFormat("{0}: {1}", (object) "Modellanguage", (object) Enum.GetName(typeof (Language), (object) eFormularObject.language));
      DBulkSignerLogger.logger.DebugFormat("Bol získaný ElPodpis: {0}", (object) parameterePodpisu.SignatureProfile.Nazov);
      // EkrRezim forces _XADES11 in the shared configuration once more, before the adder is
      // chosen.
      if (this._config.VseobecneNastavenia.EkrRezim)
        parameterePodpisu.SignatureProfile.Kod = Constants._XADES11;
      try
      {
        if (parameterePodpisu.SignatureProfile.Kod == Constants._XADES20)
          this._KepSignature.AddXmlObject2(input, eFormularObject.objectDescription, file.Content64, ContentTo64Base.Memo64BaseToString(eFormularObject.sourceXsd), namespaceUri, eFormularObject.mep ? namespaceUri + "/xsd" : eFormularObject.xsdReferencia, ContentTo64Base.Memo64BaseToString(eFormularObject.sourceXslt), eFormularObject.mep ? namespaceUri + "/xslt" : eFormularObject.xsltReferencia, Enum.GetName(typeof (TransformType), (object) eFormularObject.transformType));
        else if (parameterePodpisu.SignatureProfile.Kod == Constants._XADES11 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES10)
        {
          if (this._config.VseobecneNastavenia.EkrRezim)
            this._KepSignature.AddXmlObject(input, eFormularObject.objectDescription, file.Content64, eFormularObject.sourceXsd, namespaceUri, eFormularObject.xsdReferencia, eFormularObject.sourceXslt, eFormularObject.xsltReferencia);
          else
            this._KepSignature.AddXmlObject(input, eFormularObject.objectDescription, file.Content64, ContentTo64Base.Memo64BaseToString(eFormularObject.sourceXsd), namespaceUri, eFormularObject.mep ? namespaceUri + "/xsd" : eFormularObject.xsdReferencia, ContentTo64Base.Memo64BaseToString(eFormularObject.sourceXslt), eFormularObject.mep ? namespaceUri + "/xslt" : eFormularObject.xsltReferencia);
        }
        else
        {
          // isonlineEmbLink is true when the namespace contains none of the entries in
          // EmbeddedURI.URIs.
          bool isonlineEmbLink = !EmbeddedURI.URIs.Any<string>((Func<string, bool>) (a => namespaceUri.Contains(a)));
          // The BP reference is xsdReferencia without its last four characters, so "form.xsd"
          // gives "form", and a shorter value throws. Transform type XSLT1 maps to "FO", and any
          // other type to "HTML".
          this._KepBpSignature.AddXmlBpObject(input + ".gsff", eFormularObject.objectDescription, namespaceUri + "/xml", file.Content64, eFormularObject.xsdReferencia.Substring(0, eFormularObject.xsdReferencia.Length - 4), eFormularObject.version, ContentTo64Base.Memo64BaseToString(eFormularObject.sourceXsd), namespaceUri + "/xsd", ContentTo64Base.Memo64BaseToString(eFormularObject.sourceXslt), namespaceUri + "/xslt", Enum.GetName(typeof (TransformType), (object) eFormularObject.transformType) == "XSLT1" ? "FO" : "HTML", Enum.GetName(typeof (Language), (object) eFormularObject.language), eFormularObject.targetEnvironment, isonlineEmbLink, XmlDataContainer.XDC_NAMESPACE_URI_V1_1);
        }
      }
      catch (global::Lorbenia.Kep.DSigner.Error.DSignerException ex)
      {
        throw new Exception("Problém s objektom: " + file.FileName + " pri pridávaní XML objektu." + Environment.NewLine + ex.GetMessage());
      }
    }

    /// <summary>
    /// Re-adds an existing XAdES XML object named ObjectId plus ".xml". XAdES 1.0/1.1 use
    /// AddXmlObject, every other profile uses AddXmlObject2, and both get the decoded XSD and XSLT.
    /// </summary>
    private void TSSubRuleFor_AddObjectByType_XML(
      SignedObjectInfo signedObj,
      IEFormMetada eFormularObject,
      string namespaceUri)
    {
      ISignatureProperties parameterePodpisu = this._config.ParameterePodpisu;
      Thread.Sleep(10);
      DBulkSignerLogger.logger.DebugFormat("signedObj.ObjectId: {0}", (object) signedObj.ObjectId);
      DBulkSignerLogger.logger.DebugFormat("{0}: {1}", (object) "ModelUriConsetObject", (object) namespaceUri);
      DBulkSignerLogger.logger.Debug((object) "Tok BODY-------------------------");
      DBulkSignerLogger.logger.DebugFormat("{0}: {1}", (object) "ModelObjDescription", (object) eFormularObject.objectDescription);
      DBulkSignerLogger.logger.DebugFormat("{0}: {1}", (object) "ModelxsdReference", (object) eFormularObject.xsdReferencia);
      DBulkSignerLogger.logger.DebugFormat("{0}: {1}", (object) "ModelxsltReference", (object) eFormularObject.xsltReferencia);
      DBulkSignerLogger.logger.DebugFormat("{0}: {1}", (object) "ModelTransformType", (object) Enum.GetName(typeof (TransformType), (object) eFormularObject.transformType));
      DBulkSignerLogger.logger.DebugFormat("{0}: {1}", (object) "ModeltargetEnvironment", (object) eFormularObject.targetEnvironment);
      DBulkSignerLogger.logger.DebugFormat("{0}: {1}", (object) "Modellanguage", (object) Enum.GetName(typeof (Language), (object) eFormularObject.language));
      DBulkSignerLogger.logger.DebugFormat("Bol získaný ElPodpis: {0}", (object) parameterePodpisu.SignatureProfile.Nazov);
      try
      {
        if (parameterePodpisu.SignatureProfile.Kod == Constants._XADES11 || parameterePodpisu.SignatureProfile.Kod == Constants._XADES10)
          this._KepSignature.AddXmlObject(signedObj.ObjectId + ".xml", signedObj.Description, signedObj.Data, ContentTo64Base.Memo64BaseToString(eFormularObject.sourceXsd), namespaceUri, eFormularObject.mep ? namespaceUri + "/xsd" : eFormularObject.xsdReferencia, ContentTo64Base.Memo64BaseToString(eFormularObject.sourceXslt), eFormularObject.mep ? namespaceUri + "/xslt" : eFormularObject.xsltReferencia);
        else
          this._KepSignature.AddXmlObject2(signedObj.ObjectId + ".xml", signedObj.Description, signedObj.Data, ContentTo64Base.Memo64BaseToString(eFormularObject.sourceXsd), namespaceUri, eFormularObject.mep ? namespaceUri + "/xsd" : eFormularObject.xsdReferencia, ContentTo64Base.Memo64BaseToString(eFormularObject.sourceXslt), eFormularObject.mep ? namespaceUri + "/xslt" : eFormularObject.xsltReferencia, Enum.GetName(typeof (TransformType), (object) eFormularObject.transformType));
      }
      catch (global::Lorbenia.Kep.DSigner.Error.DSignerException ex)
      {
        throw new Exception("Problém s objektom: " + signedObj.ObjectId + " pri pridávaní XML objektu." + Environment.NewLine + ex.GetMessage());
      }
    }

    /// <summary>
    /// ASiC XML objects go to AddXmlBpObject2 with path, description, identifier, base64 data and
    /// decoded XSD/XSLT. The references and transform type are only logged.
    /// </summary>
    private void TSSubRuleFor_AddObjectByType_XML(
      Lorbenia.Beldebex.AsicFactory.SignedObjectInfo signedObj,
      IEFormMetada eFormularObject,
      string namespaceUri)
    {
      ISignatureProperties parameterePodpisu = this._config.ParameterePodpisu;
      Thread.Sleep(10);
      DBulkSignerLogger.logger.DebugFormat("signedObj.ObjectId: {0}", (object) signedObj.ObjectIdentifier);
      DBulkSignerLogger.logger.DebugFormat("{0}: {1}", (object) "ModelUriConsetObject", (object) namespaceUri);
      DBulkSignerLogger.logger.Debug((object) "Tok BODY-------------------------");
      DBulkSignerLogger.logger.DebugFormat("{0}: {1}", (object) "ModelObjDescription", (object) eFormularObject.objectDescription);
      DBulkSignerLogger.logger.DebugFormat("{0}: {1}", (object) "ModelxsdReference", (object) eFormularObject.xsdReferencia);
      DBulkSignerLogger.logger.DebugFormat("{0}: {1}", (object) "ModelxsltReference", (object) eFormularObject.xsltReferencia);
      DBulkSignerLogger.logger.DebugFormat("{0}: {1}", (object) "ModelTransformType", (object) Enum.GetName(typeof (TransformType), (object) eFormularObject.transformType));
      DBulkSignerLogger.logger.DebugFormat("{0}: {1}", (object) "ModeltargetEnvironment", (object) eFormularObject.targetEnvironment);
      DBulkSignerLogger.logger.DebugFormat("{0}: {1}", (object) "Modellanguage", (object) Enum.GetName(typeof (Language), (object) eFormularObject.language));
      DBulkSignerLogger.logger.DebugFormat("Bol získaný ElPodpis: {0}", (object) parameterePodpisu.SignatureProfile.Nazov);
      try
      {
        this._KepBpSignature.AddXmlBpObject2(signedObj.ObjectPathName, signedObj.Description, signedObj.ObjectIdentifier, signedObj.DataB64, ContentTo64Base.Memo64BaseToString(eFormularObject.sourceXsd), ContentTo64Base.Memo64BaseToString(eFormularObject.sourceXslt));
      }
      catch (global::Lorbenia.Kep.DSigner.Error.DSignerException ex)
      {
        throw new Exception("Problém s objektom: " + signedObj.ObjectIdentifier + " pri pridávaní XML objektu." + Environment.NewLine + ex.GetMessage());
      }
    }

    /// <summary>
    /// Collects every problem into one message and throws once, so the caller sees all of them
    /// together. The licence type is returned even when the licence is reported as not up to date.
    /// Process calls this after the signer and configuration are set up, and the exception ends the
    /// run through Process's general catch.
    /// </summary>
    public void ValidateInputParams(out LicenseType? licenseType)
    {
      StringBuilder stringBuilder = new StringBuilder();
      (bool, LicenseType?) licenseType1 = LicenseTools.GetLicenseType();
      licenseType = licenseType1.Item2;
      if (!licenseType1.Item1)
        stringBuilder.AppendLine("Licencia nie je aktualizovaná. Kontaktujte prosím prevádzkovateľa systému.");
      // With timestamps on, one server named ActiveTimeServer must exist with a non-empty
      // AdresaServera. SingleOrDefault throws InvalidOperationException if several servers share
      // that name.
      if (this._timeStamp && string.IsNullOrEmpty(((IEnumerable<CasovaPecatkaServerItem>) this._config.CasovaPecatkaServer.Servers).SingleOrDefault<CasovaPecatkaServerItem>(new Func<CasovaPecatkaServerItem, bool>(this.FindServerWithSameNameAsInConfig))?.AdresaServera))
        stringBuilder.AppendLine("Nastala chyba pri načítaní URI adresy TSA.");
      if (string.IsNullOrEmpty(this._inPath) || !Directory.Exists(this._inPath))
        stringBuilder.AppendLine("Vstupný adresár neexistuje alebo nie je špecifikovaný.");
      if (string.IsNullOrEmpty(this._outPath) || !Directory.Exists(this._outPath))
        stringBuilder.AppendLine("Výstupný adresár neexistuje alebo nie je špecifikovaný.");
      if (string.IsNullOrEmpty(this._config.VseobecneNastavenia.AdresarFormularov) || !Directory.Exists(this._config.VseobecneNastavenia.AdresarFormularov))
        stringBuilder.AppendLine("Adresár elektronických archívov neexistuje alebo nie je špecifikovaný.");
      // Only moving needs the archive folder. Any value other than PonechatSuborVPriecinku and
      // VymazatSuborPoPodpisani is checked.
      if (this.afterSignAction != DoSignUp.inFilesAfterSign.PonechatSuborVPriecinku && this.afterSignAction != DoSignUp.inFilesAfterSign.VymazatSuborPoPodpisani && (string.IsNullOrEmpty(this.afterSignPath) || !Directory.Exists(this.afterSignPath)))
        stringBuilder.AppendLine("Adresár pomocného archívu neexistuje alebo nie je špecifikovaný.");
      if (this._files.Count == 0)
        stringBuilder.AppendLine("Zoznam vybraných súborov je prázdny.");
      if (stringBuilder.Length > 0)
        throw new Exception(stringBuilder.ToString());
    }

    /// <summary>
    /// Reloads the global configuration; a non-empty InitError is thrown as the exception message.
    /// </summary>
    private void initializeSignerInSignup()
    {
      DBulkSignerLogger.logger.Debug((object) "Inicializuje sa podpisovanie.");
      string InitError;
      ConfigurationDBulkSignerProvider.Load(out InitError);
      if (string.IsNullOrEmpty(InitError))
        return;
      throw new Exception(InitError);
    }

    /// <summary>
    /// Convenience overload without a BackgroundWorker or pause state, so this run can be neither
    /// cancelled nor paused.
    /// </summary>
    public bool Process(
      Action<string, int, int> progressBarRedraw,
      Action<string, List<string>> messageCallBack,
      out List<string> allErrors,
      out List<string> allDetails,
      out DBSReport report)
    {
      return this.Process(progressBarRedraw, messageCallBack, (BackgroundWorker) null, (ThreadPauseState) null, out allErrors, out allDetails, out report);
    }

    /// <summary>
    /// Runs the batch and returns false only when an exception other than DSignerException escapes.
    /// A DSignerException at this level goes into allErrors but leaves the result true, and
    /// per-file failures also leave it true, so callers must inspect allErrors and the report. The
    /// finally block always writes the report to AdresarLogovania.
    /// </summary>
    public bool Process(
      Action<string, int, int> progressBarRedraw,
      Action<string, List<string>> messageCallBack,
      BackgroundWorker worker,
      ThreadPauseState state,
      out List<string> allErrors,
      out List<string> allDetails,
      out DBSReport report)
    {
      bool flag = true;
      allErrors = new List<string>();
      allDetails = new List<string>();
      report = new DBSReport();
      report.Items = new List<DBulkSigner.Dol.Output.Item>();
      // num is the progress total. In together mode a single progress step of num out of num is
      // reported at the end.
      int num = this._files.Count;
      int sada64AktualnyIndex = 0;
      try
      {
        DBulkSignerLogger.logger.Info((object) "Aplikácia na dávkové podpísanie vybraných súborov inicializovaná.");
        // The signer is created only when missing, and the three signature objects are bound to
        // whatever signer exists at this point.
        if (SignerProvider.GetSigner() == null)
          SignerProvider.InitializeSigner();
        this._KepSignature = new XadesSignature();
        this._KepSignature.SetSigner((Lorbenia.Kep.DSigner.Signers.ISigner) SignerProvider.GetSigner());
        this._KepBpSignature = new XadesBpSignature();
        this._KepBpSignature.SetSigner((Lorbenia.Kep.DSigner.Signers.ISigner) SignerProvider.GetSigner());
        this._KepPadesSignature = new PadesSignature();
        this._KepPadesSignature.SetSigner((Lorbenia.Kep.DSigner.Signers.ISigner) SignerProvider.GetSigner());
        // Configuration is reloaded after the signature objects exist and before validation; a
        // load error ends the run.
        this.initializeSignerInSignup();
        LicenseType? licenseType;
        this.ValidateInputParams(out licenseType);
        string lastFolderNameInPath = DoSignUpHelper.GetLastFolderNameInPath(this._inPath);
        ISignatureProperties parameterePodpisu = this._config.ParameterePodpisu;
        // XAdES profiles write text output and all other profiles ZIP. Per-file mode chooses again
        // for each file, because EkrRezim can change the profile during signing.
        IDBulkSignerOutputWriter signerOutputWriter = parameterePodpisu.SignatureProfile.Kod != Constants._XADES20 && parameterePodpisu.SignatureProfile.Kod != Constants._XADES11 && parameterePodpisu.SignatureProfile.Kod != Constants._XADES10 ? (IDBulkSignerOutputWriter) new DBulkSignerOutputWriterZIP() : (IDBulkSignerOutputWriter) new TextOutputWriter();
        if (this._signUpTogether)
        {
          List<Object64Filename> sada64 = null;
          // Any already signed file aborts together mode before anything is signed. The check
          // reads every file and loads each PDF into the PAdES object.
          this.CheckFilesNotAlreadySigned(this._files);
          DBulkSignerLogger.logger.Info((object) "Podpísať vstupné súbory v jednom spoločnom podpise.");
          sada64 = this.Load64FilesToSign(this._files);
          string success = this.GetSignUpTogetherPart((IEnumerable<Object64Filename>) sada64, out allErrors, out allDetails, licenseType);
          string outFolderPath;
          // Success depends only on the error list, not on whether the signed content is empty.
          if (allErrors.Count == 0)
          {
            outFolderPath = DoSignUpHelper.BuildSuccessFolderName(this._outPath, lastFolderNameInPath, DateTime.Now);
            signerOutputWriter.WriteOutPut(outFolderPath, success);
            // Input files are moved or deleted only after the output has been written.
            this.OperationsOnFilesAfterSign(this._files);
            outFolderPath += signerOutputWriter.Ext;
            report.Items.Add(new DBulkSigner.Dol.Output.Item()
            {
              Output = outFolderPath,
              ProcessDateTime = DateTime.Now,
              Status = "ÚSPEŠNÉ"
            });
          }
          else
          {
            outFolderPath = DoSignUpHelper.BuildFailFolderName(this._outPath, lastFolderNameInPath, DateTime.Now);
            // DoSignUpHelper rewrites each error line using the loaded set, before the lines are
            // joined into the error file.
            allErrors = allErrors.Select<string, string>((Func<string, string>) (error => DoSignUpHelper.FormatErrorMessageSignUpTogether(error, sada64, true))).ToList<string>();
            string Errors = string.Join(Environment.NewLine, (IEnumerable<string>) allErrors);
            DBulkSignerLogger.logger.Debug((object) Errors);
            signerOutputWriter.WriteOutPutError(outFolderPath, success, Errors);
            outFolderPath += ".err.txt";
            report.Items.Add(new DBulkSigner.Dol.Output.Item()
            {
              Output = outFolderPath,
              ProcessDateTime = DateTime.Now,
              Status = "NEÚSPEŠNÉ"
            });
          }
          allDetails.Add(outFolderPath);
          if (progressBarRedraw != null)
            progressBarRedraw(outFolderPath, num, num);
          if (worker != null)
            worker.ReportProgress(0, (object) new SignUpState()
            {
              CurrentFileIndex = num,
              FileName = outFolderPath,
              Total = num
            });
          // Drops the added objects, so a later Process call on this instance starts with empty
          // signature objects.
          this.RefreshSignatureObject();
          sada64 = (List<Object64Filename>) null;
        }
        else
        {
          DBulkSignerLogger.logger.Info((object) "Podpísať vstupné súbory v samostatných podpisoch.");
          foreach (DocumentToSignUpModel file in this._files)
          {
            // Wait blocks for as long as the caller keeps the run paused.
            if (state != null)
              state.Wait();
            // After cancellation the loop still visits the remaining files but skips them, and
            // they get no report item.
            if (worker == null || !worker.CancellationPending)
            {
              // Each file is read only when its turn comes, so one file's content is held at a
              // time.
              Object64Filename object64Filename = this.TSSubRuleForExistingXadesSignatures(file);
              List<string> errorList;
              List<string> detailInfoList;
              string signatureVersion;
              string success = this.SignDocument(object64Filename, out errorList, out detailInfoList, licenseType, out signatureVersion);
              // PAdES PDFs skip the refresh because the PAdES object is reinitialised for each
              // PDF. Every other file gets a new signature object.
              if (!(Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common.MimeType.GetMimeType((byte[]) null, object64Filename.FileName) == Constants._APPLICATION_PDF) || !this.usePades)
                this.RefreshSignatureObject();
              signerOutputWriter = parameterePodpisu.SignatureProfile.Kod != Constants._XADES20 && parameterePodpisu.SignatureProfile.Kod != Constants._XADES11 && parameterePodpisu.SignatureProfile.Kod != Constants._XADES10 ? (IDBulkSignerOutputWriter) new DBulkSignerOutputWriterZIP() : (IDBulkSignerOutputWriter) new TextOutputWriter();
              ++sada64AktualnyIndex;
              if (progressBarRedraw != null)
                progressBarRedraw(file.FullFileName, sada64AktualnyIndex, num);
              if (worker != null)
                worker.ReportProgress(0, (object) new SignUpState()
                {
                  CurrentFileIndex = sada64AktualnyIndex,
                  FileName = file.FullFileName,
                  Total = num
                });
              allDetails.AddRange((IEnumerable<string>) detailInfoList);
              string str1;
              if (errorList.Count == 0)
              {
                // A PAdES result is a whole PDF, so the binary writer writes it. The failure
                // branch keeps the text or ZIP writer.
                if (Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common.MimeType.GetMimeType((byte[]) null, object64Filename.FileName) == Constants._APPLICATION_PDF && this.usePades)
                  signerOutputWriter = (IDBulkSignerOutputWriter) new BinaryOutputWriter();
                // The output name is built from the original file name, the writer's extension,
                // the time and the general settings, and the writer's Ext is then appended to the
                // path put in the report.
                str1 = DoSignUpHelper.BuildSuccessFileName(this._outPath, file.FileName, signerOutputWriter.Ext, DateTime.Now, this._config.VseobecneNastavenia);
                signerOutputWriter.WriteOutPut(str1, success);
                this.OperationsOnFilesAfterSign(new List<DocumentToSignUpModel>()
                {
                  file
                });
                str1 += signerOutputWriter.Ext;
                report.Items.Add(new DBulkSigner.Dol.Output.Item()
                {
                  Input = file.FullFileName,
                  Output = str1,
                  ProcessDateTime = DateTime.Now,
                  Status = "ÚSPEŠNÉ"
                });
              }
              else
              {
                str1 = DoSignUpHelper.BuildFailFileName(this._outPath, file.FileName, signerOutputWriter.Ext, DateTime.Now, this._config.VseobecneNastavenia);
                List<string> collection = errorList.Select<string, string>((Func<string, string>) (error => DoSignUpHelper.FormatErrorMessageSignUpSingle(error, object64Filename, true))).ToList<string>();
                signerOutputWriter.WriteOutPutError(str1, success, string.Join(Environment.NewLine, (IEnumerable<string>) collection));
                str1 += ".err.txt";
                collection.Insert(0, string.Format("Súbor {0} nebol podpísaný!" + Environment.NewLine, (object) object64Filename.FileName));
                // When the existing signature's namespace passes
                // isNextUpdateDeisDifferentThanDefault, the detailed errors are kept. Otherwise
                // they are replaced by a single message naming the namespace and the selected
                // format. The error file written above still holds the detailed errors.
                if (!this.isNextUpdateDeisDifferentThanDefault(parameterePodpisu, signatureVersion))
                {
                  collection.Clear();
                  collection.Insert(0, string.Format("Súbor {0} nebol podpísaný!" + Environment.NewLine, (object) object64Filename.FileName));
                  collection.Add("Podpis sa nepodarilo vytvoriť, pretože podľa nastavení require_next_update cudzí XML podpis v namespace " + signatureVersion + " obsahuje nevhodné next_update_deis v nastaveniach " + ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.ParameterePodpisu.FormatyPodpisu.FirstOrDefault<FormatPodpisu>((Func<FormatPodpisu, bool>) (fp => fp.Selected)).Nazov + ".");
                }
                collection.Add(Environment.NewLine);
                DBulkSignerLogger.logger.Debug((object) string.Join(Environment.NewLine, (IEnumerable<string>) collection));
                allErrors.AddRange((IEnumerable<string>) collection);
                report.Items.Add(new DBulkSigner.Dol.Output.Item()
                {
                  Input = file.FullFileName,
                  Output = str1,
                  ProcessDateTime = DateTime.Now,
                  Status = "NEÚSPEŠNÉ"
                });
              }
              allDetails.Add(str1);
              object64Filename = (Object64Filename) null;
              // Forces a collection after each file, so its content is released before the next
              // file is read.
              GC.Collect();
            }
          }
        }
        GC.Collect();
      }
      catch (global::Lorbenia.Kep.DSigner.Error.DSignerException ex)
      {
        allErrors.Add(ex.GetMessage());
        if (ex.GetData() != null)
          allErrors.Add(ex.GetData() as string);
      }
      catch (Exception ex)
      {
        // Any other exception, such as a validation failure, an unsupported type, an adder failure
        // or a missing TSA response, stops the loop for every remaining file and makes the result
        // false. The inner message, when there is one, is listed first.
        flag = false;
        if (ex.InnerException != null)
        {
          allErrors.Add(ex.InnerException.Message);
          allErrors.Add(ex.Message);
        }
        else
          allErrors.Add(ex.Message);
        DBulkSignerLogger.logger.Error((object) "V podpisovaní vzniklá nezačrňaná chyba. ", ex);
      }
      finally
      {
        report.DateTime = DateTime.Now;
        XmlSerializer xmlSerializer = new XmlSerializer(typeof (DBSReport));
        // hh is a 12-hour hour, so two runs twelve hours apart at the same minute and second
        // produce the same name, and File.Create overwrites the earlier report.
        FileStream fileStream = System.IO.File.Create(Path.Combine(ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.AdresarLogovania, "DBulkSignerReport." + DateTime.Now.ToString("yyyyMMddhhmmss") + ".xml"));
        xmlSerializer.Serialize((Stream) fileStream, (object) report);
        fileStream.Close();
      }
      return flag;
    }

    /// <summary>
    /// Returns true when there is no existing signature version, when the last '/' segment of that
    /// namespace equals the NextUpdateDeis value for the active XAdES profile, or when the profile
    /// is ASiC. Otherwise it returns false. For example, nsUri "a/b/c" compares "c".
    /// </summary>
    private bool isNextUpdateDeisDifferentThanDefault(
      ISignatureProperties params_podpisu,
      string nsUri)
    {
      if (nsUri == null)
        return true;
      if (params_podpisu.SignatureProfile.Kod == Constants._XADES20)
      {
        string[] strArray = nsUri.Split('/');
        string str;
        if (strArray == null)
        {
          str = (string) null;
        }
        else
        {
          string[] source = strArray;
          str = ((IEnumerable<string>) source).Last<string>();
        }
        if (str == NextUpdateDeis.Value20)
          return true;
      }
      if (params_podpisu.SignatureProfile.Kod == Constants._XADES10)
      {
        string[] strArray = nsUri.Split('/');
        string str;
        if (strArray == null)
        {
          str = (string) null;
        }
        else
        {
          string[] source = strArray;
          str = ((IEnumerable<string>) source).Last<string>();
        }
        if (str == NextUpdateDeis.Value10)
          return true;
      }
      if (params_podpisu.SignatureProfile.Kod == Constants._XADES11)
      {
        string[] strArray = nsUri.Split('/');
        string str;
        if (strArray == null)
        {
          str = (string) null;
        }
        else
        {
          string[] source = strArray;
          str = ((IEnumerable<string>) source).Last<string>();
        }
        if (str == NextUpdateDeis.Value11)
          return true;
      }
      return params_podpisu.SignatureProfile.Kod == Constants._ASIC;
    }

    /// <summary>
    /// Throws on the first signed file, so in together mode a single signed input fails the whole
    /// run. Each file is read again from disk for this check.
    /// </summary>
    private void CheckFilesNotAlreadySigned(List<DocumentToSignUpModel> files)
    {
      foreach (DocumentToSignUpModel file in files)
      {
        if (this.IsAlreadySignedDocument(this.TSSubRuleForExistingXadesSignatures(file)))
          throw new Exception("PAdES nepodpisuje už podpísaný dokument.");
      }
    }

    /// <summary>
    /// .cep, .cfo, .cst, .dap and .hif count as signed without inspecting their content. .gsff
    /// counts only with a BELDEBEX structure, and .pdf only with at least one signature. Every other
    /// extension is treated as unsigned. For a PDF this loads the file into the shared PAdES
    /// object.
    /// </summary>
    public bool IsAlreadySignedDocument(Object64Filename singlefile)
    {
      bool flag = false;
      switch (Path.GetExtension(singlefile.FileName).ToLower())
      {
        case ".cep":
        case ".cfo":
        case ".cst":
        case ".dap":
        case ".hif":
          flag = true;
          break;
        case ".gsff":
          flag = DoSignUpHelper.IsBeldebex(singlefile.Content64);
          break;
        case ".pdf":
          // Initialize clears the PAdES object before the PDF is loaded, and Content64 must be
          // base64 at this point.
          this._KepPadesSignature.Initialize();
          this._KepPadesSignature.LoadPdf(Convert.FromBase64String(singlefile.Content64), (string) null);
          flag = this._KepPadesSignature.GetSignatureCount() > 0;
          break;
      }
      return flag;
    }

    /// <summary>
    /// Looks for a position set, passed to the constructor, whose Name equals the file's full path.
    /// The page comes from the global configuration's PageNumber, where "POSLEDNA" gives the page
    /// count. Returns null when nothing matches, and SignUpTogetherPAdES then uses the configured
    /// position sets.
    /// </summary>
    private PadesVisualisation GetVisualisationForSingleFile(
      string fullFileName,
      PDFDoc pdffile)
    {
      PadesVisualisation visualisationForSingleFile = (PadesVisualisation) null;
      PositionSetModel positionSetModel = this.pdfPositionSets.Find((Predicate<PositionSetModel>) (ps => ps.Name == fullFileName));
      if (positionSetModel != null)
      {
        int pageNumber = 1;
        if (ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.Visualization.AppearancePositionSets.PageNumber == "POSLEDNA")
          pageNumber = pdffile.GetPageCount();
        else
          pageNumber = Convert.ToInt32(ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.Visualization.AppearancePositionSets.PageNumber);
        visualisationForSingleFile = new PadesVisualisation(pageNumber, positionSetModel.TopLeftX, positionSetModel.TopLeftY, positionSetModel.BottomRightX, positionSetModel.BottomRightY);
      }
      return visualisationForSingleFile;
    }

    /// <summary>
    /// string.Equals is ordinal and case-sensitive. A server whose Nazov is null throws
    /// NullReferenceException.
    /// </summary>
    private bool FindServerWithSameNameAsInConfig(CasovaPecatkaServerItem si) => si.Nazov.Equals(this._config.CasovaPecatkaServer.ActiveTimeServer);

    /// <summary>
    /// Values start at 1, so default(inFilesAfterSign), which is 0, matches none of them. With that
    /// value ValidateInputParams requires afterSignPath, and OperationsOnFilesAfterSign leaves
    /// files in place.
    /// </summary>
    public enum inFilesAfterSign
    {
      VymazatSuborPoPodpisani = 1,
      PonechatSuborVPriecinku = 2,
      PresunutSuborPoPodpisani = 3,
    }
  }
}
