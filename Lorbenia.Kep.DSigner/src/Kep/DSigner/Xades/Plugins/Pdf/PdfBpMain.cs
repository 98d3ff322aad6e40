/*
 * Checks a base64 PDF and builds the two XAdES fragments that sign it: a xades:DataObjectFormat
 * and a ds:Reference carrying the digest of the PDF bytes. SetData casts its input and calls
 * processData, which resets the previous call's state, starts PDFNet, then runs parsePdf and
 * createObjects in that order. parsePdf fills pdfData, which createObjects digests. When a PDF/A
 * level is required, parsePdf can replace pdfData with a converted document, so the digest and
 * GetObjectData both describe the converted bytes. SetData throws nothing: a failing step writes a
 * prefixed message to errorMessage and the call returns false.
 */
using Lorbenia.Kep.DSigner.Digest;
using Lorbenia.Kep.DSigner.Utils;
using pdftron;
using pdftron.PDF;
using pdftron.PDF.PDFA;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

namespace Lorbenia.Kep.DSigner.Xades.Plugins.Pdf
{
	internal class PdfBpMain : IPluginBp
	{
		private DigestAlgs digestAlg;
		/// <summary>
		/// Derived from digestAlg on each processData call and written as the DigestMethod
		/// Algorithm.
		/// </summary>
		private string digestAlgUri = "";
		private string errorMessage = "";
		private PdfBpObject data;
		private byte[] pdfData;
		/// <summary>
		/// After a successful call each of these two lists holds exactly one string. The getters
		/// return these same instances, so the next processData clears lists a caller may still
		/// hold.
		/// </summary>
		private StringCollection xadesDataObjectFormats = new StringCollection();
		private StringCollection dsReferences = new StringCollection();
		/// <summary>
		/// Compared by exact string equality with the document header, so "%PDF-1.4" matches and
		/// "%PDF-1.7" does not.
		/// </summary>
		private const string pdfVersion1_3 = "%PDF-1.3";
		private const string pdfVersion1_4 = "%PDF-1.4";
		private string mimeType = "application/pdf";
		private string pdfDataBase64String = "";

		/// <summary>
		/// Last operation error message.
		/// </summary>
		public string ErrorMessage
		{
			get { return errorMessage; }
		}

		/// <summary>
		/// Sets the pdf data and the digest algorithm, checks the pdf and builds the signature objects.
		/// </summary>
		public bool SetData(object data, DigestAlgs digestAlg)
		{
			errorMessage = "";
			try
			{
				// The cast is inside the try, so input of the wrong type is reported as a "SetData
				// 10" message rather than thrown.
				if (processData((PdfBpObject)data, digestAlg))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			catch (Exception e)
			{
				errorMessage = "PdfBpMain.SetData 10: " + e.ToString();
				return false;
			}
		}

		/// <summary>
		/// Get plugin data type name.
		/// </summary>
		public string TypeName
		{
			get { return typeof(PdfBpObject).FullName; }
		}

		/// <summary>
		/// Get plugin dll version.
		/// </summary>
		public string PluginVersion
		{
			get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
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
			return pdfData;
		}

		public StringCollection GetXadesDataObjectFormats()
		{
			return xadesDataObjectFormats;
		}

		public StringCollection GetDSReferences()
		{
			return dsReferences;
		}

		public string GetMimeType()
		{
			return mimeType;
		}

		internal bool processData(PdfBpObject data, DigestAlgs digestAlg)
		{
			this.digestAlg = digestAlg;
			digestAlgUri = DigestHelper.GetDigestAlgUri(this.digestAlg);
			this.data = (PdfBpObject)data;
			// Reset so nothing from an earlier call survives a failed one; after a failure
			// GetObjectData returns null or this call's decoded bytes.
			pdfData = null;
			xadesDataObjectFormats.Clear();
			dsReferences.Clear();
			try
			{
				// PDFNet is initialized on every call, before any PDF is opened; a failure here
				// ends the call with a "ProcessData 1" message.
				PDFNet.Initialize(Lorbenia.Kep.DSigner.Pdf.PdfHelper.GetLK());
			}
			catch (Exception e)
			{
				errorMessage = "PdfBpMain.ProcessData 1: " + e.ToString();
				return false;
			}

			// This call is outside any try in this method; an exception from it reaches SetData's
			// catch.
			PDFNet.SetColorManagement(PDFNet.CMSType.e_lcms);
			try
			{
				// parsePdf must run first, because createObjects digests pdfData, which parsePdf
				// decodes and may replace.
				if (!parsePdf()) return false;
				createObjects();
			}
			catch (Exception e)
			{
				errorMessage = "PdfBpMain.ProcessData 100: " + e.ToString();
				return false;
			}
			return true;
		}

		private void createObjects()
		{
			string xadesDataObjectFormat = "";
			string dsReference = "";
			// One new GUID per call links the two fragments: the DataObjectFormat's
			// ObjectReference "#Reference_<guid>" names the Id of the ds:Reference built below.
			string reference = string.Format("Reference_{0}", Guid.NewGuid().ToString());
			// Digest of pdfData as parsePdf left it, which is the converted document when
			// conversion ran.
			string pdfDataDigest = XmlHelper.FormatBase64(DigestHelper.ComputeDigest(pdfData, digestAlg));

			StringWriter dofSW = new StringWriter();
			XmlTextWriter dofXtw = new XmlTextWriter(dofSW);
			{
				dofXtw.WriteStartElement("xades:DataObjectFormat");
				dofXtw.WriteAttributeString("ObjectReference", "#" + reference);

				// Description and ObjectIdentifier are written only when their values are
				// non-empty; MimeType is always written.
				if (!string.IsNullOrEmpty(data.ObjectDescription))
				{
					dofXtw.WriteElementString("xades:Description", data.ObjectDescription);
				}

				if (!string.IsNullOrEmpty(data.ObjectFormatIdentifier))
				{
					dofXtw.WriteStartElement("xades:ObjectIdentifier");
					dofXtw.WriteElementString("xades:Identifier", data.ObjectFormatIdentifier);
					dofXtw.WriteEndElement();
				}
				dofXtw.WriteElementString("xades:MimeType", mimeType);
				dofXtw.WriteEndElement();

				// Close flushes the writer so the StringWriter holds the complete element before
				// ToString.
				dofXtw.Close();
				xadesDataObjectFormat = dofSW.ToString();

				StringWriter drSW = new StringWriter();
				dofXtw = new XmlTextWriter(drSW);
				{
					dofXtw.WriteStartElement("ds:Reference");
					dofXtw.WriteAttributeString("Id", reference);
					// The URI is the object id passed through UriEncode, while the Id is the
					// GUID-based reference name.
					dofXtw.WriteAttributeString("URI", XmlHelper.UriEncode(data.ObjectId));
					dofXtw.WriteStartElement("ds:DigestMethod");
					dofXtw.WriteAttributeString("Algorithm", digestAlgUri);
					dofXtw.WriteEndElement();
					dofXtw.WriteElementString("ds:DigestValue", pdfDataDigest);
					dofXtw.WriteEndElement();
					dofXtw.Close();
					dsReference = drSW.ToString();
				}
			}
			xadesDataObjectFormats.Add(xadesDataObjectFormat);
			dsReferences.Add(dsReference);
		}


		private bool parsePdf()
		{
			try
			{
				// Invalid base64 throws FormatException here, reported by the catch below as
				// "parsePdf 20".
				pdfData = System.Convert.FromBase64String(data.SourcePdfBase64);
				// With no conformance level only the header is checked, and this branch returns
				// before the final base64 re-encoding.
				if (data.ReqLevel == Lorbenia.Kep.DSigner.Pdf.RequiredConformanceLevel.e_None)
				{
					pdfDataBase64String = data.SourcePdfBase64;

					var pdfDoc = new PDFDoc(pdfData, pdfData.Length);
					var pdfVersion = pdfDoc.GetSDFDoc().GetHeader();
					if (!pdfVersion.Equals(pdfVersion1_3) && !pdfVersion.Equals(pdfVersion1_4))
					{
						errorMessage = "PdfMain.parsePdf 0.1: Invalid pdf version - " + pdfDoc.GetSDFDoc().GetHeader();
						return false;
					}
					return true;
				}
				else
				{
					PDFACompliance.Conformance pdfNetConformance = Lorbenia.Kep.DSigner.Pdf.PdfHelper.GetPdfNetConformanceLevel(data.ReqLevel);
					var pdfDoc = new PDFDoc(pdfData, pdfData.Length);
					PDFACompliance pdfACompliance = null;
					// A null, empty or whitespace-only password skips the security handler; any
					// other password must be accepted by it, or parsing fails.
					if (!isStringNullOrEmpty(data.Password) &&
						!pdfDoc.InitStdSecurityHandler(data.Password))
					{
						errorMessage = "PdfMain.parsePdf 0.5: InitStdSecurityHandler with password failed.";
						return false;
					}
					// Conversion output replaces pdfData, and the document is reopened so the
					// header check below reads the converted file.
					if (data.Convert)
					{
						pdfACompliance = new PDFACompliance(true, pdfData, data.Password, pdfNetConformance, null, 0, false);
						pdfData = pdfACompliance.SaveAs(true);
						pdfACompliance.Dispose();

						pdfDoc = new PDFDoc(pdfData, pdfData.Length);
					}
					var pdfVersion = pdfDoc.GetSDFDoc().GetHeader();
					// The PDF/A branch accepts only a "%PDF-1.4" header.
					if (!pdfVersion.Equals(pdfVersion1_4))
					{
						errorMessage = "PdfVisualizer.parsePdf 0.6: Invalid pdf version - " + pdfDoc.GetSDFDoc().GetHeader();
						return false;
					}

					// A second pass validates pdfData at the same level. Each error adds one line
					// with its code and message text.
					pdfACompliance = new PDFACompliance(false, pdfData, data.Password, pdfNetConformance, null, 0, false);
					int errorCount = pdfACompliance.GetErrorCount();
					if (errorCount != 0)
					{
						StringBuilder errors = new StringBuilder();
						errors.Append("Invalid pdf data according to PdfACompliance level " + pdfNetConformance.ToString());
						errors.Append(Environment.NewLine);
						for (int i = 0; i < errorCount; i++)
						{
							PDFACompliance.ErrorCode err = pdfACompliance.GetError(i);
							errors.AppendFormat(" - e_PDFA{0}: {1}.", err, PDFACompliance.GetPDFAErrorMessage(err));
							errors.Append(Environment.NewLine);
						}

						errorMessage = "PdfMain.parsePdf 1: " + errors.ToString();
					}
					// Disposed before the failure return, so the compliance object is released on
					// both paths.
					pdfACompliance.Dispose();
					if (errorCount != 0) return false;
				}
			}
			catch (Exception e)
			{
				errorMessage = "PdfMain.parsePdf 20: " + e.ToString();
				return false;
			}
			// Reached only by the PDF/A branch; it stores the base64 of the final bytes, which may
			// be converted ones.
			pdfDataBase64String = System.Convert.ToBase64String(pdfData);
			return true;
		}

		/// <summary>
		/// Whitespace-only counts as empty, e.g. "   " returns true.
		/// </summary>
		private bool isStringNullOrEmpty(string str)
		{
			if (str == null) return true;
			if (str.Trim().Length == 0) return true;
			return false;
		}

	}
}
