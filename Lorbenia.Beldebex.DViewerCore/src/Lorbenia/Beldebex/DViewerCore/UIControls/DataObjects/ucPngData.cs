/*
 * Shows the metadata of one PNG data object in a two-column table and lets the user save its bytes
 * or open them in the program associated with .png. The constructor fills the labels, removes
 * table rows that do not apply to the given signature kind, and loads the bytes into data, which
 * both button handlers then use. Paths of temporary files written by the open handler are
 * collected and deleted in the finalizer.
 */
using BrendanGrant.Helpers.FileAssociation;
using Lorbenia.Beldebex.DViewerCore.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Resources = Lorbenia.Beldebex.DViewerCore.Properties.Resources;

namespace Lorbenia.Beldebex.DViewerCore.UIControls.DataObjects
{
    internal partial class ucPngData : UserControl, IControl
    {
        /// <summary>
        /// Stays null when ObjectData is null and the node has no base64 Encoding attribute; the
        /// data.Length read in the constructor then throws and lands in its catch block.
        /// </summary>
        private byte[] data;
        private string headerText = "";
        /// <summary>
        /// Filled only by btnOpen_Click, one entry per click, and emptied of files only by the
        /// finalizer.
        /// </summary>
        private List<string> tmpFileList = new List<string>();

        public ucPngData(DataObjectInfo doi, bool isSigned, bool isCades, string headerText)
        {
            InitializeComponent();
            // Must run before the branches below, because the else branch overwrites the
            // lblObjectId caption with "ID:" and a later setText would restore it.
            setText();

            this.headerText = headerText;

            try
            {
                toolTip1.SetToolTip(this.btnOpen, Resources.ToolTipOpenDocument);
                toolTip1.SetToolTip(this.btnSave, Resources.ToolTipSaveDocument);

                lblObjectIdText.Text = doi.ObjectId;
                lblIdentifierText.Text = doi.Identifier;
                lblDescriptionText.Text = doi.Description;

                string desc = MimeTypes.GetDescription(doi.MimeType);
                lblMimeTypeText.Text = desc == null ? doi.MimeType : desc;

                // Digest rows are kept only for signed, non-CAdES objects.
                if (isSigned && !isCades)
                {
                    lblDigestMethodText.Text = doi.ObjectDigestMethod;
                    lblDigestValueText.Text = doi.ObjectDigestValue;
                }
                else
                {
                    this.lblObjectId.Text = "ID:";

                    // Row 5 is removed before row 4 so that RowStyles index 5 still refers to the
                    // digest-value row when it is removed.
                    this.tblLPMain.Controls.Remove(this.tblLPMain.GetControlFromPosition(0, 5));
                    this.tblLPMain.Controls.Remove(this.tblLPMain.GetControlFromPosition(1, 5));
                    this.tblLPMain.RowStyles.RemoveAt(5);
                    this.tblLPMain.RowCount--;

                    this.tblLPMain.Controls.Remove(this.tblLPMain.GetControlFromPosition(0, 4));
                    this.tblLPMain.Controls.Remove(this.tblLPMain.GetControlFromPosition(1, 4));
                    this.tblLPMain.RowStyles.RemoveAt(4);
                    this.tblLPMain.RowCount--;

                    lblHashValuesInfo.Visible = false;
                }

                // For CAdES the else branch above has already run, so RowCount drops from 10 to 8
                // there and to 7 here; the identifier row's style is left in place.
                if (isCades)
                {
                    this.tblLPMain.Controls.Remove(this.tblLPMain.GetControlFromPosition(0, 1));
                    this.tblLPMain.Controls.Remove(this.tblLPMain.GetControlFromPosition(1, 1));
                    this.tblLPMain.RowCount--;
                }

                if (doi.ObjectData == null)
                {
                    // The Encoding value is compared in lowercase against both the short name and
                    // the XML-DSig base64 URI; any other value leaves data null.
                    if (doi.ObjectNode.Attributes["Encoding"] != null && (doi.ObjectNode.Attributes["Encoding"].Value.ToLower() == "base64" || doi.ObjectNode.Attributes["Encoding"].Value.ToLower() == "http://www.w3.org/2000/09/xmldsig#base64"))
                    {
                        data = Convert.FromBase64String(doi.ObjectNode.InnerText);
                    }
                }
                else
                {
                    data = doi.ObjectData;
                }

                lblPngSizeText.Text = Lorbenia.Beldebex.DViewerCore.Utils.DocUtility.RoundFileSize(data.Length, 1);
            }
            catch (Exception ex)
            {
                // Any failure while filling the control disables Save but leaves Open enabled.
                Tools.ShowMessage(FindForm(), Resources.CantShowData, ex.ToString(), MessageType.Error);
                btnSave.Enabled = false;
            }
        }

        /// <summary>
        /// Runs at garbage collection, so temporary files stay on disk while the control is alive
        /// and until the finalizer runs.
        /// </summary>
        ~ucPngData()
        {
            foreach (string tmpFile in tmpFileList)
            {
                Tools.DeleteTmpFile(tmpFile);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string errorMessage = "";

            // The suggested name is the object ID when it has a file extension, otherwise the
            // description; "a.png" uses the ID, "obj1" falls back to the description.
            if (!Tools.SaveObject(data, null, string.IsNullOrWhiteSpace(Path.GetExtension(lblObjectIdText.Text)) ? lblDescriptionText.Text : lblObjectIdText.Text, out errorMessage))
            {
                // A failed save with an empty error message shows nothing.
                if (errorMessage != "")
                {
                    Tools.ShowMessage(FindForm(), Resources.CantSaveData, errorMessage, MessageType.Error);
                }
            }
            else
            {
                MessageBox.Show(this.FindForm(), Resources.DataSaved, Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        internal void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                // The .png association is checked before any temporary file is written, so a
                // missing association returns without creating one.
                FileAssociationInfo faxi = new FileAssociationInfo(".png");

                if (!faxi.Exists)
                {
                    Tools.ShowMessage(this.FindForm(), Resources.NoAssociation, MessageType.Warning);
                    return;
                }

                // Every click writes a new temporary file, and its path is recorded for deletion
                // in the finalizer.
                string path = Tools.SaveTmpFileBinary(null, data, "png");
                tmpFileList.Add(path);
                Process.Start(path);
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(FindForm(), Resources.CantShowData, ex.ToString(), MessageType.Error);
            }
        }

        public string HeaderText
        {
            get { return headerText; }
        }

        /// <summary>
        /// Nastavi jazyk textov.
        /// </summary>
        private void setText()
        {
            // Caption texts come from LanguageReader keys built from the control and label names;
            // the info label uses a shared key.
            lblObjectId       .Text = LanguageReader.GetString("UIControls.DataObjects.ucPngData.lblObjectId.Text");
            lblPngSize        .Text = LanguageReader.GetString("UIControls.DataObjects.ucPngData.lblPngSize.Text");
            lblIdentifier     .Text = LanguageReader.GetString("UIControls.DataObjects.ucPngData.lblIdentifier.Text");
            lblDescription    .Text = LanguageReader.GetString("UIControls.DataObjects.ucPngData.lblDescription.Text");
            lblDigestValue    .Text = LanguageReader.GetString("UIControls.DataObjects.ucPngData.lblDigestValue.Text");
            lblDigestMethod   .Text = LanguageReader.GetString("UIControls.DataObjects.ucPngData.lblDigestMethod.Text");
            lblMimeType       .Text = LanguageReader.GetString("UIControls.DataObjects.ucPngData.lblMimeType.Text");
            btnOpen           .Text = LanguageReader.GetString("UIControls.DataObjects.ucPngData.btnOpen.Text");
            btnSave           .Text = LanguageReader.GetString("UIControls.DataObjects.ucPngData.btnSave.Text");
            lblHashValuesInfo .Text = LanguageReader.GetString("UIControls.Code.HashValuesInfo");
        }
    }
}
