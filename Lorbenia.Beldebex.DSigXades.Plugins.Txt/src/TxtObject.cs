using System;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    /// <summary>
    /// TXT file / XML data object with some simplified properties
    /// </summary>
    public class TxtObject
    {
        /// <summary>
        /// Each field starts empty, but the constructor assigns its arguments without checks, so a
        /// null argument stays null.
        /// </summary>
        private string m_ObjectId = string.Empty;
        private string m_ObjectDescription = string.Empty;
        private string m_SourceTxt = string.Empty;
        private string m_ObjectFormatIdentifier = string.Empty;

        /// <summary>
        ///  Default constructor
        /// </summary>
        /// <param name="objectId">ds:Object Id</param>
        /// <param name="objectDescription">ds:Object's description</param>
        /// <param name="sourceTxt">text document</param>
        /// <param name="objectFormatIdentifier">object format identifier</param>
        public TxtObject(string objectId, string objectDescription, string sourceTxt, string objectFormatIdentifier)
        {
            // Values are kept exactly as passed; nothing is trimmed or validated here.
            m_ObjectId = objectId;
            m_ObjectDescription = objectDescription;
            m_SourceTxt = sourceTxt;
            m_ObjectFormatIdentifier = objectFormatIdentifier;
        }

        /// <summary>
        /// ds:Object's Id
        /// </summary>
        public string ObjectId
        {
            get { return m_ObjectId; }
        }

        /// <summary>
        /// ds:Object's description
        /// </summary>
        public string ObjectDescription
        {
            get { return m_ObjectDescription; }
        }

        /// <summary>
        /// text document
        /// </summary>
        public string SourceTxt
        {
            get { return m_SourceTxt; }
        }

        /// <summary>
        /// XAdES DataObjectFormat - ObjectFormat
        /// </summary>
        public string ObjectFormatIdentifier
        {
            get { return m_ObjectFormatIdentifier; }
        }

        /// <summary>
        /// String representation of this object
        /// </summary>
        /// <returns>String representation of this object</returns>
        public override string ToString()
        {
            string sCrlf = Environment.NewLine;
            // A line break is appended to the first three values only, so the format identifier
            // ends the text without a trailing newline.
            string sContent = string.Format(StringTable.at(1012814245),
                new object[] { m_ObjectId + sCrlf, m_ObjectDescription + sCrlf, m_SourceTxt + sCrlf, m_ObjectFormatIdentifier });
            return sContent;
        }
    }
}
