/*
 * Carries the input for one PDF to be signed: identifiers, the PDF as base64, an optional
 * password, the required PDF/A level and whether to convert to PDF/A. Every value is set once by
 * the constructor and exposed through read-only properties, and ToString gives a log-friendly
 * view.
 */
using System;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    /// <summary>
    /// Pdf data object
    /// </summary>
    public class PdfBpObject
    {

        #region Fileds

        // Convert pdf to pdf a
        private bool _convert = false;
        /// <summary>
        /// Unlike the other fields it has no initializer, but the constructor always assigns it.
        /// </summary>
        private string _referenceId;

        // ObjectId
        private string _objectId = string.Empty;

        // Object description
        private string _objectDescription = string.Empty;

        // pdf file base64
        private string _sourcePdfBase64 = string.Empty;

        // Password
        private string _password = string.Empty;

        // object identifier
        private string _objectFormatIdentifier = string.Empty;

        // Required convormance level
        private RequiredConformanceLevel _reqLevel = RequiredConformanceLevel.e_None;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="objectId">Object id for signing reference</param>
        /// <param name="objectDescription">Input PDF description</param>
        /// <param name="sourcePdfBase64">Input source pdf file</param>
        /// <param name="password">PDF password</param>
        /// <param name="objectFormatIdentifier">object format uri</param>
        /// <param name="reqLevel">Required pdf a level</param>
        /// <param name="convert">Convert pdf to pdfa</param>
        public PdfBpObject(string objectId, string objectDescription, string sourcePdfBase64, string password, string objectFormatIdentifier,
            RequiredConformanceLevel reqLevel, bool convert,
            string referenceId)
        {
            // Values are stored as passed, with no checks; a null argument replaces the
            // empty-string default of its field.
            this._objectId = objectId;
            this._objectDescription = objectDescription;
            this._sourcePdfBase64 = sourcePdfBase64;
            this._password = password;
            this._objectFormatIdentifier = objectFormatIdentifier;
            this._reqLevel = reqLevel;
            this._convert = convert;
            this._referenceId = referenceId;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets object id to sign reference
        /// </summary>
        public string ObjectId
        {
            get
            {
                return _objectId;
            }
        }

        public string ObjectDescription
        {
            get
            {
                return _objectDescription;
            }
        }
        public string SourcePdfBase64
        {
            get
            {
                return _sourcePdfBase64;
            }
        }
        public string Password
        {
            get
            {
                return _password;
            }
        }
        public string ObjectFormatIdentifier
        {
            get
            {
                return _objectFormatIdentifier;
            }
        }

        /// <summary>
        /// e_None, the default, means no PDF/A level is required.
        /// </summary>
        public RequiredConformanceLevel ReqLevel
        {
            get
            {
                return _reqLevel;
            }
        }

        /// <summary>
        /// PdfBpMain.GetDataOctetStream refuses to return raw bytes when this is true and sets an
        /// error instead.
        /// </summary>
        public bool Convert
        {
            get
            {
                return _convert;
            }
        }

        public string ReferenceId
        {
            get 
            {
                return _referenceId;
            }
        }

        public override string ToString()
        {
            string nl = Environment.NewLine;
            // Each value goes on its own line. The password shows only as *** or empty, and base64
            // longer than 1000 characters is cut: 1500 characters become the first 1000 followed
            // by "... (shortened)". ReferenceId is not included.
            return string.Format(
                "ObjectId={0}ObjectDescription={1}SourcePdfBase64={2}Password={3}ObjectFormatIdentifier={4}ReqLevel={5}Convert={6}",
                _objectId + nl,
                _objectDescription + nl,
                _sourcePdfBase64.Length > 1000 ? _sourcePdfBase64.Substring(0, 1000) + "... (shortened)" + nl : _sourcePdfBase64 + nl,
                (string.IsNullOrEmpty(_password) ? string.Empty : "***") + nl,
                _objectFormatIdentifier + nl,
                _reqLevel.ToString() + nl,
                _convert.ToString()
                 );
        }

        #endregion  
    }
}
