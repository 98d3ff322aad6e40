/*
 * Page view model with nothing of its own besides its base constructor.
 */
using System.Windows;

namespace Lorbenia.eDesk.Bulk.Sender.App.ViewModel
{
    public class ConfigSelectPageViewModel : BaseWindowViewModel
    {
        public ConfigSelectPageViewModel(Window window) : base(window)
        {
        }
    }
}
