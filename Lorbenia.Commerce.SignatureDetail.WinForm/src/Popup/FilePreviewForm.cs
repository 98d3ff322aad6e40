using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Lorbenia.Commerce.SignatureDetail.WinForm.Popup
{
    /// <summary>
    /// For a file the preview cannot show: names the file and opens it, on request, in the
    /// program the system associates with its type.
    /// </summary>
    public class FilePreviewForm : Form, IOpenFilePopUpDialog
    {
        private readonly Label lblFile = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
        private readonly Button btnOpen = new Button { Text = "Otvoriť", Dock = DockStyle.Right, Width = 120 };
        private readonly Button btnClose = new Button { Text = "Zavrieť", Dock = DockStyle.Right, Width = 120, DialogResult = DialogResult.Cancel };

        public FilePreviewForm()
        {
            Text = "Náhľad súboru";
            ClientSize = new System.Drawing.Size(480, 140);
            StartPosition = FormStartPosition.CenterParent;
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(btnOpen);
            buttons.Controls.Add(btnClose);
            Controls.Add(lblFile);
            Controls.Add(buttons);
            CancelButton = btnClose;
            btnOpen.Click += btnOpen_Click;
        }

        public FilePreviewForm(string path, string fileName) : this()
        {
            FullFilePath = path;
            FileName = fileName;
            FilePath = Path.GetDirectoryName(path);
        }

        public string FileName { get; set; }

        public string FilePath { get; set; }

        public string FullFilePath { get; set; }

        /// <summary>
        /// Shows the dialog for FullFilePath; the file name and folder are taken from it.
        /// </summary>
        public void ShowPopUp()
        {
            FileName = Path.GetFileName(FullFilePath);
            FilePath = Path.GetDirectoryName(FullFilePath);
            ShowDialog();
        }

        protected override void OnShown(EventArgs e)
        {
            lblFile.Text = $"Súbor {FileName ?? Path.GetFileName(FullFilePath)} nie je možné zobraziť v náhľade.";
            base.OnShown(e);
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            Process.Start(FullFilePath);
            Close();
        }
    }
}
