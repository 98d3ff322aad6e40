/*
 * Wraps the PDFNet PDF/A API in a stateful object. LoadPdf stores the input bytes and password,
 * initializes the library and confirms the document opens; only after it succeeds will
 * CheckPDFACompliance or ConvertToPDFA run. Both operations build a fresh PDFACompliance from the
 * stored bytes and password, and leave their outcome in fields read later through
 * GetCheckPDFAResult and GetConvertedPDFA. PdfHelper translates RequiredConformanceLevel values
 * for PDFNet. DSignerExceptions pass through unchanged, and any other exception is wrapped in a
 * SignatureException carrying a code and its text from ErrorMessagesReader.
 */
namespace Lorbenia.Kep.DSigner.Pdf
{
    using System;
    using System.Linq;
    using System.Text;

    using pdftron;
    using pdftron.PDF;
    using pdftron.PDF.PDFA;
    using Lorbenia.Kep.DSigner.Error;

    /// <summary>
    /// Utilities for checking PDF files for PDF/A conformance and converting to PDF/A.
    /// </summary>
    public class PdfACompliance
    {
        /// <summary>
        /// Raw input kept for the later operations. The checker and the converter are built from
        /// these bytes and this password, not from pdfdoc.
        /// </summary>
        private byte[] pdfData = null;
        private string pdfPassword = null;
        /// <summary>
        /// Opened only to prove that the bytes parse and that the password is accepted. No other
        /// method here reads it.
        /// </summary>
        private PDFDoc pdfdoc = null;

        /// <summary>
        /// Text of the last compliance check. It is empty until a check runs, holds an error list
        /// after a failed check, and holds "No errors" after a passing one.
        /// </summary>
        private string checkPDFAResult = string.Empty;
        /// <summary>
        /// Output of the last conversion. It is reset to null at the start of each ConvertToPDFA
        /// call, so it stays null if that conversion throws.
        /// </summary>
        private byte[] convertedPDFA = null;

        /// <summary>
        /// Gate for CheckPDFACompliance and ConvertToPDFA. It becomes true only as the last step of
        /// a LoadPdf call that passed every check.
        /// </summary>
        private bool isPdfLoaded = false;

        private const string pdfVersion1_3 = "%PDF-1.3";
        private const string pdfVersion1_4 = "%PDF-1.4";

        public PdfACompliance() { }

        /// <summary>
        /// Loaded PDF is used in next operations as pdf source: ConvertToPDFA, CheckPDFACompliance. 
        /// </summary>
        /// <param name="pdfData">Source pdf file data to load.</param>
        /// <param name="pdfPassword">Password to use with pdfData file.</param>
        public void LoadPdf(byte[] pdfData, string pdfPassword)
        {
            try
            {
                this.pdfData = pdfData;
                this.pdfPassword = pdfPassword;
                // Cleared before any work, so a reload that fails leaves both operations refusing
                // to run rather than using the new bytes unchecked.
                this.isPdfLoaded = false;

                try
                {
                    // The library is initialized on every load, before anything else touches
                    // PDFNet. A failure here is rethrown as a plain Exception, which the outer
                    // catch turns into INIT_FAILED.
                    PDFNet.Initialize(PdfHelper.GetLK());
                }
                catch (System.Exception e)
                {
                    throw new System.Exception("PdfBpMain.ProcessData 1: " + e.ToString());
                }

                // A null input is reported as NOTHING_TO_SIGN. The check comes after
                // initialization, so a library failure is reported first.
                if (this.pdfData == null)
                {
                    throw new SignatureException(
                        ErrorCode.NOTHING_TO_SIGN,
                        ErrorMessagesReader.GetErrorMessage(ErrorCode.NOTHING_TO_SIGN),
                        "PdfACompliance.LoadPdf 2: empty input parameter: pdfData");
                }


                // Parse errors from PDFDoc are not DSignerExceptions, so they end up as
                // INIT_FAILED with the library's text in the data.
                this.pdfdoc = new PDFDoc(this.pdfData, this.pdfData.Length);
                // The security handler is set up only when a password is given. With a null or
                // empty password, the document is opened as is.
                if (!string.IsNullOrEmpty(this.pdfPassword))
                {
                    if (!this.pdfdoc.InitStdSecurityHandler(this.pdfPassword))
                    {
                        throw new SignatureException(
                            ErrorCode.INVALID_PASSWORD,
                            ErrorMessagesReader.GetErrorMessage(ErrorCode.INVALID_PASSWORD),
                            "PdfACompliance.LoadPdf 3: InitStdSecurityHandler with password failed."
                        );
                    }
                }

                this.isPdfLoaded = true;
            }
            catch (DSignerException)
            {
                // Rethrowing here keeps the specific codes raised above, such as INVALID_PASSWORD,
                // from being replaced by the generic INIT_FAILED below.
                throw;
            }
            catch (System.Exception e99)
            {
                throw new SignatureException(
                    ErrorCode.INIT_FAILED,
                    ErrorMessagesReader.GetErrorMessage(ErrorCode.INIT_FAILED),
                    "PdfACompliance.LoadPdf 10: " + e99.ToString()
                 );
            }
        }

        /// <summary>
        /// Check PDF file specified w pdfSigData for PDF/A conformance with specified level.
        /// </summary>
        /// <param name="reqLevel">Required conformance level to check in pdf file.</param>
        /// <returns>True if no errors are found otherwise False.</returns>
        public bool CheckPDFACompliance(RequiredConformanceLevel reqLevel)
        {
            try
            {
                // Calling before a successful LoadPdf is reported as INIT_FAILED.
                if (!this.isPdfLoaded)
                {
                    throw new SignatureException(
                    ErrorCode.INIT_FAILED,
                    ErrorMessagesReader.GetErrorMessage(ErrorCode.INIT_FAILED),
                    "PdfACompliance.CheckPDFACompliance 1: PadesSignature is not initialized or PDF document loaded.");
                }

                // e_None maps to e_NoConformance. An unlisted value makes PdfHelper throw a
                // SignatureException, which passes through unchanged.
                PDFACompliance.Conformance conformanceLevel = PdfHelper.GetPdfNetConformanceLevel(reqLevel);
                // When no conformance is requested, nothing is checked and the method falls
                // through to report success.
                if (conformanceLevel != PDFACompliance.Conformance.e_NoConformance) // anything except none
                {
                    // The first argument is false here and true in ConvertToPDFA, which selects
                    // validation instead of conversion. The checker reads the stored bytes and
                    // password, not pdfdoc.
                    PDFACompliance pdfPDFACompliance = new PDFACompliance(false, this.pdfData, this.pdfPassword, conformanceLevel, null, 0, false);

                    int err_count = pdfPDFACompliance.GetErrorCount();

                    // Cleared before formatting, so this call never reports errors left over from
                    // an earlier check.
                    this.checkPDFAResult = string.Empty;

                    if (err_count > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append("Invalid pdf data according to PdfACompliance level " + conformanceLevel.ToString());
                        sb.Append(Environment.NewLine);

                        // Builds one header line plus one line per error; for example, two errors
                        // give three lines. Each error line shows PDFNet's code after an e_PDFA
                        // prefix, followed by the library's message.
                        for (int err_idx = 0; err_idx < err_count; err_idx++)
                        {
                            PDFACompliance.ErrorCode err_code = pdfPDFACompliance.GetError(err_idx);
                            sb.AppendFormat(" - e_PDFA{0}: {1}.", err_code, PDFACompliance.GetPDFAErrorMessage(err_code));
                            sb.Append(Environment.NewLine);
                        }
                        this.checkPDFAResult = sb.ToString();
                    }

                    pdfPDFACompliance.Dispose();

                    // The error report stays in checkPDFAResult for GetCheckPDFAResult. Only a
                    // zero count reaches the "No errors" assignment.
                    if (err_count != 0)
                    {
                        return false;
                    }
                }

                // Reached both when no level was requested and when the check found no errors.
                this.checkPDFAResult = "No errors";
                return true;
            }
            catch (DSignerException)
            {
                throw;
            }
            catch (System.Exception e1)
            {
                // Library failures become UNKNOWN_ERROR, with the exception text in the data.
                throw new SignatureException(
                    ErrorCode.UNKNOWN_ERROR,
                    ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR),
                    "PdfACompliance.CheckPDFACompliance 10: " + e1.ToString()
                 );
            }
        }

        /// <summary>
        /// Get result string of PDF/A compliance check.
        /// </summary>
        /// <returns>result string if pdf file is compliant to PDF/A or not.</returns>
        public string GetCheckPDFAResult()
        {
            return this.checkPDFAResult;
        }


        /// <summary>
        /// Try to convert PDF file specified with pdfSigData to specified output format. 
        /// Conversion results can be get using following methods: GetConvertedPDFA, GetConvertedPDFA 
        /// </summary>
        /// <param name="reqLevel">Required output PDF/A conformance level.</param>
        public void ConvertToPDFA(RequiredConformanceLevel reqLevel)
        {
            // Cleared before the try, so a refused or failed conversion never leaves an older
            // result for GetConvertedPDFA.
            this.convertedPDFA = null;
            try
            {
                if (!this.isPdfLoaded)
                {
                    throw new SignatureException(
                    ErrorCode.INIT_FAILED,
                    ErrorMessagesReader.GetErrorMessage(ErrorCode.INIT_FAILED),
                    "PdfACompliance.ConvertToPDFA 1: PadesSignature is not initialized or PDF document loaded.");
                }

                // Unlike the check, e_None is not skipped here. e_NoConformance is handed to the
                // converter as is.
                PDFACompliance.Conformance conformanceLevel = PdfHelper.GetPdfNetConformanceLevel(reqLevel);

                PDFACompliance pdfPDFACompliance = new PDFACompliance(true, this.pdfData, this.pdfPassword, conformanceLevel, null, 0, false);
                // The converted document is saved into memory and kept in convertedPDFA.
                this.convertedPDFA = pdfPDFACompliance.SaveAs(true);
                pdfPDFACompliance.Dispose();
            }
            catch (DSignerException)
            {
                throw;
            }
            catch (System.Exception e1)
            {
                throw new SignatureException(
                    ErrorCode.UNKNOWN_ERROR,
                    ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR),
                    "PdfACompliance.CheckPDFACompliance 10: " + e1.ToString()
                 );
            }
        }

        /// <summary>
        /// Get result byte array of PDF/A conversion. Make certain that convertion operation has completed successfully before obtaining result data.
        /// </summary>
        /// <returns>converted pdf file data.</returns>
        public byte[] GetConvertedPDFA()
        {
            // Returns null until a ConvertToPDFA call completes.
            return (byte[])this.convertedPDFA;
        }
    }

    /// <summary>
    /// Stateless helpers used by PdfACompliance: conformance level translation and the string used
    /// to initialize PDFNet.
    /// </summary>
    class PdfHelper
    {
        /// <summary>
        /// Maps each listed level one-to-one onto PDFNet's enum. Any other value, such as an
        /// undefined integer cast to the enum, throws a SignatureException with code 201.
        /// </summary>
        public static PDFACompliance.Conformance GetPdfNetConformanceLevel(RequiredConformanceLevel reqLevel)
        {
            PDFACompliance.Conformance conformanceLevel = PDFACompliance.Conformance.e_NoConformance;
            switch (reqLevel)
            {
                case RequiredConformanceLevel.e_Level1A: conformanceLevel = PDFACompliance.Conformance.e_Level1A; break;
                case RequiredConformanceLevel.e_Level1B: conformanceLevel = PDFACompliance.Conformance.e_Level1B; break;
                case RequiredConformanceLevel.e_Level2A: conformanceLevel = PDFACompliance.Conformance.e_Level2A; break;
                case RequiredConformanceLevel.e_Level2B: conformanceLevel = PDFACompliance.Conformance.e_Level2B; break;
                case RequiredConformanceLevel.e_Level2U: conformanceLevel = PDFACompliance.Conformance.e_Level2U; break;
                case RequiredConformanceLevel.e_Level3A: conformanceLevel = PDFACompliance.Conformance.e_Level3A; break;
                case RequiredConformanceLevel.e_Level3B: conformanceLevel = PDFACompliance.Conformance.e_Level3B; break;
                case RequiredConformanceLevel.e_Level3U: conformanceLevel = PDFACompliance.Conformance.e_Level3U; break;

                case RequiredConformanceLevel.e_None: conformanceLevel = PDFACompliance.Conformance.e_NoConformance; break;

                default: throw new SignatureException(201, "Unsupported conformance level: " + reqLevel.ToString());
            }

            return conformanceLevel;
        }

        /// <summary>
        /// Gives a readable name for each level; for example, e_Level2B gives
        /// "PDF/A-2_LevelBConformance". Unlisted values throw a SignatureException with the same
        /// code 201.
        /// </summary>
        public static string GetPdfNetConformanceLevelName(RequiredConformanceLevel reqLevel)
        {
            string conformanceLevelName = "";
            switch (reqLevel)
                {
                    case RequiredConformanceLevel.e_None: conformanceLevelName = "No_PDF/A-1_Conformance"; break;
                    case RequiredConformanceLevel.e_Level1A: conformanceLevelName = "PDF/A-1_LevelAConformance"; break;
                    case RequiredConformanceLevel.e_Level1B: conformanceLevelName = "PDF/A-1_LevelBConformance"; break;
                    case RequiredConformanceLevel.e_Level2A: conformanceLevelName = "PDF/A-2_LevelAConformance"; break;
                    case RequiredConformanceLevel.e_Level2B: conformanceLevelName = "PDF/A-2_LevelBConformance"; break;
                    case RequiredConformanceLevel.e_Level2U: conformanceLevelName = "PDF/A-2_LevelUConformance"; break;
                    case RequiredConformanceLevel.e_Level3A: conformanceLevelName = "PDF/A-3_LevelAConformance"; break;
                    case RequiredConformanceLevel.e_Level3B: conformanceLevelName = "PDF/A-3_LevelBConformance"; break;
                    case RequiredConformanceLevel.e_Level3U: conformanceLevelName = "PDF/A-3_LevelUConformance"; break;

                    default: throw new SignatureException(201, "Unsupported conformance level: " + reqLevel.ToString());
                }

            return conformanceLevelName;
        }

        internal static string GetLK()
        {
            // Decodes a fixed Base64 string as UTF-8. The result is what LoadPdf passes to
            // PDFNet.Initialize.
            return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("RGl0ZWMgLSBEYXRhIEluZm9ybWF0aW9uLCBMVERBOjEuMS1NQUNIOlVwZ3JhZGUudHJhY2Vzc28uUERGTmV0OjIzLjExOjgzOTM2MzQ0OjAsOTc4MzE4LHR8TXVsdGlMaWNlbnNlOjguMTE6MTE2ODc5NDM6MCw5ODI1MTAsdHxrZWVwRW5jcnlwdGlvbjo2LjYuMSwxMDI0NTQzLHR8bWFuYWdlYjr3Nj0xMDI0NTQzfHJlbmRlcjo2LjYuMSwxMDI0NTQzLHR8ZFNpZ25lcjo2LjguMSwxMDI0NTQzfHBhZGVzOjYuOC4xLDEwMjQ1NDN8Ym9pU2lnOjE3Ljl8Ym9pSGlzOjYuMi4xNzoxLDg5NjY3NjU="));
        }
    }
}
