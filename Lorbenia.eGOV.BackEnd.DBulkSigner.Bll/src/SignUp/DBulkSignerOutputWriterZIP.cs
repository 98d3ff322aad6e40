/*
 * Writes signing results to disk: base64 content is decoded and saved as fileName plus ".zip", and
 * failures are saved as fileName plus ".Log.txt".
 */
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses;
using System;
using System.IO;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp
{
    /// <summary>
    /// Writes the results to the drive
    /// </summary>
    public class DBulkSignerOutputWriterZIP : IDBulkSignerOutputWriter
    {

        public DBulkSignerOutputWriterZIP()
        {

        }

        /// <summary>
        /// content must be valid base64; otherwise decoding throws before anything is written. An
        /// existing file with the same name is overwritten.
        /// </summary>
        public void WriteOutPut(string fileName, string content)
        {
            DBulkSignerLogger.logger.DebugFormat("Data written in path {0}", fileName + FileExtension);
            var byteString = Convert.FromBase64String(content);
            File.WriteAllBytes(fileName + FileExtension, byteString);
        }

        public void WriteOutPutError(string fileName, string content, string errors)
        {

            DBulkSignerLogger.logger.DebugFormat("Error written in path {0}", fileName + ".Log.txt");
            // With empty content only the errors are written; otherwise it writes the content, a
            // newline and then the errors, replacing any existing log.
            File.WriteAllText(fileName + ".Log.txt", (string.IsNullOrEmpty(content) ? string.Empty : content + Environment.NewLine) + errors);
        }

        /// <summary>
        /// zip extention
        /// </summary>
        public string FileExtension => ".zip";

        /// <summary>
        /// Same value as FileExtension, exposed under a second name.
        /// </summary>
        public string Ext => FileExtension;



    }
}
