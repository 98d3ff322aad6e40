/*
 * Displays the name, mime type, encoding and size of one DataObjectDesc and lets the user save its
 * content. The constructor localizes the captions and copies the descriptor's strings into the
 * value labels. The save handler passes the stored descriptor's data, together with the shown
 * name, to Tools.SaveObject.
 */
using System;
using System.Data;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;
using Lorbenia.Beldebex.DViewerCore.Utils;
using Lorbenia.Beldebex.DViewerCore.Properties;

namespace Lorbenia.Beldebex.DViewerCore.UIControls
{
    public partial class ucDataObject : UserControl, IControl
    {
        private DataObjectDesc objectDesc;
        private string headerText = "";

        public ucDataObject(DataObjectDesc objDesc, string headerText)
        {
            InitializeComponent();
            this.setText();
            objectDesc = objDesc;

            this.headerText = headerText;

            // There is no null branch here, so objDesc must be non-null. ObjectSize is shown
            // exactly as the descriptor formats it.
            lblNameText.Text = objDesc.ID;
            lblEncodingText.Text = objDesc.Encoding;
            lblMimeTypeText.Text = objDesc.MimeType;
            lblSizeText.Text = objDesc.ObjectSize;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string error = "";
            // The name argument is lblNameText.Text, which holds objDesc.ID as set in the
            // constructor. As in the certificate view, a failure with an empty error string shows
            // no message.
            if (!Tools.SaveObject(objectDesc.ObjectData, objectDesc.ObjectString,lblNameText.Text, out error))
            {
                if (error != "")
                    Tools.ShowMessage(this.FindForm(), Resources.CantSaveData, error, Utils.MessageType.Error);
            }
            else
                MessageBox.Show(this.FindForm(), Resources.DataSaved, Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        public string HeaderText
        {
            get { return headerText; }
        }

        private void setText()
        {
            this.lblName.Text = LanguageReader.GetString("UIControls.ucDataObject.lblName.Text");            
            this.lblMimetype.Text = LanguageReader.GetString("UIControls.ucDataObject.lblMimetype.Text");
            this.lblEncoding.Text = LanguageReader.GetString("UIControls.ucDataObject.lblEncoding.Text");
            this.lblSize.Text = LanguageReader.GetString("UIControls.ucDataObject.lblSize.Text");
            this.btnSave.Text = LanguageReader.GetString("UIControls.ucDataObject.btnSave.Text");
        }
    }
}
