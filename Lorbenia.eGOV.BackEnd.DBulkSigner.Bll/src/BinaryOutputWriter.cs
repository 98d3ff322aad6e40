/*
 * Decodes a Base64 string and writes the raw bytes to disk, and writes error details as text to a
 * separate file. Each path is the given file name with a suffix appended.
 */
using System;
using System.IO;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses;

internal sealed class BinaryOutputWriter : IDBulkSignerOutputWriter
{
    public BinaryOutputWriter()
    {
    }

    public void WriteOutPut(string fileName, string content)
    {
        DBulkSignerLogger.logger.DebugFormat(StringDecoder.GetString(-129592528), fileName + Ext);
        // Content must be valid Base64, or Convert.FromBase64String throws before any file is
        // written.
        byte[] bytes = Convert.FromBase64String(content);
        File.WriteAllBytes(fileName + Ext, bytes);
    }

    public void WriteOutPutError(string fileName, string message, string error)
    {
        DBulkSignerLogger.logger.DebugFormat(StringDecoder.GetString(-129592482), fileName + StringDecoder.GetString(-129592186));
        File.WriteAllText(fileName + StringDecoder.GetString(-129592186), (string.IsNullOrEmpty(message) ? string.Empty : message + Environment.NewLine) + error);
    }

    public string Ext
    {
        get
        {
            return StringDecoder.GetString(-129592181);
        }
    }
}
