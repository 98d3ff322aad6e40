/*
 * Abstract base for configuration wizard pages. It holds each page's navigation and display data:
 * the next and previous page types, step number, description, title, subtitle, icon and last-page
 * flag. Each setter raises PropertyChanged only when the value really changes, and the setters are
 * internal, so only this assembly can assign them. ValidateMemberNames and ValidateMemberValues
 * are read together by BaseWindowViewModel.ValidateConfigurationPart from the current inner page
 * and passed to the configuration item's Validate.
 */
using System.Collections.Generic;
using System.Windows;

namespace Lorbenia.eDesk.Bulk.Sender.App.ViewModel
{
    public abstract class BaseConfigPageViewModel : BaseWindowViewModel, IConfigPage
    {
        #region Variables
        private System.Type _nextPage;
        private System.Type _previousPage;
        private int _stepNumber;
        private string _stepDescription;
        private string _title;
        private string _subtitle;
        private string _icon;
        private bool _isLastPage;
        /// <summary>
        /// Starts as an empty list, so ValidateConfigurationPart sees a count of zero and skips
        /// validation unless a page adds member names.
        /// </summary>
        private List<string> _validateMemberNames = new List<string>();
        #endregion

        #region Set-Get
        /// <summary>
        /// Next page is next in sequence, Noone means LastPage
        /// </summary>
        public System.Type NextPage
        {
            get => _nextPage;
            internal set
            {
                // Type instances are compared with ==, so assigning the same page type again
                // raises no notification.
                if (_nextPage == value) return;

                _nextPage = value;
                OnPropertyChanged(nameof(NextPage));
            }
        }

        /// <summary>
        /// Previous page is previous in sequence, Noone means FirstPage
        /// </summary>
        public System.Type PreviousPage
        {
            get => _previousPage;
            internal set
            {
                if (_previousPage == value) return;

                _previousPage = value;
                OnPropertyChanged(nameof(PreviousPage));
            }
        }
        public int StepNumber
        {
            get => _stepNumber;
            internal set
            {
                if (_stepNumber == value) return;

                _stepNumber = value;
                OnPropertyChanged(nameof(StepNumber));
            }
        }

        public string StepDescription
        {
            get => _stepDescription;
            internal set
            {
                // string.Equals is ordinal and treats two nulls as equal, so setting null over
                // null raises no notification.
                if (string.Equals(_stepDescription, value)) return;

                _stepDescription = value;
                OnPropertyChanged(nameof(StepDescription));
            }
        }

        public string Title
        {
            get => _title;
            internal set
            {
                if (string.Equals(_title, value)) return;

                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public string Subtitle
        {
            get => _subtitle;
            internal set
            {
                if (string.Equals(_subtitle, value)) return;

                _subtitle = value;
                OnPropertyChanged(nameof(Subtitle));
            }
        }

        public string Icon
        {
            get => _icon;
            internal set
            {
                if (string.Equals(_icon, value)) return;

                _icon = value;
                OnPropertyChanged(nameof(Icon));
            }
        }

        public bool IsLastPage
        {
            get => _isLastPage;
            internal set
            {
                // Guards against redundant notifications, so bindings that react to the last-page
                // state update only on a real change.
                if (_isLastPage == value) return;

                _isLastPage = value;
                OnPropertyChanged(nameof(IsLastPage));
            }
        }

        public List<string> ValidateMemberNames
        {
            get => _validateMemberNames;
            internal set
            {
                // Compares list references, so adding items to the existing list raises no
                // PropertyChanged; only replacing the list does.
                if (Equals(_validateMemberNames, value)) return;

                _validateMemberNames = value;
                OnPropertyChanged(nameof(ValidateMemberNames));
            }
        }

        /// <summary>
        /// A getter-only virtual property that returns null unless a derived page overrides it; it
        /// is passed to Validate together with ValidateMemberNames.
        /// </summary>
        public virtual List<object> ValidateMemberValues { get; }
        #endregion

        public BaseConfigPageViewModel(Window window) : base(window)
        {
        }
    }
}
