/*
 * Shows one OCSP reference as read-only caption and value pairs: digest algorithm, digest value,
 * responder name and issue time. Captions and the note beneath them come from localized strings,
 * and the note uses the same key as the CRL reference view.
 */
using System;
using System.Text;
using System.Windows.Forms;

using Lorbenia.Beldebex.DViewerCore.Utils;

namespace Lorbenia.Beldebex.DViewerCore.UIControls.Xades {
	public partial class ucOcspRef : UserControl, IControl {

		private string headerText = "";

		public ucOcspRef(string digestMethod, string digestValue, string issuerDN, DateTime issueTime, string headerText) {
			InitializeComponent();
			// Runs after InitializeComponent so the caption labels already exist.
			this.setText();

			this.headerText = headerText;

			this.lblDigestMethodText.Text = digestMethod;
			this.lblDigestValueText.Text = digestValue;
			// The issuerDN argument fills the responder value label.
			this.lblResponderDNText.Text = issuerDN;
			// Shown in local time, formatted as day, month, four-digit year and 24-hour time.
			this.lblIssueTimeText.Text = issueTime.ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss");
		}

		#region IControl Members

		public string HeaderText {
			get { return headerText; }
		}

		private void setText() {
			this.lblDigestMethod.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Xades.ucOcspRef.lblDigestMethod.Text");
			this.lblDigestValue.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Xades.ucOcspRef.lblDigestValue.Text");
			this.lblResponderDN.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Xades.ucOcspRef.lblResponderDN.Text");
			this.lblIssueTime.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Xades.ucOcspRef.lblIssueTime.Text");
			this.lblHashValuesInfo.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Code.HashValuesInfo");
		}
		#endregion

	}
}
