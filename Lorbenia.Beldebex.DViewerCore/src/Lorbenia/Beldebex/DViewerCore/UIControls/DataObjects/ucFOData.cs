/*
 * Shows one data object's metadata (object ID, identifier, description, MIME type, digest method
 * and value, size) in a two-column table and lets the user save or open its XML content. The
 * constructor fills the labels from a DataObjectInfo, removes rows that do not apply given the
 * isSigned and isCades flags, keeps the object node's inner XML and looks up a visualization for
 * it. The Open button uses that lookup result to choose between an in-app form window and writing
 * a temporary .fo file for the system's file association. Temporary files are recorded so the
 * finalizer can delete them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;
using BrendanGrant.Helpers.FileAssociation;
using System.Diagnostics;
using Lorbenia.Beldebex.DViewerCore.Forms;
using Lorbenia.Beldebex.DViewerCore.Utils;
using Lorbenia.Beldebex.DViewerCore.UIControls;

namespace Lorbenia.Beldebex.DViewerCore.UIControls.DataObjects
{
    internal partial class ucFOData : UserControl, IControl
    {
        /// <summary>
        /// Inner XML of the object node; it is what gets saved, opened and measured for size, and
        /// stays empty if the constructor fails before it is assigned.
        /// </summary>
        private string xmlData = "";
        private string headerText = "";
        /// <summary>
        /// Result of FindVisualization: a visualization name, the codes "2" or "3", or empty;
        /// btnOpen_Click branches on it.
        /// </summary>
        private string foVisualizationName = "";
        /// <summary>
        /// Every temporary .fo file written by btnOpen_Click is added here so the finalizer can
        /// delete it.
        /// </summary>
        private List<string> tmpFileList = new List<string>();

        public string HeaderText { get { return headerText; } }

        public ucFOData(DataObjectInfo doi, bool isSigned, bool isCades, string headerText)
        {
            InitializeComponent();
            // Must run after InitializeComponent so the labels exist, and before the unsigned
            // branch below, which overwrites lblObjectId's localized text with "ID:".
            setText();
            this.headerText = headerText;

            try
            {
                toolTip1.SetToolTip(btnOpen, Properties.Resources.ToolTipOpenDocument);
                toolTip1.SetToolTip(btnSave, Properties.Resources.ToolTipSaveDocument);

                lblObjectIdText.Text = doi.ObjectId;
                lblIdentifierText.Text = doi.Identifier;
                lblDescriptionText.Text = doi.Description;
                string mimeType = MimeTypes.GetDescription(doi.MimeType);
                // Falls back to the raw MIME type string when MimeTypes has no description for it.
                lblMimeTypeText.Text = mimeType == null ? doi.MimeType : mimeType;

                // Digest rows are kept only for signed, non-CAdES content; in every other case
                // both digest rows and the hash-values note are removed.
                if (isSigned && !isCades)
                {
                    lblDigestMethodText.Text = doi.ObjectDigestMethod;
                    lblDigestValueText.Text = doi.ObjectDigestValue;
                }
                else
                {
                    // Row 5 is removed before row 4 so that RowStyles.RemoveAt(4) still refers to
                    // the digest method row after the higher index is gone.
                    this.lblObjectId.Text = "ID:";
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(0, 5));
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(1, 5));
                    tblLPMain.RowStyles.RemoveAt(5);
                    tblLPMain.RowCount--;

                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(0, 4));
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(1, 4));
                    tblLPMain.RowStyles.RemoveAt(4);
                    tblLPMain.RowCount--;

                    this.lblHashValuesInfo.Visible = false;
                }

                // For CAdES content the else branch above has also run, so rows 5, 4 and 1 end up
                // removed; here only the controls go and the row style stays.
                if (isCades)
                {
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(0, 1));
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(1, 1));
                    tblLPMain.RowCount--;
                }
                xmlData = doi.ObjectNode.InnerXml;
                // Size is the UTF-8 byte count of the XML, not its character count; 1 is the
                // number of decimals passed to RoundFileSize.
                lblFOSizeText.Text = DocUtility.RoundFileSize(new UTF8Encoding().GetBytes(xmlData).Length, 1);
                // The identifier is passed as the object type, with "FO" as the transform type and
                // the reference URI.
                foVisualizationName = FindVisualization(doi.Identifier, "FO", doi.VisualTransformReferenceURI);
            }
            catch (Exception exc)
            {
                // A missing-file error gets its own message; any failure disables Save only, so
                // Open can still run with whatever xmlData holds.
                if (exc is FileNotFoundException)
                    Tools.ShowMessage(this.FindForm(), Properties.Resources.NoAssociationConfigFile, exc.ToString(), MessageType.Error);
                else
                    Tools.ShowMessage(this.FindForm(), Properties.Resources.CantShowData, exc.ToString(), MessageType.Error);
                btnSave.Enabled = false;
            }
        }

        /// <summary>
        /// Runs only when the control is garbage-collected, not on Dispose, so temp files may
        /// outlive the window for a while.
        /// </summary>
        ~ucFOData()
        {
            foreach (string tmpFile in tmpFileList)
            {
                Tools.DeleteTmpFile(tmpFile);
            }
        }
        private void btnSave_Click(object sender, EventArgs e)
        {
            string fileNameInXml = "";
            // If the object ID text has no extension, the description text is passed as the file
            // name instead; e.g. "form.xml" is used as is, but "Obj1" gives way to the
            // description.
            bool saved = Tools.SaveFO(xmlData, string.IsNullOrWhiteSpace(Path.GetExtension(lblObjectIdText.Text)) ? lblDescriptionText.Text : lblObjectIdText.Text, out fileNameInXml);
            // An error is shown only when saving failed and a name came back; a failed save with
            // an empty name shows nothing.
            if (!saved && fileNameInXml != "")
            {
                Tools.ShowMessage(this.FindForm(), Properties.Resources.CantSaveData, fileNameInXml, MessageType.Error);
            }
            else if (saved)
            {
                MessageBox.Show(this.FindForm(), Properties.Resources.DataSaved, Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        internal void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                // "2" and "3" are the non-1 codes passed through by FindVisualization; each only
                // shows its own prompt before falling back to the external association path.
                if (foVisualizationName == "2")
                {
                    if (MessageBox.Show(LanguageReader.GetString("UIControls.DataObjects.ucFOData.Code.FOFileNewerVersion"), LanguageReader.GetString("Forms.frmMessage.Code.Info"), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                    {
                        // The temp file is written only when an association for .fo exists, so
                        // nothing is left behind otherwise.
                        FileAssociationInfo fai = new FileAssociationInfo(".fo");
                        if (!fai.Exists)
                        {
                            Tools.ShowMessage(this.FindForm(), Properties.Resources.NoAssociation, MessageType.Warning);
                        }
                        else
                        {
                            string fileName = Tools.SaveTmpFileUtf8(null, xmlData, "fo");
                            // The name is recorded before Process.Start so the file is still
                            // deleted if starting the associated program throws.
                            tmpFileList.Add(fileName);
                            Process.Start(fileName);
                        }
                    }
                }
                else if (foVisualizationName == "3")
                {
                    if (MessageBox.Show(LanguageReader.GetString("UIControls.DataObjects.ucFOData.Code.FOFileOlderVersion"), LanguageReader.GetString("Forms.frmMessage.Code.Info"), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                    {
                        FileAssociationInfo fai = new FileAssociationInfo(".fo");
                        if (!fai.Exists)
                        {
                            Tools.ShowMessage(this.FindForm(), Properties.Resources.NoAssociation, MessageType.Warning);
                        }
                        else
                        {
                            string fileName = Tools.SaveTmpFileUtf8(null, xmlData, "fo");
                            tmpFileList.Add(fileName);
                            Process.Start(fileName);
                        }
                    }
                }
                else if (foVisualizationName != "")
                {
                    // Any other non-empty value is a visualization name handed to frmFoForm; if
                    // its filler check fails, the user is offered the external association
                    // instead.
                    frmFoForm foForm = new frmFoForm(foVisualizationName, xmlData, "FO");
                    if (foForm.CheckFillerExistence())
                        foForm.ShowDialog(this);
                    else
                    {
                        if (MessageBox.Show(LanguageReader.GetString("UIControls.DataObjects.ucFOData.Code.FormFillerRequired"), LanguageReader.GetString("Forms.frmMessage.Code.Info"), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                        {
                            FileAssociationInfo fai = new FileAssociationInfo(".fo");
                            if (!fai.Exists)
                            {
                                Tools.ShowMessage(this.FindForm(), Properties.Resources.NoAssociation, MessageType.Warning);
                            }
                            else
                            {
                                string fileName = Tools.SaveTmpFileUtf8(null, xmlData, "fo");
                                tmpFileList.Add(fileName);
                                Process.Start(fileName);
                            }
                        }
                    }
                }
                else
                {
                    // Empty means no visualization was found, so the only option offered is the
                    // external .fo association.
                    if (MessageBox.Show(LanguageReader.GetString("UIControls.DataObjects.ucFOData.Code.OpenInAssociatedEditor"), LanguageReader.GetString("Forms.frmMessage.Code.Info"), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                    {
                        FileAssociationInfo fai = new FileAssociationInfo(".fo");
                        if (!fai.Exists)
                        {
                            Tools.ShowMessage(this.FindForm(), Properties.Resources.NoAssociation, MessageType.Warning);
                        }
                        else
                        {
                            string fileName = Tools.SaveTmpFileUtf8(null, xmlData, "fo");
                            tmpFileList.Add(fileName);
                            Process.Start(fileName);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Any failure in the branches above, including from Process.Start, ends here as a
                // message rather than propagating to the caller.
                Tools.ShowMessage(this.FindForm(), Properties.Resources.CantShowData, exc.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Returns FoAssociation when ExistVisualization yields 1, the code as a string for any
        /// other positive value (e.g. 2 gives "2"), and "" for an empty object type or a zero or
        /// negative result.
        /// </summary>
        private string FindVisualization(string objectType, string visualTransformType, string visualTransformURI)
        {
            // A fresh FoAssociations is created on each call; nothing is cached between controls.
            FoAssociations foAssoc = new FoAssociations();
            if (objectType != "")
            {
                int foundType = foAssoc.ExistVisualization(objectType, visualTransformType, visualTransformURI);
                if (foundType == 1)
                    return foAssoc.FoAssociation;
                else if (foundType > 0)
                    return foundType.ToString();
            }
            return "";
        }

        private void setText()
        {
            // Each label and button text, including the hash-values note, is replaced with a
            // localized string looked up by its key, overriding the designer texts.
            lblObjectId.Text = LanguageReader.GetString("UIControls.DataObjects.ucFOData.lblObjectId.Text");
            lblFOSize.Text = LanguageReader.GetString("UIControls.DataObjects.ucFOData.lblFOSize.Text");
            lblIdentifier.Text = LanguageReader.GetString("UIControls.DataObjects.ucFOData.lblIdentifier.Text");
            lblDescription.Text = LanguageReader.GetString("UIControls.DataObjects.ucFOData.lblDescription.Text");
            lblDigestValue.Text = LanguageReader.GetString("UIControls.DataObjects.ucFOData.lblDigestValue.Text");
            lblDigestMethod.Text = LanguageReader.GetString("UIControls.DataObjects.ucFOData.lblDigestMethod.Text");
            lblMimeType.Text = LanguageReader.GetString("UIControls.DataObjects.ucFOData.lblMimeType.Text");
            btnSave.Text = LanguageReader.GetString("UIControls.DataObjects.ucFOData.btnSave.Text");
            btnOpen.Text = LanguageReader.GetString("UIControls.DataObjects.ucFOData.btnOpen.Text");
            this.lblHashValuesInfo.Text = LanguageReader.GetString("UIControls.Code.HashValuesInfo");
        }
    }
}
