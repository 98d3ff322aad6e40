/*
 * Fills a read-only summary panel for a signature container. The constructor builds the designer
 * layout, swaps the caption labels for localized strings, then writes the creation date and four
 * counts into the value labels. The header text is only stored and returned through HeaderText.
 */
using Lorbenia.Beldebex.DViewerCore.Utils;
using Lorbenia.Beldebex.AuthorizationInfo.Utils.Cades;

namespace Lorbenia.Beldebex.DViewerCore.UIControls.Cades
{
    /// <summary>
    /// Used for showing basic info about cades file.
    /// </summary>
    internal partial class ucZipBeldebexF : System.Windows.Forms.UserControl, IControl
    {
        private string headerText = "";

        public ucZipBeldebexF(ZipBeldebexF beldebex, string headerText)

        {
            InitializeComponent();

            // Must follow InitializeComponent, because it overwrites the designer's default
            // captions on labels that InitializeComponent creates.
            setText();
            this.headerText = headerText;


            // A missing creation date shows a localized placeholder. Otherwise the value is
            // converted to local time and printed day first.
            lblCreationDateText.Text = !beldebex.CreationDate.HasValue
                                                           ? LanguageReader.GetString("UIControls.Cades.ucZipBeldebexF.Code.Undefined")
                                                           : beldebex.CreationDate.Value.ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss");

            // The MIME part is optional, so when GetMime returns null the count stays 0. A count
            // of 0 is shown as "-", while the other three counts print 0 as a number.
            int signedFilesCount = 0;
            if (beldebex.GetMime() != null)
            {
                SMimeObjects items = new SMimeObjects(beldebex.GetMime());
                signedFilesCount = items.GetSMimeObjects().Count;
            }
            lblSignedFilesNumText.Text = signedFilesCount == 0 ? "-" : signedFilesCount.ToString();
            lblSimpleSignatureNumText.Text = beldebex.Signatures.Count.ToString();
            lblIntegritySignatureNumText.Text = beldebex.IntegritySignatures.Count.ToString();
            lblOtherFileNumText.Text = beldebex.GetZipBeldebexOtherFiles().Count.ToString();
        }

        
        private void setText()
        {
            this.lblSignedFilesNum.Text = LanguageReader.GetString("UIControls.Cades.ucZipBeldebexF.lblSignedFilesNum.Text");
            this.lblSimpleSignatureNum.Text = LanguageReader.GetString("UIControls.Cades.ucZipBeldebexF.lblSimpleSignatureNum.Text");
            this.lblCreationDate.Text = LanguageReader.GetString("UIControls.Cades.ucZipBeldebexF.lblCreationDate.Text");
            this.lblIntegritySignatureNum.Text = LanguageReader.GetString("UIControls.Cades.ucZipBeldebexF.lblIntegritySignatureNum.Text");
            this.lblOtherFileNum.Text = LanguageReader.GetString("UIControls.Cades.ucZipBeldebexF.lblOtherFileNum.Text");
        }

        /// <summary>
        /// Gets user control header text.
        /// </summary>
        public string HeaderText
        {
            get { return this.headerText; }
        }
    }
}
