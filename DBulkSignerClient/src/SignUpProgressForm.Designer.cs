partial class SignUpProgressForm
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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignUpProgressForm));
        this.progressBar_Signature = new System.Windows.Forms.ProgressBar();
        this.label_currentFile = new System.Windows.Forms.Label();
        this.label_ProcessingDocument = new System.Windows.Forms.Label();
        this.label_CurrentFile = new System.Windows.Forms.Label();
        this.label_Index = new System.Windows.Forms.Label();
        this.label_Total = new System.Windows.Forms.Label();
        this.button_Pause = new System.Windows.Forms.Button();
        this.button_Resume = new System.Windows.Forms.Button();
        this.button_Cancel = new System.Windows.Forms.Button();
        this.backgroundWorker_Signature = new System.ComponentModel.BackgroundWorker();
        this.SuspendLayout();
        // 
        // progressBar_Signature
        // 
        this.progressBar_Signature.ForeColor = System.Drawing.Color.Teal;
        this.progressBar_Signature.Location = new System.Drawing.Point(12, 111);
        this.progressBar_Signature.Maximum = 200;
        this.progressBar_Signature.Name = "progressBar_Signature";
        this.progressBar_Signature.Size = new System.Drawing.Size(616, 23);
        this.progressBar_Signature.TabIndex = 0;
        // 
        // label_currentFile
        // 
        this.label_currentFile.AutoSize = true;
        this.label_currentFile.Font = new System.Drawing.Font(Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common.Tools.TipoLetraFormulario, 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
        this.label_currentFile.ForeColor = System.Drawing.Color.Gray;
        this.label_currentFile.Location = new System.Drawing.Point(12, 149);
        this.label_currentFile.Name = "label_currentFile";
        this.label_currentFile.Size = new System.Drawing.Size(70, 15);
        this.label_currentFile.TabIndex = 1;
        this.label_currentFile.Text = string.Empty;
        // 
        // label_ProcessingDocument
        // 
        this.label_ProcessingDocument.AutoSize = true;
        this.label_ProcessingDocument.Font = new System.Drawing.Font(Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common.Tools.TipoLetraFormulario, 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
        this.label_ProcessingDocument.ForeColor = System.Drawing.Color.Gray;
        this.label_ProcessingDocument.Location = new System.Drawing.Point(230, 27);
        this.label_ProcessingDocument.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label_ProcessingDocument.Name = "label_ProcessingDocument";
        this.label_ProcessingDocument.Size = new System.Drawing.Size(160, 15);
        this.label_ProcessingDocument.TabIndex = 21;
        this.label_ProcessingDocument.Text = string.Empty;
        // 
        // label_CurrentFile
        // 
        this.label_CurrentFile.AutoSize = true;
        this.label_CurrentFile.Font = new System.Drawing.Font(Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common.Tools.TipoLetraFormulario, 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
        this.label_CurrentFile.ForeColor = System.Drawing.Color.Gray;
        this.label_CurrentFile.Location = new System.Drawing.Point(9, 78);
        this.label_CurrentFile.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label_CurrentFile.Name = "label_CurrentFile";
        this.label_CurrentFile.Size = new System.Drawing.Size(89, 15);
        this.label_CurrentFile.TabIndex = 22;
        this.label_CurrentFile.Text = Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common.Tools.ArchivoActualTextoFormulario;
        // 
        // label_Index
        // 
        this.label_Index.AutoSize = true;
        this.label_Index.Font = new System.Drawing.Font(Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common.Tools.TipoLetraFormulario, 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
        this.label_Index.ForeColor = System.Drawing.Color.Teal;
        this.label_Index.Location = new System.Drawing.Point(95, 78);
        this.label_Index.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label_Index.Name = "label_Index";
        this.label_Index.Size = new System.Drawing.Size(15, 15);
        this.label_Index.TabIndex = 23;
        this.label_Index.Text = string.Empty;
        // 
        // label_Total
        // 
        this.label_Total.AutoSize = true;
        this.label_Total.Font = new System.Drawing.Font(Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common.Tools.TipoLetraFormulario, 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
        this.label_Total.ForeColor = System.Drawing.Color.Teal;
        this.label_Total.Location = new System.Drawing.Point(398, 27);
        this.label_Total.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label_Total.Name = "label_Total";
        this.label_Total.Size = new System.Drawing.Size(15, 15);
        this.label_Total.TabIndex = 24;
        this.label_Total.Text = string.Empty;
        // 
        // button_Pause
        // 
        this.button_Pause.AccessibleDescription = "Pause";
        this.button_Pause.Cursor = System.Windows.Forms.Cursors.Hand;
        this.button_Pause.Image = ((System.Drawing.Image)(resources.GetObject("button_Pause.Image")));
        this.button_Pause.Location = new System.Drawing.Point(248, 171);
        this.button_Pause.Name = "button_Pause";
        this.button_Pause.Size = new System.Drawing.Size(117, 48);
        this.button_Pause.TabIndex = 2;
        this.button_Pause.UseVisualStyleBackColor = true;
        this.button_Pause.Click += new System.EventHandler(this.button_Pause_Click);
        // 
        // button_Resume
        // 
        this.button_Resume.AccessibleDescription = "Resume";
        this.button_Resume.Cursor = System.Windows.Forms.Cursors.Hand;
        this.button_Resume.Image = ((System.Drawing.Image)(resources.GetObject("button_Resume.Image")));
        this.button_Resume.Location = new System.Drawing.Point(173, 171);
        this.button_Resume.Name = "button_Resume";
        this.button_Resume.Size = new System.Drawing.Size(128, 48);
        this.button_Resume.TabIndex = 1;
        this.button_Resume.UseVisualStyleBackColor = true;
        this.button_Resume.Visible = false;
        this.button_Resume.Click += new System.EventHandler(this.button_Resume_Click);
        // 
        // button_Cancel
        // 
        this.button_Cancel.AccessibleDescription = "Cancel";
        this.button_Cancel.Cursor = System.Windows.Forms.Cursors.Hand;
        this.button_Cancel.Image = ((System.Drawing.Image)(resources.GetObject("button_Cancel.Image")));
        this.button_Cancel.Location = new System.Drawing.Point(309, 171);
        this.button_Cancel.Name = "button_Cancel";
        this.button_Cancel.Size = new System.Drawing.Size(243, 48);
        this.button_Cancel.TabIndex = 3;
        this.button_Cancel.UseVisualStyleBackColor = true;
        this.button_Cancel.Visible = false;
        this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
        // 
        // backgroundWorker_Signature
        // 
        this.backgroundWorker_Signature.WorkerReportsProgress = true;
        this.backgroundWorker_Signature.WorkerSupportsCancellation = true;
        this.backgroundWorker_Signature.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_Signature_DoWork);
        this.backgroundWorker_Signature.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.Progress_Changed);
        this.backgroundWorker_Signature.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_Signature_RunWorkerCompleted);
        // 
        // SignUpProgressForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.White;
        this.ClientSize = new System.Drawing.Size(642, 231);
        this.Controls.Add(this.button_Cancel);
        this.Controls.Add(this.button_Resume);
        this.Controls.Add(this.button_Pause);
        this.Controls.Add(this.label_Total);
        this.Controls.Add(this.label_Index);
        this.Controls.Add(this.label_CurrentFile);
        this.Controls.Add(this.label_ProcessingDocument);
        this.Controls.Add(this.label_currentFile);
        this.Controls.Add(this.progressBar_Signature);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "SignUpProgressForm";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = string.Empty;
        this.Load += new System.EventHandler(this.SignUpProgressForm_Load);
        this.Shown += new System.EventHandler(this.SignUpProgressForm_Shown);
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    private System.Windows.Forms.ProgressBar progressBar_Signature;
    private System.Windows.Forms.Label label_currentFile;
    private System.Windows.Forms.Label label_ProcessingDocument;
    private System.Windows.Forms.Label label_CurrentFile;
    private System.Windows.Forms.Label label_Index;
    private System.Windows.Forms.Label label_Total;
    private System.Windows.Forms.Button button_Pause;
    private System.Windows.Forms.Button button_Resume;
    private System.Windows.Forms.Button button_Cancel;
    private System.ComponentModel.BackgroundWorker backgroundWorker_Signature;
}
