/*
 * Contract for writing named output, or that output with its error text; Ext exposes a string
 * extension.
 */
namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses
{
    public interface IDBulkSignerOutputWriter
    {
        void WriteOutPut(string fileName, string content);
        void WriteOutPutError(string fileName, string content, string errors);
        
        string Ext { get; }
    }
}
