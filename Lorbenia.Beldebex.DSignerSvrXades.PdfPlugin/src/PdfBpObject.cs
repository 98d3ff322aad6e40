/*
 * Carries the inputs for one PDF to PdfBpMain: the id and description used in the XML fragments,
 * the PDF as base64, an optional password, the required conformance level and whether to convert.
 * The constructor fixes all values, and the properties only read them.
 */
using System;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
	/// <summary>
	/// Deriving from MarshalByRefObject lets an instance be used across application-domain
	/// boundaries through a proxy instead of being copied.
	/// </summary>
	internal class PdfBpObject : MarshalByRefObject
	{
		string objectId = "";
		string objectDescription = "";
		string objectFormatIdentifier = "";
		string sourcePdfBase64 = "";
		string password = "";
		private RequiredConformanceLevel reqLevel = RequiredConformanceLevel.e_None;

		bool convert = false;

		/// <summary>
		/// In this parameter order, password comes before objectFormatIdentifier, unlike the order
		/// of the fields.
		/// </summary>
		public PdfBpObject(string objectId, string objectDescription, string sourcePdfBase64, string password, string objectFormatIdentifier, RequiredConformanceLevel reqLevel, bool convert)
		{
			this.objectId = objectId;
			this.objectDescription = objectDescription;
			this.sourcePdfBase64 = sourcePdfBase64;
			this.objectFormatIdentifier = objectFormatIdentifier;
			this.password = password;
			this.reqLevel = reqLevel;
			this.convert = convert;
		}

		public string ObjectId
		{
			get
			{
				return this.objectId;
			}
		}

		public string ObjectDescription
		{
			get
			{
				return this.objectDescription;
			}
		}

		public string SourcePdfBase64
		{
			get
			{
				return this.sourcePdfBase64;
			}
		}

		public string Password
		{
			get
			{
				return this.password;
			}
		}

		public string ObjectFormatIdentifier
		{
			get
			{
				return this.objectFormatIdentifier;
			}
		}

		public RequiredConformanceLevel ReqLevel
		{
			get
			{
				return this.reqLevel;
			}
		}


		public bool Convert
		{
			get
			{
				return this.convert;
			}
		}

		/// <summary>
		/// Meant for logging. Base64 longer than 1000 characters is cut to its first 1000 plus
		/// "......", and a non-empty password shows as "*****". Every value except convert ends
		/// with a newline.
		/// </summary>
		public override string ToString()
		{
			string nl = Environment.NewLine;
			string res = string.Format("objectId={0}objectDescription={1}sourcePdfBase64={2}password={3}objectFormatIdentifier={4}reqLevel={5}convert={6}",
				objectId+nl, objectDescription+nl, sourcePdfBase64.Length>1000 ? sourcePdfBase64.Substring(0, 1000)+"......"+nl : sourcePdfBase64+nl, (string.IsNullOrEmpty(password) ? "" : "*****")+nl, objectFormatIdentifier+nl, reqLevel.ToString()+nl, this.convert.ToString());
			return res;
		}
	}
}
