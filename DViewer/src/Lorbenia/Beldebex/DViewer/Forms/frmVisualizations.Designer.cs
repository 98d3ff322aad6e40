namespace Lorbenia.Beldebex.DViewer.Forms
{
    partial class frmVisualizations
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

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.ssVisualizations = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.gvVisualizations = new System.Windows.Forms.DataGridView();
            this.colExternalCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colValidFrom = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVisualizationType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ssVisualizations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvVisualizations)).BeginInit();
            this.SuspendLayout();
            // 
            // ssVisualizations
            // 
            this.ssVisualizations.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel});
            this.ssVisualizations.Location = new System.Drawing.Point(0, 325);
            this.ssVisualizations.Name = "ssVisualizations";
            this.ssVisualizations.Size = new System.Drawing.Size(724, 22);
            this.ssVisualizations.TabIndex = 0;
            this.ssVisualizations.Text = "statusStrip1";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(637, 299);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Zatvoriť";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefresh.Location = new System.Drawing.Point(556, 299);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(75, 23);
            this.btnRefresh.TabIndex = 2;
            this.btnRefresh.Text = "Aktualizovať";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // gvVisualizations
            // 
            this.gvVisualizations.AllowUserToAddRows = false;
            this.gvVisualizations.AllowUserToDeleteRows = false;
            this.gvVisualizations.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(244)))), ((int)(((byte)(244)))));
            this.gvVisualizations.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gvVisualizations.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gvVisualizations.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gvVisualizations.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colExternalCode,
            this.colName,
            this.colValidFrom,
            this.colVisualizationType,
            this.colVersion});
            this.gvVisualizations.Location = new System.Drawing.Point(12, 12);
            this.gvVisualizations.MultiSelect = false;
            this.gvVisualizations.Name = "gvVisualizations";
            this.gvVisualizations.ReadOnly = true;
            this.gvVisualizations.RowHeadersVisible = false;
            this.gvVisualizations.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gvVisualizations.Size = new System.Drawing.Size(700, 281);
            this.gvVisualizations.TabIndex = 3;
            // 
            // colExternalCode
            // 
            this.colExternalCode.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colExternalCode.FillWeight = 50F;
            this.colExternalCode.HeaderText = "Kód";
            this.colExternalCode.Name = "colExternalCode";
            this.colExternalCode.ReadOnly = true;
            // 
            // colName
            // 
            this.colName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colName.FillWeight = 150F;
            this.colName.HeaderText = "Názov";
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            // 
            // colValidFrom
            // 
            this.colValidFrom.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colValidFrom.FillWeight = 70F;
            this.colValidFrom.HeaderText = "Platný od";
            this.colValidFrom.Name = "colValidFrom";
            this.colValidFrom.ReadOnly = true;
            this.colValidFrom.Width = 76;
            // 
            // colVisualizationType
            // 
            this.colVisualizationType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colVisualizationType.HeaderText = "Typ vizualizácie";
            this.colVisualizationType.Name = "colVisualizationType";
            this.colVisualizationType.ReadOnly = true;
            this.colVisualizationType.Width = 98;
            // 
            // colVersion
            // 
            this.colVersion.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colVersion.HeaderText = "Verzia";
            this.colVersion.Name = "colVersion";
            this.colVersion.ReadOnly = true;
            this.colVersion.Width = 61;
            // 
            // frmVisualizations
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(724, 347);
            this.Controls.Add(this.gvVisualizations);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.ssVisualizations);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(600, 300);
            this.Name = "frmVisualizations";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Prehľad vizualizácií formulárov";
            this.Load += new System.EventHandler(this.frmVisualizations_Load);
            this.ssVisualizations.ResumeLayout(false);
            this.ssVisualizations.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvVisualizations)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.StatusStrip ssVisualizations;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.DataGridView gvVisualizations;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.DataGridViewTextBoxColumn colExternalCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colValidFrom;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVisualizationType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVersion;
    }
}
