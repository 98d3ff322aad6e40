/*
 * Shows one signature from a Cades container as a read-only detail panel, with text fields filled
 * from the signature's Authorization and its CadesSignatureParameters. The constructor localizes
 * the labels and reads signature number index from the container. When a handler is supplied, it
 * also shows an action panel whose button calls that handler with the same container and index.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Lorbenia.Beldebex.AuthorizationInfo;

namespace ViewerControls
{
	internal sealed partial class CadesSignatureView : UserControl, IComponentConnector, ICaptioned
	{
		/// <summary>
		/// Receives the container and the signature's position in its GetSignatures() list, so the
		/// callee can find the same signature again.
		/// </summary>
		public delegate void SignatureHandler(Cades cades, int index);

		private SignatureHandler signatureHandler;

		private Cades cades;

		private int signatureIndex;

		private string tag = string.Empty;

		public string GetTag()
		{
			return tag;
		}

		internal CadesSignatureView(string signer, Cades container, int index, SignatureHandler handler, string viewTag)
		{
			// InitializeComponent must run first because it creates the named elements that
			// LocalizeLabels and the following lines write to.
			InitializeComponent();
			LocalizeLabels();
			cades = container;
			signatureIndex = index;
			// The index must be a valid position in GetSignatures(). The parameters must be
			// CadesSignatureParameters, because otherwise the as-cast gives null for the reads
			// below.
			Authorization authorization = container.GetSignatures()[index];
			CadesSignatureParameters cadesSignatureParameters = authorization.GetSignatureParameters() as CadesSignatureParameters;
			tag = viewTag;
			TypeText.Text = authorization.GetSignatureType();
			ConformanceText.Text = cadesSignatureParameters.GetSignatureConformanceLevel();
			SignerText.Text = signer;
			// Converts the authorization time to the local time zone before formatting it with a
			// format string from StringTable.
			SignedAtText.Text = authorization.GetAuthorizationTime().ToLocalTime()
				.ToString(StringTable.frz(1964082619));
			PolicyIdText.Text = cadesSignatureParameters.GetSignaturePolicyIdentifier();
			PolicyDigestAlgText.Text = cadesSignatureParameters.GetSignaturePolicyDigestAlg();
			PolicyDigestText.Text = cadesSignatureParameters.GetSignaturePolicyDigestValue();
			VersionText.Text = cadesSignatureParameters.GetVersion().ToString();
			// A null handler leaves signatureHandler unset and hides the action panel, so
			// OnActionButtonClick can only run when a handler exists.
			if (handler != null)
			{
				signatureHandler = handler;
				ActionPanel.Visibility = Visibility.Visible;
			}
			else
			{
				ActionPanel.Visibility = Visibility.Collapsed;
			}
		}

		private void OnActionButtonClick(object sender, RoutedEventArgs e)
		{
			signatureHandler(cades, signatureIndex);
		}

		private void LocalizeLabels()
		{
			SignerLabel.Text = Localizer.upb(StringTable.frz(1964096106));
			SignedAtLabel.Text = Localizer.upb(StringTable.frz(1964096018));
			PolicyDigestAlgLabel.Text = Localizer.upb(StringTable.frz(1964096218));
			PolicyIdLabel.Text = Localizer.upb(StringTable.frz(1964096146));
			PolicyDigestLabel.Text = Localizer.upb(StringTable.frz(1964096340));
			VersionLabel.Text = Localizer.upb(StringTable.frz(1964096301));
			TypeLabel.Text = Localizer.upb(StringTable.frz(1964096488));
			ConformanceLabel.Text = Localizer.upb(StringTable.frz(1964096406));
			ActionButton.Content = Localizer.upb(StringTable.frz(1964096617));
			StatusLabel.Text = Localizer.upb(StringTable.frz(1964082343));
		}
	}
}
