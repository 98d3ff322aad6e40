/*
 * Defines the PDF/A conformance options and an immutable carrier for one PDF to be signed: its id,
 * description, base64 content, password, format identifier, required level and conversion flag.
 * All values are set once in the constructor and exposed through read-only properties. As a
 * MarshalByRefObject, instances passed across AppDomain boundaries are reached by proxy rather
 * than copied.
 */
using System;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
    /// <summary>
    /// Conformance level which is contained in the PDFAConformanceLevel element of the verification data in signed XAdES.
    /// </summary>
    public enum RequiredConformanceLevel
    {
        /// <summary>
        /// Explicit values fix the numeric form of each level; e_None means the PDF is embedded
        /// without PDF/A validation.
        /// </summary>
        e_Level1A  = 0,
        e_Level1B  = 1,
        e_None     = 2
    }

    /// <summary>
    /// When Convert is true, the PDF is converted to the required PDF/A level before validation.
    /// </summary>
    internal class PdfObject: MarshalByRefObject
    {
        #region Instance members

        string objectId = "";
        string objectDescription = "";
        string sourcePdfBase64 = "";
        string password = "";
        string objectFormatIdentifier = "";
        RequiredConformanceLevel reqLevel = RequiredConformanceLevel.e_None;
        bool convert;

        public PdfObject(string objectId, string objectDescription, string sourcePdfBase64, string password,
            string objectFormatIdentifier, RequiredConformanceLevel reqLevel, bool convert)
        {
            this.objectId = objectId;
            this.objectDescription = objectDescription;
            this.sourcePdfBase64 = sourcePdfBase64;
            this.password = password;
            this.objectFormatIdentifier = objectFormatIdentifier;
            this.reqLevel = reqLevel;
            this.convert = convert;
        }

        public string ObjectId
        {
            get { return objectId; }
        }
        
        public string ObjectDescription
        {
            get { return objectDescription; }
        }
        
        public string SourcePdfBase64
        {
            get { return sourcePdfBase64; }
        }
        
        public string Password
        {
            get { return password; }
        }
        
        public string ObjectFormatIdentifier
        {
            get { return objectFormatIdentifier; }
        }
        
        public RequiredConformanceLevel ReqLevel
        {
            get { return reqLevel; }
        }

        public bool Convert
        {
            get { return convert; }
        }

        /// <summary>
        /// Each value is followed by a newline except the last. Base64 longer than 1000 characters
        /// is cut to 1000 plus "......", so a 1500-character value prints 1000. Any non-empty
        /// password prints as five asterisks.
        /// </summary>
        public override string ToString()
        {
            string sep = Environment.NewLine;
            return string.Format("objectId={0}objectDescription={1}sourcePdfBase64={2}"
                + "password={3}objectFormatIdentifier={4}reqLevel={5}convert={6}",
                objectId + sep, objectDescription + sep,
                sourcePdfBase64.Length > 1000?sourcePdfBase64.Substring(0,1000) + @"......" + sep
                    :sourcePdfBase64 + sep,
                (string.IsNullOrEmpty(password) ? "" : "*****") + sep, objectFormatIdentifier + sep, reqLevel.ToString() + sep, convert.ToString());
        }

        #endregion
    }
}
