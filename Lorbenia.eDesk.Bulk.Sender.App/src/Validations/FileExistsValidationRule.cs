/*
 * WPF validation rule that accepts the bound value only when, cast to a string, it is a path to an
 * existing file. Anything else gives a failed result that carries a resource message.
 */
using System.Globalization;
using System.IO;
using System.Windows.Controls;
using Lorbenia.eDesk.Bulk.Sender.Resources;

namespace Lorbenia.eDesk.Bulk.Sender.App.Validations
{
    public class FileExistsValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // A null value survives the cast, File.Exists returns false for it, and so the check
            // fails.
            if (File.Exists((string)value))
            {
                return new ValidationResult(true, null);
            }

            return new ValidationResult(false, WindowResources.Validation_Error_FolderDoesNotExists);
        }
    }
}
