/*
 * Displays one signer's details next to localized labels, with the signing time shown in local
 * time; GetTag returns the tag given at construction.
 */
using System;
using System.Windows.Controls;
using System.Windows.Markup;

namespace ViewerControls
{
	internal sealed partial class SignerDetailView : UserControl, IComponentConnector, ICaptioned
	{
		private string tag = string.Empty;

		public string GetTag()
		{
			return tag;
		}

		public SignerDetailView(string name, string identifier, string digestMethod, DateTime signedAt, string policy, string viewTag)
		{
			InitializeComponent();
			LocalizeLabels();
			tag = viewTag;
			NameText.Text = name;
			IdentifierText.Text = identifier;
			DigestMethodText.Text = digestMethod;
			// Unlike DocumentAuthorizationView, this view does not blank DateTime.MinValue; every
			// value is converted to local time and formatted.
			SignedAtText.Text = signedAt.ToLocalTime().ToString(StringTable.frz(1964082619));
			PolicyText.Text = policy;
		}

		private void LocalizeLabels()
		{
			NameLabel.Text = Localizer.upb(StringTable.frz(1964049599));
			IdentifierLabel.Text = Localizer.upb(StringTable.frz(1964049762));
			DigestMethodLabel.Text = Localizer.upb(StringTable.frz(1964049686));
			SignedAtLabel.Text = Localizer.upb(StringTable.frz(1964049861));
			PolicyLabel.Text = Localizer.upb(StringTable.frz(1964049803));
			StatusLabel.Text = Localizer.upb(StringTable.frz(1964082343));
		}
	}
}
