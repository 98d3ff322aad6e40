/*
 * Displays one integer next to its localized label; GetTag returns the tag passed to the
 * constructor unchanged.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace ViewerControls
{
	internal sealed partial class CountView : UserControl, IComponentConnector, ICaptioned
	{
		private string tag = string.Empty;

		public string GetTag()
		{
			return tag;
		}

		public CountView(int count, string viewTag)
		{
			InitializeComponent();
			LocalizeLabels();
			tag = viewTag;
			// The number is formatted with the current culture.
			CountText.Text = count.ToString();
		}

		private void LocalizeLabels()
		{
			CountLabel.Text = Localizer.upb(StringTable.frz(1964072382));
		}
	}
}
