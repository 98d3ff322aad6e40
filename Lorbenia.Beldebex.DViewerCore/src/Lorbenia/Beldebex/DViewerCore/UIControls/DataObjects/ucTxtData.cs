/*
 * Shows one text data object from a signed or unsigned structure and lets the user open or save
 * its bytes. The constructor fills the value labels from the DataObjectInfo, removes the table
 * rows that do not apply, and resolves the raw bytes into data. Those same bytes are later written
 * out by the Save and Open handlers. Open writes temporary files, whose paths are kept so the
 * finalizer can delete them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using BrendanGrant.Helpers.FileAssociation;
using Lorbenia.Beldebex.DViewerCore.Utils;

namespace Lorbenia.Beldebex.DViewerCore.UIControls.DataObjects
{
    /// <summary>
    /// Predstavuje prostriedky užívateľského rozhrania, ktoré slúžia na zobrazenie dokumentu typu Text.
    /// </summary>
    internal partial class ucTxtData : UserControl, IControl
    {
        #region Members

        /// <summary>
        /// Raw bytes of the object, taken from ObjectData or decoded from the node's Base64 text;
        /// stays null if neither source applies.
        /// </summary>
        private byte[] data;
        /// <summary>
        /// Paths of temporary files created by btnOpen_Click, deleted in the finalizer.
        /// </summary>
        List<string> tmpFileList = new List<string>();
        private string headerText = "";
        #endregion

        #region Constructors

        /// <summary>
        /// Vytvorí novú inštanciu triedy <see cref="ucTxtData" />.
        /// </summary>        
        /// <param name="doi">Inštancia triedy DataObjectInfo predstavujúca informácie o dátach objektu</param>
        /// <param name="isSigned">Informácia či dáta sú podpísané</param>
        /// <param name="isCades">Informácia či dáta sú podpísané štandardom CADES</param>
        /// <param name="headerText">Názov tree nodu</param>
        public ucTxtData(DataObjectInfo doi, bool isSigned, bool isCades, string headerText)
        {
            InitializeComponent();
            // setText overwrites the designer texts, so the label changes below must come after it
            // or they would be replaced by the localized strings.
            setText();
            this.headerText = headerText;

            try
            {
                toolTip1.SetToolTip(btnOpen, Properties.Resources.ToolTipOpenDocument);
                toolTip1.SetToolTip(btnSave, Properties.Resources.ToolTipSaveDocument);
                
                // The value labels are filled in order, and the first exception aborts the rest.
                lblObjectIdText.Text = doi.ObjectId;

                lblIdentifierText.Text = doi.Identifier;
                lblDescriptionText.Text = doi.Description;

                string mimeType = MimeTypes.GetDescription(doi.MimeType);
                // Falls back to the raw MIME string when MimeTypes has no description for it.
                lblMimeTypeText.Text = mimeType == null ? doi.MimeType : mimeType;

                if (isSigned && !isCades)
                {
                    lblDigestMethodText.Text = doi.ObjectDigestMethod;
                    lblDigestValueText.Text = doi.ObjectDigestValue;
                }
                else
                {
                    // Without a plain signature there are no digest values to show, so the digest
                    // rows and the hash info note are dropped.
                    lblObjectId.Text = "ID:";

                    // odstranim DigestValue a DigestMethod
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(0, 5));
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(1, 5));
                    // Row 5 is removed before row 4, so that index 4 still points at the original
                    // row-4 style when it is removed next.
                    tblLPMain.RowStyles.RemoveAt(5);
                    tblLPMain.RowCount--;

                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(0, 4));
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(1, 4));
                    tblLPMain.RowStyles.RemoveAt(4);
                    tblLPMain.RowCount--;

                    lblHashValuesInfo.Visible = false;
                }

                if (isCades)
                {
                    // odstranim Identifikator
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(0, 1));
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(1, 1));
                    // Only the controls and RowCount are changed here; RowStyles keeps its
                    // entries.
                    tblLPMain.RowCount--;
                }

                if (doi.ObjectData == null)
                {
                    // The attribute value is lowercased, so "Base64" and the xmldsig Base64 URI
                    // match in any letter case. Any other encoding leaves data unset.
                    if (doi.ObjectNode.Attributes["Encoding"] != null && (doi.ObjectNode.Attributes["Encoding"].Value.ToLower() == "base64" || doi.ObjectNode.Attributes["Encoding"].Value.ToLower() == "http://www.w3.org/2000/09/xmldsig#base64"))
                    {
                        this.data = Convert.FromBase64String(doi.ObjectNode.InnerText);
                    }
                }
                else
                {
                    this.data = doi.ObjectData;
                }

                // If data was never set, this Length access throws, and the catch below runs.
                lblTxtSizeText.Text = DocUtility.RoundFileSize(data.Length, 1);
            }
            catch (Exception ex)
            {
                // Any failure while filling the view shows the full exception text and disables
                // Save. The Open button stays enabled.
                Tools.ShowMessage(FindForm(), Properties.Resources.CantShowData, ex.ToString(), MessageType.Error);
                btnSave.Enabled = false;
            }

        }

        #endregion

        #region Destructor

        /// <summary>
        /// Uvoľní všetky použité prostriedky.
        /// </summary>
        ~ucTxtData()
        {
            // Runs on the finalizer thread at garbage collection, not when the control is closed,
            // so the temporary files can remain until then.
            foreach (string file in tmpFileList)
            {
                Tools.DeleteTmpFile(file);
            }
        }

        #endregion        

        #region Button Events

        private void btnSave_Click(object sender, EventArgs e)
        {
            string error;
            // The file name offered for saving is the object ID when it has an extension,
            // otherwise the description. For example, "doc.txt" is used as it is, while "obj1"
            // makes the description the name.
            if (!Tools.SaveObject(data, null, string.IsNullOrWhiteSpace(Path.GetExtension(lblObjectIdText.Text)) ? lblDescriptionText.Text : lblObjectIdText.Text, out error))
            {
                // An empty error string means SaveObject failed without a message to show, so
                // nothing is displayed.
                if (error != "")
                    Tools.ShowMessage(FindForm(), Properties.Resources.CantSaveData, error, MessageType.Error);
            }
            else
            {
                MessageBox.Show(FindForm(), Properties.Resources.DataSaved, Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Obslúži uvoľnenie myšou tlačitka btnOpen.
        /// </summary>
        /// <param name="sender">Objekt, ktorý generuje udalosť</param>
        /// <param name="e">Dáta udalosti</param>
        internal void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                FileAssociationInfo fa = new FileAssociationInfo(".txt");
                // Checks for a registered .txt association first, so no temporary file is written
                // when nothing can open it.
                if (!fa.Exists)
                {
                    Tools.ShowMessage(FindForm(), Properties.Resources.NoAssociation, MessageType.Warning);
                    return;
                }

                // The bytes are written unchanged with a .txt extension. Process.Start then opens
                // the file with the associated program.
                string fileName = Tools.SaveTmpFileBinary(null, data, "txt");
                // The path is recorded before starting the process, so it is cleaned up even if
                // Start throws.
                tmpFileList.Add(fileName);
                Process.Start(fileName);
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(FindForm(), Properties.Resources.CantShowData, ex.ToString(), MessageType.Error);
            }
        }

        #endregion

        #region IControl Members

        /// <summary>
        /// Vráti Text, ktorý bude použitý ako popis uzla v strome Úplný obsah.
        /// </summary>
        public string HeaderText
        {
            get
            {
                return this.headerText;
            }
        }
        #endregion

        /// <summary>
        /// Nastavi jazyk aplikacie
        /// </summary>
        private void setText()
        {
            lblObjectId.Text = LanguageReader.GetString("UIControls.DataObjects.ucTxtData.lblObjectId.Text");
            lblTxtSize.Text = LanguageReader.GetString("UIControls.DataObjects.ucTxtData.lblTxtSize.Text");
            lblIdentifier.Text = LanguageReader.GetString("UIControls.DataObjects.ucTxtData.lblIdentifier.Text");
            lblDescription.Text = LanguageReader.GetString("UIControls.DataObjects.ucTxtData.lblDescription.Text");
            lblDigestValue.Text = LanguageReader.GetString("UIControls.DataObjects.ucTxtData.lblDigestValue.Text");
            lblDigestMethod.Text = LanguageReader.GetString("UIControls.DataObjects.ucTxtData.lblDigestMethod.Text");
            lblMimeType.Text = LanguageReader.GetString("UIControls.DataObjects.ucTxtData.lblMimeType.Text");
            btnOpen.Text = LanguageReader.GetString("UIControls.DataObjects.ucTxtData.btnOpen.Text");
            btnSave.Text = LanguageReader.GetString("UIControls.DataObjects.ucTxtData.btnSave.Text");
            // The hash info note uses a shared key rather than one under this control's prefix.
            lblHashValuesInfo.Text = LanguageReader.GetString("UIControls.Code.HashValuesInfo");
        }
    }
}
