using System;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    /// <summary>
    /// Pdf data object of the XAdES (non-BP) signer, made by PdfPlugin.CreateObject and processed
    /// by PdfMain.
    /// </summary>
    public class PdfObject
    {
        /// <summary>
        /// All fields are readonly, so the values cannot change after construction.
        /// </summary>
        private readonly string _objectId;
        private readonly string _objectDescription;
        private readonly string _sourcePdfBase64;
        private readonly string _password;
        private readonly string _objectFormatIdentifier;
        private readonly RequiredConformanceLevel _reqLevel;
        private readonly bool _convert;

        /// <summary>
        /// Stores the arguments exactly as given. The argument checks are in
        /// PdfPlugin.CreateObject, so an object built here directly is not checked.
        /// </summary>
        public PdfObject(string objectId, string objectDescription, string sourcePdfBase64, string password, string objectFormatIdentifier,
            RequiredConformanceLevel reqLevel, bool convert)
        {
            _objectId = objectId;
            _objectDescription = objectDescription;
            _sourcePdfBase64 = sourcePdfBase64;
            _password = password;
            _objectFormatIdentifier = objectFormatIdentifier;
            _reqLevel = reqLevel;
            _convert = convert;
        }

        public string ObjectId { get { return _objectId; } }

        public string ObjectDescription { get { return _objectDescription; } }

        public string SourcePdfBase64 { get { return _sourcePdfBase64; } }

        public string Password { get { return _password; } }

        public string ObjectFormatIdentifier { get { return _objectFormatIdentifier; } }

        public RequiredConformanceLevel ReqLevel { get { return _reqLevel; } }

        public bool Convert { get { return _convert; } }
    }
}
