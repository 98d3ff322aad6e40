using Lorbenia.Beldebex.DSignerSvrXades.Plugins;
using pdftron;
using pdftron.PDF;
using pdftron.PDF.PDFA;
using System;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Text;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
	public class PdfBpPlugin :  MarshalByRefObject, IPdfBpPlugin
	{
		private const string pdfVersion1_4 = "%PDF-1.4";

		private const string pdfTronBase64LK = "PDFTRON_LICENSE_KEY_BASE64";

		public PdfBpPlugin()
		{
		}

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

		public object CreateObject(string objectId, string objectDescription, string sourcePdfBase64, string password, string objectFormatIdentifier, RequiredConformanceLevel reqLevel, bool convert, out string errorMessage)
		{
			lock (this)
			{
				errorMessage = "";
				if (Path.GetFileName(objectId).IndexOfAny(Path.GetInvalidFileNameChars()) > -1
					|| (Path.GetDirectoryName(objectId) != null && Path.GetDirectoryName(objectId).IndexOfAny(Path.GetInvalidPathChars()) > -1)
					|| objectId.ToUpper().Contains("META-INF"))
				{
					errorMessage = "PdfBpPlugin.CreateObject 2: objectId=" + objectId + " has some invalid characters not allowed for filename or path.";
					return null;
				}
				if (Path.IsPathRooted(objectId))
				{
					errorMessage = "PdfBpPlugin.CreateObject 3: objectId=" + objectId + " contains a root.";
					return null;
				}
				try
				{
					if (!string.IsNullOrEmpty(objectFormatIdentifier))
					{
						new Uri(objectFormatIdentifier);
					}
				}
				catch (Exception ex)
				{
					errorMessage = "PdfBpPlugin.CreateObject 4: objectIdentifier is incorrect Uri. Error=" + ex.ToString();
					return null;
				}

				errorMessage = "";
				return new PdfBpObject(objectId, objectDescription, sourcePdfBase64, password, objectFormatIdentifier, reqLevel, convert);
			}
		}//CreateObject

		public int CheckPDFACompliance(string sourcePdfBase64, string password, RequiredConformanceLevel reqLevel, out string errorMessage)
		{
			lock (this)
			{
				errorMessage = "";
				PDFACompliance.Conformance level;
				switch (reqLevel)
				{
					case RequiredConformanceLevel.e_Level1A:
						level = PDFACompliance.Conformance.e_Level1A;
						break;

					case RequiredConformanceLevel.e_Level1B:
						level = PDFACompliance.Conformance.e_Level1B;
						break;

					case RequiredConformanceLevel.e_None:
						level = PDFACompliance.Conformance.e_NoConformance;
						break;

					default:
						errorMessage = "PdfBpPlugin.CheckPDFACompliance 1: Unsupported conformance level: " + reqLevel.ToString();
						return -1;
				}
				try
				{
					if (!this.initPDFtron(out errorMessage))
					{
						errorMessage = "PdfBpPlugin.CheckPDFACompliance 2: initialization failed: " + errorMessage;
						return -2;
					}

					PDFDoc pDFDoc;
					byte[] pdfData = System.Convert.FromBase64String(sourcePdfBase64);
					pDFDoc = new PDFDoc(pdfData, pdfData.Length);
					if (!isStringNullOrEmpty(password))
					{
						if (!pDFDoc.InitStdSecurityHandler(password))
						{
							errorMessage = "PdfBpPlugin.CheckPDFACompliance 3: InitStdSecurityHandler with password failed.";
							return -3;
						}
					}
					if (level != PDFACompliance.Conformance.e_NoConformance)
					{
						PDFACompliance pDFACompliance;
						pDFACompliance = new PDFACompliance(false, pdfData, password, level, null, 0, false);
						int errorCount = pDFACompliance.GetErrorCount();
						if (errorCount != 0)
						{
							string errMsg1 = "";
							string environment = Environment.NewLine;
							errMsg1 = "Invalid pdf data according to PdfACompliance level " + level.ToString() + environment;
							for (int i = 0; i < errorCount; i++)
							{
								PDFACompliance.ErrorCode error = pDFACompliance.GetError(i);
								errMsg1 += string.Format(" - e_PDFA{0}: {1}.", error, PDFACompliance.GetPDFAErrorMessage(error)) + environment;
							}
							errorMessage = "PdfBpPlugin.CheckPDFACompliance 4: " + errMsg1;
						}
						pDFACompliance.Dispose();
						if (errorCount != 0)
						{
							return -4;
						}
					}
					if (pDFDoc.GetSDFDoc().GetHeader() != pdfVersion1_4)
					{
						errorMessage = "PdfBpPlugin.CheckPDFACompliance 5: Invalid pdf version - " + pDFDoc.GetSDFDoc().GetHeader();
						return -5;
					}
					return 0;
				}
				catch (Exception ex)
				{
					errorMessage = "PdfBpPlugin.CheckPDFACompliance 10: Error=" + ex.ToString();
					return -10;
				}
			}
		}

		public int ConvertToPDFA(string sourcePdfBase64, string password, RequiredConformanceLevel reqLevel, out string errorMessage, out string convertedPDFA)
		{
			lock (this)
			{
				errorMessage = "";
				convertedPDFA = "";
				PDFACompliance.Conformance level;
				switch (reqLevel)
				{
					case RequiredConformanceLevel.e_Level1A:
						level = PDFACompliance.Conformance.e_Level1A;
						break;

					case RequiredConformanceLevel.e_Level1B:
						level = PDFACompliance.Conformance.e_Level1B;
						break;

					case RequiredConformanceLevel.e_None:
						level = PDFACompliance.Conformance.e_NoConformance;
						break;

					default:
						errorMessage = "PdfPlugin.ConvertToPDFA 1: Unsupported conformance level: " + reqLevel.ToString();
						return -1;
				}

				try
				{
					if (!this.initPDFtron(out errorMessage))
					{
						errorMessage = "PdfBpPlugin.ConvertToPDFA 2: initialization failed: " + errorMessage;
						return -2;
					}

					PDFDoc pDFDoc;
					byte[] pdfData = System.Convert.FromBase64String(sourcePdfBase64);
					pDFDoc = new PDFDoc(pdfData, pdfData.Length);
					if (!isStringNullOrEmpty(password))
					{
						if (!pDFDoc.InitStdSecurityHandler(password))
						{
							errorMessage = "PdfBpPlugin.CheckPDFACompliance 3: InitStdSecurityHandler with password failed.";
							return -3;
						}
					}

					PDFACompliance pDFACompliance;
					pDFACompliance = new PDFACompliance(true, pdfData, password, level, null, 0, false);
					convertedPDFA = System.Convert.ToBase64String(pDFACompliance.SaveAs(true));

					int errorCount = pDFACompliance.GetErrorCount();
					pDFACompliance.Dispose();
					// Violations found: the converted document is checked again, and what the conversion could not mend is reported.
					return errorCount == 0 ? 0 : CheckPDFACompliance(convertedPDFA, password, reqLevel, out errorMessage);
				}
				catch (Exception ex)
				{
					errorMessage = "PdfBpPlugin.ConvertToPDFA 10: Error=" + ex.ToString();
					return -10;
				}
			}
		}


		private bool initPDFtron(out string errorMessage)
		{
			errorMessage = "";
			try
			{
				PDFNet.Initialize(PdfPlugin.GetLK());
			}
			catch (Exception ex)
			{
				errorMessage = "PdfBpPlugin.initPDFtron 1: " + ex.ToString();
				return false;
			}
			PDFNet.SetColorManagement(PDFNet.CMSType.e_lcms);
			return true;
		}

		internal static string GetLK()
		{
			return Encoding.UTF8.GetString(System.Convert.FromBase64String(PdfBpPlugin.pdfTronBase64LK));
		}

	}
}
