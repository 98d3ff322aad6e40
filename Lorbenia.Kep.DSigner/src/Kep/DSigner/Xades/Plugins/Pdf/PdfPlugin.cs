/*
 * Checks the arguments for a PDF object and wraps them in a PdfObject, which PdfMain later casts
 * and processes. CreateObject runs its checks under a lock on the instance and throws
 * SignatureException with OBJECT_ERROR on the first failed check. initPDFtron starts the PDFNet
 * library and reports failure through an out message. PdfObject only holds the values, and as a
 * MarshalByRefObject it is reached through a proxy from other application domains.
 */
using System;
using Lorbenia.Kep.DSigner.Digest;
using Lorbenia.Kep.DSigner;
using Lorbenia.Kep.DSigner.Utils;
using Lorbenia.Kep.DSigner.Error;
using Lorbenia.Kep.DSigner.Pdf;
using pdftron;
using pdftron.PDF;
using pdftron.PDF.PDFA;

namespace Lorbenia.Kep.DSigner.Xades.Plugins.Pdf
{
    internal class PdfPlugin : MarshalByRefObject, IPdfPlugin
	{
		//constants
		private const string pdfVersion1_3 = "%PDF-1.3";
		private const string pdfVersion1_4 = "%PDF-1.4";

		//methods
		public PdfPlugin() { }

		/// <summary>
		/// Whitespace-only input counts as empty, so a description of "   " is rejected.
		/// </summary>
		private bool isStringNullOrEmpty(string str)
		{
			if (str == null)
				return true;
			if (str.Trim().Length == 0)
				return true;
			return false;
		}

		#region common plugin implementation

		/// <summary>
		/// Stricter than the variant in PdfBpPlugin: a description is required, the id must match a
		/// fixed pattern, and the format identifier must always parse as an absolute URI. A null
		/// identifier makes Uri throw, and that is rethrown as OBJECT_ERROR.
		/// </summary>
		public object CreateObject(string objectId, string objectDescription, string sourcePdfBase64, string password,
            string objectFormatIdentifier, RequiredConformanceLevel reqLevel, bool convert)
		{
			lock (this)
			{
                //check the parameters

                if (isStringNullOrEmpty(objectDescription))
                    throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR),
                        "PdfPlugin.CreateObject 1: objectDescription=" + objectDescription + " is empty.");

                // The id becomes an XML Id value in PdfMain. The pattern needs a letter or
                // underscore first, then letters, digits, '.', '-' or '_': "doc_1.pdf" passes,
                // while "1doc" and "my doc" fail.
                System.Text.RegularExpressions.Regex alNumRegex = new System.Text.RegularExpressions.Regex(@"^([a-zA-Z_][a-zA-Z0-9.\-_]*)$");
                if (isStringNullOrEmpty(objectId) || (!alNumRegex.IsMatch(objectId)))
                    throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR),
                        "PdfPlugin.CreateObject 2: objectId=" + objectId + " has some invalid characters. Allowed regex characters are ^([a-zA-Z_][a-zA-Z0-9.\\-_]*)$");

                string paramName = "objectFormatIdentifier";

                try
                {
                    Uri uriTest = new Uri(objectFormatIdentifier);
                }
                catch (Exception e)
                {
                    throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR),
                        "PdfPlugin.CreateObject 4: " + paramName + " is incorrect Uri. Error=" + e.ToString());
                }

                // The Base64 data and password are not checked here. Decoding and PDF checks
                // happen later in PdfMain.parsePdf.
                return new PdfObject(objectId, objectDescription, sourcePdfBase64, password, objectFormatIdentifier, reqLevel, convert);
			}
		}
		#endregion

		/// <summary>
		/// Color management is set only when Initialize did not throw.
		/// </summary>
		private bool initPDFtron(out string errorMessage)
		{
			errorMessage = "";

			try
			{
				PDFNet.Initialize(PdfHelper.GetLK());
			}
			catch (Exception e)
			{
				errorMessage = "PdfPlugin.initPDFtron 1: " + e.ToString();
				return false;
			}

			PDFNet.SetColorManagement(PDFNet.CMSType.e_lcms); //this function is not thread-safe

			return true;
		}
	}//class

	/// <summary>
	/// The type that PdfMain casts its input to. It stores the arguments unchanged.
	/// </summary>
	internal class PdfObject : MarshalByRefObject
	{
		private string objectId = "";
		private string objectDescription = "";
		private string sourcePdfBase64 = "";
        private string password = "";
		private string objectFormatIdentifier = "";
		private RequiredConformanceLevel reqLevel;
		private bool convert;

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

		public string ObjectId { get { return objectId; } }
		public string ObjectDescription { get { return objectDescription; } }
		public string SourcePdfBase64 { get { return sourcePdfBase64; } }
        public string Password { get { return password; } }
		public string ObjectFormatIdentifier { get { return objectFormatIdentifier; } }
		public RequiredConformanceLevel ReqLevel { get { return reqLevel; } }
		public bool Convert { get { return convert; } }

		/// <summary>
		/// Puts each value on its own line. Base64 text longer than 1000 characters is cut to 1000
		/// plus "......", and a non-empty password prints as "*****".
		/// </summary>
		public override string ToString()
		{
			string newLine = Environment.NewLine;
			return string.Format("objectId={0}objectDescription={1}sourcePdfBase64={2}password={3}objectFormatIdentifier={4}reqLevel={5}convert={6}",
				 objectId + newLine, objectDescription + newLine, ((sourcePdfBase64.Length > 1000) ? sourcePdfBase64.Substring(0, 1000) + "......"
				  + newLine : sourcePdfBase64 + newLine), (String.IsNullOrEmpty(password) ? password : "*****") + newLine, objectFormatIdentifier + newLine, reqLevel.ToString() + newLine, convert.ToString());
		}
	}//class
}//namespace
