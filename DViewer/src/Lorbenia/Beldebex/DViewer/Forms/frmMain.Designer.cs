namespace Lorbenia.Beldebex.DViewer.Forms
{
    partial class frmMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.ssMain = new System.Windows.Forms.StatusStrip();
            this.ssLblTabCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.sslblActiveTab = new System.Windows.Forms.ToolStripStatusLabel();
            this.fileExplorerTv = new System.Windows.Forms.TreeView();
            this.ilFileExplorerTv = new System.Windows.Forms.ImageList(this.components);
            this.fileExplorerContext = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.otvoriťVAktuálnejZáložkeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.otvoriťVNovejZáložkeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.frmMainMenuStrip = new System.Windows.Forms.MenuStrip();
            this.súborToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.otvoriťToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.zavrietToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zavrietVsetkyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.koniecToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nastaveniaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nastavenieAplikácieToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.otvoritKonfiguracnyPriecinokToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateVisualizationsMnuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zobraziťskryťStromToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.formuláreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.oProgrameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.doubleClickTimer = new System.Windows.Forms.Timer(this.components);
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.pictureHelp = new System.Windows.Forms.PictureBox();
            this.tabControl = new Lorbenia.Beldebex.DViewer.UIControls.TabControlEx();
            this.ssMain.SuspendLayout();
            this.fileExplorerContext.SuspendLayout();
            this.frmMainMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // ssMain
            // 
            this.ssMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ssLblTabCount,
            this.sslblActiveTab});
            this.ssMain.Location = new System.Drawing.Point(0, 509);
            this.ssMain.Name = "ssMain";
            this.ssMain.Size = new System.Drawing.Size(1026, 22);
            this.ssMain.TabIndex = 7;
            this.ssMain.Text = "statusStrip1";
            // 
            // ssLblTabCount
            // 
            this.ssLblTabCount.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.ssLblTabCount.Name = "ssLblTabCount";
            this.ssLblTabCount.Size = new System.Drawing.Size(0, 17);
            // 
            // sslblActiveTab
            // 
            this.sslblActiveTab.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.sslblActiveTab.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.sslblActiveTab.Name = "sslblActiveTab";
            this.sslblActiveTab.Size = new System.Drawing.Size(4, 17);
            // 
            // fileExplorerTv
            // 
            this.fileExplorerTv.AllowDrop = true;
            this.fileExplorerTv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fileExplorerTv.ImageIndex = 0;
            this.fileExplorerTv.ImageList = this.ilFileExplorerTv;
            this.fileExplorerTv.Location = new System.Drawing.Point(0, 0);
            this.fileExplorerTv.Name = "fileExplorerTv";
            this.fileExplorerTv.SelectedImageIndex = 0;
            this.fileExplorerTv.Size = new System.Drawing.Size(342, 485);
            this.fileExplorerTv.TabIndex = 0;
            this.fileExplorerTv.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.fileExplorerTv_AfterCollapse);
            this.fileExplorerTv.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.fileExplorerTv_BeforeExpand);
            this.fileExplorerTv.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.fileExplorerTv_NodeMouseClick);
            this.fileExplorerTv.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.fileExplorerTv_NodeMouseDoubleClick);
            this.fileExplorerTv.DragDrop += new System.Windows.Forms.DragEventHandler(this.fileExplorerTv_DragDrop);
            this.fileExplorerTv.DragEnter += new System.Windows.Forms.DragEventHandler(this.fileExplorerTv_DragEnter);
            // 
            // ilFileExplorerTv
            // 
            this.ilFileExplorerTv.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilFileExplorerTv.ImageStream")));
            this.ilFileExplorerTv.TransparentColor = System.Drawing.Color.Transparent;
            this.ilFileExplorerTv.Images.SetKeyName(0, "folder_open.ICO");
            this.ilFileExplorerTv.Images.SetKeyName(1, "xmldoc.gif");
            this.ilFileExplorerTv.Images.SetKeyName(2, "Hardware DVD ROM Icon.jpg");
            this.ilFileExplorerTv.Images.SetKeyName(3, "Device Removable Icon.jpg");
            this.ilFileExplorerTv.Images.SetKeyName(4, "showdesk.jpg");
            this.ilFileExplorerTv.Images.SetKeyName(5, "documents_and_settings.ico");
            this.ilFileExplorerTv.Images.SetKeyName(6, "zepf.ico");
            this.ilFileExplorerTv.Images.SetKeyName(7, "p7s.ico");
            // 
            // fileExplorerContext
            // 
            this.fileExplorerContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.otvoriťVAktuálnejZáložkeToolStripMenuItem,
            this.otvoriťVNovejZáložkeToolStripMenuItem});
            this.fileExplorerContext.Name = "fileExplorerContext";
            this.fileExplorerContext.Size = new System.Drawing.Size(214, 48);
            // 
            // otvoriťVAktuálnejZáložkeToolStripMenuItem
            // 
            this.otvoriťVAktuálnejZáložkeToolStripMenuItem.Name = "otvoriťVAktuálnejZáložkeToolStripMenuItem";
            this.otvoriťVAktuálnejZáložkeToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
            this.otvoriťVAktuálnejZáložkeToolStripMenuItem.Text = "Otvoriť v aktuálnej záložke";
            this.otvoriťVAktuálnejZáložkeToolStripMenuItem.Click += new System.EventHandler(this.otvoritVAktualnejZalozkeToolStripMenuItem_Click);
            // 
            // otvoriťVNovejZáložkeToolStripMenuItem
            // 
            this.otvoriťVNovejZáložkeToolStripMenuItem.Name = "otvoriťVNovejZáložkeToolStripMenuItem";
            this.otvoriťVNovejZáložkeToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
            this.otvoriťVNovejZáložkeToolStripMenuItem.Text = "Otvoriť v novej záložke";
            this.otvoriťVNovejZáložkeToolStripMenuItem.Click += new System.EventHandler(this.otvoritVNovejZalozkeToolStripMenuItem_Click);
            // 
            // frmMainMenuStrip
            // 
            this.frmMainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.súborToolStripMenuItem,
            this.nastaveniaToolStripMenuItem,
            this.formuláreToolStripMenuItem,
            this.oProgrameToolStripMenuItem});
            this.frmMainMenuStrip.Location = new System.Drawing.Point(0, 0);
            this.frmMainMenuStrip.Name = "frmMainMenuStrip";
            this.frmMainMenuStrip.Size = new System.Drawing.Size(1026, 24);
            this.frmMainMenuStrip.TabIndex = 9;
            this.frmMainMenuStrip.Text = "menuStrip1";
            // 
            // súborToolStripMenuItem
            // 
            this.súborToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.otvoriťToolStripMenuItem,
            this.toolStripMenuItem2,
            this.zavrietToolStripMenuItem,
            this.zavrietVsetkyToolStripMenuItem,
            this.toolStripMenuItem1,
            this.koniecToolStripMenuItem});
            this.súborToolStripMenuItem.Name = "súborToolStripMenuItem";
            this.súborToolStripMenuItem.Size = new System.Drawing.Size(50, 20);
            this.súborToolStripMenuItem.Text = "Súbor";
            this.súborToolStripMenuItem.Click += new System.EventHandler(this.suborToolStripMenuItem_Click);
            // 
            // otvoriťToolStripMenuItem
            // 
            this.otvoriťToolStripMenuItem.Name = "otvoriťToolStripMenuItem";
            this.otvoriťToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.otvoriťToolStripMenuItem.Text = "Otvoriť...";
            this.otvoriťToolStripMenuItem.Click += new System.EventHandler(this.otvoritToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(144, 6);
            // 
            // zavrietToolStripMenuItem
            // 
            this.zavrietToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.zavrietToolStripMenuItem.Name = "zavrietToolStripMenuItem";
            this.zavrietToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.zavrietToolStripMenuItem.Text = "Zavrieť";
            this.zavrietToolStripMenuItem.Click += new System.EventHandler(this.zavrietToolStripMenuItem_Click);
            // 
            // zavrietVsetkyToolStripMenuItem
            // 
            this.zavrietVsetkyToolStripMenuItem.Name = "zavrietVsetkyToolStripMenuItem";
            this.zavrietVsetkyToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.zavrietVsetkyToolStripMenuItem.Text = "Zavrieť všetky";
            this.zavrietVsetkyToolStripMenuItem.Click += new System.EventHandler(this.zavrietVsetkyToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(144, 6);
            // 
            // koniecToolStripMenuItem
            // 
            this.koniecToolStripMenuItem.Name = "koniecToolStripMenuItem";
            this.koniecToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.koniecToolStripMenuItem.Text = "Koniec";
            this.koniecToolStripMenuItem.Click += new System.EventHandler(this.koniecToolStripMenuItem_Click);
            // 
            // nastaveniaToolStripMenuItem
            // 
            this.nastaveniaToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.nastavenieAplikácieToolStripMenuItem,
            this.otvoritKonfiguracnyPriecinokToolStripMenuItem,
            this.updateVisualizationsMnuItem,
            this.zobraziťskryťStromToolStripMenuItem});
            this.nastaveniaToolStripMenuItem.Name = "nastaveniaToolStripMenuItem";
            this.nastaveniaToolStripMenuItem.Size = new System.Drawing.Size(63, 20);
            this.nastaveniaToolStripMenuItem.Text = "Nástroje";
            // 
            // nastavenieAplikácieToolStripMenuItem
            // 
            this.nastavenieAplikácieToolStripMenuItem.Name = "nastavenieAplikácieToolStripMenuItem";
            this.nastavenieAplikácieToolStripMenuItem.Size = new System.Drawing.Size(237, 22);
            this.nastavenieAplikácieToolStripMenuItem.Text = "Možnosti";
            this.nastavenieAplikácieToolStripMenuItem.Click += new System.EventHandler(this.nastavenieAplikacieToolStripMenuItem_Click);
            // 
            // otvoritKonfiguracnyPriecinokToolStripMenuItem
            // 
            this.otvoritKonfiguracnyPriecinokToolStripMenuItem.Name = "otvoritKonfiguracnyPriecinokToolStripMenuItem";
            this.otvoritKonfiguracnyPriecinokToolStripMenuItem.Size = new System.Drawing.Size(237, 22);
            this.otvoritKonfiguracnyPriecinokToolStripMenuItem.Text = "Otvoriť konfiguračný priečinok";
            this.otvoritKonfiguracnyPriecinokToolStripMenuItem.Click += new System.EventHandler(this.otvoritKonfiguracnyPriecinokToolStripMenuItem_Click);
            // 
            // updateVisualizationsMnuItem
            // 
            this.updateVisualizationsMnuItem.Name = "updateVisualizationsMnuItem";
            this.updateVisualizationsMnuItem.Size = new System.Drawing.Size(237, 22);
            this.updateVisualizationsMnuItem.Text = "Aktualizovať vizualizácie";
            this.updateVisualizationsMnuItem.Visible = false;
            this.updateVisualizationsMnuItem.Click += new System.EventHandler(this.updateVisualizationsMnuItem_Click);
            // 
            // zobraziťskryťStromToolStripMenuItem
            // 
            this.zobraziťskryťStromToolStripMenuItem.Checked = true;
            this.zobraziťskryťStromToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.zobraziťskryťStromToolStripMenuItem.Name = "zobraziťskryťStromToolStripMenuItem";
            this.zobraziťskryťStromToolStripMenuItem.Size = new System.Drawing.Size(237, 22);
            this.zobraziťskryťStromToolStripMenuItem.Text = "Zobraziť/skryť strom";
            this.zobraziťskryťStromToolStripMenuItem.Click += new System.EventHandler(this.zobraziťskryťStromToolStripMenuItem_Click);
            // 
            // formuláreToolStripMenuItem
            // 
            this.formuláreToolStripMenuItem.Name = "formuláreToolStripMenuItem";
            this.formuláreToolStripMenuItem.Size = new System.Drawing.Size(73, 20);
            this.formuláreToolStripMenuItem.Text = "Formuláre";
            this.formuláreToolStripMenuItem.Click += new System.EventHandler(this.formulareToolStripMenuItem_Click);
            // 
            // oProgrameToolStripMenuItem
            // 
            this.oProgrameToolStripMenuItem.Name = "oProgrameToolStripMenuItem";
            this.oProgrameToolStripMenuItem.Size = new System.Drawing.Size(83, 20);
            this.oProgrameToolStripMenuItem.Text = "O programe";
            this.oProgrameToolStripMenuItem.Click += new System.EventHandler(this.oProgrameToolStripMenuItem_Click);
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.Location = new System.Drawing.Point(0, 24);
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.fileExplorerTv);
            this.splitContainerMain.Panel1MinSize = 0;
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.panel1);
            this.splitContainerMain.Size = new System.Drawing.Size(1026, 485);
            this.splitContainerMain.SplitterDistance = 342;
            this.splitContainerMain.TabIndex = 10;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tabControl);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(680, 485);
            this.panel1.TabIndex = 8;
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "C:\\Projects\\DViewerXades2\\DViewerXades\\DViewerXades\\DViewer.chm";
            // 
            // pictureHelp
            // 
            this.pictureHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictureHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictureHelp.Image")));
            this.pictureHelp.Location = new System.Drawing.Point(998, 2);
            this.pictureHelp.Margin = new System.Windows.Forms.Padding(1);
            this.pictureHelp.Name = "pictureHelp";
            this.pictureHelp.Size = new System.Drawing.Size(16, 16);
            this.pictureHelp.TabIndex = 11;
            this.pictureHelp.TabStop = false;
            this.pictureHelp.Visible = false;
            this.pictureHelp.Click += new System.EventHandler(this.pictureHelp_Click);
            // 
            // tabControl
            // 
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.ItemSize = new System.Drawing.Size(18, 20);
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.ShowToolTips = true;
            this.tabControl.Size = new System.Drawing.Size(680, 485);
            this.tabControl.TabIndex = 0;
            this.tabControl.OnAddEmptyTab += new Lorbenia.Beldebex.DViewer.UIControls.TabControlEx.OnAddEmptyTabDelegate(this.tabControl_OnAddEmptyTab);
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // frmMain
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1026, 531);
            this.Controls.Add(this.pictureHelp);
            this.Controls.Add(this.splitContainerMain);
            this.Controls.Add(this.ssMain);
            this.Controls.Add(this.frmMainMenuStrip);
            this.HelpButton = true;
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.frmMainMenuStrip;
            this.MinimumSize = new System.Drawing.Size(500, 550);
            this.Name = "frmMain";
            this.helpProvider.SetShowHelp(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "D.Viewer .NET";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.frmMain_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.frmMain_DragEnter);
            this.ssMain.ResumeLayout(false);
            this.ssMain.PerformLayout();
            this.fileExplorerContext.ResumeLayout(false);
            this.frmMainMenuStrip.ResumeLayout(false);
            this.frmMainMenuStrip.PerformLayout();
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureHelp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.StatusStrip ssMain;
        private System.Windows.Forms.TreeView fileExplorerTv;
        private System.Windows.Forms.ImageList ilFileExplorerTv;
        private System.Windows.Forms.MenuStrip frmMainMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem súborToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem otvoriťToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nastaveniaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem oProgrameToolStripMenuItem;
        private System.Windows.Forms.Timer doubleClickTimer;
        private System.Windows.Forms.ToolStripMenuItem nastavenieAplikácieToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.ToolStripMenuItem zavrietToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip fileExplorerContext;
        private System.Windows.Forms.ToolStripMenuItem otvoriťVAktuálnejZáložkeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem otvoriťVNovejZáložkeToolStripMenuItem;
        private Lorbenia.Beldebex.DViewer.UIControls.TabControlEx tabControl;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStripMenuItem zavrietVsetkyToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem koniecToolStripMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel ssLblTabCount;
        private System.Windows.Forms.ToolStripStatusLabel sslblActiveTab;
        private System.Windows.Forms.ToolStripMenuItem otvoritKonfiguracnyPriecinokToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem updateVisualizationsMnuItem;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.PictureBox pictureHelp;
        private System.Windows.Forms.ToolStripMenuItem formuláreToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zobraziťskryťStromToolStripMenuItem;
    }
}
