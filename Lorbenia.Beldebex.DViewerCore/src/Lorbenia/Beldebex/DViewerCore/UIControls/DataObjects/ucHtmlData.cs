/*
 * Shows the metadata of one embedded HTML data object in the two-column table built by
 * InitializeComponent, and lets the user view or save its bytes. The constructor localizes the
 * captions, fills the value labels from the DataObjectInfo and keeps its ObjectData in data. The
 * digest rows are kept only for signed objects that are not CAdES, and the identifier row is
 * dropped for CAdES. Viewing writes the bytes to a temporary .html file that is opened with the
 * system's associated program. Every such temporary file is recorded so the finalizer can delete
 * it.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using BrendanGrant.Helpers.FileAssociation;
using Lorbenia.Beldebex.DViewerCore.Properties;
using Lorbenia.Beldebex.DViewerCore.Utils;

#endregion

namespace Lorbenia.Beldebex.DViewerCore.UIControls.DataObjects
{
    internal partial class ucHtmlData : UserControl, IControl
    {
        private string headerText = "";
        /// <summary>
        /// Collects each temporary file written by btnOpen_Click, so that the finalizer can delete
        /// them all.
        /// </summary>
        private readonly List<string> tmpFileList = new List<string>();

        public ucHtmlData(DataObjectInfo doi, bool isSigned, bool isCades, string headerText)
        {
            InitializeComponent();
            // Runs before the layout changes below, so that the "ID:" caption set for unsigned or
            // CAdES objects replaces the localized one.
            setText();
            this.headerText = headerText;

            try
            {
                toolTip1.SetToolTip(btnOpen, Resources.ToolTipOpenDocument);
                toolTip1.SetToolTip(btnSave, Resources.ToolTipSaveDocument);

                lblObjectIdText.Text = doi.ObjectId;
                lblIdentifierText.Text = doi.Identifier;
                lblDescriptionText.Text = doi.Description;
                string name = MimeTypes.GetDescription(doi.MimeType);
                // Falls back to the raw MIME type when MimeTypes has no description for it.
                lblMimeTypeText.Text = name == null ? doi.MimeType : name;
                if (isSigned && !isCades)
                {
                    lblDigestMethodText.Text = doi.ObjectDigestMethod;
                    lblDigestValueText.Text = doi.ObjectDigestValue;
                }
                else
                {
                    lblObjectId.Text = "ID:";
                    // Row 5 (digest value) is removed before row 4 (digest method), so removing
                    // the higher row style first leaves index 4 pointing at the digest method row.
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(0, 5));
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(1, 5));
                    tblLPMain.RowStyles.RemoveAt(5);
                    tblLPMain.RowCount--;

                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(0, 4));
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(1, 4));
                    tblLPMain.RowStyles.RemoveAt(4);
                    tblLPMain.RowCount--;

                    lblHashValuesInfo.Visible = false;
                }

                // CAdES always takes the branch above as well, so the digest rows are already gone
                // when the identifier row's controls are removed here.
                if (isCades)
                {
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(0, 1));
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(1, 1));
                    tblLPMain.RowCount--;
                }

                data = doi.ObjectData;
                lblPdfSizeText.Text = DocUtility.RoundFileSize(data.Length, 1);
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(
                    FindForm(),
                    Resources.CantShowData, ex.ToString(), MessageType.Error);

                btnSave.Enabled = false;
            }
        }

        /// <summary>
        /// Runs only when the control is garbage collected, so temporary files stay on disk for as
        /// long as the control lives.
        /// </summary>
        ~ucHtmlData()
        {
            foreach (string tmpFile in tmpFileList)
            {
                Tools.DeleteTmpFile(tmpFile);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string errorMessage;

            // The suggested file name is the object ID when it has an extension, e.g. "page.html",
            // and otherwise the description.
            if (!Tools.SaveObject(data, null,
                                  string.IsNullOrWhiteSpace(Path.GetExtension(lblObjectIdText.Text))
                                      ? lblDescriptionText.Text
                                      : lblObjectIdText.Text,
                                 out errorMessage))
            {
                // A failed save with an empty error message shows no dialog.
                if (errorMessage != "")
                {
                    Tools.ShowMessage(FindForm(),
                                      Resources.CantSaveData, errorMessage, MessageType.Error);
                }
            }
            else
            {
                MessageBox.Show(FindForm(),
                                Resources.DataSaved, Resources.Information, MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
            }
        }

        internal void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                var fa = new FileAssociationInfo(".html");
                // The association is checked before anything is written, so no temporary file is
                // created when no program opens .html files.
                if (!fa.Exists)
                {
                    Tools.ShowMessage(FindForm(), Resources.NoAssociation, MessageType.Warning);
                    return;
                }
                string tmpFile = Tools.SaveTmpFileBinary(null, data, "html");
                tmpFileList.Add(tmpFile);
                // Starting a file path opens it with the program associated with its extension.
                Process.Start(tmpFile);
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(FindForm(), Resources.CantShowData, ex.ToString(), MessageType.Error);
            }
        }

        #region IControl Members

        public string HeaderText
        {
            get { return headerText; }
        }

        #endregion IControl Members

        private void setText()
        {
            lblObjectId.Text = LanguageReader.GetString("UIControls.DataObjects.ucHtmlData.lblObjectId.Text");
            lblPdfSize.Text = LanguageReader.GetString("UIControls.DataObjects.ucHtmlData.lblPdfSize.Text");
            lblIdentifier.Text = LanguageReader.GetString("UIControls.DataObjects.ucHtmlData.lblIdentifier.Text");
            lblDescription.Text = LanguageReader.GetString("UIControls.DataObjects.ucHtmlData.lblDescription.Text");
            lblDigestValue.Text = LanguageReader.GetString("UIControls.DataObjects.ucHtmlData.lblDigestValue.Text");
            lblDigestMethod.Text = LanguageReader.GetString("UIControls.DataObjects.ucHtmlData.lblDigestMethod.Text");
            lblMimeType.Text = LanguageReader.GetString("UIControls.DataObjects.ucHtmlData.lblMimeType.Text");
            btnOpen.Text = LanguageReader.GetString("UIControls.DataObjects.ucHtmlData.btnOpen.Text");
            btnSave.Text = LanguageReader.GetString("UIControls.DataObjects.ucHtmlData.btnSave.Text");
            lblHashValuesInfo.Text = LanguageReader.GetString("UIControls.Code.HashValuesInfo");
        }
    }
}
