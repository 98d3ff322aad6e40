using System;
using System.Collections.Generic;
using System.Text;
using pdftron;
using pdftron.PDF;
using pdftron.PDF.PDFA;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    /// <summary>
    /// PDFNet start-up and the PDF/A rules shared by the plugins (PdfPlugin, PdfBpPlugin) and the
    /// visualizers. bp selects the XAdES-BP rules, which also know PDF/A-2 and PDF/A-3.
    /// </summary>
    internal static class PdfSetup
    {
        /// <summary>
        /// Called at the start of each check or conversion. Any exception from PDFNet.Initialize
        /// becomes false with its text.
        /// </summary>
        internal static bool TryInitializePdfNet(out string error)
        {
            error = string.Empty;
            try
            {
                PDFNet.Initialize();
            }
            catch (Exception ex)
            {
                error = ex.ToString();
                return false;
            }

            return true;
        }

        /// <summary>
        /// The PDFNet conformance of a required level; e_None gives e_NoConformance. Without bp
        /// only the PDF/A-1 levels are known.
        /// </summary>
        internal static bool TryGetConformance(RequiredConformanceLevel level, bool bp, out PDFACompliance.Conformance conformance)
        {
            conformance = PDFACompliance.Conformance.e_NoConformance;
            if (level == RequiredConformanceLevel.e_None)
                return true;

            // Without bp only the two PDF/A-1 levels pass; all others fail before the name
            // mapping.
            if (!bp && level != RequiredConformanceLevel.e_Level1A && level != RequiredConformanceLevel.e_Level1B)
                return false;

            // Maps by member name, e.g. e_Level1B to Conformance.e_Level1B. A level with no member
            // of the same name returns false.
            return Enum.TryParse(level.ToString(), out conformance);
        }

        /// <summary>
        /// The level as written into the PDF verification data, e.g. PDF/A-1_LevelBConformance.
        /// </summary>
        internal static string GetConformanceDescription(RequiredConformanceLevel level, bool bp)
        {
            PDFACompliance.Conformance conformance;
            // Unknown levels get the same text as e_None rather than an error.
            if (level == RequiredConformanceLevel.e_None || !TryGetConformance(level, bp, out conformance))
                return "No_PDF/A-1_Conformance";

            string name = level.ToString();
            // Reads the digit at index 7 and the letter at index 8, e.g. e_Level1B gives
            // PDF/A-1_LevelBConformance. Level names must keep the e_LevelNX form.
            return "PDF/A-" + name[7] + "_Level" + name[8] + "Conformance";
        }

        /// <summary>
        /// Checks the PDF against the level (none: the header only). 0 when it passes; -1 unknown
        /// level, -2 PDFNet start failed, -3 wrong password, -4 PDF/A errors, -5 header not
        /// accepted, -10 any other error.
        /// </summary>
        internal static int CheckPDFACompliance(string sourcePdfBase64, string password, RequiredConformanceLevel reqLevel, bool bp,
            ICollection<string> headers, out string errorMessage)
        {
            errorMessage = string.Empty;
            PDFACompliance.Conformance level;
            // Checked before PDFNet starts, so an unknown level returns -1 without reading the
            // PDF.
            if (!TryGetConformance(reqLevel, bp, out level))
            {
                errorMessage = "CheckPDFACompliance 1: Unsupported conformance level: " + reqLevel.ToString();
                return -1;
            }

            try
            {
                string error;
                if (!TryInitializePdfNet(out error))
                {
                    errorMessage = "CheckPDFACompliance 2: initialization failed: " + error;
                    return -2;
                }

                // Invalid base64 throws FormatException and null throws ArgumentNullException;
                // both end as -10.
                byte[] pdfData = Convert.FromBase64String(sourcePdfBase64);
                PDFDoc pdfDoc = new PDFDoc(pdfData, pdfData.Length);
                // A null or empty password leaves the standard security handler uninitialised.
                if (!string.IsNullOrEmpty(password) && !pdfDoc.InitStdSecurityHandler(password))
                {
                    errorMessage = "CheckPDFACompliance 3: InitStdSecurityHandler with password failed.";
                    return -3;
                }

                if (level != PDFACompliance.Conformance.e_NoConformance)
                {
                    // The compliance check reads pdfData again with the password; pdfDoc is not
                    // passed to it.
                    PDFACompliance compliance = new PDFACompliance(false, pdfData, password, level, null, 0, false);
                    int errCount = compliance.GetErrorCount();
                    if (errCount != 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append("Invalid pdf data according to PdfACompliance level " + level.ToString());
                        sb.Append(Environment.NewLine);
                        // Every error code is listed with its PDFNet message, not only the first.
                        for (int i = 0; i < errCount; i++)
                        {
                            PDFACompliance.ErrorCode code = compliance.GetError(i);
                            sb.AppendFormat(" - {0}: {1}.", code, PDFACompliance.GetPDFAErrorMessage(code));
                            sb.Append(Environment.NewLine);
                        }
                        errorMessage = "CheckPDFACompliance 4: " + sb.ToString();
                    }
                    compliance.Dispose();
                    // The -4 return comes after Dispose, so the compliance object is released
                    // whether it passed or failed.
                    if (errCount != 0)
                        return -4;
                }

                // The header is checked after the PDF/A rules, so a file failing both returns -4,
                // not -5. With e_None only the header is checked.
                string header = pdfDoc.GetSDFDoc().GetHeader();
                // Exact match against the accepted headers, e.g. %PDF-1.5 returns -5.
                if (!headers.Contains(header))
                {
                    errorMessage = "CheckPDFACompliance 5: Invalid pdf version - " + header;
                    return -5;
                }

                return 0;
            }
            catch (Exception ex)
            {
                errorMessage = "CheckPDFACompliance 10: Error=" + ex.ToString();
                return -10;
            }
        }

        /// <summary>
        /// Converts the PDF to the level; the result is in convertedPdfa (base64). Return codes as in
        /// CheckPDFACompliance.
        /// </summary>
        internal static int ConvertToPDFA(string sourcePdfBase64, string password, RequiredConformanceLevel reqLevel, bool bp,
            out string errorMessage, out string convertedPdfa)
        {
            errorMessage = string.Empty;
            convertedPdfa = string.Empty;
            PDFACompliance.Conformance level;
            if (!TryGetConformance(reqLevel, bp, out level))
            {
                errorMessage = "ConvertToPDFA 1: Unsupported conformance level: " + reqLevel.ToString();
                return -1;
            }

            // Never returns -4 or -5: the converted result is not checked against the level or any
            // header list.
            try
            {
                string error;
                if (!TryInitializePdfNet(out error))
                {
                    errorMessage = "ConvertToPDFA 2: initialization failed: " + error;
                    return -2;
                }

                byte[] pdfData = Convert.FromBase64String(sourcePdfBase64);
                PDFDoc pdfDoc = new PDFDoc(pdfData, pdfData.Length);
                if (!string.IsNullOrEmpty(password) && !pdfDoc.InitStdSecurityHandler(password))
                {
                    errorMessage = "ConvertToPDFA 3: InitStdSecurityHandler with password failed.";
                    return -3;
                }

                // e_None is not refused here; e_NoConformance goes to PDFACompliance as is.
                PDFACompliance compliance = new PDFACompliance(true, pdfData, password, level, null, 0, false);
                // convertedPdfa is set only on this line, so every failure leaves it empty.
                convertedPdfa = Convert.ToBase64String(compliance.SaveAs(true));
                compliance.Dispose();
                return 0;
            }
            catch (Exception ex)
            {
                errorMessage = "ConvertToPDFA 10: Error=" + ex.ToString();
                return -10;
            }
        }
    }
}
