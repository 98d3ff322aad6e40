using System;
using System.Windows.Forms;

namespace Lorbenia.Beldebex.DSigXades.FormsBp
{
	internal partial class frmMain
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private Button btnSign;
		private Button btnCancel;
		private Button btnOK;
		private TabControl tpDocuments;
        private ToolTip ttMain;
        private ToolStrip tsMain;
        private ToolStripButton tsBtnSignatureParams;
        private ToolStripButton tsBtnSignedXml;
        private ToolStripButton tsBtnDeleteSign;
        private ToolStripButton tsBtnAbout;
        private ToolStripSeparator tsSeparator1;
        private ToolStripLabel tsLblState;
        private ToolStripSeparator tsSeparator2;
        private ToolStripSeparator tsSeparator3;
        private Timer guiTimer;
        private ToolStripButton tsBtnShowTimeSetup;
        private TextBox tbBeldebexWarning;
        private ToolStripButton tsBtnSettings;

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.btnSign = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tpDocuments = new System.Windows.Forms.TabControl();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.tsLblState = new System.Windows.Forms.ToolStripLabel();
            this.tsSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsBtnSignatureParams = new System.Windows.Forms.ToolStripButton();
            this.tsBtnSignedXml = new System.Windows.Forms.ToolStripButton();
            this.tsBtnDeleteSign = new System.Windows.Forms.ToolStripButton();
            this.tsBtnAbout = new System.Windows.Forms.ToolStripButton();
            this.tsSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsBtnShowTimeSetup = new System.Windows.Forms.ToolStripButton();
            this.tsBtnSettings = new System.Windows.Forms.ToolStripButton();
            this.guiTimer = new System.Windows.Forms.Timer(this.components);
            this.tbBeldebexWarning = new System.Windows.Forms.TextBox();
            this.tsMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSign
            // 
            this.btnSign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSign.Location = new System.Drawing.Point(343, 388);
            this.btnSign.Name = "btnSign";
            this.btnSign.Size = new System.Drawing.Size(75, 23);
            this.btnSign.TabIndex = 0;
            this.btnSign.Text = "Podpísať";
            this.ttMain.SetToolTip(this.btnSign, "Vytvoriť podpis nad dokumentom.");
            this.btnSign.UseVisualStyleBackColor = true;
            this.btnSign.Click += new System.EventHandler(this.btnSign_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(505, 388);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Zrušiť";
            this.ttMain.SetToolTip(this.btnCancel, "Ukončiť aplikáciu bez vytvorenia podpisu.");
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(424, 388);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.ttMain.SetToolTip(this.btnOK, "Ukončiť aplikáciu s potvrdením podpisu.");
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // tpDocuments
            // 
            this.tpDocuments.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tpDocuments.HotTrack = true;
            this.tpDocuments.Location = new System.Drawing.Point(12, 94);
            this.tpDocuments.Name = "tpDocuments";
            this.tpDocuments.SelectedIndex = 0;
            this.tpDocuments.Size = new System.Drawing.Size(568, 288);
            this.tpDocuments.TabIndex = 6;
            // 
            // tsMain
            // 
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsLblState,
            this.tsSeparator1,
            this.tsBtnSignatureParams,
            this.tsBtnSignedXml,
            this.tsBtnDeleteSign,
            this.tsBtnAbout,
            this.tsSeparator2,
            this.tsSeparator3,
            this.tsBtnShowTimeSetup,
            this.tsBtnSettings});
            this.tsMain.Location = new System.Drawing.Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsMain.Size = new System.Drawing.Size(592, 25);
            this.tsMain.TabIndex = 8;
            this.tsMain.TabStop = true;
            // 
            // tsLblState
            // 
            this.tsLblState.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(220)))), ((int)(((byte)(220)))));
            this.tsLblState.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.tsLblState.ForeColor = System.Drawing.Color.DarkRed;
            this.tsLblState.Image = global::Lorbenia.Beldebex.DSigXades.Properties.Resources.info32x32;
            this.tsLblState.Name = "tsLblState";
            this.tsLblState.Size = new System.Drawing.Size(177, 22);
            this.tsLblState.Text = "Dokument nie je podpísaný";
            // 
            // tsSeparator1
            // 
            this.tsSeparator1.Name = "tsSeparator1";
            this.tsSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsBtnSignatureParams
            // 
            this.tsBtnSignatureParams.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnSignatureParams.Image = global::Lorbenia.Beldebex.DSigXades.Properties.Resources.sigParams;
            this.tsBtnSignatureParams.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnSignatureParams.Name = "tsBtnSignatureParams";
            this.tsBtnSignatureParams.Size = new System.Drawing.Size(23, 22);
            this.tsBtnSignatureParams.Text = "Parametre podpisu";
            this.tsBtnSignatureParams.ToolTipText = "Zobraziť parametre vytvoreného podpisu.";
            this.tsBtnSignatureParams.Click += new System.EventHandler(this.tsBtnSignatureParams_Click);
            // 
            // tsBtnSignedXml
            // 
            this.tsBtnSignedXml.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnSignedXml.Image = global::Lorbenia.Beldebex.DSigXades.Properties.Resources.signedXml;
            this.tsBtnSignedXml.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnSignedXml.Name = "tsBtnSignedXml";
            this.tsBtnSignedXml.Size = new System.Drawing.Size(23, 22);
            this.tsBtnSignedXml.Text = "ASiC kontainer s podpisom";
            this.tsBtnSignedXml.ToolTipText = "Zobraziť výsledok podpisu - ASiC kontajner s podpisom v Base64.";
            this.tsBtnSignedXml.Click += new System.EventHandler(this.tsBtnSignedXml_Click);
            // 
            // tsBtnDeleteSign
            // 
            this.tsBtnDeleteSign.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnDeleteSign.Image = global::Lorbenia.Beldebex.DSigXades.Properties.Resources.deteleSign;
            this.tsBtnDeleteSign.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnDeleteSign.Name = "tsBtnDeleteSign";
            this.tsBtnDeleteSign.Size = new System.Drawing.Size(23, 22);
            this.tsBtnDeleteSign.Text = "Zrušiť podpis";
            this.tsBtnDeleteSign.ToolTipText = "Zrušiť vytvorený podpis a uviesť aplikáciu do východzieho stavu.";
            this.tsBtnDeleteSign.Click += new System.EventHandler(this.tsBtnDeleteSign_Click);
            // 
            // tsBtnAbout
            // 
            this.tsBtnAbout.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsBtnAbout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnAbout.Image = global::Lorbenia.Beldebex.DSigXades.Properties.Resources.help;
            this.tsBtnAbout.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnAbout.Name = "tsBtnAbout";
            this.tsBtnAbout.Size = new System.Drawing.Size(23, 22);
            this.tsBtnAbout.Text = "O aplikácii";
            this.tsBtnAbout.Click += new System.EventHandler(this.tsBtnAbout_Click);
            // 
            // tsSeparator2
            // 
            this.tsSeparator2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsSeparator2.Name = "tsSeparator2";
            this.tsSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tsSeparator3
            // 
            this.tsSeparator3.Name = "tsSeparator3";
            this.tsSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // tsBtnShowTimeSetup
            // 
            this.tsBtnShowTimeSetup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnShowTimeSetup.Image = global::Lorbenia.Beldebex.DSigXades.Properties.Resources.time;
            this.tsBtnShowTimeSetup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnShowTimeSetup.Name = "tsBtnShowTimeSetup";
            this.tsBtnShowTimeSetup.Size = new System.Drawing.Size(23, 22);
            this.tsBtnShowTimeSetup.Text = "Nastaviť dátum a čas";
            this.tsBtnShowTimeSetup.Click += new System.EventHandler(this.tsBtnShowTimeSetup_Click);
            // 
            // tsBtnSettings
            // 
            this.tsBtnSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnSettings.Image = global::Lorbenia.Beldebex.DSigXades.Properties.Resources.tools;
            this.tsBtnSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnSettings.Name = "tsBtnSettings";
            this.tsBtnSettings.Size = new System.Drawing.Size(23, 22);
            this.tsBtnSettings.Text = "Nastavenia";
            this.tsBtnSettings.Click += new System.EventHandler(this.tsBtnSettings_Click);
            // 
            // guiTimer
            // 
            this.guiTimer.Interval = 1000;
            this.guiTimer.Tick += new System.EventHandler(this.guiTimer_Tick);
            // 
            // tbBeldebexWarning
            // 
            this.tbBeldebexWarning.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbBeldebexWarning.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbBeldebexWarning.Location = new System.Drawing.Point(12, 37);
            this.tbBeldebexWarning.Multiline = true;
            this.tbBeldebexWarning.Name = "tbBeldebexWarning";
            this.tbBeldebexWarning.ReadOnly = true;
            this.tbBeldebexWarning.Size = new System.Drawing.Size(568, 50);
            this.tbBeldebexWarning.TabIndex = 9;
            this.tbBeldebexWarning.Text = resources.GetString("tbBeldebexWarning.Text");
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(592, 423);
            this.Controls.Add(this.tbBeldebexWarning);
            this.Controls.Add(this.tsMain);
            this.Controls.Add(this.tpDocuments);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSign);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(450, 350);
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "D.Signer/XAdES .NET";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Shown += new System.EventHandler(this.frmMain_Shown);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
    }
}
