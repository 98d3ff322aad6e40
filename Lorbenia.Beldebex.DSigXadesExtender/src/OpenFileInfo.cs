/*
 * Carries five strings about a file: its extension, its name, its name with path, its content and
 * a second content field named Base64. All start empty, and only this assembly can set them.
 */
using System;

namespace Lorbenia.Beldebex.DSigXadesExtender
{
    public class OpenFileInfo
    {
        private String fileExtension = "";
        public String FileExtension
        {
            get { return fileExtension; }
            internal set { fileExtension = value; }
        }

        private String fileName = "";
        public String FileName
        {
            get { return fileName; }
            internal set { fileName = value; }
        }

        private String fileNameWithPath = "";
        public String FileNameWithPath
        {
            get { return fileNameWithPath; }
            internal set { fileNameWithPath = value; }
        }

        private String fileContent = "";
        public String FileContent
        {
            get { return fileContent; }
            internal set { fileContent = value; }
        }

        /// <summary>
        /// Nothing here keeps this in step with FileContent; each is set on its own, so one may be
        /// filled while the other stays empty.
        /// </summary>
        private String fileContentBase64 = "";
        public String FileContentBase64
        {
            get { return fileContentBase64; }
            internal set { fileContentBase64 = value; }
        }
    }
}
