/*
 * Shows the details of one TIFF data object and lets the user save its bytes or open them in an
 * external viewer. The constructor fills the value labels from a DataObjectInfo and keeps the
 * object bytes in data. It removes the digest rows unless the file is signed and not CAdES, and
 * removes the identifier row for CAdES. btnSave_Click passes data to Tools.SaveObject with a
 * suggested name. btnOpen_Click writes a temporary .tif and records its path in tmpFileList, which
 * the finalizer walks to delete those files.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Lorbenia.Beldebex.DViewerCore.Properties;
using Lorbenia.Beldebex.DViewerCore.Utils;

namespace Lorbenia.Beldebex.DViewerCore.UIControls.DataObjects
{
    /// <summary>
    /// Designer pre zobrazenie objektu TIFF
    /// </summary>
    internal partial class ucTiffData : UserControl, IControl
    {
        ///////////////////////////////////////////
        #region Atributy

        private byte[] data;
        /// <summary>
        /// Returned unchanged by HeaderText.
        /// </summary>
        private string headerText = "";
        /// <summary>
        /// Paths of temporary files written by btnOpen_Click; they are deleted only when the
        /// finalizer runs.
        /// </summary>
        private List<string> tmpFileList = new List<string>();

        #endregion

        ///////////////////////////////////////////
        #region Konstruktory

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="doi">Objekt data</param>
        /// <param name="isSigned">Je súbor podpísaný</param>
        /// <param name="isCades">Je podpis CAdES</param>
        /// <param name="headerText">Záhlavie</param>
        public ucTiffData(DataObjectInfo doi, bool isSigned, bool isCades, string headerText)
        {
            // Must run before setText and the assignments below, because it creates every label
            // and button they write to.
            InitializeComponent();

            // prelozi texty na formulari
            setText();

            this.headerText = headerText;

            // If anything below throws, including a null doi or null ObjectData, the error is
            // shown and saving is disabled.
            try
            {
                this.toolTip1.SetToolTip(this.btnOpen, Resources.ToolTipOpenDocument);
                this.toolTip1.SetToolTip(this.btnSave, Resources.ToolTipSaveDocument);

                // priradime hodnoty
                lblObjectIdText.Text             = doi.ObjectId;
                lblIdentifierText.Text           = doi.Identifier;
                lblDescriptionText.Text          = doi.Description;

                string mimeType = MimeTypes.GetDescription(doi.MimeType);
                // Falls back to the raw MIME string when MimeTypes has no description for it and
                // returns null.
                lblMimeTypeText.Text             = mimeType == null ? doi.MimeType : mimeType;

                // Digest method and value are shown only for a signed file whose signature is not
                // CAdES; every other case takes the else branch.
                if (isSigned && !isCades)
                {
                    lblDigestMethodText.Text         = doi.ObjectDigestMethod;
                    lblDigestValueText.Text          = doi.ObjectDigestValue;
                }
                else
                {
                    // zobrazim rozdielny popis a schovam informaciu o hashi
                    lblObjectId.Text = "ID:";

                    // odstranit riadky s hashami
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(0, 5));
                    // Removes the label and the value of row 5 (digest value), drops that row's
                    // style and lowers RowCount; row 4 (digest method) is then treated the same
                    // way.
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(1, 5));
                    tblLPMain.RowStyles.RemoveAt(5);
                    tblLPMain.RowCount--;

                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(0, 4));
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(1, 4));
                    tblLPMain.RowStyles.RemoveAt(4);
                    tblLPMain.RowCount--;
                    // Hides the note about hash values, since no hash values are shown in this
                    // case.
                    lblHashValuesInfo.Visible = false;
                }

                // odstranit riadky, ktore su dalsie
                if (isCades)
                {
                    // For CAdES the identifier row (row 1) loses its label and value; unlike the
                    // digest rows, its RowStyle is kept.
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(0, 1));
                    tblLPMain.Controls.Remove(tblLPMain.GetControlFromPosition(1, 1));
                    tblLPMain.RowCount--;
                }
                
                data                             = doi.ObjectData;
                // Sets the size shown in the size row from the byte count of data; this line
                // throws if ObjectData is null.
                lblPdfSizeText.Text              = DocUtility.RoundFileSize(data.Length, 1);
            }
            catch(Exception ex)
            {
                // The control has no parent yet during construction, so FindForm returns null
                // here.
                Tools.ShowMessage(this.FindForm(), Resources.CantShowData, ex.ToString(), MessageType.Error);

                btnSave.Enabled = false;
            }
        }

        /// <summary>
        /// Destruktor
        /// </summary>
        ~ucTiffData()
        {
            // Finalizers run on the garbage collector's schedule, so temporary files stay on disk
            // until this control is collected.
            foreach (string _fileName in tmpFileList)
            {
                Tools.DeleteTmpFile(_fileName);
            }
        }

        #endregion

        ///////////////////////////////////////////
        #region Implementacia IControl

        /// <summary>
        /// Popisok pre TreeView
        /// </summary>
        public string HeaderText
        {
            get { return this.headerText; }
        }

        #endregion

        ///////////////////////////////////////////
        #region Metody tried

        /// <summary>
        /// Preklada zobrazene texty na zvoleny jazyk
        /// </summary>
        private void setText()
        {
            // Replaces the designer's label texts with the selected language; the constructor may
            // later override lblObjectId with "ID:".
            lblObjectId.Text    = LanguageReader.GetString("UIControls.DataObjects.ucTiffData.lblObjectId.Text");
            lblTiffSize.Text    = LanguageReader.GetString("UIControls.DataObjects.ucTiffData.lblTiffSize.Text");

            lblIdentifier.Text  = LanguageReader.GetString("UIControls.DataObjects.ucTiffData.lblIdentifier.Text");
            lblDescription.Text = LanguageReader.GetString("UIControls.DataObjects.ucTiffData.lblDescription.Text");

            lblDigestValue.Text = LanguageReader.GetString("UIControls.DataObjects.ucTiffData.lblDigestValue.Text");
            lblDigestMethod.Text = LanguageReader.GetString("UIControls.DataObjects.ucTiffData.lblDigestMethod.Text");

            lblMimeType.Text    = LanguageReader.GetString("UIControls.DataObjects.ucTiffData.lblMimeType.Text");

            btnOpen.Text        = LanguageReader.GetString("UIControls.DataObjects.ucTiffData.btnOpen.Text");
            btnSave.Text        = LanguageReader.GetString("UIControls.DataObjects.ucTiffData.btnSave.Text");

            // Uses a shared key rather than one under this control's prefix.
            lblHashValuesInfo.Text  = LanguageReader.GetString("UIControls.Code.HashValuesInfo");
        }
        #endregion

        ///////////////////////////////////////////
        #region Obsluha udalosti

        /// <summary>
        /// Obsluha udalosti ulozenia TIFF do suboru
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Initialized to "" so that the check below can tell whether SaveObject reported a
            // file name.
            string fileName = "";

            // The suggested name is the object ID when it has an extension, otherwise the
            // description; for example "scan.tif" is used as is, while "obj1" falls back to the
            // description text.
            if (Tools.SaveObject(data, null, 
                String.IsNullOrWhiteSpace(System.IO.Path.GetExtension(lblObjectIdText.Text)) ? lblDescriptionText.Text
                : lblObjectIdText.Text, out fileName) == false)
            {
                // A failed save with an empty file name shows no message.
                if (fileName != "")
                {
                    Tools.ShowMessage(this.FindForm(), Resources.CantSaveData, fileName, MessageType.Error);
                }
            }
            else
            {
                // Success is confirmed with a plain information box.
                MessageBox.Show(this.FindForm(), Resources.DataSaved,
                                Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Otvori data objekt v prehliadaci
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                // kontrola, ci je spristupnena aplikacia-prehliadac pre dany typ suboru
                BrendanGrant.Helpers.FileAssociation.FileAssociationInfo assoc = new BrendanGrant.Helpers.FileAssociation.FileAssociationInfo(".tif");
                // Stops with a warning before any temporary file is written when no application is
                // associated with .tif.
                if (!assoc.Exists)
                {
                    Tools.ShowMessage(this.FindForm(), Resources.NoAssociation, MessageType.Warning);
                    return;
                }

                // ulozim data do suboru
                string strFileName = Tools.SaveTmpFileBinary(null, data, "tif");

                // pridam aj do zoznamu kvoli vymazu
                tmpFileList.Add(strFileName);

                // Starting a file path opens it with the program associated with its extension,
                // which the check above confirmed exists.
                System.Diagnostics.Process.Start(strFileName);
            }
            catch (Exception ex)
            {
                // Any failure while checking the association, writing the file or starting the
                // viewer is shown with the full exception text.
                Tools.ShowMessage(this.FindForm(), Resources.CantShowData, ex.ToString(), MessageType.Error);
            }
        }

        #endregion
    }
}
