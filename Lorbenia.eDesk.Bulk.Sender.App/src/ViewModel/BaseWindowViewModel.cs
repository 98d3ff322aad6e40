/*
 * Abstract base for view models that are bound to a window. It keeps the window and creates
 * commands to minimize it, close it and open its system menu at the mouse position.
 * ValidateConfigurationPart checks the current wizard page by reading its member names and values
 * and running validation on the shared configuration item.
 */
using Lorbenia.eDesk.Bulk.Sender.Core.ViewModel;
using System.Windows;
using System.Windows.Input;

namespace Lorbenia.eDesk.Bulk.Sender.App.ViewModel
{
    public abstract class BaseWindowViewModel:BaseViewModel
    {
        #region Set-Get
        public ICommand MinimizeCommand
        {
            get => minimizeCommand;
            set
            {
                if (Equals(minimizeCommand, value)) return;

                minimizeCommand = value;
                OnPropertyChanged(nameof(MinimizeCommand));
            }
        }
        public ICommand CloseCommand
        {
            get => closeCommand;
            set
            {
                if (Equals(closeCommand, value)) return;

                closeCommand = value;
                OnPropertyChanged(nameof(CloseCommand));
            }
        }
        public ICommand MenuCommand
        {
            get => menuCommand;
            set
            {
                if (Equals(menuCommand, value)) return;

                menuCommand = value;
                OnPropertyChanged(nameof(MenuCommand));
            }
        }
        #endregion

        #region Variables

        /// <summary>
        /// Internal so derived view models can reach the window, for example to resize it or to
        /// open dialogs owned by it.
        /// </summary>
        internal Window window;
        private ICommand minimizeCommand;
        private ICommand closeCommand;
        private ICommand menuCommand;
        #endregion

        public BaseWindowViewModel(Window window)
        {
            this.window = window;

            MinimizeCommand = new RelayCommand(() => window.WindowState = WindowState.Minimized);
            CloseCommand = new RelayCommand(() => window.Close());
            // The system menu opens where the mouse is, not at the window's corner.
            MenuCommand = new RelayCommand(() => SystemCommands.ShowSystemMenu(window, GetMousePosition()));
        }

        private Point GetMousePosition()
        {
            // Mouse.GetPosition returns a point relative to the window, and PointToScreen turns it
            // into the screen coordinates that ShowSystemMenu expects.
            return window.PointToScreen(Mouse.GetPosition(window));
        }

        /// <summary>
        /// Requires the window's DataContext to be a BaseWindowPageViewModel whose
        /// InnerPageViewModel is a BaseConfigPageViewModel; otherwise a cast throws. It returns
        /// true when there is nothing to validate or when Validate leaves no errors.
        /// </summary>
        internal bool ValidateConfigurationPart()
        {
            var pageViewModel = (BaseWindowPageViewModel)window.DataContext;
            var validateMemberNames = ((BaseConfigPageViewModel)pageViewModel.InnerPageViewModel).ValidateMemberNames;
            var memberValues = ((BaseConfigPageViewModel)pageViewModel.InnerPageViewModel).ValidateMemberValues;
            // The null-conditional comparison is false for a null list, so both a null list and an
            // empty one skip validation and return true.
            if (validateMemberNames?.Count > 0)
            {
                pageViewModel.ConfigurationItem.Validate(validateMemberNames, memberValues);
                if (pageViewModel.ConfigurationItem.HasErrors)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
