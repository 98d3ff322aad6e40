/*
 * Shows one CRL reference as read-only caption and value pairs: digest algorithm, digest value,
 * issuer name, issue time and CRL number. The constructor builds the layout, replaces the
 * designer's caption texts with localized ones, then copies its arguments into the value labels.
 * The header text is only stored and handed back through HeaderText.
 */
using System;
using System.Text;
using System.Windows.Forms;

using Lorbenia.Beldebex.DViewerCore.Utils;

namespace Lorbenia.Beldebex.DViewerCore.UIControls.Xades {
	public partial class ucCrlRef : UserControl, IControl {

		private string headerText = "";

		public ucCrlRef(string digestMethod, string digestValue, string issuerDN, DateTime issueTime, string crlNumber, string headerText) {
			InitializeComponent();
			// Must follow InitializeComponent, because the caption labels it writes to are only
			// created there.
			this.setText();

			this.headerText = headerText;

			this.lblDigestMethodText.Text = digestMethod;
			this.lblDigestValueText.Text = digestValue;
			this.lblIssuerDNText.Text = issuerDN;
			// Converts to local time before formatting as day, month, four-digit year and 24-hour
			// time.
			this.lblIssueTimeText.Text = issueTime.ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss");
			this.lblSerialNumberText.Text = crlNumber;
		}

		#region IControl Members

		public string HeaderText {
			get { return headerText; }
		}

		private void setText() {
			this.lblDigestMethod.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Xades.ucCrlRef.lblDigestMethod.Text");
			this.lblDigestValue.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Xades.ucCrlRef.lblDigestValue.Text");
			this.lblIssuerDN.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Xades.ucCrlRef.lblIssuerDN.Text");
			this.lblIssueTime.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Xades.ucCrlRef.lblIssueTime.Text");
			this.lblSerialNumber.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Xades.ucCrlRef.lblSerialNumber.Text");
			this.lblHashValuesInfo.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Code.HashValuesInfo");
		}
		#endregion
	}
}
