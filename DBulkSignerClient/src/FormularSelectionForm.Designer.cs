partial class FormularSelectionForm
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
        this.titleLabel = new System.Windows.Forms.Label();
        this.btnAktualizacia = new System.Windows.Forms.Button();
        this.eFormulareView = new System.Windows.Forms.DataGridView();
        this.MenoSuboru = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.Platnost = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.eFormularRozmerDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.Zaradeny = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.btnZrusit = new System.Windows.Forms.Button();
        this.panel1 = new System.Windows.Forms.Panel();
        this.panel2 = new System.Windows.Forms.Panel();
        ((System.ComponentModel.ISupportInitialize)(this.eFormulareView)).BeginInit();
        this.panel1.SuspendLayout();
        this.panel2.SuspendLayout();
        this.SuspendLayout();
        // 
        // titleLabel
        // 
        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new System.Drawing.Font("Walsheim GovPro Semi", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
        this.titleLabel.ForeColor = System.Drawing.Color.Black;
        this.titleLabel.Location = new System.Drawing.Point(34, 46);
        this.titleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.titleLabel.Name = "label3";
        this.titleLabel.Size = new System.Drawing.Size(281, 29);
        this.titleLabel.TabIndex = 4;
        this.titleLabel.Text = "Zoznam eFormulárov";
        // 
        // btnAktualizacia
        // 
        this.btnAktualizacia.AccessibleDescription = "Aktualizácia subsystému eDesk";
        this.btnAktualizacia.Cursor = System.Windows.Forms.Cursors.Hand;
        this.btnAktualizacia.FlatAppearance.BorderSize = 0;
        this.btnAktualizacia.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnAktualizacia.Image = LocalizedResources.GetBitmap36();
        this.btnAktualizacia.Location = new System.Drawing.Point(25, 92);
        this.btnAktualizacia.Name = "btnAktualizacia";
        this.btnAktualizacia.Size = new System.Drawing.Size(241, 47);
        this.btnAktualizacia.TabIndex = 0;
        this.btnAktualizacia.UseVisualStyleBackColor = true;
        this.btnAktualizacia.Click += new System.EventHandler(this.btnAktualizacia_Click);
        // 
        // eFormulareView
        // 
        this.eFormulareView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.eFormulareView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
        this.MenoSuboru,
        this.Platnost,
        this.eFormularRozmerDataGridViewTextBoxColumn,
        this.Zaradeny});
        this.eFormulareView.Location = new System.Drawing.Point(35, 145);
        this.eFormulareView.Name = "eFormulareView";
        this.eFormulareView.ReadOnly = true;
        this.eFormulareView.RowTemplate.Height = 24;
        this.eFormulareView.Size = new System.Drawing.Size(650, 276);
        this.eFormulareView.TabIndex = 6;
        // 
        // MenoSuboru
        // 
        this.MenoSuboru.DataPropertyName = "Nazov";
        this.MenoSuboru.HeaderText = "Meno súboru";
        this.MenoSuboru.Name = "MenoSuboru";
        this.MenoSuboru.ReadOnly = true;
        this.MenoSuboru.Width = 220;
        // 
        // Platnost
        // 
        this.Platnost.DataPropertyName = "PlatnyOd";
        this.Platnost.HeaderText = "Platnosť";
        this.Platnost.Name = "Platnost";
        this.Platnost.ReadOnly = true;
        this.Platnost.Width = 200;
        // 
        // eFormularRozmerDataGridViewTextBoxColumn
        // 
        this.eFormularRozmerDataGridViewTextBoxColumn.DataPropertyName = "Rozmer";
        this.eFormularRozmerDataGridViewTextBoxColumn.HeaderText = "Rozmer";
        this.eFormularRozmerDataGridViewTextBoxColumn.Name = "eFormularRozmerDataGridViewTextBoxColumn";
        this.eFormularRozmerDataGridViewTextBoxColumn.ReadOnly = true;
        // 
        // Zaradeny
        // 
        this.Zaradeny.DataPropertyName = "Zaradeny";
        this.Zaradeny.HeaderText = "Zaradený";
        this.Zaradeny.Name = "Zaradeny";
        this.Zaradeny.ReadOnly = true;
        this.Zaradeny.Width = 50;
        // 
        // btnZrusit
        // 
        this.btnZrusit.AccessibleDescription = "Zavrieť aplikáciu";
        this.btnZrusit.Cursor = System.Windows.Forms.Cursors.Hand;
        this.btnZrusit.FlatAppearance.BorderSize = 0;
        this.btnZrusit.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
        this.btnZrusit.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
        this.btnZrusit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnZrusit.Image = LocalizedResources.GetBitmap60();
        this.btnZrusit.Location = new System.Drawing.Point(570, 4);
        this.btnZrusit.Name = "btnZrusit";
        this.btnZrusit.Size = new System.Drawing.Size(135, 48);
        this.btnZrusit.TabIndex = 0;
        this.btnZrusit.UseVisualStyleBackColor = true;
        this.btnZrusit.Click += new System.EventHandler(this.btnKoniec_Click);
        // 
        // panel1
        // 
        this.panel1.BackColor = System.Drawing.Color.White;
        this.panel1.Controls.Add(this.titleLabel);
        this.panel1.Location = new System.Drawing.Point(-3, -2);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(717, 88);
        this.panel1.TabIndex = 8;
        // 
        // panel2
        // 
        this.panel2.BackColor = System.Drawing.Color.White;
        this.panel2.Controls.Add(this.btnZrusit);
        this.panel2.Location = new System.Drawing.Point(-3, 447);
        this.panel2.Name = "panel2";
        this.panel2.Size = new System.Drawing.Size(717, 66);
        this.panel2.TabIndex = 9;
        // 
        // FormularSelectionForm
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(242)))), ((int)(((byte)(241)))));
        this.ClientSize = new System.Drawing.Size(714, 511);
        this.Controls.Add(this.panel2);
        this.Controls.Add(this.panel1);
        this.Controls.Add(this.eFormulareView);
        this.Controls.Add(this.btnAktualizacia);
        this.Name = "A00_AktualizaciaClient";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Aktualizácia";
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.A00_RefreshClient_FormClosed);
        this.Load += new System.EventHandler(this.A00_RefreshClient_Load);
        ((System.ComponentModel.ISupportInitialize)(this.eFormulareView)).EndInit();
        this.panel1.ResumeLayout(false);
        this.panel1.PerformLayout();
        this.panel2.ResumeLayout(false);
        this.ResumeLayout(false);

    }
    public System.Windows.Forms.Label titleLabel;
    private System.Windows.Forms.Button btnAktualizacia;
    private System.Windows.Forms.DataGridView eFormulareView;
    private System.Windows.Forms.DataGridViewTextBoxColumn MenoSuboru;
    private System.Windows.Forms.DataGridViewTextBoxColumn Platnost;
    private System.Windows.Forms.DataGridViewTextBoxColumn eFormularRozmerDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn Zaradeny;
    private System.Windows.Forms.Button btnZrusit;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Panel panel2;
}
