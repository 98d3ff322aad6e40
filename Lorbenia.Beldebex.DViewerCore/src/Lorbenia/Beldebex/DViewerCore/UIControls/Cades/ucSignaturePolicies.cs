/*
 * Shows a localized caption next to the number of signature policies, laid out as a two-column
 * table that fills the control. Construction builds the designer layout, replaces the caption with
 * text found by its key, keeps the header text and puts the number into the right-hand label.
 * HeaderText returns that kept string.
 */
namespace Lorbenia.Beldebex.DViewerCore.UIControls.Cades
{
    /// <summary>
    /// Prezentačná časť zobrazujúca počet podpisových politík.
    /// </summary>
    internal class ucSignaturePolicies : System.Windows.Forms.UserControl, IControl
    {
        //Required designer variable.
        private System.ComponentModel.IContainer components = null;

        #region Constructor and desctructor

        /// <summary>
        /// Konštruktor pre nový element s počtom podpisových politík
        /// </summary>
        public ucSignaturePolicies(int sigPolNum, string headerText)
        {
            // Creates the table and both labels; setText and the number assignment below depend on
            // them already existing.
            InitializeComponent();
            setText();
            this.headerText = headerText;
            // Overwrites the "." placeholder with the number in current-culture form, so 0
            // policies shows "0".
            lblSignaturePoliciesNumText.Text = sigPolNum.ToString();
        }

        /// <summary>
        /// Dekonštruktor. 
        /// Slúži na vyčistenie zdrojov, ktoré sa používajú. 
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is never set by InitializeComponent and stays null, so only base.Dispose
            // does work, and that also disposes the child table and labels.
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
            // The key-based lookup replaces the caption the designer set; this works only because
            // the label was created by InitializeComponent in the constructor.
            lblSignaturePoliciesNum.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Cades.ucSignaturePolicies.lblSignaturePoliciesNum.Text");
        }
        #endregion

        #region Component Designer generated code
        private System.Windows.Forms.TableLayoutPanel tblLPMain;
        private System.Windows.Forms.Label lblSignaturePoliciesNum;
        private System.Windows.Forms.Label lblSignaturePoliciesNumText;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tblLPMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblSignaturePoliciesNum = new System.Windows.Forms.Label();
            this.lblSignaturePoliciesNumText = new System.Windows.Forms.Label();
            this.tblLPMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblLPMain
            // 
            this.tblLPMain.AutoScroll = true;
            this.tblLPMain.ColumnCount = 2;
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLPMain.Controls.Add(this.lblSignaturePoliciesNum, 0, 0);
            this.tblLPMain.Controls.Add(this.lblSignaturePoliciesNumText, 1, 0);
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
            // lblSignaturePoliciesNum
            // 
            this.lblSignaturePoliciesNum.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblSignaturePoliciesNum.AutoSize = true;
            this.lblSignaturePoliciesNum.Location = new System.Drawing.Point(3, 8);
            this.lblSignaturePoliciesNum.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignaturePoliciesNum.Name = "lblSignaturePoliciesNum";
            this.lblSignaturePoliciesNum.Size = new System.Drawing.Size(133, 13);
            this.lblSignaturePoliciesNum.TabIndex = 0;
            this.lblSignaturePoliciesNum.Text = "Počet podpisových politík:";
            // 
            // lblSignaturePoliciesNumText
            // 
            this.lblSignaturePoliciesNumText.AutoSize = true;
            this.lblSignaturePoliciesNumText.Location = new System.Drawing.Point(142, 8);
            this.lblSignaturePoliciesNumText.Margin = new System.Windows.Forms.Padding(3);
            this.lblSignaturePoliciesNumText.Name = "lblSignaturePoliciesNumText";
            this.lblSignaturePoliciesNumText.Size = new System.Drawing.Size(10, 13);
            this.lblSignaturePoliciesNumText.TabIndex = 6;
            this.lblSignaturePoliciesNumText.Text = ".";
            // 
            // ucSignaturePolicies
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblLPMain);
            this.Name = "ucSignaturePolicies";
            this.Size = new System.Drawing.Size(383, 190);
            this.tblLPMain.ResumeLayout(false);
            this.tblLPMain.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
