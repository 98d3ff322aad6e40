/*
 * WPF validation rule that accepts the bound value only when, cast to a string, it names an
 * existing directory. Anything else gives a failed result with a resource message.
 */
using Lorbenia.eDesk.Bulk.Sender.Resources;
using System.Globalization;
using System.IO;
using System.Windows.Controls;

namespace Lorbenia.eDesk.Bulk.Sender.App.Validations
{
    public class FolderExistsValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // A null value survives the cast, Directory.Exists returns false for it, and so the
            // check fails.
            if (Directory.Exists((string)value))
            {
                return new ValidationResult(true, null);
            }

            return new ValidationResult(false, WindowResources.Validation_Error_FolderDoesNotExists);
        }
    }
}
