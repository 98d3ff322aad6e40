/*
 * Shows a container summary as a two-column table of captions and values: a type string and five
 * counts. The constructor lays out the controls, swaps in localized captions from LanguageReader,
 * then writes the passed values into the value labels. The header text is only stored for the
 * HeaderText getter.
 */
using System.Text;
using System.Windows.Forms;

using Lorbenia.Beldebex.DViewerCore.Utils;

namespace Lorbenia.Beldebex.DViewerCore.UIControls
{
    internal partial class ucAsic : UserControl, IControl
    {
        private string headerText = "";
        public ucAsic(string asicType, int signatureFilesCount, int signatureCount, int timestampCount, int signedDataObjectsCount, int unsignedDataObjectsCount,
            string headerText)
        {
            InitializeComponent();
            // Must run after InitializeComponent, which creates the caption labels and gives them
            // default texts that this call overwrites.
            setText();
            this.headerText = headerText;
            lblAsicTypeText.Text = asicType;
            // Counts are shown as plain ToString() output with no range check, so a zero or
            // negative value appears as given.
            lblSignatureFilesCountText.Text = signatureFilesCount.ToString();
            lblSignatureCountText.Text = signatureCount.ToString();
            lblTimestampCountText.Text = timestampCount.ToString();
            lblSignedDataObjectsCountText.Text = signedDataObjectsCount.ToString();
            lblUnsignedDataObjectsCountText.Text = unsignedDataObjectsCount.ToString();
        }

        /// <summary>
        /// Read-only and set once by the constructor, which stores the argument without checking
        /// it, even if null.
        /// </summary>
        public string HeaderText
        {
            get { return headerText; }
        }

        private void setText()
        {
            this.lblSignatureFilesCount.Text = LanguageReader.GetString("UIControls.ucAsic.lblSignatureFilesCount.Text");
            this.lblSignatureCount.Text = LanguageReader.GetString("UIControls.ucAsic.lblSignatureCount.Text");
            this.lblAsicType.Text = LanguageReader.GetString("UIControls.ucAsic.lblAsicType.Text");
            this.lblTimestampCount.Text = LanguageReader.GetString("UIControls.ucAsic.lblTimestampCount.Text");
            this.lblSignedDataObjectsCount.Text = LanguageReader.GetString("UIControls.ucAsic.lblSignedDataObjectsCount.Text");
            this.lblUnsignedDataObjectsCount.Text = LanguageReader.GetString("UIControls.ucAsic.lblUnsignedDataObjectsCount.Text");
        }
    }
}
