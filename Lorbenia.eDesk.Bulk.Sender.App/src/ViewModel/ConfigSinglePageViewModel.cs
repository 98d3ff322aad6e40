/*
 * Single-page configuration editor that works on a copy. The constructor keeps the shared item and
 * puts a clone in its place, so bound edits touch only the clone. Saving validates, copies the
 * clone back into the kept item, persists it and resets the token. Cancelling copies the kept
 * values over the clone. Both then show the detail page.
 */
using Lorbenia.eDesk.Bulk.Sender.Core.DataModel;
using Lorbenia.eDesk.Bulk.Sender.Core.Helpers;
using Lorbenia.eDesk.Bulk.Sender.Core.ViewModel;
using Lorbenia.eDesk.Bulk.Sender.Resources;
using System.Windows;
using System.Windows.Input;

namespace Lorbenia.eDesk.Bulk.Sender.App.ViewModel
{
    public class ConfigSinglePageViewModel : BaseWindowViewModel
    {
        public ICommand SaveConfigCommand { get; }
        public ICommand CancelConfigCommand { get; }

        private readonly ConfigurationItemViewModel ConfigurationItemOriginal;

        public ConfigSinglePageViewModel(Window window) : base(window)
        {
            // Must be read before the next statement replaces ConfigurationItem, or it would hold
            // the clone.
            ConfigurationItemOriginal = ((BaseWindowPageViewModel)window.DataContext).ConfigurationItem;

            ((BaseWindowPageViewModel)window.DataContext).ConfigurationItem = ConfigurationItemOriginal?.Clone();

            SaveConfigCommand = new RelayCommand(() => { SaveConfig(); });
            CancelConfigCommand = new RelayCommand(() => { CancelConfig(); });
        }

        private void SaveConfig()
        {
            //Save configuration and reset token
            if (!ValidateConfigurationPart())
            {
                return;
            }

            ConfigurationItemOriginal.CopyFrom(((BaseWindowPageViewModel)window.DataContext).ConfigurationItem);
            ConfigurationHelper.SaveConfiguration(((BaseWindowPageViewModel)window.DataContext).ConfigurationItem);
            ConfigurationHelper.ResetToken();
            ((BaseWindowPageViewModel)window.DataContext).ChangeViewModel(typeof(ConfigSelectDetailPageViewModel));
        }

        /// <summary>
        /// Afterwards the shared item is still the clone object; only its values are restored.
        /// </summary>
        private void CancelConfig()
        {
            ((BaseWindowPageViewModel)window.DataContext).ConfigurationItem.CopyFrom(ConfigurationItemOriginal);
            ((BaseWindowPageViewModel)window.DataContext).ChangeViewModel(typeof(ConfigSelectDetailPageViewModel));
        }
    }
}
