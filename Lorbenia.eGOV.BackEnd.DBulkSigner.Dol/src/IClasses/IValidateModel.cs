/*
 * ValidateModel returns a bool and outputs error strings; LastValidationErrors exposes a sequence
 * of errors.
 */
using System.Collections.Generic;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses
{
    public interface IValidateModel
    {
        bool ValidateModel(out IEnumerable<string> errors);
        IEnumerable<string> LastValidationErrors { get; }
    }
}
