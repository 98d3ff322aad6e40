/*
 * Displays two counts, crlsNum and ocsprsNum, as caption and value pairs in the first two rows of
 * a two-column table. The constructor first builds the designer layout and then localizes both
 * captions. It then stores the header text and writes each count into its value label, and the
 * host reads the header back through HeaderText.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Lorbenia.Beldebex.DViewerCore.Utils;

namespace Lorbenia.Beldebex.DViewerCore.UIControls
{
    /// <summary>
    /// User control which is used for showing deatail information about revocation. This code has or will be reused on one more place so this is created as Control for icreasing code reusability.
    /// </summary>
    internal class ucRevocations : UserControl, IControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tblLPMain;
        private System.Windows.Forms.Label lblCrlsNum;
        private System.Windows.Forms.Label lblCrlsNumText;
        private System.Windows.Forms.Label lblOcsprsNum;
        private System.Windows.Forms.Label lblOcsprsNumText;

        /// <summary>
        /// Empty until the constructor assigns it; HeaderText exposes it without change, including
        /// a null argument.
        /// </summary>
        private string headerText = "";

        public ucRevocations(int crlsNum, int ocsprsNum, string headerText)
        {
            InitializeComponent();
            // Runs after InitializeComponent so that both caption labels already exist; called
            // earlier, it would write to null fields.
            setText();
            this.headerText = headerText;
            // Row 0 gets crlsNum and row 1 gets ocsprsNum; each one replaces the "." placeholder
            // set by the designer, so a count of 0 is shown as "0".
            this.lblCrlsNumText.Text = crlsNum.ToString();
            this.lblOcsprsNumText.Text = ocsprsNum.ToString();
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
            // Each caption is looked up by a key made of the control and label names, and the
            // result overwrites the text the designer set.
            lblCrlsNum.Text = LanguageReader.GetString("UIControls.ucRevocations.lblCrlsNum.Text");
            lblOcsprsNum.Text = LanguageReader.GetString("UIControls.ucRevocations.lblOcsprsNum.Text");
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
            this.lblCrlsNum = new System.Windows.Forms.Label();
            this.lblCrlsNumText = new System.Windows.Forms.Label();
            this.lblOcsprsNum = new System.Windows.Forms.Label();
            this.lblOcsprsNumText = new System.Windows.Forms.Label();
            this.tblLPMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblLPMain
            // 
            this.tblLPMain.AutoScroll = true;
            this.tblLPMain.ColumnCount = 2;
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLPMain.Controls.Add(this.lblCrlsNum, 0, 0);
            this.tblLPMain.Controls.Add(this.lblCrlsNumText, 1, 0);
            this.tblLPMain.Controls.Add(this.lblOcsprsNum, 0, 1);
            this.tblLPMain.Controls.Add(this.lblOcsprsNumText, 1, 1);
            this.tblLPMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblLPMain.Location = new System.Drawing.Point(0, 0);
            this.tblLPMain.Name = "tblLPMain";
            this.tblLPMain.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.tblLPMain.RowCount = 3;
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblLPMain.Size = new System.Drawing.Size(383, 190);
            this.tblLPMain.TabIndex = 0;
            // 
            // lblCrlsNum
            // 
            this.lblCrlsNum.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblCrlsNum.AutoSize = true;
            this.lblCrlsNum.Location = new System.Drawing.Point(3, 8);
            this.lblCrlsNum.Margin = new System.Windows.Forms.Padding(3);
            this.lblCrlsNum.Name = "lblCrlsNum";
            this.lblCrlsNum.Size = new System.Drawing.Size(195, 13);
            this.lblCrlsNum.TabIndex = 0;
            this.lblCrlsNum.Text = "Počet zoznamov zrušených certifikátov:";
            // 
            // lblCrlsNumText
            // 
            this.lblCrlsNumText.AutoSize = true;
            this.lblCrlsNumText.Location = new System.Drawing.Point(204, 8);
            this.lblCrlsNumText.Margin = new System.Windows.Forms.Padding(3);
            this.lblCrlsNumText.Name = "lblCrlsNumText";
            this.lblCrlsNumText.Size = new System.Drawing.Size(10, 13);
            this.lblCrlsNumText.TabIndex = 6;
            this.lblCrlsNumText.Text = ".";
            // 
            // lblOcsprsNum
            // 
            this.lblOcsprsNum.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblOcsprsNum.AutoSize = true;
            this.lblOcsprsNum.Location = new System.Drawing.Point(79, 27);
            this.lblOcsprsNum.Margin = new System.Windows.Forms.Padding(3);
            this.lblOcsprsNum.Name = "lblOcsprsNum";
            this.lblOcsprsNum.Size = new System.Drawing.Size(119, 13);
            this.lblOcsprsNum.TabIndex = 7;
            this.lblOcsprsNum.Text = "Počet OCSP odpovedí:";
            // 
            // lblOcsprsNumText
            // 
            this.lblOcsprsNumText.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblOcsprsNumText.AutoSize = true;
            this.lblOcsprsNumText.Location = new System.Drawing.Point(204, 27);
            this.lblOcsprsNumText.Margin = new System.Windows.Forms.Padding(3);
            this.lblOcsprsNumText.Name = "lblOcsprsNumText";
            this.lblOcsprsNumText.Size = new System.Drawing.Size(10, 13);
            this.lblOcsprsNumText.TabIndex = 8;
            this.lblOcsprsNumText.Text = ".";
            // 
            // ucRevocations
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblLPMain);
            this.Name = "ucRevocations";
            this.Size = new System.Drawing.Size(383, 190);
            this.tblLPMain.ResumeLayout(false);
            this.tblLPMain.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
