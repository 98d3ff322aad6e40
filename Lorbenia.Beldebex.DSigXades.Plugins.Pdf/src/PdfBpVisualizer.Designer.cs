namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    partial class PdfBpVisualizer
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {            
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PdfVisualizer));            
            this.pnlPdf = new System.Windows.Forms.Panel();
            this.lblDataDescription = new System.Windows.Forms.Label();
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.tsBtnFirstPage = new System.Windows.Forms.ToolStripButton();
            this.tsBtnPrevPage = new System.Windows.Forms.ToolStripButton();
            this.tsLblPages = new System.Windows.Forms.ToolStripLabel();
            this.tsBtnNextPage = new System.Windows.Forms.ToolStripButton();
            this.tsBtnLastPage = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsBtnSinglePage = new System.Windows.Forms.ToolStripButton();
            this.tsBtnContPage = new System.Windows.Forms.ToolStripButton();
            this.tsBtnFacingContPage = new System.Windows.Forms.ToolStripButton();
            this.tsBtnFacingPage = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsBtnZoomIn = new System.Windows.Forms.ToolStripButton();
            this.tsBtnZoomOut = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsBtnFitPage = new System.Windows.Forms.ToolStripButton();
            this.tsBtnFitWidth = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsBtnVerificationData = new System.Windows.Forms.ToolStripButton();
            this.tsMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPdf
            // 
            this.pnlPdf.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlPdf.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlPdf.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pnlPdf.Location = new System.Drawing.Point(3, 48);
            this.pnlPdf.Name = "pnlPdf";
            this.pnlPdf.Size = new System.Drawing.Size(514, 181);
            this.pnlPdf.TabIndex = 0;
            // 
            // lblDataDescription
            // 
            this.lblDataDescription.AutoSize = true;
            this.lblDataDescription.Location = new System.Drawing.Point(3, 3);
            this.lblDataDescription.Name = "lblDataDescription";
            this.lblDataDescription.Size = new System.Drawing.Size(81, 13);
            this.lblDataDescription.TabIndex = 2;
            this.lblDataDescription.Text = "dataDescription";
            // 
            // tsMain
            // 
            this.tsMain.Dock = System.Windows.Forms.DockStyle.None;
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnFirstPage,
            this.tsBtnPrevPage,
            this.tsLblPages,
            this.tsBtnNextPage,
            this.tsBtnLastPage,
            this.toolStripSeparator1,
            this.tsBtnSinglePage,
            this.tsBtnContPage,
            this.tsBtnFacingContPage,
            this.tsBtnFacingPage,
            this.toolStripSeparator2,
            this.tsBtnZoomIn,
            this.tsBtnZoomOut,
            this.toolStripSeparator3,
            this.tsBtnFitPage,
            this.tsBtnFitWidth,
            this.toolStripSeparator4,
            this.tsBtnVerificationData});
            this.tsMain.Location = new System.Drawing.Point(3, 18);
            this.tsMain.Name = "tsMain";
            this.tsMain.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsMain.Size = new System.Drawing.Size(517, 27);
            this.tsMain.TabIndex = 3;
            this.tsMain.Text = "toolStrip1";
            // 
            // tsBtnFirstPage
            // 
            this.tsBtnFirstPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnFirstPage.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnFirstPage.Image")));
            this.tsBtnFirstPage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnFirstPage.Name = "tsBtnFirstPage";
            this.tsBtnFirstPage.Size = new System.Drawing.Size(23, 24);
            this.tsBtnFirstPage.Text = "toolStripButton1";
            this.tsBtnFirstPage.ToolTipText = "Prvá strana";
            this.tsBtnFirstPage.Click += new System.EventHandler(this.tsBtnFirstPage_Click);
            // 
            // tsBtnPrevPage
            // 
            this.tsBtnPrevPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnPrevPage.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnPrevPage.Image")));
            this.tsBtnPrevPage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnPrevPage.Name = "tsBtnPrevPage";
            this.tsBtnPrevPage.Size = new System.Drawing.Size(23, 24);
            this.tsBtnPrevPage.Text = "toolStripButton2";
            this.tsBtnPrevPage.ToolTipText = "Predchádzajúca strana";
            this.tsBtnPrevPage.Click += new System.EventHandler(this.tsBtnPrevPage_Click);
            // 
            // tsLblPages
            // 
            this.tsLblPages.Name = "tsLblPages";
            this.tsLblPages.Size = new System.Drawing.Size(78, 24);
            this.tsLblPages.Text = "toolStripLabel1";
            // 
            // tsBtnNextPage
            // 
            this.tsBtnNextPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnNextPage.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnNextPage.Image")));
            this.tsBtnNextPage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnNextPage.Name = "tsBtnNextPage";
            this.tsBtnNextPage.Size = new System.Drawing.Size(23, 24);
            this.tsBtnNextPage.Text = "toolStripButton3";
            this.tsBtnNextPage.ToolTipText = "Nasledujúca strana";
            this.tsBtnNextPage.Click += new System.EventHandler(this.tsBtnNextPage_Click);
            // 
            // tsBtnLastPage
            // 
            this.tsBtnLastPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnLastPage.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnLastPage.Image")));
            this.tsBtnLastPage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnLastPage.Name = "tsBtnLastPage";
            this.tsBtnLastPage.Size = new System.Drawing.Size(23, 24);
            this.tsBtnLastPage.Text = "toolStripButton4";
            this.tsBtnLastPage.ToolTipText = "Posledná strana";
            this.tsBtnLastPage.Click += new System.EventHandler(this.tsBtnLastPage_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // tsBtnSinglePage
            // 
            this.tsBtnSinglePage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnSinglePage.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnSinglePage.Image")));
            this.tsBtnSinglePage.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsBtnSinglePage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnSinglePage.Name = "tsBtnSinglePage";
            this.tsBtnSinglePage.Size = new System.Drawing.Size(29, 24);
            this.tsBtnSinglePage.Text = "toolStripButton5";
            this.tsBtnSinglePage.ToolTipText = "Náhľad po stranách";
            this.tsBtnSinglePage.Click += new System.EventHandler(this.tsBtnSinglePage_Click);
            // 
            // tsBtnContPage
            // 
            this.tsBtnContPage.Checked = true;
            this.tsBtnContPage.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsBtnContPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnContPage.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnContPage.Image")));
            this.tsBtnContPage.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsBtnContPage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnContPage.Name = "tsBtnContPage";
            this.tsBtnContPage.Size = new System.Drawing.Size(29, 24);
            this.tsBtnContPage.Text = "toolStripButton6";
            this.tsBtnContPage.ToolTipText = "Spojitý náhľad po stranách";
            this.tsBtnContPage.Click += new System.EventHandler(this.tsBtnContPage_Click);
            // 
            // tsBtnFacingContPage
            // 
            this.tsBtnFacingContPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnFacingContPage.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnFacingContPage.Image")));
            this.tsBtnFacingContPage.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsBtnFacingContPage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnFacingContPage.Name = "tsBtnFacingContPage";
            this.tsBtnFacingContPage.Size = new System.Drawing.Size(29, 24);
            this.tsBtnFacingContPage.Text = "toolStripButton7";
            this.tsBtnFacingContPage.ToolTipText = "Náhľad viacerých strán";
            this.tsBtnFacingContPage.Click += new System.EventHandler(this.tsBtnFacingContPage_Click);
            // 
            // tsBtnFacingPage
            // 
            this.tsBtnFacingPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnFacingPage.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnFacingPage.Image")));
            this.tsBtnFacingPage.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsBtnFacingPage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnFacingPage.Name = "tsBtnFacingPage";
            this.tsBtnFacingPage.Size = new System.Drawing.Size(29, 24);
            this.tsBtnFacingPage.Text = "toolStripButton8";
            this.tsBtnFacingPage.ToolTipText = "Náhľad viacerých strán";
            this.tsBtnFacingPage.Click += new System.EventHandler(this.tsBtnFacingPage_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // tsBtnZoomIn
            // 
            this.tsBtnZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnZoomIn.Image")));
            this.tsBtnZoomIn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsBtnZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnZoomIn.Name = "tsBtnZoomIn";
            this.tsBtnZoomIn.Size = new System.Drawing.Size(29, 24);
            this.tsBtnZoomIn.Text = "toolStripButton9";
            this.tsBtnZoomIn.ToolTipText = "Zväčšiť";
            this.tsBtnZoomIn.Click += new System.EventHandler(this.tsBtnZoomIn_Click);
            // 
            // tsBtnZoomOut
            // 
            this.tsBtnZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnZoomOut.Image")));
            this.tsBtnZoomOut.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsBtnZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnZoomOut.Name = "tsBtnZoomOut";
            this.tsBtnZoomOut.Size = new System.Drawing.Size(29, 24);
            this.tsBtnZoomOut.Text = "toolStripButton10";
            this.tsBtnZoomOut.ToolTipText = "Zmenšiť";
            this.tsBtnZoomOut.Click += new System.EventHandler(this.tsBtnZoomOut_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 27);
            // 
            // tsBtnFitPage
            // 
            this.tsBtnFitPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnFitPage.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnFitPage.Image")));
            this.tsBtnFitPage.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsBtnFitPage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnFitPage.Name = "tsBtnFitPage";
            this.tsBtnFitPage.Size = new System.Drawing.Size(29, 24);
            this.tsBtnFitPage.Text = "toolStripButton11";
            this.tsBtnFitPage.ToolTipText = "Zobraziť celú stranu";
            this.tsBtnFitPage.Click += new System.EventHandler(this.tsBtnFitPage_Click);
            // 
            // tsBtnFitWidth
            // 
            this.tsBtnFitWidth.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnFitWidth.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnFitWidth.Image")));
            this.tsBtnFitWidth.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsBtnFitWidth.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnFitWidth.Name = "tsBtnFitWidth";
            this.tsBtnFitWidth.Size = new System.Drawing.Size(29, 24);
            this.tsBtnFitWidth.Text = "toolStripButton12";
            this.tsBtnFitWidth.ToolTipText = "Zobraziť podľa šírky";
            this.tsBtnFitWidth.Click += new System.EventHandler(this.tsBtnFitWidth_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 27);
            // 
            // tsBtnVerificationData
            // 
            this.tsBtnVerificationData.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsBtnVerificationData.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnVerificationData.Image")));
            this.tsBtnVerificationData.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsBtnVerificationData.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnVerificationData.Name = "tsBtnVerificationData";
            this.tsBtnVerificationData.Size = new System.Drawing.Size(88, 24);
            this.tsBtnVerificationData.Text = "Verifikačné dáta";
            this.tsBtnVerificationData.ToolTipText = "Zobraziť verifikačné dáta vstupného dokumentu.";
            this.tsBtnVerificationData.Click += new System.EventHandler(this.tsBtnVerificationData_Click);
            // 
            // PdfVisualizer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tsMain);
            this.Controls.Add(this.lblDataDescription);
            this.Controls.Add(this.pnlPdf);
            this.Name = "PdfVisualizer";
            this.Size = new System.Drawing.Size(520, 232);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel pnlPdf;
        private System.Windows.Forms.Label lblDataDescription;
        private System.Windows.Forms.ToolStrip tsMain;
        private System.Windows.Forms.ToolStripButton tsBtnFirstPage;
        private System.Windows.Forms.ToolStripButton tsBtnPrevPage;
        private System.Windows.Forms.ToolStripLabel tsLblPages;
        private System.Windows.Forms.ToolStripButton tsBtnNextPage;
        private System.Windows.Forms.ToolStripButton tsBtnLastPage;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsBtnSinglePage;
        private System.Windows.Forms.ToolStripButton tsBtnContPage;
        private System.Windows.Forms.ToolStripButton tsBtnFacingContPage;
        private System.Windows.Forms.ToolStripButton tsBtnFacingPage;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsBtnZoomIn;
        private System.Windows.Forms.ToolStripButton tsBtnZoomOut;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tsBtnFitPage;
        private System.Windows.Forms.ToolStripButton tsBtnFitWidth;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton tsBtnVerificationData;
    }
}
