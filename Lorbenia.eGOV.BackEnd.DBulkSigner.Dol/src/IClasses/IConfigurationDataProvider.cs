/*
 * Contract for loading and saving a settings object held in Value; ReadProperties and
 * WriteProperties each report success as a bool.
 */
using System.ComponentModel.DataAnnotations;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses
{
    public interface IConfigurationDataProvider<T> where T : new()
    {
        void ActionAfterRead();
        bool ReadProperties();

        void ActionBeforeWrite();
        bool WriteProperties();
        T Value { get; set; }
    }


}
