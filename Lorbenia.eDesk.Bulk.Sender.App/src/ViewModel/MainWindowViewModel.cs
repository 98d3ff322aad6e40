/*
 * Main window view model that navigates between pages. It exposes commands that swap the inner
 * page through ChangeViewModel, and it starts the configuration wizard when no configuration item
 * exists; otherwise it opens the home page. It can also open the About dialog sharing the page
 * view models, restart the timer before going home, and save the configuration before showing the
 * congratulations page.
 */
using Lorbenia.eDesk.Bulk.Sender.App.TimerRunner;
using Lorbenia.eDesk.Bulk.Sender.Core.Helpers;
using Lorbenia.eDesk.Bulk.Sender.Core.ViewModel;
using Lorbenia.eDesk.Bulk.Sender.Resources;
using System;
using System.Windows;
using System.Windows.Input;

namespace Lorbenia.eDesk.Bulk.Sender.App.ViewModel
{
    public class MainWindowViewModel : BaseWindowPageViewModel
    {
        #region GetSets
        public ICommand AddNewConfigurationCommand { get; }
        public ICommand DeleteConfigurationCommand { get; }
        public ICommand EditConfigurationCommand { get; }
        public ICommand OpenConfigurationDetailPageCommand { get; }
        public ICommand GoHomeCommand { get; }
        public ICommand SaveConfigCommand { get; }
        public ICommand ChangeInnerViewModelCommand { get; }
        public ICommand OpenAboutPageCommand { get; }
        #endregion

        public MainWindowViewModel(Window window) : base(window)
        {
            AddNewConfigurationCommand = new RelayCommand(() => AddNewConfiguration());
            EditConfigurationCommand = new RelayCommand(() => EditConfiguration());
            OpenConfigurationDetailPageCommand = new RelayCommandParametrized((p) => OpenConfigurationDetailPage((Type)p));
            OpenAboutPageCommand = new RelayCommand(() => OpenAboutPage());
            ChangeInnerViewModelCommand = new RelayCommandParametrized((p) => ChangeInnerViewModel((Type)p));
            GoHomeCommand = new RelayCommand(() => GoHome());
            SaveConfigCommand = new RelayCommand(() => SaveConfig());
            // ConfigurationItem is whatever the base constructor left; null means nothing is
            // configured yet, so a fresh item is created and the wizard starts.
            if (ConfigurationItem == null)
            {
                this.ConfigurationItem = new ConfigurationItemViewModel();
                AddNewConfiguration();
            }
            else
            {
                ChangeViewModel(typeof(HomePageViewModel));
            }
        }

        private void AddNewConfiguration()
        {
            // The first type is the outer page view model and the second is the first inner wizard
            // page shown inside it.
            ChangeViewModel(typeof(ConfigPageWideViewModel),typeof(ConfigPage1ViewModel));
        }

        private void EditConfiguration()
        {
            ChangeViewModel(typeof(ConfigSelectDetailPageViewModel));
        }

        private void OpenConfigurationDetailPage(Type vm)
        {
            // The detail page hosts whichever inner page type the command parameter names; a
            // parameter that is not a Type makes the cast throw.
            ChangeViewModel(typeof(ConfigSinglePageViewModel), vm);
        }

        private void OpenAboutPage()
        {
            var window = new AboutWindow()
            {
                Owner = this.window,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            window.DataContext = new AboutWindowViewModel(window);
            ((AboutWindowViewModel)window.DataContext).PageViewModels = PageViewModels;
            window.ShowDialog();
        }

        private void GoHome()
        {
            // Restarts the timer with the current configuration before the home page is shown, so
            // the timer runs with any settings edited in the wizard.
            TimerRunnerSender.ReStartTimer(ConfigurationItem);
            ChangeViewModel(typeof(HomePageViewModel));
        }

        private void SaveConfig()
        {
            // The save runs first, so if it throws, the congratulations page is not shown.
            ConfigurationHelper.SaveConfiguration(ConfigurationItem);
            ChangeViewModel(typeof(CongratulationsPageViewModel));
        }
    }
}
