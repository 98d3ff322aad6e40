/*
 * View model for the About window. It holds the page view models shared from the main window, and
 * CheckLicense reruns license validation and copies the warning flag and text onto each of those
 * pages.
 */
using Lorbenia.eDesk.Bulk.Sender.Core.License;
using Lorbenia.eDesk.Bulk.Sender.Core.ViewModel;
using System.Collections.Generic;
using System.Windows;

namespace Lorbenia.eDesk.Bulk.Sender.App.ViewModel
{
    public class AboutWindowViewModel : BaseWindowViewModel
    {
        private List<BaseViewModel> _pageViewModels;

        #region Setter - Getters
        public List<BaseViewModel> PageViewModels
        {
            get => _pageViewModels;
            set
            {
                // Equals compares list references here, so assigning the same list instance raises
                // no change notification.
                if (Equals(_pageViewModels, value)) return;

                _pageViewModels = value;
                OnPropertyChanged(nameof(PageViewModels));
            }
        }
        #endregion

        public AboutWindowViewModel(Window window) : base(window)
        {
        }

        /// <summary>
        /// Skontroluje či aplikácia má licenciu (pre otvorené okná)
        /// </summary>
        public void CheckLicense()
        {
            var validation = LicenseTools.Validation(LicenseConfiguration.GetLicenseBox());
            // PageViewModels must be assigned before this call; a null list makes the foreach
            // throw.
            foreach (var viewModel in PageViewModels)
            {
                viewModel.ShowLicenseInfo = validation.WarningVisible;
                viewModel.LicenseWarningText = validation.Text;
            }
        }
    }
}
