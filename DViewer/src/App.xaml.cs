/*
 * Opens the main window, passing it the first command-line argument when the app receives any.
 */
using System.Windows;
using App.Certificates;

public sealed partial class DesktopApp : Application
{
	private void Application_Startup(object sender, StartupEventArgs e)
	{
		MainWindow mainWindow;
		if (e.Args.Length != 0)
		{
			mainWindow = new MainWindow(e.Args[0]);
		}
		else
		{
			mainWindow = new MainWindow();
		}
		mainWindow.Show();
	}
}
