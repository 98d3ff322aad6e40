/*
 * Shows the title, code and description of a caz item with localized labels; the item is kept in a
 * field and the tag is returned by GetTag.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace ViewerControls
{
	internal sealed partial class SourceDetailView : UserControl, IComponentConnector, ICaptioned
	{
		private caz item;

		private string tag = string.Empty;

		public string GetTag()
		{
			return tag;
		}

		/// <summary>
		/// The source must not be null, since its members are read directly.
		/// </summary>
		internal SourceDetailView(caz source, string viewTag)
		{
			InitializeComponent();
			LocalizeLabels();
			item = source;
			tag = viewTag;
			TitleText.Text = source.ryy();
			CodeText.Text = source.ryz();
			DescriptionText.Text = source.Description;
		}

		private void LocalizeLabels()
		{
			TitleLabel.Text = Localizer.upb(StringTable.frz(1964050047));
			CodeLabel.Text = Localizer.upb(StringTable.frz(1964049955));
			DescriptionLabel.Text = Localizer.upb(StringTable.frz(1964050134));
		}
	}
}
