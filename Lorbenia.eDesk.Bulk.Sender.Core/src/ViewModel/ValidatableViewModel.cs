using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Lorbenia.eDesk.Bulk.Sender.Core.ViewModel
{
    /// <summary>
    /// View model whose properties are checked through their DataAnnotations attributes; the errors
    /// are reported to the bindings through INotifyDataErrorInfo.
    /// </summary>
    public abstract class ValidatableViewModel : BaseViewModel, INotifyDataErrorInfo
    {
        private readonly Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public bool HasErrors => _errors.Count > 0;

        public IEnumerable GetErrors(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
                return _errors.Values.SelectMany(e => e).ToList();
            return _errors.TryGetValue(propertyName, out var errors) ? errors : null;
        }

        /// <summary>
        /// Checks each named member with the value at the same position. A rule may mark other
        /// members too (e.g. the VPN fields); its message is then kept for each of them.
        /// </summary>
        public void Validate(List<string> memberNames, List<object> memberValues)
        {
            for (int i = 0; i < memberNames.Count; i++)
            {
                var results = new List<ValidationResult>();
                Validator.TryValidateProperty(memberValues[i], new ValidationContext(this) { MemberName = memberNames[i] }, results);

                ClearErrors(memberNames[i]);
                foreach (var result in results)
                {
                    foreach (var member in result.MemberNames.DefaultIfEmpty(memberNames[i]))
                    {
                        if (!_errors.ContainsKey(member))
                            _errors[member] = new List<string>();
                        _errors[member].Add(result.ErrorMessage);
                        ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(member));
                    }
                }
            }
        }

        private void ClearErrors(string memberName)
        {
            if (_errors.Remove(memberName))
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(memberName));
        }
    }
}
