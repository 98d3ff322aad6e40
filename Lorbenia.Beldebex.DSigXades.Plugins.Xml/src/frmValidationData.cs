/*
 * A read-only dialog that shows three texts from the caller (signature parameters, schema data and
 * transformation data), each on its own tab, with a description line above them. The constructor
 * builds the controls and replaces their designer captions with strings from LanguageReader. It
 * then makes word wrapping match the two checkboxes and fills the boxes. The close button returns
 * Cancel, and because it is the form's CancelButton, pressing Escape triggers it too.
 */
using System;
using System.Windows.Forms;

namespace Lorbenia.Beldebex.DSigXades.Plugins {
  /// <summary>
  /// Summary description for frmValidationData.
  /// </summary>
  internal class frmValidationData : Form
    {
        public frmValidationData(string sigParams, string xsd, string xsl, string verifDescription)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // setText writes to controls, so it must run after InitializeComponent has created
            // them.
            setText();

            // Both handlers ignore their arguments, so passing null works. Each checkbox starts
            // unchecked, which turns off the TextBox's default word wrap.
            cbWrapXsd_CheckedChanged(null, null);
            cbWrapXsl_CheckedChanged(null, null);

            // The strings go into read-only boxes unchanged, so a null argument simply gives an
            // empty box.
            tbSigParams.Text = sigParams;
            tbXsd.Text = xsd;
            tbXsl.Text = xsl;
            lblVerifDescription.Text = verifDescription;
        }

        /// <summary>
        /// Runs on every toggle and once from the constructor, so the box always matches the
        /// checkbox.
        /// </summary>
        private void cbWrapXsd_CheckedChanged(object sender, EventArgs e)
        {
            tbXsd.WordWrap = cbWrapXsd.Checked;
        }

        private void cbWrapXsl_CheckedChanged(object sender, EventArgs e)
        {
            tbXsl.WordWrap = cbWrapXsl.Checked;
        }

        #region language support
            /// <summary>
            /// Sets all the text-contaning properties of the controls in the form to the corresponding values
            /// from currently selected language file.
            /// </summary>
            private void setText()
            {
                tpSigParams.Text = LanguageReader.GetString("frmValidationData.tpSigParams.Text");
                tpXsd.Text = LanguageReader.GetString("frmValidationData.tpXsd.Text");
                cbWrapXsd.Text = LanguageReader.GetString("frmValidationData.cbWrapXsd.Text");
                tpXsl.Text = LanguageReader.GetString("frmValidationData.tpXsl.Text");
                cbWrapXsl.Text = LanguageReader.GetString("frmValidationData.cbWrapXsl.Text");
                btnCancel.Text = LanguageReader.GetString("frmValidationData.btnCancel.Text");
                    ttValidationData.SetToolTip(btnCancel, LanguageReader.GetString("frmValidationData.btnCancel.ToolTip"));

                this.Text = LanguageReader.GetString("frmValidationData.Text");
            }
            #endregion language support


    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // Components are disposed only on explicit disposal; the container owns the tooltip.
      if(disposing)
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }



    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmValidationData));
            this.tcVerificationData = new System.Windows.Forms.TabControl();
            this.tpSigParams = new System.Windows.Forms.TabPage();
            this.tbSigParams = new System.Windows.Forms.TextBox();
            this.tpXsd = new System.Windows.Forms.TabPage();
            this.cbWrapXsd = new System.Windows.Forms.CheckBox();
            this.tbXsd = new System.Windows.Forms.TextBox();
            this.tpXsl = new System.Windows.Forms.TabPage();
            this.cbWrapXsl = new System.Windows.Forms.CheckBox();
            this.tbXsl = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblVerifDescription = new System.Windows.Forms.Label();
            this.ttValidationData = new System.Windows.Forms.ToolTip(this.components);
            this.tcVerificationData.SuspendLayout();
            this.tpSigParams.SuspendLayout();
            this.tpXsd.SuspendLayout();
            this.tpXsl.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcVerificationData
            // 
            this.tcVerificationData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tcVerificationData.Controls.Add(this.tpSigParams);
            this.tcVerificationData.Controls.Add(this.tpXsd);
            this.tcVerificationData.Controls.Add(this.tpXsl);
            this.tcVerificationData.Location = new System.Drawing.Point(12, 27);
            this.tcVerificationData.Name = "tcVerificationData";
            this.tcVerificationData.SelectedIndex = 0;
            this.tcVerificationData.Size = new System.Drawing.Size(537, 300);
            this.tcVerificationData.TabIndex = 1;
            // 
            // tpSigParams
            // 
            this.tpSigParams.Controls.Add(this.tbSigParams);
            this.tpSigParams.Location = new System.Drawing.Point(4, 22);
            this.tpSigParams.Name = "tpSigParams";
            this.tpSigParams.Padding = new System.Windows.Forms.Padding(3);
            this.tpSigParams.Size = new System.Drawing.Size(529, 274);
            this.tpSigParams.TabIndex = 0;
            this.tpSigParams.Text = "Informácie o objekte";
            this.tpSigParams.UseVisualStyleBackColor = true;
            // 
            // tbSigParams
            // 
            this.tbSigParams.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbSigParams.Location = new System.Drawing.Point(6, 6);
            this.tbSigParams.MaxLength = 9932767;
            this.tbSigParams.Multiline = true;
            this.tbSigParams.Name = "tbSigParams";
            this.tbSigParams.ReadOnly = true;
            this.tbSigParams.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbSigParams.Size = new System.Drawing.Size(517, 258);
            this.tbSigParams.TabIndex = 0;
            // 
            // tpXsd
            // 
            this.tpXsd.Controls.Add(this.cbWrapXsd);
            this.tpXsd.Controls.Add(this.tbXsd);
            this.tpXsd.Location = new System.Drawing.Point(4, 22);
            this.tpXsd.Name = "tpXsd";
            this.tpXsd.Size = new System.Drawing.Size(529, 274);
            this.tpXsd.TabIndex = 2;
            this.tpXsd.Text = "Dáta schémy";
            this.tpXsd.UseVisualStyleBackColor = true;
            // 
            // cbWrapXsd
            // 
            this.cbWrapXsd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbWrapXsd.AutoSize = true;
            this.cbWrapXsd.Location = new System.Drawing.Point(6, 253);
            this.cbWrapXsd.Name = "cbWrapXsd";
            this.cbWrapXsd.Size = new System.Drawing.Size(81, 17);
            this.cbWrapXsd.TabIndex = 4;
            this.cbWrapXsd.Text = "Zalomiť text";
            this.cbWrapXsd.UseVisualStyleBackColor = true;
            this.cbWrapXsd.CheckedChanged += new System.EventHandler(this.cbWrapXsd_CheckedChanged);
            // 
            // tbXsd
            // 
            this.tbXsd.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbXsd.Location = new System.Drawing.Point(6, 6);
            this.tbXsd.MaxLength = 99932767;
            this.tbXsd.Multiline = true;
            this.tbXsd.Name = "tbXsd";
            this.tbXsd.ReadOnly = true;
            this.tbXsd.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbXsd.Size = new System.Drawing.Size(517, 241);
            this.tbXsd.TabIndex = 2;
            // 
            // tpXsl
            // 
            this.tpXsl.Controls.Add(this.cbWrapXsl);
            this.tpXsl.Controls.Add(this.tbXsl);
            this.tpXsl.Location = new System.Drawing.Point(4, 22);
            this.tpXsl.Name = "tpXsl";
            this.tpXsl.Size = new System.Drawing.Size(529, 274);
            this.tpXsl.TabIndex = 3;
            this.tpXsl.Text = "Dáta transformácie";
            this.tpXsl.UseVisualStyleBackColor = true;
            // 
            // cbWrapXsl
            // 
            this.cbWrapXsl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbWrapXsl.AutoSize = true;
            this.cbWrapXsl.Location = new System.Drawing.Point(6, 253);
            this.cbWrapXsl.Name = "cbWrapXsl";
            this.cbWrapXsl.Size = new System.Drawing.Size(81, 17);
            this.cbWrapXsl.TabIndex = 3;
            this.cbWrapXsl.Text = "Zalomiť text";
            this.cbWrapXsl.UseVisualStyleBackColor = true;
            this.cbWrapXsl.CheckedChanged += new System.EventHandler(this.cbWrapXsl_CheckedChanged);
            // 
            // tbXsl
            // 
            this.tbXsl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbXsl.Location = new System.Drawing.Point(6, 6);
            this.tbXsl.MaxLength = 99932767;
            this.tbXsl.Multiline = true;
            this.tbXsl.Name = "tbXsl";
            this.tbXsl.ReadOnly = true;
            this.tbXsl.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbXsl.Size = new System.Drawing.Size(517, 241);
            this.tbXsl.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(474, 333);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Zavrieť";
            this.ttValidationData.SetToolTip(this.btnCancel, "Zavrieť okno.");
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblVerifDescription
            // 
            this.lblVerifDescription.AutoSize = true;
            this.lblVerifDescription.Location = new System.Drawing.Point(12, 9);
            this.lblVerifDescription.Name = "lblVerifDescription";
            this.lblVerifDescription.Size = new System.Drawing.Size(112, 13);
            this.lblVerifDescription.TabIndex = 2;
            this.lblVerifDescription.Text = "verification description";
            // 
            // frmValidationData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(561, 368);
            this.Controls.Add(this.lblVerifDescription);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.tcVerificationData);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 300);
            this.Name = "frmValidationData";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Verifikačné dáta";
            this.TopMost = true;
            this.tcVerificationData.ResumeLayout(false);
            this.tpSigParams.ResumeLayout(false);
            this.tpSigParams.PerformLayout();
            this.tpXsd.ResumeLayout(false);
            this.tpXsd.PerformLayout();
            this.tpXsl.ResumeLayout(false);
            this.tpXsl.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

    }
    #endregion

    #region private members

    private System.Windows.Forms.TabControl tcVerificationData;
    private System.Windows.Forms.TabPage tpSigParams;
    private System.Windows.Forms.Button btnCancel;
    /// <summary>
    /// Holds ttValidationData so that Dispose releases it.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TabPage tpXsd;
    private System.Windows.Forms.TabPage tpXsl;
    private System.Windows.Forms.TextBox tbSigParams;
    private System.Windows.Forms.TextBox tbXsd;
    private System.Windows.Forms.CheckBox cbWrapXsl;
    private System.Windows.Forms.TextBox tbXsl;
    private System.Windows.Forms.CheckBox cbWrapXsd;
    private System.Windows.Forms.Label lblVerifDescription;
    private System.Windows.Forms.ToolTip ttValidationData;

    #endregion
  }
}
