/*
 * Frame view model around the wizard steps. On creation it resizes and centers the window for the
 * wide layout, and its commands move between inner step pages or finish the wizard. Moving forward
 * and saving both stop unless ValidateConfigurationPart succeeds; moving back has no such check.
 * Navigation asks the shared window view model to switch to the type held in the current step's
 * NextPage or PreviousPage.
 */
using Lorbenia.eDesk.Bulk.Sender.App.Helpers;
using Lorbenia.eDesk.Bulk.Sender.Core.DataModel;
using Lorbenia.eDesk.Bulk.Sender.Core.Helpers;
using Lorbenia.eDesk.Bulk.Sender.Core.License;
using Lorbenia.eDesk.Bulk.Sender.Core.ViewModel;
using Lorbenia.eDesk.Bulk.Sender.Resources;
using System.Windows;
using System.Windows.Input;

namespace Lorbenia.eDesk.Bulk.Sender.App.ViewModel
{
    public class ConfigPageWideViewModel : BaseWindowViewModel
    {
        public ICommand NextPageCommand { get; }
        public ICommand PreviousPageCommand { get; }
        public ICommand SaveConfigCommand { get; }

        public ConfigPageWideViewModel(Window window) : base(window)
        {
            WindowResizer.ResizeAndCenterWide(window);
            NextPageCommand = new RelayCommand(() => { NextPage(); } );
            PreviousPageCommand = new RelayCommand(() => { PreviousePage(); });
            SaveConfigCommand = new RelayCommand(() => { SaveConfig(); });
        }

        private void NextPage()
        {
            //Next inner page
            if (!ValidateConfigurationPart())
            {
                return;
            }
            BaseWindowPageViewModel mainWindowViewModel = (BaseWindowPageViewModel)window.DataContext;
            // InnerPageViewModel is cast to BaseConfigPageViewModel, so the current inner page
            // must be a wizard step.
            mainWindowViewModel.ChangeInnerViewModel(((BaseConfigPageViewModel)mainWindowViewModel.InnerPageViewModel).NextPage);
        }

        private void PreviousePage()
        {
            //Previous inner page
            BaseWindowPageViewModel mainWindowViewModel = (BaseWindowPageViewModel)window.DataContext;
            mainWindowViewModel.ChangeInnerViewModel(((BaseConfigPageViewModel)mainWindowViewModel.InnerPageViewModel).PreviousPage);
        }
        private void SaveConfig()
        {
            //Save configuration and go to next window page
            if (!ValidateConfigurationPart())
            {
                return;
            }
            BaseWindowPageViewModel mainWindowViewModel = (BaseWindowPageViewModel)window.DataContext;
            // Saves the whole shared configuration item first and only then replaces the outer
            // page with the congratulations page.
            ConfigurationHelper.SaveConfiguration(mainWindowViewModel.ConfigurationItem);
            mainWindowViewModel.ChangeViewModel(typeof(CongratulationsPageViewModel));
        }
    }
}
