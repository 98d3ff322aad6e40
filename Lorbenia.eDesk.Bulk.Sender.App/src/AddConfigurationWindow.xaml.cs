/*
 * Code-behind for the configuration window, which binds to the view model it is given and makes
 * itself the application's main window once it has loaded.
 */
using System.Windows;
using Lorbenia.eDesk.Bulk.Sender.App.ViewModel;

namespace Lorbenia.eDesk.Bulk.Sender.App
{
	/// <summary>
	/// Interaction logic for AddConfigurationWindow.xaml
	/// </summary>
	public partial class AddConfigurationWindow : Window
	{
		public AddConfigurationWindow(MainWindowViewModel mainWindowViewModel)
		{
			this.InitializeComponent();
			this.DataContext = mainWindowViewModel;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// After this, Application.Current.MainWindow refers to this window instead of the one
			// that opened it.
			System.Windows.Application.Current.MainWindow = this;
		}
	}
}
