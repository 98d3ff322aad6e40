/*
 * Backs a WPF page that lists opened signed documents and shows their signed contents. ProcessFile
 * reads a path into text, and ProcessFileData parses that text through an AuthorizationInfo
 * instance into a FileItem. That FileItem holds one SignedObjectItem, one visualizer control and
 * one tab menu item per signed object, plus SignatureItem rows for the signers. The view binds to
 * Files, SelectedFile and SelectedSignedObjectItem, and four lazily created RelayCommand instances
 * act on them. The detail commands open a modal viewer; after a confirmed exit the returned data
 * is reparsed into the same list slot with an asterisk on its name, which CloseFile later uses to
 * offer saving.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;
using Lorbenia.Beldebex.AuthorizationInfo;
using Lorbenia.Beldebex.DViewerCore.Cache;
using Lorbenia.Beldebex.DViewerCore.Utils;
using Lorbenia.Beldebex.DViewerCore.WPF.Models;
using System.Collections.Generic;
using System.Windows.Controls;
using Lorbenia.Beldebex.DViewerCore.WPF;
using Lorbenia.Beldebex.AuthorizationInfo.Utils.Cades;
using Microsoft.Win32;
using Lorbenia.Beldebex.DViewerCore.WPF.Visualizers;
using System.Text;
using IDataObject = Lorbenia.Beldebex.AuthorizationInfo.IDataObject;

namespace Lorbenia.Beldebex.DViewerCore.WPF.ViewModels
{
    /// <summary>
    /// Each parse builds a fresh FileItem. The state shared by every instance is the static owner
    /// window and the static validation URL, and the static parsing methods read the owner window
    /// to parent their error messages.
    /// </summary>
    public class HomePageViewModel : INotifyPropertyChanged
    {
        #region Properties
        /// <summary>
        /// A megnyitott fájlok.
        /// </summary>
        private ObservableCollection<FileItem> _files;

        /// <summary>
        /// A TextBox-ban megjelenő fájl.
        /// </summary>
        private FileItem _selectedFile;

        /// <summary>
        /// The signed object shown for the selected file. It is reset to the first signed object
        /// when a detail window replaces the file, and when CloseFile selects the next remaining
        /// file.
        /// </summary>
        private SignedObjectItem _selectedSignedObjectItem;
        /// <summary>
        /// A parent ablaka.
        /// </summary>
        private static Window _ownerWindow;

        /// <summary>
        /// A default könyvtár, amiben a fájl dialog elindul.
        /// An initial directory for a file dialog.
        /// </summary>
        private string _startDirectory;

        /// <summary>
        /// Az ESKEP ellenörző szerver elérése.
        /// The ESKEP signature validation server's URL.
        /// </summary>
        private static string _eskepSignatureValidationUrl;

        /// <summary>
        /// A TSA.
        /// </summary>
        private Utils.Tsa.TsaServer _defaulTsaServer;

        /// <summary>
        /// Az időbélyeg kérő.
        /// </summary>
        private ITimestampRequester _timestampRequester;

        /// <summary>
        /// A megnyitott fájlok.
        /// Opened files.
        /// </summary>
        public ObservableCollection<FileItem> Files
        {
            get { return _files; }
            // Replacing the whole collection raises no PropertyChanged, so a bound view keeps the
            // old instance. Only additions, removals and replacements inside the existing
            // collection notify.
            set { _files = value; }
        }

        /// <summary>
        /// A TextBox-ban megjelenő fájl.
        /// The file loaded in the TextBox control.
        /// </summary>
        public FileItem SelectedFile
        {
            get => _selectedFile;
            set
            {
                _selectedFile = value;
                // Raised even when the same item is assigned again, because the setter has no
                // equality check.
                OnPropertyChanged("SelectedFile");
            }
        }

        public SignedObjectItem SelectedSignedObjectItem
        {
            get => _selectedSignedObjectItem;
            set
            {
                _selectedSignedObjectItem = value;
                // Like SelectedFile, this notifies on every assignment, including null and
                // repeated values.
                OnPropertyChanged("SelectedSignedObjectItem");
            }
        }

        private ICommand _showFileDetailCommand;

        public ICommand ShowFileDetailCommand
        {
            get
            {
                // The command is created on the first read and cached, so every binding shares one
                // instance. The other three commands follow the same pattern.
                if (_showFileDetailCommand == null)
                {
                    _showFileDetailCommand = new RelayCommand(ShowFileDetail);
                }
                return _showFileDetailCommand;
            }
        }

        /// <summary>
        /// Set once by InitializeContextMenu from the constructor. The property has no setter and
        /// raises no change event, so the caption stays fixed for the life of the view model.
        /// </summary>
        private string _showFileDetailContent;

        public string ShowFileDetailContent
        {
            get { return _showFileDetailContent; }
        }
        /// <summary>
        /// The command which shows the signer certificate details form.
        /// </summary>
        private ICommand _showCertificateCommand;

        public ICommand ShowCertificateCommand
        {
            get
            {
                if (_showCertificateCommand == null)
                {
                    // Bound to the signature context menu. ShowCertificate expects a SignatureItem
                    // as the command parameter.
                    _showCertificateCommand = new RelayCommand(ShowCertificate);
                }
                return _showCertificateCommand;
            }
        }
        /// <summary>
        /// A "Show Certificate" menüpont szövege a ContextMenu-ban.
        /// The "Show Certificate" text in the ContextMenu.
        /// </summary>
        private string _showCertificateContent;

        public string ShowCertificateContent
        {
            get { return _showCertificateContent; }
        }
        /// <summary>
        /// A "Show Signature Details" command.
        /// </summary>
        private ICommand _showSignatureDetailCommand;

        public ICommand ShowSignatureDetailCommand
        {
            get
            {
                if (_showSignatureDetailCommand == null)
                {
                    // ShowSignatureDetail expects a SignatureDetailParameters object that carries
                    // both the file and the chosen signature.
                    _showSignatureDetailCommand = new RelayCommand(ShowSignatureDetail);
                }
                return _showSignatureDetailCommand;
            }
        }

        /// <summary>
        /// A "Show Signature Details" menüpont szövege a ContextMenu-ban.
        /// The "Show Signature Details" text in the ContextMenu.
        /// </summary>
        private string _showSignatureDetailContent;

        public string ShowSignatureDetailContent
        {
            get { return _showSignatureDetailContent; }
        }
        /// <summary>
        /// A "Close File" command.
        /// </summary>
        private ICommand _closeFileCommand;

        public ICommand CloseFileCommand
        {
            get
            {
                if (_closeFileCommand == null)
                {
                    // CloseFile expects the FileItem itself as the command parameter.
                    _closeFileCommand = new RelayCommand(CloseFile);
                }
                return _closeFileCommand;
            }
        }
        /// <summary>
        /// A "Close File" menüpont szövege a ContextMenu-ban.
        /// The "Close File" text in the ContextMenu.
        /// </summary>
        private string _closeFileContent;

        public string CloseFileContent
        {
            get { return _closeFileContent; }
        }

        /// <summary>
        /// A parent ablaka.
        /// </summary>
        public Window OwnerWindow
        {
            // Backed by a static field, so assigning it on any instance changes the owner used by
            // all instances and by the static parsing methods.
            get { return _ownerWindow; }
            set { _ownerWindow = value; }
        }

        public string ESKEPGetVisualizationInfoUrl
        {
            // Write-only. The value is stored on CacheManager, not on this instance, so it cannot
            // be read back from this property.
            set { CacheManager.VisualizationInfoClientUrl = value; }
        }


        public string ESKEPSignatureValidationUrl
        {
            // Static as well, so one instance's setting is what every instance passes to the
            // detail viewer as esKepSchUrl.
            get { return _eskepSignatureValidationUrl; }
            set { _eskepSignatureValidationUrl = value; }
        }

        public Utils.Tsa.TsaServer DefaulTsaServer
        {
            // Passed unchanged into Parameters as defaultTSA whenever a detail window opens;
            // nothing else in this class reads it.
            get { return _defaulTsaServer; }
            set { _defaulTsaServer = value; }
        }

        public ITimestampRequester TimestampRequester
        {
            // Forwarded with the TSA server into every Parameters object built by the two detail
            // commands.
            get { return _timestampRequester; }
            set { _timestampRequester = value; }
        }

        public string StartDirectory
        {
            get { return _startDirectory; }
            set { _startDirectory = value; }
        }
        #endregion

        #region Interface implementations

        /// <summary>
        /// PropertyChanged event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The class constructor.
        /// </summary>
        public HomePageViewModel()
        {
            // The collection must exist before the view binds, because the commands index into
            // Files and remove from it without null checks.
            _files = new ObservableCollection<FileItem>();
            // Captions are filled here, before any binding reads the content properties, because
            // those properties never notify.
            InitializeContextMenu();
        }

        private void InitializeContextMenu()
        {
            // Each caption is a source text passed through Localizer.upb, and the returned string
            // is stored as the caption.
            _showFileDetailContent = Localizer.upb("Dokumentum információk");
            _showCertificateContent = Localizer.upb("Tanúsítvány megtekintése");
            _showSignatureDetailContent = Localizer.upb("Aláírási információk");
            _closeFileContent = Localizer.upb("Fájl bezárása");
        }

        // Create the OnPropertyChanged method to raise the event
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying to a local first means a handler that unsubscribes between the null check
            // and the call cannot cause a null dereference.
            PropertyChangedEventHandler handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// Returns null for a blank path, for a file that does not exist, and after any failure. A
        /// missing file yields null without a message. Read errors and unexpected exceptions are
        /// shown here, and parse rejections are shown inside ProcessFileData.
        /// </summary>
        public static FileItem ProcessFile(string filePath)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(filePath)) return null;
                if (!File.Exists(filePath)) return null;
                // The result is either the XML text of the file or Base64 of its raw bytes, and
                // ProcessFileData receives that string unchanged.
                string fileData = ReadFileContent(filePath);
                FileItem fileItem = ProcessFileData(fileData, filePath);
                if (fileItem == null) return null;
                return fileItem;
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(_ownerWindow, Localizer.upb("Feldolgozási hiba!"), ex.ToString(), MessageType.Error);
                return null;
            }
        }

        /// <summary>
        /// Parses document text into a FileItem. Non-signed-XML documents produce signed objects
        /// per authorized or unauthorized object, and an S/MIME envelope produces one per part.
        /// Signed XML gathers every signature into one list on a single signed object. The detail
        /// commands call this with a null path for data not loaded from disk. A null return means
        /// the user has already been shown an error message.
        /// </summary>
        public static FileItem ProcessFileData(string fileData, string filePath)
        {
            try
            {
                // The splash is closed on every exit below, including the catch block, so any new
                // return path must also call Tools.CloseSplash.
                Tools.ShowSplash(null, null);
                FileItem fileItem = new FileItem();
                fileItem.Data = fileData;
                // Only the bare file name reaches the parser, and it is null when the data has no
                // path.
                string fileName = (string.IsNullOrWhiteSpace(filePath)) ? null : Path.GetFileName(filePath);

                // One filter set serves every signature in the document. The first filter returned
                // by CheckCertificate supplies the signer's display name.
                var certificateFilters = new CertificateFilters();
                var authInfo = new AuthorizationInfo.AuthorizationInfo();
                int retVal = authInfo.Initialize(fileItem.Data, null, fileName);
                // A nonzero result, or a successful parse that classifies the document as
                // unsupported, ends processing. The message includes the parser's own error text.
                if ((retVal != 0) || (authInfo.GetDocumentStructureInfo().GetDocType() == DocumentType.E_UnsupportedType))
                {
                    Tools.CloseSplash();
                    Tools.ShowMessage(_ownerWindow, Localizer.upb("Feldolgozási hiba!"),
                                               "Nem lehet feldolgozni a(z) " + filePath + " fájlt." + Environment.NewLine +
                                               "Hibakód: " + authInfo.GetErrorMessage(),
                                                MessageType.Error);
                    return null;
                }
                fileItem.AuthInfoInstance = authInfo;
                fileItem.SignedObjects = new List<SignedObjectItem>();
                fileItem.TabControlMenuItems = new List<MenuItem>();

                // Without a path, the document type label becomes the display name and the path
                // field shows a placeholder. With a path, Name is the file name and FileType is
                // the type label.
                if (string.IsNullOrWhiteSpace(filePath))
                {
                    fileItem.Name = GetDocumentObjectName(authInfo.GetDocumentStructureInfo());
                    fileItem.FileType = string.Empty;
                    fileItem.FilePath = Localizer.upb("No Preview");
                    fileItem.HasDataFromLocalDrive = false;
                }
                else
                {
                    fileItem.Name = (Path.GetFileName(filePath));
                    fileItem.FileType = GetDocumentObjectName(authInfo.GetDocumentStructureInfo());
                    // FilePath holds the parent directory, not the full path. The detail commands
                    // rebuild the full path with Path.Combine(FilePath, Name), and CloseFile
                    // proposes that folder when saving.
                    fileItem.FilePath = (Tools.GetParentDirectory(filePath));
                    fileItem.HasDataFromLocalDrive = true;
                }
                if (authInfo.GetDocumentStructureInfo().GetDocType() != DocumentType.E_SignedXml)
                {
                    // Copying into a new list lets unauthorized objects be appended without
                    // touching the parser's own collection.
                    var authorizedObjects = new List<IDataObject>(authInfo.GetAuthorizedObjectInfo());
                    if ((authInfo.GetUnauthorizedObjectInfo() != null) && (authInfo.GetUnauthorizedObjectInfo().Count > 0))
                        authorizedObjects.AddRange(authInfo.GetUnauthorizedObjectInfo());

                    foreach (var authorizedObject in authorizedObjects)
                    {
                        // Objects with exactly this object id are skipped, so they get no signed
                        // object and no tab.
                        if (authorizedObject.GetObjectId() == "urn:oid:1.2.840.113549.1.9.16.3.6")
                            continue;
                        List<SignatureItem> signatureInfo = new List<SignatureItem>();
                        // Only AuthorizedObject instances are looked up for authorizations. Any
                        // other object keeps an empty signature list but still gets a tab.
                        if (authorizedObject is AuthorizedObject)
                        {
                            AuthorizedObject tempAO = authorizedObject as AuthorizedObject;
                            var authorizations = authInfo.GetAuthorizationInfoByAuthorizedObject(tempAO);
                            foreach (Authorization auth in authorizations)
                            {
                                // Authorizations without a signature certificate add no row.
                                if (auth.GetSignatureCertificate() != null)
                                {
                                    string signer = string.Empty;
                                    List<CertificateFilter> filteredCertificates = certificateFilters.CheckCertificate(auth.GetSignatureCertificate().GetCertificateData());
                                    // With no matching filter, or a null result, the signer falls
                                    // back to the localized unknown marker.
                                    if ((filteredCertificates != null) && (filteredCertificates.Count() > 0))
                                    {
                                        signer = filteredCertificates[0].GetName(Localizer.upb().ToString());
                                    }
                                    else
                                    {
                                        signer = Localizer.upb("<Ismeretlen>");
                                    }

                                    string signingTime = string.Empty;
                                    // Only TimeStampToken entries count here. If any exist, the
                                    // earliest token time in UTC is converted to local time and
                                    // the description gets a timestamp suffix. Otherwise the
                                    // authorization time is used, and DateTime.MinValue stands for
                                    // no time at all. The format prints month, day and hour
                                    // without leading zeros.
                                    List<TimeStampInfo> timeStamps = auth.GetTimeStamps().Where(ts => ts.GetTsType() == TimeStampInfo.TimeStampType.TimeStampToken).ToList();
                                    if ((timeStamps != null) && (timeStamps.Count > 0))
                                    {
                                        signer += Localizer.upb(" (időbélyeg)");
                                        DateTime signingTimeAsDateTime = timeStamps.Min(ts => ts.GetTimeStampDateTimeUtc());
                                        signingTime = signingTimeAsDateTime.ToLocalTime().ToString("yyyy.M.d. H:mm:ss");
                                    }
                                    else
                                    {
                                        signer += Localizer.upb(" (aláírási idő)");
                                        if (auth.GetAuthorizationTime() != DateTime.MinValue)
                                        {
                                            DateTime signingTimeAsDateTime = auth.GetAuthorizationTime();
                                            signingTime = signingTimeAsDateTime.ToLocalTime().ToString("yyyy.M.d. H:mm:ss");
                                        }
                                        else
                                        {
                                            signingTime = Localizer.upb("Nincs aláírási időpont.");
                                        }
                                    }
                                    // CommonName is read from the certificate subject, separately
                                    // from the filter-based Description. Authorization is kept so
                                    // ShowCertificate and ShowSignatureDetail can reach the
                                    // certificate and thumbprint later.
                                    signatureInfo.Add(new SignatureItem { CommonName = GetCertificateCommonNameFromData(auth.GetSignatureCertificate().GetCertificateData()), Description = signer, TimestampInfo = signingTime, Authorization=auth });
                                }
                            }
                        }

                        List<SignedObjectItem> signedObjectItems = new List<SignedObjectItem>();
                        // An S/MIME envelope is split into its parts. Each part becomes its own
                        // signed object with an empty description, and all parts share this
                        // object's signature list. Any other object becomes exactly one signed
                        // object.
                        if ((authorizedObject.GetByteData() != null) && (SMimeObjects.IsSMimeEnvelope(authorizedObject.GetByteData())))
                        {
                            var smimeObjects = new SMimeObjects(authorizedObject.GetByteData());
                            foreach (SMimeObject smimeObject in smimeObjects.GetSMimeObjects())
                            {
                                AuthorizedObject authObject = smimeObject.ToAuthorizedObject();
                                SignedObjectItem signedObjectItem = new SignedObjectItem((IDataObject)authObject) { Description = string.Empty, Signatures = signatureInfo };
                                signedObjectItem.SetVisualizers(Visualizers.Tools.BuildVisualizations((IDataObject)authObject));
                                signedObjectItems.Add(signedObjectItem);
                            }
                        }
                        else
                        {
                            SignedObjectItem signedObjectItem = new SignedObjectItem(authorizedObject) { Description = authorizedObject.GetDescription(), Signatures = signatureInfo };
                            signedObjectItem.SetVisualizers(Visualizers.Tools.BuildVisualizations(authorizedObject));
                            signedObjectItems.Add(signedObjectItem);
                        }

                        // The menu item's Tag holds the same control as TabItemContent, and both
                        // lists are appended together, so TabControlMenuItems and SignedObjects
                        // stay in the same order and count.
                        foreach (SignedObjectItem signedObjectItem in signedObjectItems)
                        {
                            UserControl tabItemContent = Visualizers.Tools.CreateVisualizer(signedObjectItem);
                            signedObjectItem.TabItemContent = tabItemContent;
                            MenuItem menuItem = new MenuItem { Header = signedObjectItem.HeaderShort, ToolTip = signedObjectItem.Header, Tag = tabItemContent };
                            fileItem.TabControlMenuItems.Add(menuItem);
                            fileItem.SignedObjects.Add(signedObjectItem);
                        }
                    }
                    Tools.CloseSplash();
                    return fileItem;
                }
                else
                {
                    // The signed XML path collects every certificate-bearing authorization of the
                    // document into one list.
                    List<SignatureItem> signatureInfo2 = new List<SignatureItem>();
                    AuthorizedObject mainAuthorizedObject = null;
                    foreach (var authorization in authInfo.GetAuthorizationInfo())
                    {
                        if (authorization.GetSignatureCertificate() != null)
                        {
                            // The main object comes from the first certificate-bearing
                            // authorization only; later authorizations add signatures but never
                            // change it. The null-conditional covers a null list, while an empty
                            // list throws and ends in the catch block's message.
                            if (mainAuthorizedObject == null)
                                mainAuthorizedObject = authorization.GetAuthorizedObjects()?[0];
                            string signer = string.Empty;
                            List<CertificateFilter> filteredCertificates = certificateFilters.CheckCertificate(authorization.GetSignatureCertificate().GetCertificateData());
                            if ((filteredCertificates != null) && (filteredCertificates.Count() > 0))
                                signer = filteredCertificates[0].GetName(Localizer.upb().ToString());
                            else
                                signer = Localizer.upb("<Ismeretlen>");

                            string signingTime = String.Empty;
                            // A timestamp token decides whether the timestamp suffix is used, and
                            // without one the authorization time or the no-time text is shown, as
                            // in the other branch.
                            var timeStamps = authorization.GetTimeStamps().Where(ts => ts.GetTsType() == TimeStampInfo.TimeStampType.TimeStampToken).ToList();
                            if ((timeStamps != null) && (timeStamps.Count > 0))
                            {
                                signer += Localizer.upb(" (időbélyeg)");
                                var signingTimeAsDateTime = authorization.GetTimeStamps().Min(ts => ts.GetTimeStampDateTimeUtc()).ToLocalTime();
                                signingTimeAsDateTime = signingTimeAsDateTime.ToLocalTime();
                                signingTime = signingTimeAsDateTime.ToString("yyyy.M.d. H:mm:ss");
                            }
                            else
                            {
                                signer += Localizer.upb(" (aláírási idő)");
                                if (authorization.GetAuthorizationTime() != DateTime.MinValue)
                                {
                                    var signingTimeAsDateTime = authorization.GetAuthorizationTime();
                                    signingTime = signingTimeAsDateTime.ToLocalTime().ToString("yyyy.M.d. H:mm:ss");
                                }
                                else
                                {
                                    signingTime = Localizer.upb("Nincs aláírási időpont.");
                                }
                            }
                            signatureInfo2.Add(new SignatureItem { CommonName = GetCertificateCommonNameFromData(authorization.GetSignatureCertificate().GetCertificateData()), Description = signer, TimestampInfo = signingTime, Authorization=authorization });
                        }
                    }
                    // If no authorization had a certificate, or the main object has no byte data,
                    // the FileItem comes back with no signed objects and no menu items.
                    if (mainAuthorizedObject?.GetByteData() != null)
                    {
                        SignedObjectItem signedObjectItem = new SignedObjectItem((IDataObject)mainAuthorizedObject) { Description = mainAuthorizedObject.GetDescription(), Signatures = signatureInfo2 };
                        // Header is replaced with the object id, and the menu item below uses it
                        // as its tooltip.
                        signedObjectItem.Header = mainAuthorizedObject.GetObjectId();
                        signedObjectItem.SetVisualizers(Visualizers.Tools.BuildVisualizations((IDataObject)mainAuthorizedObject));
                        UserControl tabItemContent = Visualizers.Tools.CreateVisualizer(signedObjectItem);
                        signedObjectItem.TabItemContent = tabItemContent;
                        MenuItem menuItem = new MenuItem { Header = signedObjectItem.HeaderShort, ToolTip = signedObjectItem.Header, Tag = tabItemContent };
                        fileItem.TabControlMenuItems.Add(menuItem);
                        fileItem.SignedObjects.Add(signedObjectItem);
                    }
                    Tools.CloseSplash();
                    return fileItem;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one raised while building a visualizer, closes the
                // splash and reports the full exception text, and the caller gets null.
                Tools.CloseSplash();
                Tools.ShowMessage(_ownerWindow, Localizer.upb("Feldolgozási hiba!"),
                                                "Nem lehet feldolgozni a(z) " + filePath + " fájlt." +
                                                Environment.NewLine +
                                                 "Hibakód: " + ex.ToString(), MessageType.Error);
                return null;
            }
        }

        /// <summary>
        /// Parses the certificate bytes and returns the first common name attribute of the subject
        /// DN, or an empty string when the subject has none. A parse failure propagates to the
        /// caller's catch block.
        /// </summary>
        private static string GetCertificateCommonNameFromData(byte[] data)
        {
            var certificates = new CertificateParser().ReadCertificate(data).SubjectDN.GetAttributeValues(DistinguishedNameParser.CommonName);

            if (certificates != null && certificates.Count > 0)
                return certificates[0].ToString();
            return string.Empty;
        }

        /// <summary>
        /// Returns the file as XML text when it loads as XML, otherwise as Base64 of the raw bytes.
        /// CloseFile reverses this by trying Base64 decoding first and falling back to the UTF-8
        /// bytes of the text.
        /// </summary>
        private static string ReadFileContent(string filePath)
        {
            // Read before the try, so an I/O failure is not turned into Base64 and instead reaches
            // ProcessFile's catch block.
            byte[] fileBytes = File.ReadAllBytes(filePath);
            try
            {
                XmlDocument document = new XmlDocument();
                XmlTextReader reader = new XmlTextReader(new MemoryStream(fileBytes), new NameTable());
                reader.Normalization = true;
                // A null resolver means external DTDs and entities are not fetched while loading.
                reader.XmlResolver = null;
                // Whitespace nodes are kept, so the returned text keeps the file's layout, which
                // in signed XML can affect digest values.
                document.PreserveWhitespace = true;
                document.Load(reader);
                return document.InnerXml;
            }
            catch
            {
                // Any load failure leads here, not only malformed XML, and the bytes are passed on
                // unchanged as Base64.
                return Convert.ToBase64String(fileBytes);
            }
        }

        #region Command implementations

        /// <summary>
        /// Shows the certificate details form for the file.
        /// </summary>
        /// <param name="obj"></param>
        private void ShowFileDetail(object obj)
        {
            try
            {
                // The command parameter must be a FileItem. Any other value becomes null, and the
                // next line's dereference ends in the catch block.
                var fileItem = obj as FileItem;
                // Both detail commands build the same Parameters from the shared URL, TSA server
                // and timestamp requester, and only the file name differs.
                Parameters parameters = new Parameters(
                    showFileInfo: true,
                    showSignatureInfo: true,
                    behavior: Localizer.upb().ToString(),
                    filename: fileItem.Name,
                    esKepSchUrl: _eskepSignatureValidationUrl,
                    defaultTSA: _defaulTsaServer,
                    timestampRequester: _timestampRequester);

                // A null third argument means no signature is singled out, unlike
                // ShowSignatureDetail, which passes a thumbprint.
                var visualizerView = new ViewerControls.MainWindow(fileItem.AuthInfoInstance, parameters, null);

                visualizerView.Owner = _ownerWindow;
                visualizerView.ShowDialog();

                // A confirmed exit returns new document data through GetExitReason. That text is
                // reparsed and replaces the Files entry whose directory and name both match.
                if (visualizerView.IsExitConfirmed())
                {
                    for (int i = 0; i < Files.Count; i++)
                    {
                        if ((Files[i].FilePath == fileItem.FilePath) && (Files[i].Name == fileItem.Name))
                        {
                            // Data that did not come from disk is reparsed with a null path, so
                            // ProcessFileData gives it a placeholder path again.
                            string filePath = (fileItem.HasDataFromLocalDrive) ? Path.Combine(fileItem.FilePath, fileItem.Name) : null;
                            var newFileItem = ProcessFileData(visualizerView.GetExitReason(), filePath);
                            // The asterisk marks unsaved changes, and trimming first keeps
                            // repeated edits at one asterisk. For example, "a.xml*" edited again
                            // stays "a.xml*" and does not become "a.xml**".
                            newFileItem.Name = Files[i].Name.TrimEnd(' ', '*') + "*";
                            // Assigning by index raises a Replace notification, so the entry keeps
                            // its position in the list.
                            Files[i] = newFileItem;
                            SelectedFile = newFileItem;
                            if (newFileItem.SignedObjects.Count > 0)
                                SelectedSignedObjectItem = newFileItem.SignedObjects[0];
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(_ownerWindow, Localizer.upb("Nem sikerült a megjelenítés."), ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Shows the certificate details form for the signer certificate.
        /// </summary>
        /// <param name="obj"></param>
        private void ShowCertificate(object obj)
        {
            try
            {

                // Expects a SignatureItem parameter. The certificate bytes come from the
                // Authorization stored on it during parsing.
                Tools.ShowCertificateDetail((obj as SignatureItem).Authorization.GetSignatureCertificate().GetCertificateData());
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(_ownerWindow, Localizer.upb("Nem sikerült a megjelenítés."), ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Shows the signature details form for the file.
        /// </summary>
        /// <param name="obj"></param>
        private void ShowSignatureDetail(object obj)
        {
            try
            {
                // The parameter carries both the file and the chosen signature, and the
                // signature's thumbprint is handed to the viewer together with the document.
                var signatureDetailParameters = obj as SignatureDetailParameters;
                Parameters parameters = new Parameters(
                    showFileInfo: true,
                    showSignatureInfo: true,
                    behavior: Localizer.upb().ToString(),
                    filename: signatureDetailParameters.FileItemValue.Name,
                    esKepSchUrl: _eskepSignatureValidationUrl,
                    defaultTSA: _defaulTsaServer,
                    timestampRequester: _timestampRequester);

                var visualizerView = new ViewerControls.MainWindow(signatureDetailParameters.FileItemValue.AuthInfoInstance, parameters, signatureDetailParameters.SignatureItemValue.Authorization.GetThumbprint());
                visualizerView.Owner = _ownerWindow;
                visualizerView.ShowDialog();

                // After a confirmed exit the same replacement as in ShowFileDetail runs: reparse,
                // mark with an asterisk, and select the first signed object.
                if (visualizerView.IsExitConfirmed())
                {
                    for (int i = 0; i < Files.Count; i++)
                    {
                        if ((Files[i].FilePath == signatureDetailParameters.FileItemValue.FilePath) && (Files[i].Name == signatureDetailParameters.FileItemValue.Name))
                        {
                            string filePath = (signatureDetailParameters.FileItemValue.HasDataFromLocalDrive) ? Path.Combine(signatureDetailParameters.FileItemValue.FilePath, signatureDetailParameters.FileItemValue.Name) : null;
                            var newFileItem = ProcessFileData(visualizerView.GetExitReason(), filePath);
                            newFileItem.Name = Files[i].Name.TrimEnd(' ', '*') + "*";
                            Files[i] = newFileItem;
                            SelectedFile = newFileItem;
                            if (newFileItem.SignedObjects.Count > 0)
                                SelectedSignedObjectItem = newFileItem.SignedObjects[0];

                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(_ownerWindow, Localizer.upb("Nem sikerült a megjelenítés."), ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Closes the selected file.
        /// </summary>
        /// <param name="obj"></param>
        private void CloseFile(object obj)
        {
            try
            {

                FileItem fileItem;
                bool remove = true;
                // Closes the given item. A name ending in an asterisk means a detail window
                // changed the item, so the user is asked first.
                fileItem = obj as FileItem;

                // ha módosítva volt, akkor kérdezünk.
                if (fileItem.Name.EndsWith("*"))
                {
                    var fileNameForMessageBox = fileItem.Name.TrimEnd(' ', '*');
                    // Yes saves and then closes, even if the save dialog is cancelled. No discards
                    // the changes and closes. Cancel, or closing the box, keeps the file open.
                    System.Windows.MessageBoxResult resultType = MessageBox.Show(string.Format(Localizer.upb("Módosítás mentése?\r{0}"), fileNameForMessageBox), Localizer.upb("Aláírási információk"), MessageBoxButton.YesNoCancel);
                    if (resultType == MessageBoxResult.Yes)
                    {
                        var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                        // The save dialog proposes the original folder and the name without the
                        // asterisk.
                        saveFileDialog.FileName = Path.Combine(fileItem.FilePath, fileNameForMessageBox);
                        // fájl kimentése.
                        if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            byte[] toWrite = null;
                            try
                            {
                                // Data is Base64 when the source was not XML. Otherwise decoding
                                // fails and the XML text is written as UTF-8.
                                toWrite = Convert.FromBase64String(fileItem.Data);
                            }
                            catch
                            {
                                toWrite = Encoding.UTF8.GetBytes(fileItem.Data);
                            }
                            File.WriteAllBytes(saveFileDialog.FileName, toWrite);
                        }
                        remove = true;
                    }
                    else if (resultType == MessageBoxResult.No)
                    {
                        remove = true;
                    }
                    else
                    {
                        remove = false;
                    }
                }
                if (remove)
                {
                    // The first remaining file is then selected together with its first signed
                    // object. An empty list clears SelectedFile but leaves
                    // SelectedSignedObjectItem as it was.
                    Files.Remove(fileItem);
                    if (Files.Count > 0)
                    {
                        SelectedFile = Files[0];
                        if (Files[0].SignedObjects.Count > 0)
                            SelectedSignedObjectItem = Files[0].SignedObjects[0];
                    }
                    else
                    {
                        SelectedFile = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(_ownerWindow, Localizer.upb("Nem sikerült a megjelenítés."), ex.ToString(), MessageType.Error);
            }
        }
        #endregion

        /// <summary>
        /// Maps the parsed document type to a localized label. The envelope and signature types add
        /// a version read from the concrete object. An unauthorized object is labelled as a
        /// protocol only when its MIME type matches SignatureDocument's expected name.
        /// </summary>
        private static string GetDocumentObjectName(DocumentObject dataObject)
        {
            switch (dataObject.GetDocType())
            {
                case DocumentType.E_DataEnvelope:
                    // The cast relies on GetDocType agreeing with the concrete type. If they
                    // disagree, dataEnvelope is null and GetVersion throws into the caller's catch
                    // block.
                    DataEnvelope dataEnvelope = dataObject as DataEnvelope;
                    return string.Format(Localizer.upb("XML BELDEBEXAláírás (verzió: {0})"), dataEnvelope.GetVersion());
                case DocumentType.E_Signature:
                    DataSignatures dataSignatures = dataObject as DataSignatures;
                    return string.Format(Localizer.upb("XML Digitális Aláírás (verzió: {0})"), dataSignatures.GetVersion());
                case DocumentType.E_Xml:
                    return Localizer.upb("XML Dokumentum");
                case DocumentType.E_Csig:
                    return Localizer.upb("CMS Havi");
                case DocumentType.E_GeneratedPdf:
                    return Localizer.upb("BELDEBEXAláírás PDF (Vonalkóddal)");
                case DocumentType.E_1Tif:
                    return Localizer.upb("Szinkron TIFF Aláírás");
                case DocumentType.E_4Pdf:
                    return Localizer.upb("Vezetői Összefoglaló PDF Aláírás");
                case DocumentType.E_Pdf:
                    return Localizer.upb("PDF Aláírás");
                case DocumentType.E_Cades:
                    return Localizer.upb("CAdES Aláírás");
                case DocumentType.E_SignedXml:
                    return Localizer.upb("Aláírt XML Dokumentum");
                case DocumentType.E_UnAuthorized:
                    UnauthorizedObject unauthorizedObject = dataObject as UnauthorizedObject;
                    if (SignatureDocument.MatchesExpectedName(unauthorizedObject.GetMimeType()))
                        return Localizer.upb("Protocol PDF");
                    return Localizer.upb("Feldolgozási hiba!");
                case DocumentType.E_UnsupportedType:
                // Unsupported and unlisted types share the processing-error label.
                default:
                    return Localizer.upb("Feldolgozási hiba!");
            }
        }

        /// <summary>
        /// Adapts a delegate to ICommand. With no predicate the command is always executable, and
        /// CanExecuteChanged forwards to CommandManager.RequerySuggested so WPF rechecks it after
        /// input events.
        /// </summary>
        public class RelayCommand : ICommand
        {
            private readonly Action<object> _execute;
            private readonly Predicate<object> _canExecute;
            public RelayCommand(Action<object> execute)
                 : this(execute, null)
            {

            }
            public RelayCommand(Action<object> execute, Predicate<object> canExecute)
            {
                // Rejecting a null action here keeps Execute from failing later with a null
                // delegate.
                if (execute == null)
                    throw new ArgumentNullException("execute");
                _execute = execute;
                _canExecute = canExecute;
            }
            [DebuggerStepThrough]
            public bool CanExecute(object parameter)
            {
                return _canExecute == null || _canExecute(parameter);
            }
            public event EventHandler CanExecuteChanged
            {
                // RequerySuggested holds its handlers weakly, so a subscriber must keep its own
                // reference to the delegate for it to stay attached.
                add { CommandManager.RequerySuggested += value; }
                remove { CommandManager.RequerySuggested -= value; }
            }
            public void Execute(object parameter)
            {
                // Runs without checking CanExecute; WPF command sources check it before calling.
                _execute(parameter);
            }
        }
    }
}
