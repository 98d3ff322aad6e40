/*
 * Defines WPF panels that present a document's metadata, a file to open externally, a signing
 * certificate, a revocation-list record and plain text. Each panel fills its own captions from
 * localized resource strings in the constructor, then copies values from the object it is given
 * into named text fields. Buttons hand the stored bytes to shared Tools helpers to open, save or
 * print them. Save handlers follow one shared pattern: an error dialog appears only when the
 * helper fails and reports a non-empty error, and an info dialog appears on success. The panels
 * that implement IDocumentView return the key passed to their constructor.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Lorbenia.Beldebex.DViewerCore;
using Lorbenia.Beldebex.DViewerCore.Utils;
using Tools = Lorbenia.Beldebex.DViewerCore.Tools;

namespace ViewerControls
{
    /// <summary>
    /// Interaction logic for DocumentInfoView.xaml
    /// </summary>
    internal sealed partial class DocumentInfoView : UserControl, IDocumentView
    {
        /// <summary>
        /// Returns the key given to the constructor, so the caller can tell this panel apart from
        /// other IDocumentView instances.
        /// </summary>
        public string GetKey() => key;

        private string key = string.Empty;

        internal DocumentInfoView(DocumentInfo cp, string l)
        {
            // Captions are set right after InitializeComponent because the named XAML elements
            // exist only from that point on.
            InitializeComponent();
            SetCaptions();

            documentInfo = cp;
            key = l;

            this.NameValue.Text = cp.GetName();
            this.TypeValue.Text = cp.GetDocumentType();
            this.SizeValue.Text = cp.GetSize();
            this.OwnerValue.Text = cp.GetOwner();
            this.ChecksumValue.Text = cp.GetChecksum();
            this.StatusValue.Text = cp.GetStatus();
            this.LocationValue.Text = cp.GetLocation();
            this.VersionValue.Text = cp.GetVersion().ToString();
            // The message row and the Save button appear only when the message is non-blank and
            // data bytes exist, because saving uses both of them. If either is missing, all three
            // elements are collapsed together.
            if (!string.IsNullOrWhiteSpace(cp.GetMessage()) && cp.GetData() != null)            
                this.MessageValue.Text = cp.GetMessage();
            else
            {
                this.MessageLabel.Visibility = Visibility.Collapsed;
                this.MessageValue.Visibility = Visibility.Collapsed;
                this.SaveButton.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Must run before the Open button can be used, because OnOpenButtonClick invokes the
        /// callback stored here without a null check. If no data is given, the preview grid and the
        /// button panel are hidden, so Open cannot be clicked.
        /// </summary>
        internal void BindAction(Lorbenia.Beldebex.DViewerCore.WPF.ucMain.DataCallback callback, string name, byte[] data)
        {
            this.callback = callback;
            this.callbackName = name;
            this.callbackData = data;

            if (this.callbackData == null)
            {
                this.PreviewGrid.Visibility = Visibility.Collapsed;
                this.ButtonPanel.Visibility = Visibility.Collapsed;
            }
        }

        void OnOpenButtonClick(object sender, RoutedEventArgs e)
        {
            this.callback.Invoke(this.callbackName, this.callbackData);
        }

        /// <summary>
        /// The file name is the document message plus a fixed resource suffix, and the data bytes
        /// are decoded as UTF-8 text before they are written. When the helper returns false with an
        /// empty error, the handler returns without showing any dialog.
        /// </summary>
        void OnSaveButtonClick(object sender, RoutedEventArgs e)
        {
            string error = string.Empty;
            string fileName = documentInfo.GetMessage() + StringResources.frz(1964109510);
            if (Tools.SaveTextWithDialog(Window.GetWindow(this), System.Text.Encoding.UTF8.GetString(documentInfo.GetData()), fileName, out error) == false)
            {
                if (error != string.Empty)
                {
                    Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringResources.frz(1964082047)), error, MessageType.Error);
                    return;
                }
            }
            else
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringResources.frz(1964081943)), MessageType.Info);
            }
        }

        void SetCaptions()
        {
            this.HeaderLabel.Text = Localizer.upb(StringResources.frz(1964066704));
            this.NameLabel.Text = Localizer.upb(StringResources.frz(1964079194));
            this.TypeLabel.Text = Localizer.upb(StringResources.frz(1964079117));
            this.SizeLabel.Text = Localizer.upb(StringResources.frz(1964079157));
            this.OwnerLabel.Text = Localizer.upb(StringResources.frz(1964079357));
            this.ChecksumLabel.Text = Localizer.upb(StringResources.frz(1964079290));
            this.StatusLabel.Text = Localizer.upb(StringResources.frz(1964079485));
            this.LocationLabel.Text = Localizer.upb(StringResources.frz(1964079413));
            this.VersionLabel.Text = Localizer.upb(StringResources.frz(1964096938));
            this.OpenButton.Content = Localizer.upb(StringResources.frz(1964097112));
            this.SaveButton.Content = Localizer.upb(StringResources.frz(1964079615));
        }

        #region [Temel Alanlar]

        /// <summary>
        /// Kept from the constructor so the Save handler can read the message and data later.
        /// </summary>
        private DocumentInfo documentInfo;
        private Lorbenia.Beldebex.DViewerCore.WPF.ucMain.DataCallback callback;
        private string callbackName;
        private byte[] callbackData;
        #endregion
    }

    /// <summary>
    /// Interaction logic for FileOpenView.xaml
    /// </summary>
    internal sealed partial class FileOpenView : UserControl
    {
        /// <summary>
        /// Holds the text of the last LoadFile failure. GetError returns it, and it stays empty
        /// until a load fails.
        /// </summary>
        private string error = string.Empty;
        public FileOpenView()
        {
            InitializeComponent();
            
            SetCaptions();
        }

        public string GetError() => error;

        /// <summary>
        /// Stores the bytes and maps the content type to a file extension. If no extension is
        /// found, the Open button is disabled and relabeled, yet the method still returns true. Any
        /// exception is caught instead: its full text goes into the error field and the method
        /// returns false. The panel can be used again, because the error field is overwritten on
        /// the next failure.
        /// </summary>
        public bool LoadFile(byte[] data, string baseName, string contentType)
        {
            try
            {
                fileData = data;
                extension = ContentTypeNormalizer.GetExtension(contentType);
                
                if (this.extension != null)               
                    this.fileName = baseName + extension;
                else
                {
                    this.OpenButton.IsEnabled = false;
                    this.OpenButton.Content = Localizer.upb(StringResources.frz(1964053070));
                }
            }

            catch (Exception ex)
            {
                error = StringResources.frz(1964053002) + ex.ToString();
                return false;
            }

            return true;
        }

        void SetCaptions()
        {
            // Only the default button caption is set here. LoadFile may replace it later when the
            // content type has no extension.
            this.OpenButton.Content = Localizer.upb(StringResources.frz(1964053024));
        }

        void OnOpenClicked(object sender, RoutedEventArgs e)
        {
            // Passes the stored bytes and extension to the Tools helper, together with the owning
            // window.
            Tools.OpenBinaryFile(Window.GetWindow(this), this.fileData, this.extension);
        }

        #region [Temel Alanlar]

        private byte[] fileData;
        private string fileName;
        private string extension;
        #endregion
    }

    /// <summary>
    /// Interaction logic for SignatureInfoView.xaml
    /// </summary>
    internal sealed partial class SignatureInfoView : UserControl, IDocumentView
    {
        public string GetKey() => key;

        private string key = string.Empty;

        /// <summary>
        /// The certificate bytes are kept so they can be saved later. The parse result is not
        /// checked, so each field shows whatever the out parameters hold after TryParseCertificate.
        /// </summary>
        public SignatureInfoView(byte[] certificate, string viewKey)
        {
            InitializeComponent();
            SetCaptions();

            key = viewKey;
            certificateData = certificate;

            string subject = String.Empty;
            string issuer = String.Empty;
            string serial = String.Empty;
            DateTime issued = DateTime.MaxValue;
            DateTime? expires = new DateTime?();

            SignedContainer.TryParseCertificate(certificate, out subject, out issuer, out serial, out issued, out expires);
            this.SubjectValue.Text = subject;
            this.IssuerValue.Text = issuer;
            this.SerialValue.Text = serial;
            // The issue time is converted to local time and formatted with the same resource
            // format string used for dates in the other panels.
            this.IssuedValue.Text = issued.ToLocalTime().ToString(StringResources.frz(1964082619));
            // A null expiry shows a fixed resource text instead of a date.
            this.ExpiresValue.Text = (expires == null) ? StringResources.frz(1964082759) : expires.Value.ToLocalTime().ToString(StringResources.frz(1964082619));
        }

        /// <summary>
        /// Saves the raw certificate bytes through the fallback helper with no owner window, an
        /// empty name and a null fourth argument. Errors and success are reported in the same way
        /// as in the other save handlers.
        /// </summary>
        void OnVerifyClicked(object sender, RoutedEventArgs e)
        {            
            string error = string.Empty;

            if (Tools.SaveBinaryWithFallback(null, this.certificateData, string.Empty, null, out error) == false)
            {
                if (error != string.Empty)
                {
                    Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringResources.frz(1964082047)), error, MessageType.Error);
                    return;
                }
            }
            else
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringResources.frz(1964081943)), MessageType.Info);
            }
        }

        void SetCaptions()
        {
            this.SubjectLabel.Text = Localizer.upb(StringResources.frz(1964082772));
            this.IssuerLabel.Text = Localizer.upb(StringResources.frz(1964082734));
            this.SerialLabel.Text = Localizer.upb(StringResources.frz(1964082915));
            this.IssuedLabel.Text = Localizer.upb(StringResources.frz(1964082851));
            this.ExpiresLabel.Text = Localizer.upb(StringResources.frz(1964083048));
            this.VerifyButton.Content = Localizer.upb(StringResources.frz(1964082966));
            this.FooterText.Text = Localizer.upb(StringResources.frz(1964082343));
        }

        #region [Temel Alanlar]

        private byte[] certificateData;
        #endregion
    }

    /// <summary>
    /// Interaction logic for ItemDetailsView.xaml
    /// </summary>
    internal sealed partial class ItemDetailsView : UserControl, IDocumentView
    {
        public string GetKey() => key;

        private string key = string.Empty;

        /// <summary>
        /// A null record leaves every value field empty and disables the View and Export buttons,
        /// because both handlers call item.GetEncoded().
        /// </summary>
        internal ItemDetailsView(ItemRecord cv, string l)
        {
            InitializeComponent();
            SetCaptions();

            this.key = l;
            this.item = cv;

            if (this.item != null)
            {
                // The number is read only when the extensions collection exists and contains the
                // CrlNumber extension. The extension value is parsed as ASN.1 into an integer and
                // then shown twice: in base 16 in NameValue and in base 10 in IdValue. For
                // example, a number of 255 shows as ff and as 255.
                if (this.item.GetTbsCertList().GetExtensions() != null && this.item.GetTbsCertList().GetExtensions().FindExtension(CertificateExtensionIds.CrlNumber) != null)
                {
                    this.NameValue.Text = ValueFormatter.GetInteger(Asn1Value.FromByteArray(this.item.GetTbsCertList().GetExtensions().FindExtension(CertificateExtensionIds.CrlNumber).GetValue().GetBytes())).GetValue().ToRadixString(16);
                    this.IdValue.Text = ValueFormatter.GetInteger(Asn1Value.FromByteArray(this.item.GetTbsCertList().GetExtensions().FindExtension(CertificateExtensionIds.CrlNumber).GetValue().GetBytes())).GetValue().ToRadixString(10);
                }

                // The revoked count and both update times are filled in whether or not the number
                // extension is present. The two times are converted to local time first.
                this.CountValue.Text = this.item.GetRevokedCount().ToString();
                this.CreatedValue.Text = this.item.GetThisUpdate().GetDateTime().ToLocalTime().ToString(StringResources.frz(1964082619));
                this.ModifiedValue.Text = this.item.GetNextUpdate().GetDateTime().ToLocalTime().ToString(StringResources.frz(1964082619));
            }
            else
            {
                this.ViewButton.IsEnabled = false;
                this.ExportButton.IsEnabled = false;
            }
        }

        internal void OnViewClicked(object sender, RoutedEventArgs e)
        {
            // Opens a copy of the record's encoded bytes through the Tools helper.
            Tools.OpenCertificateCopy(item.GetEncoded());
        }
            
        void OnExportClicked(object sender, RoutedEventArgs e)
        {
            string error = string.Empty;

            // A false result with an empty error produces no dialog. A non-empty error shows an
            // error dialog, and success shows an info dialog.
            if (Tools.SaveBytesWithPromptDialog(item.GetEncoded(), out error) == false)
            {
                if (error != string.Empty)
                {
                    Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringResources.frz(1964082047)), error, MessageType.Error);
                    return;
                }
            }
            else
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringResources.frz(1964081943)), MessageType.Info);
            }
        }

        void SetCaptions()
        {
            this.ExportButton.Content = Localizer.upb(StringResources.frz(1964072487));
            this.ExportButton.ToolTip = Localizer.upb(StringResources.frz(1964071832));
            this.ViewButton.Content = Localizer.upb(StringResources.frz(1964072667));
            this.ViewButton.ToolTip = Localizer.upb(StringResources.frz(1964072056));
            this.CountLabel.Text = Localizer.upb(StringResources.frz(1964072701));
            this.ModifiedLabel.Text = Localizer.upb(StringResources.frz(1964072599));
            this.CreatedLabel.Text = Localizer.upb(StringResources.frz(1964072781));
            this.NameLabel.Text = Localizer.upb(StringResources.frz(1964072827));
            this.IdLabel.Text = Localizer.upb(StringResources.frz(1964072722));
        }

        #region [Temel Alanlar]

        private ItemRecord item;
        #endregion
    }

    /// <summary>
    /// Interaction logic for TextViewer.xaml
    /// </summary>
    internal sealed partial class TextViewer : UserControl
    {
        /// <summary>
        /// Holds the text of the last SetText failure. GetError returns it.
        /// </summary>
        private string error = string.Empty;

        public TextViewer()
        {
            InitializeComponent();
            // The button's Tag holds a marker for the current wrap state. It starts at the marker
            // that OnWrapClicked reads as "not wrapping", so the first click turns wrapping on.
            this.WrapButton.Tag = StringResources.frz(1964052801);
            SetCaptions();
        }

        public string GetError() => error;

        /// <summary>
        /// Switches between the two states by comparing Tag with the first marker. Each branch sets
        /// the wrapping mode, the next marker and the matching caption together, so these three
        /// always stay in step.
        /// </summary>
        void OnWrapClicked(object sender, RoutedEventArgs e)
        {
            if (this.WrapButton.Tag.ToString() == StringResources.frz(1964052801))
            {
                this.ContentBox.TextWrapping = TextWrapping.Wrap;
                this.WrapButton.Tag = StringResources.frz(1964052830);
                this.WrapButton.Content = Localizer.upb(StringResources.frz(1964052841));
            }
            else
            {
                this.ContentBox.TextWrapping = TextWrapping.NoWrap;
                this.WrapButton.Tag = StringResources.frz(1964052801);
                this.WrapButton.Content = Localizer.upb(StringResources.frz(1964052766));
            }
        }

        /// <summary>
        /// Passes the text through MaskData before it is shown. If an exception occurs, it is
        /// recorded with its full text and the method returns false instead of throwing.
        /// </summary>
        public bool SetText(string text)
        {
            try
            {
                this.ContentBox.Text = MaskData(text);
            }
            catch (Exception ex)
            {
                this.error = StringResources.frz(1964052941) + ex.ToString();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a FlowDocument from the current box text. Its page size is taken from the
        /// dialog's printable area, with 50-unit padding on every side. A fixed, infinite column
        /// width makes the text flow in one column across the page instead of being split into
        /// columns.
        /// </summary>
        public void PrintContent()
        {
            PrintDialog pdlg = new PrintDialog();
            pdlg.PageRangeSelection = PageRangeSelection.AllPages;
            pdlg.UserPageRangeEnabled = false;
            FlowDocument flwdoc = new FlowDocument(new Paragraph(new Run(this.ContentBox.Text)));
            flwdoc.PagePadding = new Thickness(50);
            flwdoc.PageWidth = pdlg.PrintableAreaWidth;
            flwdoc.PageHeight = pdlg.PrintableAreaHeight;
            flwdoc.IsColumnWidthFlexible = false;
            flwdoc.ColumnWidth = Double.PositiveInfinity;

            // Printing happens only when the dialog returns true. A false or null result leaves
            // the document unprinted.
            if (pdlg.ShowDialog() == true)
                pdlg.PrintDocument(((IDocumentPaginatorSource)flwdoc).DocumentPaginator, StringResources.frz(1964052967));
        }

        private string MaskData(string text)
        {
            return text;
        }

        void SetCaptions()
        {
            this.WrapButton.Content = Localizer.upb(StringResources.frz(1964052766));
        }
    }
}
