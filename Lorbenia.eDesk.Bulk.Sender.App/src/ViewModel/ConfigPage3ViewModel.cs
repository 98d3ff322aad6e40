/*
 * Third wizard step, where the user chooses the folders the sender works with. Three commands each
 * open a folder picker and write the result straight into the shared configuration item. The
 * step's validation reads those folders plus the Other value from the window's view model.
 */
using Lorbenia.eDesk.Bulk.Sender.App.Helpers;
using Lorbenia.eDesk.Bulk.Sender.Core.DataModel;
using Lorbenia.eDesk.Bulk.Sender.Core.Helpers;
using Lorbenia.eDesk.Bulk.Sender.Core.ViewModel;
using Lorbenia.eDesk.Bulk.Sender.Resources;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Lorbenia.eDesk.Bulk.Sender.App.ViewModel
{
    public class ConfigPage3ViewModel : BaseConfigPageViewModel
    {
        public ICommand ChooseFilesToSendFolderCommand { get; }
        public ICommand ChooseMoveFilesFolderCommand { get; }
        public ICommand ChooseLogsFolderCommand { get; }

        /// <summary>
        /// Values pair by position with ValidateMemberNames. That list has three names, and
        /// LogsFolder, fourth here, is named on step five instead.
        /// </summary>
        public override List<object> ValidateMemberValues
        {
            get
            {
                ConfigurationItemViewModel item = ((MainWindowViewModel)window.DataContext).ConfigurationItem;
                return new List<object>
                {
                    item.FilesToSendFolder,
                    item.Other,
                    item.AfterSendFolder,
                    item.LogsFolder,
                };
            }
        }

        public ConfigPage3ViewModel(Window window) : base(window)
        {
            NextPage = typeof(ConfigPage4ViewModel);
            PreviousPage = typeof(ConfigPage2ViewModel);
            StepNumber = 3;
            StepDescription = "Zadajte cieľové adresáre.\nV budúcnosti ich v prípade potreby môžete zmeniť.";
            Title = "Spracovanie správ";
            Subtitle = "Určenie správ na odosielanie";
            Icon = @"/Images/envelopes.png";
            // Construction fails early through the discarded cast unless DataContext is a
            // MainWindowViewModel or null.
            _ = (MainWindowViewModel)window.DataContext;
            ValidateMemberNames = new List<string>() { "FilesToSendFolder", "Other", "AfterSendFolder" };

            ChooseFilesToSendFolderCommand = new RelayCommand(() => { ChooseFilesToSendFolder(); });
            ChooseMoveFilesFolderCommand = new RelayCommand(() => { ChooseMoveFilesFolder(); });
            ChooseLogsFolderCommand = new RelayCommand(() => { ChooseLogsFolder(); });
        }

        /// <summary>
        /// Stores the picker's return value as is, replacing the previous folder.
        /// </summary>
        public void ChooseFilesToSendFolder()
        {
            ((BaseWindowPageViewModel)window.DataContext).ConfigurationItem.FilesToSendFolder = OpenFileDialogHelper.SelectFolder();
        }

        public void ChooseMoveFilesFolder()
        {
            ((BaseWindowPageViewModel)window.DataContext).ConfigurationItem.AfterSendFolder = OpenFileDialogHelper.SelectFolder();
        }

        /// <summary>
        /// The logs folder chosen here is validated on step five, not on this page.
        /// </summary>
        public void ChooseLogsFolder()
        {
            ((BaseWindowPageViewModel)window.DataContext).ConfigurationItem.LogsFolder = OpenFileDialogHelper.SelectFolder();
        }
    }
}
