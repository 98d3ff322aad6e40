/*
 * A Windows Forms user control with buttons, a label, a tooltip and a panel that exposes a
 * read-only error message.
 */
namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    using System.Windows.Forms;

    internal partial class PdfVisualizer : UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button btnXmlData;
        private System.Windows.Forms.ToolTip ttXmlVisualizer;
        private System.Windows.Forms.Label lblDataDescription;
        private System.Windows.Forms.Button btnVerificationData;
        private System.Windows.Forms.Panel pnlPdf;

        #region Properties

        public string ErrorMessage
        {
            get { return errorMessage; }
        }
        /// <summary>
        /// Starts as an empty string, not null.
        /// </summary>
        private string errorMessage = "";
		#endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent creates the button, label, tooltip and panel fields, which stay null
        /// until it runs.
        /// </summary>
        public PdfVisualizer()
        {
            InitializeComponent();
        }

        #endregion
    }
}
