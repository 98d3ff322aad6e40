/*
 * Checks the arguments for a PDF object and wraps them in a PdfBpObject, and can start the PDFNet
 * library. CreateObject runs its checks under a lock on the instance. It rejects unusable ids and
 * malformed format URIs by throwing SignatureException, then copies the values unchanged into the
 * holder. PdfBpObject derives from MarshalByRefObject, so code in another application domain
 * reaches it through a proxy. Its ToString shortens the Base64 payload and masks the password for
 * display.
 */
using System;
using System.Text;
using System.IO;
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
	internal class PdfBpPlugin : MarshalByRefObject, IPdfBpPlugin
	{
		//constants
		private const string pdfVersion1_4 = "%PDF-1.4";

		//methods
		public PdfBpPlugin() { }

		/// <summary>
		/// Treats null, empty and whitespace-only strings alike: both null and "  " return true.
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
		/// Validation order matters: first character checks on the file-name part and the directory
		/// part, then a case-insensitive META-INF check, then a rooted-path check, then a URI
		/// check. For example "a/meta-inf/x" fails the first check and "C:\x" fails the second. The
		/// lock serializes calls on the same instance.
		/// </summary>
		public object CreateObject(string objectId, string objectDescription, string sourcePdfBase64, string password,
            string objectFormatIdentifier, RequiredConformanceLevel reqLevel, bool convert)
		{
			lock (this)
			{
				//Enviroment or Storage object might have embedded some dangerous characters, we dont allow it
				if ((Path.GetFileName(objectId).IndexOfAny(Path.GetInvalidFileNameChars()) > -1)
					|| ((Path.GetDirectoryName(objectId) != null)
						&& (Path.GetDirectoryName(objectId).IndexOfAny(Path.GetInvalidPathChars()) > -1))
						|| objectId.ToUpper().Contains("META-INF"))
					throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR),
						"PdfBpPlugin.CreateObject 2: objectId=" + objectId + " has some invalid characters not allowed for filename or path.");

				if (Path.IsPathRooted(objectId))
					throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR),
						"PdfBpPlugin.CreateObject 3: objectId=" + objectId + " contains a root.");
				try
				{
					// The format identifier is optional here: null or empty skips the check, while
					// any other value must parse as an absolute URI. For example "abc" throws and
					// is rethrown as OBJECT_ERROR.
					if (!String.IsNullOrEmpty(objectFormatIdentifier))
                    {
						Uri uriTest = new Uri(objectFormatIdentifier);
                    }
				}
				catch (Exception e)
				{
					throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR),
						"PdfBpPlugin.CreateObject 4: objectIdentifier is incorrect Uri. Error=" + e.ToString());
				}

				return new PdfBpObject(objectId, objectDescription, sourcePdfBase64, password, objectFormatIdentifier, reqLevel, convert);
			}
		}
		#endregion

		/// <summary>
		/// Reports failure through the out message instead of throwing. Color management is set
		/// only after Initialize succeeds.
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
				errorMessage = "PdfBpPlugin.initPDFtron 1: " + e.ToString();
				return false;
			}

			PDFNet.SetColorManagement(PDFNet.CMSType.e_lcms); //this function is not thread-safe

			return true;
		}
        /// <summary>
        /// Decodes a Base64 constant into a UTF-8 string. Input that is not valid Base64 makes
        /// Convert.FromBase64String throw FormatException.
        /// </summary>
        internal static string GetLK()
        {
            return System.Text.Encoding.UTF8.GetString(
                Convert.FromBase64String(Dlicense.Ets.LicenseCodes.SignerBaseLicensePdfTronLk));
        }
	}//class

	/// <summary>
	/// Plain holder for the checked arguments. No validation happens here, so it relies on
	/// CreateObject having done the checks.
	/// </summary>
	internal class PdfBpObject : MarshalByRefObject
	{
		private string objectId = "";
		private string objectDescription = "";
		private string sourcePdfBase64 = "";
        private string password = "";
		private string objectFormatIdentifier = "";
		private RequiredConformanceLevel reqLevel;
		private bool convert;

		public PdfBpObject(string objectId, string objectDescription, string sourcePdfBase64, string password,
            string objectFormatIdentifier, RequiredConformanceLevel reqLevel, bool convert)
		{
			this.objectId = objectId;
			this.objectDescription = objectDescription;
			this.sourcePdfBase64 = sourcePdfBase64;
			this.objectFormatIdentifier = objectFormatIdentifier;
			this.password = password;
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
		/// Puts each value on its own line. The Base64 text is cut to its first 1000 characters
		/// plus "......": a 1500-character payload prints 1000 characters. A non-empty password
		/// prints as "*****", while a null or empty one prints as it is.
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
