/*
 * Static checks in the shape DataAnnotations custom validation expects: they take the property
 * value and a ValidationContext and return a ValidationResult. Each check returns Success or an
 * error naming the member or members the UI should mark. The cross-field checks cast
 * context.ObjectInstance to ConfigurationItemViewModel, so they work only when that type is being
 * validated.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using Lorbenia.eDesk.Bulk.Sender.Core.DataModel;
using Lorbenia.eDesk.Bulk.Sender.Core.ViewModel;
using Lorbenia.eDesk.Bulk.Sender.Resources;

namespace Lorbenia.eDesk.Bulk.Sender.Core.Helpers {
    public class ConfigurationValidators {
        /// <summary>
        /// The value is cast to string, so a non-string value throws InvalidCastException; a null
        /// or empty path makes File.Exists false and yields the error.
        /// </summary>
        public static ValidationResult FileExistsValidation(object value, ValidationContext context) {
            if (File.Exists((string)value)) {
                return ValidationResult.Success;
            }
            return new ValidationResult(WindowResources.Validation_Error_FileDoesNotExists, new List<string> { context.MemberName });
        }

        public static ValidationResult FolderExistsValidation(object value, ValidationContext context) {
            if (Directory.Exists((string)value)) {
                return ValidationResult.Success;
            }
            return new ValidationResult(WindowResources.Validation_Error_FolderDoesNotExists, new List<string> { context.MemberName });
        }

        /// <summary>
        /// Checks run in order: empty or whitespace gives the mandatory error, then a missing
        /// folder, then a folder equal to the source folder; any action other than a move always
        /// passes.
        /// </summary>
        public static ValidationResult AfterSendFolderValidation(object value, ValidationContext context) {
            ConfigurationItemViewModel instance = (ConfigurationItemViewModel)context.ObjectInstance;

            // on move, a valid folder is required
            if (instance.AfterSendAction == AfterSendActionEnum.MoveFileToAnotherFolder) {
                if (string.IsNullOrWhiteSpace((string)value)) {
                    return new ValidationResult(WindowResources.Validation_Error_MandatoryField, new List<string> { context.MemberName });
                }
                if (!Directory.Exists((string)value)) {
                    return new ValidationResult(WindowResources.Validation_Error_FolderDoesNotExists, new List<string> { context.MemberName });
                }

                // The comparison ignores case but works on text only, so "C:\Out" and "c:\out"
                // count as the same path, while "C:\Out" and "C:\Out\" do not.
                if (string.Compare(instance.FilesToSendFolder, (string)value, true) == 0) {
                    return new ValidationResult(WindowResources.Validation_Error_MoveFolderSamePath, new List<string> { context.MemberName });
                }
            }

            return ValidationResult.Success;
        }

        public static ValidationResult OtherFieldValidation(object value, ValidationContext context) {
            // The value is required only when SelectedMessageTypeId equals 3; for any other type
            // an empty value passes.
            if (((ConfigurationItemViewModel)context.ObjectInstance).SelectedMessageTypeId == 3 && string.IsNullOrWhiteSpace((string)value)) {
                return new ValidationResult(WindowResources.Validation_Error_OtherField, new List<string> { context.MemberName });
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// The validated value is ignored and the three VPN fields are read from the instance. All
        /// missing ones go into a single result; for example, an empty name and an empty password
        /// give ["OwnVpnName", "OwnVpnPassword"].
        /// </summary>
        public static ValidationResult VpnValidation(object value, ValidationContext context) {
            ConfigurationItemViewModel instance = (ConfigurationItemViewModel)context.ObjectInstance;
            if (instance.UseOwnVpn) {
                List<string> invalidFields = new List<string>();
                if (string.IsNullOrWhiteSpace(instance.OwnVpnName)) {
                    invalidFields.Add("OwnVpnName");
                }
                if (string.IsNullOrWhiteSpace(instance.OwnVpnUserName)) {
                    invalidFields.Add("OwnVpnUserName");
                }
                if (string.IsNullOrWhiteSpace(instance.OwnVpnPassword)) {
                    invalidFields.Add("OwnVpnPassword");
                }
                if (invalidFields.Count > 0) {
                    return new ValidationResult(WindowResources.Validation_Error_MandatoryField, invalidFields);
                }
            }

            return ValidationResult.Success;
        }

        public static ValidationResult EmailSendingValidation(object value, ValidationContext context) {
            ConfigurationItemViewModel instance = (ConfigurationItemViewModel)context.ObjectInstance;

            if (!string.IsNullOrWhiteSpace(instance.SmtpServerName)) {
                var invalidFields = new List<string>();

                if (invalidFields.Count > 0) {
                    return new ValidationResult(WindowResources.Validation_Error_EmailMandatoryField, invalidFields);
                }
            }

            return ValidationResult.Success;
        }
    }
}
