/*
 * Displays one count in a two-column table, with a localized caption on the left and the number on
 * the right. The constructor first builds the designer layout and then replaces the caption with
 * the localized string. It then stores the header text and writes the count into the value label,
 * and the host reads the header back through HeaderText.
 */
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Lorbenia.Beldebex.DViewerCore.Utils;

namespace Lorbenia.Beldebex.DViewerCore.UIControls
{
    /// <summary>
    /// User control which is used for showing deatail information about certificates. This code has or will be reused on one more place so this is created as Control for icreasing code reusability.
    /// </summary>
    internal class ucCertificates : UserControl, IControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tblLPMain;
        private System.Windows.Forms.Label lblCertificatesNum;
        private System.Windows.Forms.Label lblCertificatesNumText;

        /// <summary>
        /// Starts empty and is then replaced by the constructor argument; HeaderText returns it
        /// unchanged, so a null argument comes back as null.
        /// </summary>
        private string headerText = "";

        public ucCertificates(int certNum, string headerText)
        {
            InitializeComponent();
            // Must run after InitializeComponent, because the label it writes is created there and
            // is null before that call.
            setText();
            this.headerText = headerText;
            // Overwrites the "." placeholder set by the designer; for example, certNum 3 is shown
            // as "3".
            this.lblCertificatesNumText.Text = certNum.ToString();
        }

        #region IControl Implementation
        public string HeaderText
        { get { return headerText; } }

        #endregion

        #region Language Settigs

        /// <summary>
        /// This method sets the texts of GUI items from resource files, depending on the language settings.
        /// </summary>
        private void setText()
        {
            // The caption text comes from a key made of the control and label names, and it
            // replaces the text the designer set.
            lblCertificatesNum.Text = LanguageReader.GetString("UIControls.ucCertificates.lblCertificatesNum.Text");
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.tblLPMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblCertificatesNum = new System.Windows.Forms.Label();
            this.lblCertificatesNumText = new System.Windows.Forms.Label();
            this.tblLPMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblLPMain
            // 
            this.tblLPMain.AutoScroll = true;
            this.tblLPMain.ColumnCount = 2;
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLPMain.Controls.Add(this.lblCertificatesNum, 0, 0);
            this.tblLPMain.Controls.Add(this.lblCertificatesNumText, 1, 0);
            this.tblLPMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblLPMain.Location = new System.Drawing.Point(0, 0);
            this.tblLPMain.Name = "tblLPMain";
            this.tblLPMain.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.tblLPMain.RowCount = 2;
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblLPMain.Size = new System.Drawing.Size(383, 190);
            this.tblLPMain.TabIndex = 0;
            // 
            // lblCertificatesNum
            // 
            this.lblCertificatesNum.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblCertificatesNum.AutoSize = true;
            this.lblCertificatesNum.Location = new System.Drawing.Point(3, 8);
            this.lblCertificatesNum.Margin = new System.Windows.Forms.Padding(3);
            this.lblCertificatesNum.Name = "lblCertificatesNum";
            this.lblCertificatesNum.Size = new System.Drawing.Size(93, 13);
            this.lblCertificatesNum.TabIndex = 0;
            this.lblCertificatesNum.Text = "Počet certifikátov:";
            // 
            // lblCertificatesNumText
            // 
            this.lblCertificatesNumText.AutoSize = true;
            this.lblCertificatesNumText.Location = new System.Drawing.Point(102, 8);
            this.lblCertificatesNumText.Margin = new System.Windows.Forms.Padding(3);
            this.lblCertificatesNumText.Name = "lblCertificatesNumText";
            this.lblCertificatesNumText.Size = new System.Drawing.Size(10, 13);
            this.lblCertificatesNumText.TabIndex = 6;
            this.lblCertificatesNumText.Text = ".";
            // 
            // ucCertificates
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblLPMain);
            this.Name = "ucCertificates";
            this.Size = new System.Drawing.Size(383, 190);
            this.tblLPMain.ResumeLayout(false);
            this.tblLPMain.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
