/*
 * Turns a caller-supplied PdfBpObject into what a XAdES signature needs for one PDF: the document
 * bytes, a xades:DataObjectFormat fragment and a matching ds:Reference fragment. SetData hands the
 * object to processData. processData resets the per-call state and initializes PDFNet. parsePdf
 * then decodes, checks and, if asked, converts the PDF. createObjects builds both XML fragments
 * from the final bytes. GetObjectData, GetXadesDataObjectFormats and GetDSReferences only return
 * what the last SetData call left in the fields, so they are meaningful after SetData returns
 * true; failures are reported through ErrorMessage rather than exceptions.
 */
using static Lorbenia.Beldebex.DSignerSvrXades.Core;
using Lorbenia.Beldebex.DSignerSvrXades.Plugin;
using Lorbenia.Beldebex.DSignerSvrXades.Plugins;
using pdftron;
using pdftron.PDF;
using pdftron.SDF;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
	[PluginDescription("DSignerSvrXades Pdf Bp plugin.")]
	public class PdfBpMain : IPluginBp
	{
		/// <summary>
		/// Cleared at the start of each SetData call, and set whenever a step fails, with a prefix
		/// that names the failing step.
		/// </summary>
		private string errorMessage = "";

		private string b64AlgUri = "http://www.w3.org/2000/09/xmldsig#base64";

		private string digestAlgUri = "";

		private DigestAlgs digestAlg;

		private PdfBpObject data = null;

		private byte[] pdfData = null;

		private const string pdfVersion1_3 = "%PDF-1.3";

		private const string pdfVersion1_4 = "%PDF-1.4";

		private StringCollection xadesDataObjectFormats = new StringCollection();

		private StringCollection dsReferences = new StringCollection();

		private string mimeType = "application/pdf";

		private string pdfDataBase64String = "";

		public string ErrorMessage
		{
			get
			{
				return this.errorMessage;
			}
		}

		/// <summary>
		/// Returns false instead of throwing. An argument that is not a PdfBpObject fails the cast
		/// and ends up here as an error message, as does any exception that escapes processData.
		/// </summary>
		public bool SetData(object data, DigestAlgs digestAlg)
		{
			this.errorMessage = "";
			try
			{
				if (this.processData((PdfBpObject)data, digestAlg))
				{
					return true;
				}
				return false;
			}
			catch (Exception ex)
			{
				this.errorMessage = "PdfBpMain.SetData 10: " + ex.ToString();
			}
			return false;
		}

		public string TypeName
		{
			get
			{
				return typeof(PdfBpObject).FullName;
			}
		}

		public string PluginVersion
		{
			get
			{
				return Assembly.GetExecutingAssembly().GetName().Version.ToString();
			}
		}

		public string GetObjectId(object data)
		{
			return ((PdfBpObject)data).ObjectId;
		}

		public string GetObjectDescription(object data)
		{
			return ((PdfBpObject)data).ObjectDescription;
		}

		public byte[] GetObjectData()
		{
			return this.pdfData;
		}

		public StringCollection GetXadesDataObjectFormats()
		{
			return this.xadesDataObjectFormats;
		}

		public StringCollection GetDSReferences()
		{
			return this.dsReferences;
		}

		public string GetMimeType()
		{
			return this.mimeType;
		}

		/// <summary>
		/// Stores the inputs and empties both output collections first, so a failed call leaves no
		/// fragments from an earlier call behind. PDFNet must be initialized before parsePdf opens
		/// any document; if that fails, processing stops before the PDF is touched.
		/// </summary>
		internal bool processData(PdfBpObject data, DigestAlgs digestAlg)
		{
			this.digestAlg = digestAlg;
			this.digestAlgUri = Core.GetDigestAlgUri(this.digestAlg);
			this.data = data;
			this.pdfData = null;
			this.xadesDataObjectFormats.Clear();
			this.dsReferences.Clear();
			try
			{
				PDFNet.Initialize(PdfPlugin.GetLK());
			}
			catch (Exception ex)
			{
				this.errorMessage = "PdfBpMain.ProcessData 1: " + ex.ToString();
				return false;
			}
			PDFNet.SetColorManagement(PDFNet.CMSType.e_lcms);
			try
			{
				if (!this.parsePdf())
				{
					return false;
				}
				// Runs only after parsePdf succeeds, because the digest is computed over pdfData
				// as parsePdf left it, which may be the converted bytes rather than the decoded
				// input.
				this.createObjects();
			}
			catch (Exception ex2)
			{
				this.errorMessage = "PdfBpMain.ProcessData 100: " + ex2.ToString();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Both fragments share one generated id, for example Reference_&lt;guid&gt;. The
		/// ds:Reference carries it as Id, and xades:DataObjectFormat points back to it as
		/// ObjectReference "#Reference_&lt;guid&gt;"; this ties the format description to the
		/// referenced data.
		/// </summary>
		private void createObjects()
		{
			string text = "";
			string text2 = "";
			string text3 = string.Format("Reference_{0}", Guid.NewGuid().ToString());
			// Digest of the PDF bytes using the algorithm passed to SetData, base64-formatted for
			// ds:DigestValue.
			string text4 = Core.FormatBase64(Core.ComputeDigest(this.pdfData, this.digestAlg));
			StringWriter stringWriter = new StringWriter();
			XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter);
			xmlTextWriter.WriteStartElement("xades:DataObjectFormat");
			xmlTextWriter.WriteAttributeString("ObjectReference", "#" + text3);
			// Description and ObjectIdentifier are optional: a null or empty value leaves the
			// element out entirely, while MimeType is always written.
			if (!string.IsNullOrEmpty(this.data.ObjectDescription))
			{
				xmlTextWriter.WriteElementString("xades:Description", this.data.ObjectDescription);
			}
			if (!string.IsNullOrEmpty(this.data.ObjectFormatIdentifier))
			{
				xmlTextWriter.WriteStartElement("xades:ObjectIdentifier");
				xmlTextWriter.WriteElementString("xades:Identifier", this.data.ObjectFormatIdentifier);
				xmlTextWriter.WriteEndElement();
			}
			xmlTextWriter.WriteElementString("xades:MimeType", this.mimeType);
			xmlTextWriter.WriteEndElement();
			xmlTextWriter.Close();
			text = stringWriter.ToString();
			StringWriter stringWriter2 = new StringWriter();
			xmlTextWriter = new XmlTextWriter(stringWriter2);
			xmlTextWriter.WriteStartElement("ds:Reference");
			xmlTextWriter.WriteAttributeString("Id", text3);
			// The reference URI comes from the caller's ObjectId, passed through Core.UriEncode.
			xmlTextWriter.WriteAttributeString("URI", Core.UriEncode(this.data.ObjectId));
			xmlTextWriter.WriteStartElement("ds:DigestMethod");
			xmlTextWriter.WriteAttributeString("Algorithm", this.digestAlgUri);
			xmlTextWriter.WriteEndElement();
			xmlTextWriter.WriteElementString("ds:DigestValue", text4);
			xmlTextWriter.WriteEndElement();
			xmlTextWriter.Close();
			text2 = stringWriter2.ToString();
			this.xadesDataObjectFormats.Add(text);
			this.dsReferences.Add(text2);
		}

		/// <summary>
		/// Decodes SourcePdfBase64 into pdfData; invalid base64 throws and is reported as step 20.
		/// With no required conformance level, the document only has to open and carry a PDF 1.3 or
		/// 1.4 header.
		/// </summary>
		private bool parsePdf()
		{
			try
			{
				this.pdfData = Convert.FromBase64String(this.data.SourcePdfBase64);
				if (this.data.ReqLevel == RequiredConformanceLevel.e_None)
				{
					this.pdfDataBase64String = this.data.SourcePdfBase64;
					PDFDoc pDFDoc = new PDFDoc(this.pdfData, this.pdfData.Length);
					if (pDFDoc.GetSDFDoc().GetHeader() != "%PDF-1.3" && pDFDoc.GetSDFDoc().GetHeader() != "%PDF-1.4")
					{
						this.errorMessage = "PdfMain.parsePdf 0.1: Invalid pdf version - " + pDFDoc.GetSDFDoc().GetHeader();
						return false;
					}
					return true;
				}
				else
				{
					// Level 1A maps to 1A; every other requested level falls back to 1B.
					pdftron.PDF.PDFA.PDFACompliance.Conformance level;
					switch (this.data.ReqLevel)
					{
						case RequiredConformanceLevel.e_Level1A:
							level = pdftron.PDF.PDFA.PDFACompliance.Conformance.e_Level1A;
							break;
						case RequiredConformanceLevel.e_Level1B:
							level = pdftron.PDF.PDFA.PDFACompliance.Conformance.e_Level1B;
							break;
						default:
							level = pdftron.PDF.PDFA.PDFACompliance.Conformance.e_Level1B;
							break;
					}
					pdftron.PDF.PDFA.PDFACompliance pDFACompliance = null;
					PDFDoc pDFDoc;
					pDFDoc = new PDFDoc(this.pdfData, this.pdfData.Length);
					// A password that is null, empty or only whitespace is skipped; any other
					// password must unlock the document, or processing stops.
					if (!this.isStringNullOrEmpty(this.data.Password) && !pDFDoc.InitStdSecurityHandler(this.data.Password))
					{
						this.errorMessage = "PdfMain.parsePdf 0.5: InitStdSecurityHandler with password failed.";
						return false;
					}
					// Conversion replaces pdfData with the re-saved output and reopens it. The
					// header check and validation below, and the digest later, therefore apply to
					// the converted bytes.
					if (this.data.Convert)
					{
						pDFACompliance = new pdftron.PDF.PDFA.PDFACompliance(true, this.pdfData, this.data.Password, level, null, 0, false);
						this.pdfData = pDFACompliance.SaveAs(true);
						pDFACompliance.Dispose();
						pDFDoc = new PDFDoc(this.pdfData, this.pdfData.Length);
					}
					// Unlike the path with no conformance level, only a PDF 1.4 header is accepted
					// here.
					if (pDFDoc.GetSDFDoc().GetHeader() != "%PDF-1.4")
					{
						this.errorMessage = "PdfVisualizer.parsePdf 0.6: Invalid pdf version - " + pDFDoc.GetSDFDoc().GetHeader();
						return false;
					}
					// This second compliance object only validates. With two errors, for example,
					// ErrorMessage gets the level line followed by one " - e_PDFA...: message."
					// line per error. The object is disposed before returning false.
					pDFACompliance = new pdftron.PDF.PDFA.PDFACompliance(false, this.pdfData, this.data.Password, level, null, 0, false);
					int errorCount = pDFACompliance.GetErrorCount();
					if (errorCount != 0)
					{
						string text = "";
						string environment = Environment.NewLine;
						text = "Invalid pdf data according to PdfACompliance level " + level.ToString() + environment;
						for (int i = 0; i < errorCount; i++)
						{
							pdftron.PDF.PDFA.PDFACompliance.ErrorCode error = pDFACompliance.GetError(i);
							string text2 = text;
							text = text2 + string.Format(" - e_PDFA{0}: {1}.", error, pdftron.PDF.PDFA.PDFACompliance.GetPDFAErrorMessage(error)) + environment;
						}
						this.errorMessage = "PdfMain.parsePdf 1: " + text;
					}
					pDFACompliance.Dispose();
					if (errorCount != 0)
					{
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				this.errorMessage = "PdfMain.parsePdf 20: " + ex.ToString();
				return false;
			}
			// Reached only on the conformance path; the path with no level already returned after
			// copying the input string.
			this.pdfDataBase64String = Convert.ToBase64String(this.pdfData);
			return true;
		}

		/// <summary>
		/// Stricter than string.IsNullOrEmpty: a string made only of spaces, such as "  ", also
		/// counts as empty.
		/// </summary>
		private bool isStringNullOrEmpty(string str)
		{
			if (str == null)
			{
				return true;
			}
			if (str.Trim().Length == 0)
			{
				return true;
			}
			return false;
		}
	}
}
