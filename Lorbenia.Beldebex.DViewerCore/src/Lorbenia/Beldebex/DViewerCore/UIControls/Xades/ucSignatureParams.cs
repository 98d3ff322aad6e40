/*
 * Shows the cryptographic parameters of a signature as captions and values in a two-column table,
 * with a note at the bottom: the transformation and signature algorithms, the reference count and
 * the signature value. The constructor builds the controls, localizes the captions, then writes
 * the values once. HeaderText returns the caption given at construction.
 */
using Lorbenia.Beldebex.DViewerCore.Utils;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Lorbenia.Beldebex.DViewerCore.UIControls.Xades
{
    /// <summary>
    /// Parametre elektronického podpisu
    /// </summary>
    public class ucSignatureParams : UserControl, IControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Row 3, the signature value, takes the spare height so the note in row 4 stays at the
        /// bottom. The fixed 152-pixel first column holds the right-anchored captions.
        /// </summary>
        private TableLayoutPanel tblLPMain;
        private Label lblTransformationMethodText;
        private Label lblSignatureMethodText;
        private Label lblReferenceCountText;
        private Label lblTransformationMethod;
        private Label lblSignatureMethod;
        private Label lblReferenceCount;
        private Label lblSignatureValue;
        private Label lblSignatureValueText;
        private Label lblHashValuesInfo;
        private string headerText = "";

        /// <summary>
        /// Parametre elektronického podpisu
        /// </summary>
        public ucSignatureParams(string transformationMethod, string signatureMethod, int refCount, string signatureValue, string headerText)
        {
            // Creates the labels, so it has to come before setText and the value assignments.
            InitializeComponent();
            setText();

            this.headerText = headerText;

            lblTransformationMethodText.Text = transformationMethod;
            lblSignatureMethodText.Text = signatureMethod;
            // The count is shown as plain decimal text: 3 gives "3" and zero gives "0".
            lblReferenceCountText.Text = string.Format("{0}", refCount);
            lblSignatureValueText.Text = signatureValue;
        }

        /// <summary>
        /// Názov záložky pre kontrolu
        /// </summary>
        public string HeaderText
        {
            get { return headerText; }
        }

        private void setText()
        {
            // Overwrites the designer captions with localized strings; the note uses the same key
            // as in ucSignature.
            lblTransformationMethod.Text = LanguageReader.GetString("UIControls.Xades.ucSignatureParams.lblTransformationMethod.Text");
            lblSignatureMethod.Text = LanguageReader.GetString("UIControls.Xades.ucSignatureParams.lblSignatureMethod.Text");
            lblReferenceCount.Text = LanguageReader.GetString("UIControls.Xades.ucSignatureParams.lblReferenceCount.Text");
            lblSignatureValue.Text = LanguageReader.GetString("UIControls.Xades.ucSignatureParams.lblSignatureValue.Text");
            lblHashValuesInfo.Text = LanguageReader.GetString("UIControls.Code.HashValuesInfo");
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // Releases only the designer container; base.Dispose handles the child controls.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tblLPMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblSignatureValueText = new System.Windows.Forms.Label();
            this.lblTransformationMethodText = new System.Windows.Forms.Label();
            this.lblSignatureMethodText = new System.Windows.Forms.Label();
            this.lblReferenceCountText = new System.Windows.Forms.Label();
            this.lblTransformationMethod = new System.Windows.Forms.Label();
            this.lblSignatureMethod = new System.Windows.Forms.Label();
            this.lblReferenceCount = new System.Windows.Forms.Label();
            this.lblSignatureValue = new System.Windows.Forms.Label();
            this.lblHashValuesInfo = new System.Windows.Forms.Label();
            this.tblLPMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblLPMain
            // 
            this.tblLPMain.AutoScroll = true;
            this.tblLPMain.ColumnCount = 2;
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 152F));
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLPMain.Controls.Add(this.lblHashValuesInfo, 0, 4);
            this.tblLPMain.Controls.Add(this.lblTransformationMethodText, 1, 0);
            this.tblLPMain.Controls.Add(this.lblSignatureMethodText, 1, 1);
            this.tblLPMain.Controls.Add(this.lblReferenceCountText, 1, 2);
            this.tblLPMain.Controls.Add(this.lblTransformationMethod, 0, 0);
            this.tblLPMain.Controls.Add(this.lblSignatureMethod, 0, 1);
            this.tblLPMain.Controls.Add(this.lblReferenceCount, 0, 2);
            this.tblLPMain.Controls.Add(this.lblSignatureValueText, 1, 3);
            this.tblLPMain.Controls.Add(this.lblSignatureValue, 0, 3);
            this.tblLPMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblLPMain.Location = new System.Drawing.Point(0, 0);
            this.tblLPMain.Name = "tblLPMain";
            this.tblLPMain.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.tblLPMain.RowCount = 5;
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.Size = new System.Drawing.Size(409, 170);
            this.tblLPMain.TabIndex = 0;
            // 
            // lblSignatureValueText
            // 
            this.lblSignatureValueText.AutoSize = true;
            this.lblSignatureValueText.Location = new System.Drawing.Point(155, 65);
            this.lblSignatureValueText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureValueText.Name = "lblSignatureValueText";
            this.lblSignatureValueText.Size = new System.Drawing.Size(10, 13);
            this.lblSignatureValueText.TabIndex = 8;
            this.lblSignatureValueText.Text = ".";
            // 
            // lblTransformationMethodText
            // 
            this.lblTransformationMethodText.AutoSize = true;
            this.lblTransformationMethodText.Location = new System.Drawing.Point(155, 8);
            this.lblTransformationMethodText.Margin = new System.Windows.Forms.Padding(3);
            this.lblTransformationMethodText.Name = "lblTransformationMethodText";
            this.lblTransformationMethodText.Size = new System.Drawing.Size(10, 13);
            this.lblTransformationMethodText.TabIndex = 0;
            this.lblTransformationMethodText.Text = ".";
            // 
            // lblSignatureMethodText
            // 
            this.lblSignatureMethodText.AutoSize = true;
            this.lblSignatureMethodText.Location = new System.Drawing.Point(155, 27);
            this.lblSignatureMethodText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureMethodText.Name = "lblSignatureMethodText";
            this.lblSignatureMethodText.Size = new System.Drawing.Size(10, 13);
            this.lblSignatureMethodText.TabIndex = 1;
            this.lblSignatureMethodText.Text = ".";
            // 
            // lblReferenceCountText
            // 
            this.lblReferenceCountText.AutoSize = true;
            this.lblReferenceCountText.Location = new System.Drawing.Point(155, 46);
            this.lblReferenceCountText.Margin = new System.Windows.Forms.Padding(3);
            this.lblReferenceCountText.Name = "lblReferenceCountText";
            this.lblReferenceCountText.Size = new System.Drawing.Size(10, 13);
            this.lblReferenceCountText.TabIndex = 2;
            this.lblReferenceCountText.Text = ".";
            // 
            // lblTransformationMethod
            // 
            this.lblTransformationMethod.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblTransformationMethod.AutoSize = true;
            this.lblTransformationMethod.Location = new System.Drawing.Point(25, 8);
            this.lblTransformationMethod.Margin = new System.Windows.Forms.Padding(3);
            this.lblTransformationMethod.Name = "lblTransformationMethod";
            this.lblTransformationMethod.Size = new System.Drawing.Size(124, 13);
            this.lblTransformationMethod.TabIndex = 6;
            this.lblTransformationMethod.Text = "Algoritmus transformácie:";
            this.lblTransformationMethod.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblSignatureMethod
            // 
            this.lblSignatureMethod.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblSignatureMethod.AutoSize = true;
            this.lblSignatureMethod.Location = new System.Drawing.Point(51, 27);
            this.lblSignatureMethod.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureMethod.Name = "lblSignatureMethod";
            this.lblSignatureMethod.Size = new System.Drawing.Size(98, 13);
            this.lblSignatureMethod.TabIndex = 5;
            this.lblSignatureMethod.Text = "Algoritmus podpisu:";
            this.lblSignatureMethod.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblReferenceCount
            // 
            this.lblReferenceCount.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblReferenceCount.AutoSize = true;
            this.lblReferenceCount.Location = new System.Drawing.Point(63, 46);
            this.lblReferenceCount.Margin = new System.Windows.Forms.Padding(3);
            this.lblReferenceCount.Name = "lblReferenceCount";
            this.lblReferenceCount.Size = new System.Drawing.Size(86, 13);
            this.lblReferenceCount.TabIndex = 4;
            this.lblReferenceCount.Text = "Počet referencií:";
            this.lblReferenceCount.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblSignatureValue
            // 
            this.lblSignatureValue.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblSignatureValue.AutoSize = true;
            this.lblSignatureValue.Location = new System.Drawing.Point(58, 65);
            this.lblSignatureValue.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignatureValue.Name = "lblSignatureValue";
            this.lblSignatureValue.Size = new System.Drawing.Size(91, 13);
            this.lblSignatureValue.TabIndex = 7;
            this.lblSignatureValue.Text = "Hodnota podpisu:";
            this.lblSignatureValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblHashValuesInfo
            // 
            this.tblLPMain.SetColumnSpan(this.lblHashValuesInfo, 2);
            this.lblHashValuesInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHashValuesInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblHashValuesInfo.Location = new System.Drawing.Point(3, 113);
            this.lblHashValuesInfo.Margin = new System.Windows.Forms.Padding(3);
            this.lblHashValuesInfo.Name = "lblHashValuesInfo";
            this.lblHashValuesInfo.Size = new System.Drawing.Size(403, 54);
            this.lblHashValuesInfo.TabIndex = 9;
            this.lblHashValuesInfo.Text = "Uvedené hodnoty položiek sú získané zo zobrazeného súboru dátovej štruktúry s elek" +
    "tronickým podpisom a nie sú vypočítavané, ani nie je kontrolovaná ich správnosť.";
            this.lblHashValuesInfo.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // ucSignatureParams
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblLPMain);
            this.Name = "ucSignatureParams";
            this.Size = new System.Drawing.Size(409, 170);
            this.tblLPMain.ResumeLayout(false);
            this.tblLPMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
