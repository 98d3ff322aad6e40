/*
 * Window-level view model that owns the shared configuration item and switches between page view
 * models. PageViewModels caches pages by exact runtime type. ChangeViewModel and
 * ChangeInnerViewModel look a type up there and, on a miss, create it through Activator with the
 * window as the only constructor argument, so each page type needs a public constructor taking a
 * Window. Through these methods each page type is created at most once. The constructor validates
 * the license and loads the saved configuration before any page exists, so new outer pages can
 * copy the license fields.
 */
using Lorbenia.eDesk.Bulk.Sender.Core.DataModel;
using Lorbenia.eDesk.Bulk.Sender.Core.Helpers;
using Lorbenia.eDesk.Bulk.Sender.Core.License;
using Lorbenia.eDesk.Bulk.Sender.Core.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Lorbenia.eDesk.Bulk.Sender.App.ViewModel
{
    public abstract class BaseWindowPageViewModel : BaseWindowViewModel
    {
        private ConfigurationItemViewModel _ConfigurationItem;
        /// <summary>
        /// Every config page reads and writes this item through window.DataContext. Change
        /// notification is raised only when the new value is not Equal to the current one.
        /// </summary>
        public ConfigurationItemViewModel ConfigurationItem
        {
            get { return _ConfigurationItem; }
            internal set
            {
                if (object.Equals(_ConfigurationItem, value))
                {
                    return;
                }
                _ConfigurationItem = value;
                OnPropertyChanged("ConfigurationItem");
            }
        }

        private ApplicationPage _CurrentPage = ApplicationPage.Main;
        public ApplicationPage CurrentPage
        {
            get { return _CurrentPage; }
            set
            {
                if (_CurrentPage == value)
                {
                    return;
                }
                _CurrentPage = value;
                OnPropertyChanged("CurrentPage");
            }
        }

        /// <summary>
        /// Holds both outer and inner pages and is searched by GetType equality, so a subclass of
        /// the requested type never matches.
        /// </summary>
        public List<BaseViewModel> PageViewModels { get; }

        private BaseViewModel _CurrentPageViewModel;
        public BaseViewModel CurrentPageViewModel
        {
            get { return _CurrentPageViewModel; }
            set
            {
                if (object.Equals(_CurrentPageViewModel, value))
                {
                    return;
                }
                _CurrentPageViewModel = value;
                OnPropertyChanged("CurrentPageViewModel");
            }
        }

        private BaseViewModel _InnerPageViewModel;
        public BaseViewModel InnerPageViewModel
        {
            get { return _InnerPageViewModel; }
            set
            {
                if (object.Equals(_InnerPageViewModel, value))
                {
                    return;
                }
                _InnerPageViewModel = value;
                OnPropertyChanged("InnerPageViewModel");
            }
        }

        public ICommand ChangePageCommand { get; }

        public BaseWindowPageViewModel(Window window) : base(window)
        {
            // The license result is kept here so that ChangeViewModel can hand it to each newly
            // created outer page.
            var lic = LicenseTools.Validation(LicenseConfiguration.GetLicenseBox());
            ShowLicenseInfo = lic.licInfo;
            LicenseWarningText = lic.licWarningText;

            PageViewModels = new List<BaseViewModel>();

            ChangePageCommand = new RelayCommandParametrized(p =>
            {
                ChangeViewModel((Type)p);
            });

            var config = ConfigurationHelper.LoadConfiguration();
            // When LoadConfiguration returns null, ConfigurationItem stays null.
            ConfigurationItem = config?.ToViewModel();
        }

        /// <summary>
        /// On a cache miss, CurrentPageViewModel is first set to null, which notifies if it
        /// changed, and only then to the new instance. Bindings can therefore briefly see null.
        /// </summary>
        public void ChangeViewModel(Type viewModelType, Type innerViewModelType = null)
        {
            // Get PageViewModel from list
            CurrentPageViewModel = PageViewModels.FirstOrDefault(vm => vm.GetType() == viewModelType);

            if (CurrentPageViewModel == null)
            {
                // If not found then create instance
                CurrentPageViewModel = (BaseViewModel)Activator.CreateInstance(viewModelType, window);

                // Add to list
                PageViewModels.Add(CurrentPageViewModel);

                // The licence warning is passed on to the pages.
                CurrentPageViewModel.ShowLicenseInfo = ShowLicenseInfo;
                // Only outer pages created here receive the license fields; inner pages created
                // below or in ChangeInnerViewModel do not.
                CurrentPageViewModel.LicenseWarningText = LicenseWarningText;
            }

            // A null innerViewModelType leaves InnerPageViewModel as it was.
            if (innerViewModelType != null)
            {
                // Get PageViewModel from list
                InnerPageViewModel = PageViewModels.FirstOrDefault(vm => vm.GetType() == innerViewModelType);

                if (InnerPageViewModel == null)
                {
                    // If not found then create instance
                    InnerPageViewModel = (BaseViewModel)Activator.CreateInstance(innerViewModelType, window);

                    // Add to list
                    PageViewModels.Add(InnerPageViewModel);
                }
            }

        }

        /// <summary>
        /// Same lookup-or-create as the inner part of ChangeViewModel; the wizard frame's next and
        /// previous commands call it.
        /// </summary>
        public void ChangeInnerViewModel(Type viewModelType)
        {
            // Get PageViewModel from list
            InnerPageViewModel = PageViewModels.FirstOrDefault(vm => vm.GetType() == viewModelType);

            if (InnerPageViewModel == null)
            {
                // If not found then create instance
                InnerPageViewModel = (BaseViewModel)Activator.CreateInstance(viewModelType, window);

                // Add to list
                PageViewModels.Add(InnerPageViewModel);
            }
        }
    }
}
