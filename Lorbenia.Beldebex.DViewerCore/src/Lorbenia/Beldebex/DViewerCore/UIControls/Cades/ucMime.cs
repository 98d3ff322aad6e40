/*
 * Shows a localized caption next to a file count, laid out in a two-column table that fills the
 * control. The constructor builds the designer layout, replaces the caption with text looked up by
 * key, stores the header text and writes the count into the right-hand label. HeaderText later
 * returns that stored string unchanged.
 */
namespace Lorbenia.Beldebex.DViewerCore.UIControls.Cades
{
    /// <summary>
    /// Prezentačná časť zobrazujúca počet súborov v MIME obálke.
    /// </summary>
    internal class ucMime : System.Windows.Forms.UserControl, IControl
    {
        //Required designer variable.
        private System.ComponentModel.IContainer components = null;

        #region Constructor and desctructor

        /// <summary>
        /// Konštruktor pre nový element s počtom súborov v MIME obálke
        /// </summary>
        public ucMime(int fileCount, string headerText)
        {
            // Must run first, because it creates the labels that setText and the count assignment
            // write to; calling them earlier would hit null fields.
            InitializeComponent();
            setText();
            this.headerText = headerText;
            // Replaces the designer's "." placeholder with the count formatted by the current
            // culture, so 3 shows as "3".
            lblSignedFilesNumText.Text = fileCount.ToString();
        }

        /// <summary>
        /// Dekonštruktor. 
        /// Slúži na vyčistenie zdrojov, ktoré sa používajú. 
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null here and only
            // base.Dispose does work, which also disposes the table and labels as child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Private data members for UCs

        //Name for user control header
        private string headerText = "";

        #endregion

        #region Public methods

        /// <summary>
        /// Nazov pre text pod menu ikonou (pre rychly pristup)
        /// </summary>
        public string HeaderText
        {
            get { return headerText; }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Pomocná metóda na vloženie textov do komponentov na stránke.
        /// </summary>
        private void setText()
        {
            // Runs after InitializeComponent, so the looked-up text overwrites the designer's
            // built-in caption.
            lblSignedFilesNum.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Cades.ucMime.lblSignedFilesNum.Text");
        }
        #endregion

        #region Component Designer generated code
        private System.Windows.Forms.TableLayoutPanel tblLPMain;
        private System.Windows.Forms.Label lblSignedFilesNum;
        private System.Windows.Forms.Label lblSignedFilesNumText;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tblLPMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblSignedFilesNum = new System.Windows.Forms.Label();
            this.lblSignedFilesNumText = new System.Windows.Forms.Label();
            this.tblLPMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblLPMain
            // 
            this.tblLPMain.AutoScroll = true;
            this.tblLPMain.ColumnCount = 2;
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLPMain.Controls.Add(this.lblSignedFilesNum, 0, 0);
            this.tblLPMain.Controls.Add(this.lblSignedFilesNumText, 1, 0);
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
            // lblSignedFilesNum
            // 
            this.lblSignedFilesNum.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblSignedFilesNum.AutoSize = true;
            this.lblSignedFilesNum.Location = new System.Drawing.Point(3, 8);
            this.lblSignedFilesNum.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignedFilesNum.Name = "lblSignedFilesNum";
            this.lblSignedFilesNum.Size = new System.Drawing.Size(154, 13);
            this.lblSignedFilesNum.TabIndex = 0;
            this.lblSignedFilesNum.Text = "Počet súborov v MIME obálke:";
            // 
            // lblSignedFilesNumText
            // 
            this.lblSignedFilesNumText.AutoSize = true;
            this.lblSignedFilesNumText.Location = new System.Drawing.Point(163, 8);
            this.lblSignedFilesNumText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignedFilesNumText.Name = "lblSignedFilesNumText";
            this.lblSignedFilesNumText.Size = new System.Drawing.Size(10, 13);
            this.lblSignedFilesNumText.TabIndex = 6;
            this.lblSignedFilesNumText.Text = ".";
            // 
            // ucMime
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblLPMain);
            this.Name = "ucMime";
            this.Size = new System.Drawing.Size(383, 190);
            this.tblLPMain.ResumeLayout(false);
            this.tblLPMain.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
