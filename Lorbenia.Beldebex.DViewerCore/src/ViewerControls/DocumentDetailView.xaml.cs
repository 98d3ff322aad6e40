/*
 * Shows the title, code and description of a caz item, and offers its result data through a
 * callback after SetResult supplies it. SetResult must run before the action button is clicked,
 * because the click passes the stored name and bytes to the stored callback.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace ViewerControls
{
	internal sealed partial class DocumentDetailView : UserControl, IComponentConnector, ICaptioned
	{
		private caz item;
		private Lorbenia.Beldebex.DViewerCore.WPF.ucMain.DataCallback dataCallback;
		private string dataName;
		private byte[] data;
		private string tag = string.Empty;

		public string GetTag()
		{
			return tag;
		}

		internal DocumentDetailView(caz source, int index, string viewTag)
		{
			InitializeComponent();
			LocalizeLabels();
			item = source;
			tag = viewTag;
			TitleText.Text = source.ryy();
			CodeText.Text = source.ryz();
			DescriptionText.Text = source.Description;
		}

		internal void SetResult(Lorbenia.Beldebex.DViewerCore.WPF.ucMain.DataCallback callback, string name, byte[] content)
		{
			dataCallback = callback;
			dataName = name;
			data = content;
			// Null content hides both the grid and the action panel; otherwise their visibility is
			// left unchanged.
			if (data == null)
			{
				RootGrid.Visibility = Visibility.Collapsed;
				ActionPanel.Visibility = Visibility.Collapsed;
			}
		}

		private void OnActionButtonClick(object sender, RoutedEventArgs e)
		{
			dataCallback(dataName, data);
		}

		private void LocalizeLabels()
		{
			TitleLabel.Text = Localizer.upb(StringTable.frz(1964063771));
			CodeLabel.Text = Localizer.upb(StringTable.frz(1964063796));
			DescriptionLabel.Text = Localizer.upb(StringTable.frz(1964063972));
			StatusLabel.Text = Localizer.upb(StringTable.frz(1964096938));
			ActionButton.Content = Localizer.upb(StringTable.frz(1964097112));
		}
	}
}
