/*
 * Drives the main window: a sidebar menu switches the content frame between one shared home page
 * and several settings panels. Construction loads translations, restores the cached window size
 * and registers the window with WindowHelper. Window_Loaded then runs any due visualization update
 * before building the HomePageViewModel and adding an optional startup file. Closing saves the
 * window size and asks about each marked file, offering to save it. Most interactions collapse the
 * sidebar to 68 pixels; the toggle or the timer widens it to its content width.
 */
using Lorbenia.Commons.Configuration;
using Lorbenia.Beldebex.DViewerCore;
using Lorbenia.Beldebex.DViewerCore.Cache;
using Lorbenia.Beldebex.DViewerCore.Utils;
using Lorbenia.Beldebex.DViewerCore.WPF;
using Lorbenia.Beldebex.DViewerCore.WPF.Models;
using Lorbenia.Beldebex.DViewerCore.WPF.ViewModels;
using Tools = Lorbenia.Beldebex.DViewerCore.Tools; // not DViewerCore.Utils.Tools, the WinForms viewer's
using Lorbenia.Beldebex.DViewerW.UserControls;
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;

namespace App.Certificates
{
    public sealed partial class MainWindow : Window
    {
        static readonly ILogger log = LoggerFactory.GetLogger(typeof(MainWindow).FullName);
        /// <summary>
        /// Added to ServicePointManager.SecurityProtocol by both constructors alongside the named
        /// protocols.
        /// </summary>
        private const SecurityProtocolType Tls13Protocol = (SecurityProtocolType)12288;
		HomePage homePage = null;
		string startupFile = null;
		/// <summary>
		/// Created only in Window_Loaded, so ApplyHomeConfiguration and Window_Closing depend on
		/// that handler having run first.
		/// </summary>
		HomePageViewModel viewModel = null;

		/// <summary>
		/// One-shot timer with a one second interval: its Tick handler stops it before widening the
		/// sidebar.
		/// </summary>
		DispatcherTimer sidebarTimer = null;

		private void SidebarTimer_Tick(object sender, EventArgs e)
		{
			this.sidebarTimer.Stop();
			// Auto sizes the column to its content, the opposite of the 68 pixel collapsed width
			// set by CollapseSidebar.
			this.SidebarColumn.Width = System.Windows.GridLength.Auto;
		}

        async private void Window_Loaded(object sender, RoutedEventArgs e) 
        {
            try
            {
                CollapseSidebar();
                // Awaited before the view model is built, so the home page is only wired up after
                // any visualization update has finished or been cancelled.
                await UpdateVisualizationInfoAsync();

                string url = AppSettings.GetServerUrl();
                string url2 = AppSettings.GetServerName();
                viewModel = new HomePageViewModel();
                viewModel.OwnerWindow = this;
                viewModel.StartDirectory = AppSettings.GetDownloadFolder();
                viewModel.ESKEPGetVisualizationInfoUrl = url;
                viewModel.ESKEPSignatureValidationUrl = url2;
                viewModel.TimestampRequester = new TimestampClient(false);
                viewModel.DefaulTsaServer = AppSettings.GetDefaultTsaServer();

                // When ProcessFile returns an item, it becomes the first entry of Files and the
                // current selection.
                var selected = HomePageViewModel.ProcessFile(startupFile);
                if (selected != null)
                {
                    viewModel.Files.Add(selected);
                    viewModel.SelectedFile = selected;
                }

                this.homePage.DataContext = this.viewModel;
                // Selecting the home item raises MenuListBox_SelectionChanged, which shows
                // homePage through WindowHelper.
                this.MenuListBox.SelectedItem = this.HomeMenuItem;
            }
            catch (Exception ex)
            {
                log.Error(StringResources.iq(1824200504) + ex.ToString(), null);
                Tools.ShowMessage(null, Localization.GetString(StringResources.iq(1824200436)), ex.ToString(), MessageType.Error);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // Maximized is stored as -1, -1, which RestoreWindowSize turns back into a
                // maximized window on the next start.
                if (WindowState == WindowState.Maximized)
                    CacheManager.SetLastWindowSize(true, -1, -1);
                else
                    CacheManager.SetLastWindowSize(true, Convert.ToInt32(this.Width), Convert.ToInt32(this.Height));

                // If Window_Loaded failed before viewModel existed, this loop throws and the outer
                // catch only logs it, so the window still closes.
                foreach (FileItem file in viewModel.Files)
                {
                    // Only files whose Name ends with the marker string are asked about; the
                    // trailing spaces and asterisks are trimmed to get the name offered for
                    // saving.
                    if (!file.Name.EndsWith(StringResources.iq(1824200257)))
                        continue;

                    string name = file.Name.TrimEnd(' ', '*');
                    MessageBoxResult answer = MessageBox.Show(StringResources.iq(1824200265) + name + StringResources.iq(1824200311), StringResources.iq(1824199120), MessageBoxButton.YesNoCancel);
                    if (answer == MessageBoxResult.Yes)
                    {
                        var dialog = new System.Windows.Forms.SaveFileDialog();
                        dialog.FileName = Path.Combine(file.FilePath, name);
                        // If the dialog is dismissed, this file is not written and the close is
                        // not cancelled.
                        if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            byte[] data;
                            try
                            {
                                // Data is first read as Base64; text that is not valid Base64, for
                                // example "Hi!" whose length is not a multiple of 4, throws and is
                                // written as its UTF-8 bytes instead.
                                data = Convert.FromBase64String(file.Data);
                            }
                            catch
                            {
                                data = Encoding.UTF8.GetBytes(file.Data);
                            }
                            try
                            {
                                File.WriteAllBytes(dialog.FileName, data);
                            }
                            catch (Exception ex)
                            {
                                // A file that could not be written keeps the window open, so its
                                // changes are not lost.
                                log.Error(StringResources.iq(1824199153) + ex.ToString(), null);
                                Tools.ShowMessage(this, ex.ToString(), MessageType.Error);
                                e.Cancel = true;
                            }
                        }
                    }
                    else if (answer == MessageBoxResult.No)
                    {
                        // This file is not saved; the remaining changed files are still asked about.
                        continue;
                    }
                    else
                    {
                        // Cancel stops the close but the loop goes on and still asks about the
                        // remaining marked files.
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(StringResources.iq(1824199153) + ex.ToString(), null);
            }
        }

        async private Task UpdateVisualizationInfoAsync() 
        {
            try
            {
                log.Info(StringResources.iq(1824200148));
                DateTime nextCheck = CacheManager.GetNextVisualizationUpdate();
                // With no stored visualizations the next check is forced to MinValue, which both
                // bypasses the auto-update setting and makes the update due immediately.
                if (AppSettings.LoadVisualizations() == null || AppSettings.LoadVisualizations().Count == 0)
                {
                    nextCheck = DateTime.MinValue;
                    log.Info(StringResources.iq(1824200083));
                }
                else
                    log.Info(string.Format(StringResources.iq(1824200103), nextCheck));

                // With auto update switched off, an update only runs when no visualizations are
                // stored yet.
                if (!AppSettings.GetAutoUpdate() && nextCheck != DateTime.MinValue)
                {
                    log.Info(StringResources.iq(1824200034));
                    return;
                }
                if (DateTime.Now > nextCheck)
                {
                    var tokenSource = new CancellationTokenSource();
                    // The token source goes to the splash so it can cancel the running update,
                    // which surfaces below as OperationCanceledException.
                    Tools.ShowSplash(Localization.GetString(StringResources.iq(1824199968)), tokenSource);
                    log.Info(StringResources.iq(1824199920));
                    try
                    {
                        var result = await UpdateView.RunLicensedUpdatesAsync(tokenSource.Token);
                        if (result.Cancelled)
                        {
                            // A cancelled result is turned into an exception that the outer catch
                            // only logs; no new check time is stored on this path.
                            throw new Exception(result.Message);
                        }

                        if (result.Success)
                        {
                            //OK update
                            nextCheck = System.DateTime.Now.AddDays(1);
                            CacheManager.SetNextVisualizationUpdate(nextCheck);
                            log.Info(string.Format(StringResources.iq(1824199810), nextCheck));
                            Tools.CloseSplash();
                        }
                        else
                        {
                            // A failed update still waits a full day before retrying, the same as
                            // a successful one, and additionally shows the result message.
                            nextCheck = System.DateTime.Now.AddDays(1);
                            CacheManager.SetNextVisualizationUpdate(nextCheck);
                            log.Error(string.Format(StringResources.iq(1824199804),nextCheck,result.Message), null);
                            Tools.CloseSplash();
                            Tools.ShowMessage(WindowHelper.window, Localization.GetString(StringResources.iq(1824200648)), result.Message, MessageType.Error);
                        }

                    }
                    catch (OperationCanceledException)
                    {
                        // A user cancel retries sooner: cancelling at 10:00 schedules the next
                        // check for 11:00.
                        nextCheck = System.DateTime.Now.AddHours(1);
                        CacheManager.SetNextVisualizationUpdate(nextCheck);
                        log.Info(String.Format(StringResources.iq(1824200593), nextCheck));
                        Tools.CloseSplash();
                    }

                }
            }
            catch (Exception ex)
            {
                log.Error(StringResources.iq(1824200525) + ex.ToString(), null);
            }
        }

        public MainWindow()
        {
			this.InitializeComponent();
            // Protocols are added with OR, so any already enabled stay enabled; a
            // NotSupportedException leaves the setting unchanged and is ignored.
            try { ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12 | Tls13Protocol; }
            catch (NotSupportedException) { }

            try
            {
                Localization.SupportedLanguages lang = Localization.SupportedLanguages.EN;
                Localization.TryParseLanguage(AppSettings.GetLanguage(), out lang);
                

                Localization.LoadTranslations(lang);
                // Runs after InitializeComponent because it writes to the named menu items and the
                // sidebar toggle.
                ApplyLocalization();
                sidebarTimer = new DispatcherTimer();

                sidebarTimer.Tick += SidebarTimer_Tick;
                sidebarTimer.Interval = new TimeSpan(0, 0, 1);
                homePage = new Lorbenia.Beldebex.DViewerCore.WPF.HomePage(lang.ToString());

                // Set before Window_Loaded, so WindowHelper.ShowControl and the update error
                // message in UpdateVisualizationInfoAsync can use this window.
                WindowHelper.window = this;

                int xSize, ySize;
                CacheManager.GetLastWindowSize(true, out xSize, out ySize);
                // Sizes are read from the same cache entry that Window_Closing writes.
                RestoreWindowSize(xSize, ySize);
            }
            catch (Exception e)
            {
                log.Error(StringResources.iq(1824200350) + e.ToString(), null);
                Tools.ShowMessage(null, Localization.GetString(StringResources.iq(1824200436)), e.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Differs from the parameterless constructor by keeping fileName for Window_Loaded and by
        /// rethrowing after reporting an error, so a failed startup with a file aborts
        /// construction.
        /// </summary>
        public MainWindow(string fileName)
        {
            InitializeComponent();
            try { ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12 | Tls13Protocol; }
            catch (NotSupportedException) { }

            try
            {
                Localization.SupportedLanguages lang = Localization.SupportedLanguages.EN;
                Localization.TryParseLanguage(AppSettings.GetLanguage(), out lang);
                
                Localization.LoadTranslations(lang);
                ApplyLocalization();

                sidebarTimer = new DispatcherTimer();

                sidebarTimer.Tick += SidebarTimer_Tick;
                sidebarTimer.Interval = new TimeSpan(0, 0, 1);
                startupFile = fileName;

                homePage = new Lorbenia.Beldebex.DViewerCore.WPF.HomePage(lang.ToString());

                WindowHelper.window = this;

                int xSize, ySize;
                CacheManager.GetLastWindowSize(true, out xSize, out ySize);
                RestoreWindowSize(xSize, ySize);
            }
            catch (Exception e)
            {
                log.Error(StringResources.iq(1824200350) + e.ToString(), null);
                Tools.ShowMessage(null, Localization.GetString(StringResources.iq(1824200436)), e.ToString(), MessageType.Error);
                throw;
            }
        }
		
		public void NavigateTo(UserControl uc)
		{
			this.ContentFrame.Navigate(uc);
		}
		
		public void ShowHome()
		{
			this.ContentFrame.Navigate(homePage);
			this.MenuListBox.SelectedItem = this.HomeMenuItem;
		}
		
		/// <summary>
		/// Refreshes the already created view model from the current settings with the same mapping
		/// as Window_Loaded; TimestampRequester is left as it was.
		/// </summary>
		public void ApplyHomeConfiguration()
		{
            viewModel.ESKEPGetVisualizationInfoUrl = AppSettings.GetServerUrl();
            viewModel.ESKEPSignatureValidationUrl = AppSettings.GetServerName();
            viewModel.StartDirectory = AppSettings.GetDownloadFolder();
            viewModel.DefaulTsaServer = AppSettings.GetDefaultTsaServer();
		}


        /// <summary>
        /// Handles the cached values: -2 for both keeps the size from the XAML, -1 for either
        /// maximizes the window, and any other size is clamped between the minimum size and the
        /// primary screen size and then centred. Example: 2500 by 900 on a 1920 by 1080 screen with
        /// a smaller MinHeight gives 1920 by 900 at Left 0, Top 90.
        /// </summary>
        void RestoreWindowSize(int xSize, int ySize)
        {
            if (xSize == -2 && ySize == -2) return;
            if (xSize == -1 || ySize == -1)
            {
                WindowState = WindowState.Maximized; return;
            }
            if (MinWidth > xSize) xSize = Convert.ToInt32(MinWidth);
            if (MinHeight > ySize) ySize = Convert.ToInt32(MinHeight);
            if (SystemParameters.PrimaryScreenWidth < xSize) xSize = Convert.ToInt32(SystemParameters.PrimaryScreenWidth);
            if (SystemParameters.PrimaryScreenHeight < ySize) ySize = Convert.ToInt32(SystemParameters.PrimaryScreenHeight);

            this.Width = xSize;
            this.Height = ySize;
            double X_CENTER = SystemParameters.PrimaryScreenWidth;
            double Y_CENTER = SystemParameters.PrimaryScreenHeight;
            this.Left = (X_CENTER - this.Width) / 2;
            this.Top = (Y_CENTER - this.Height) / 2;
        }


        private void SidebarToggle_Click(object sender, RoutedEventArgs args)
        {
            // Toggles between content width and the 68 pixel collapsed width.
            if (SidebarColumn.Width == GridLength.Auto) SidebarColumn.Width = new GridLength(68, GridUnitType.Pixel);
            else SidebarColumn.Width = GridLength.Auto;
        }

		private void SidebarPanel_LostFocus(object sender, RoutedEventArgs args)
		{
			CollapseSidebar();
		}

	    private void CollapseSidebar()
	    {
		    // Keeps the toggle in its checked state so it stays in step with the collapsed width.
		    this.SidebarToggle.IsChecked = true;
		    this.SidebarColumn.Width = new GridLength(68, GridUnitType.Pixel);
	    }

		private void MenuListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try {
			if (this.MenuListBox.SelectedItem != null)
			{
				this.CollapseSidebar();

				if (this.MenuListBox.SelectedItem is ListBoxItem) {

					ListBoxItem i = this.MenuListBox.SelectedItem as ListBoxItem;

					UserControl uc = null;

					switch (i.Name)
					{
                        // Home reuses the single homePage instance, so its DataContext set in
                        // Window_Loaded is kept; every other item builds a new control on each
                        // selection.
                        case nameof(HomeMenuItem):
							uc = this.homePage;
							break;
                        case nameof(CertificatesMenuItem):
							uc = new SettingsPanel();
							break;
                        case nameof(TimestampMenuItem):
                            uc = new TimestampSettings();
                            break;
                        case nameof(ProxyMenuItem):
							uc = new ProxySettings(StringResources.iq(1824198943), NetworkSettings.Proxy);
							break;
                        case nameof(ValidationMenuItem):
                            uc = new UpdateView();
                            break;
                        case nameof(AboutMenuItem):
                            uc = new AboutPanel();
                            break;
					}

					// Items with a name not listed above leave uc null and nothing is shown.
					if (uc != null)
					{
                        WindowHelper.ShowControl(uc);
						
					}
				}
			}
			} catch (Exception ex) {
				// Any error while building or showing a panel is shown to the user instead of
				// propagating out of the event handler.
				Tools.ShowMessage(this, ex.ToString(), MessageType.Error);
			}
		}


		private void ContentFrame_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.CollapseSidebar();
		}

		private void ContentFrame_GotFocus(object sender, RoutedEventArgs e)
		{
			this.CollapseSidebar();
		}

		private void Window_KeyUp(object sender, KeyEventArgs e)
		{
			// Alt arrives as Key.System with the actual key in SystemKey; releasing it moves
			// keyboard focus to the selected menu item.
			if (e.Key == Key.System && (e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt)) {
				((ListBoxItem)MenuListBox.SelectedItem).Focus();
				e.Handled = true;
			}
		}

		private void ApplyLocalization()
		{
			AutomationProperties.SetName(MenuListBox, StringResources.iq(1824198974));
			// Gives the window the loaded language so XAML formatting follows it.
			this.Language = XmlLanguage.GetLanguage(Localization.GetLanguageName());

			this.CertificatesMenuItem.Content = Localization.GetString(StringResources.iq(1824198953));
			this.TimestampMenuItem.Content = Localization.GetString(StringResources.iq(1824198904));
            this.ProxyMenuItem.Content = Localization.GetString(StringResources.iq(1824198786));
            this.ValidationMenuItem.Content = Localization.GetString(StringResources.iq(1824198823));
            this.AboutMenuItem.Content = Localization.GetString(StringResources.iq(1824198732));
			this.SidebarToggle.Content = Localization.GetString(StringResources.iq(1824198673));
		}
    }
}
