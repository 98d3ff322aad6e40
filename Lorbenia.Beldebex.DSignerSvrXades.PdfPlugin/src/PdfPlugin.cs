using System;
using System.Text;
using System.Text.RegularExpressions;
using pdftron;
using pdftron.PDF;
using pdftron.PDF.PDFA;
using PDFACompliance = pdftron.PDF.PDFA.PDFACompliance;
using Lorbenia.Beldebex.DSignerSvrXades.Plugin;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
    public interface IPdfPlugin
    {
        object CreateObject(string objectId, string objectDescription, string sourcePdfBase64, string password,
            string objectFormatIdentifier, RequiredConformanceLevel reqLevel, bool convert, out string errorMessage);
        int CheckPDFACompliance(string sourcePdfBase64, string password, RequiredConformanceLevel reqLevel, out string errorMessage);
        int ConvertToPDFA(string sourcePdfBase64, string password, RequiredConformanceLevel reqLevel
            , out string errorMessage, out string convertedPDFA);
    }

    public interface IPdfBpPlugin
    {
        object CreateObject(string objectId, string objectDescription, string sourcePdfBase64, string password,
            string objectFormatIdentifier, RequiredConformanceLevel reqLevel, bool convert, out string errorMessage);
        int CheckPDFACompliance(string sourcePdfBase64, string password, RequiredConformanceLevel reqLevel, out string errorMessage);
        int ConvertToPDFA(string sourcePdfBase64, string password, RequiredConformanceLevel reqLevel
            , out string errorMessage, out string convertedPDFA);
    }


    public class PdfPlugin : MarshalByRefObject, IPdfPlugin
    {
        #region Constants

        const string pdfVersion1_3 = "%PDF-1.3";
        const string pdfVersion1_4 = "%PDF-1.4";

        #endregion
        #region Instance members

        public PdfPlugin()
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

        #endregion
        #region IPdfPlugin implementation

        /// <summary>
        /// Creates instance of PdfObject. If successful errorMessage is empty.
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="objectDescription"></param>
        /// <param name="sourcePdfBase64"></param>
        /// <param name="password"></param>
        /// <param name="objectFormatIdentifier"></param>
        /// <param name="reqLevel"></param>
        /// <param name="errorMessage"></param>
        /// <returns>PdfObject instance, null is returned if operation is unsuccsefull.</returns>
        public object CreateObject(string objectId, string objectDescription, string sourcePdfBase64, string password,
            string objectFormatIdentifier, RequiredConformanceLevel reqLevel, bool convert, out string errorMessage)
        {
            lock(this)
            {
                errorMessage = "";

                #region Check objectDescription and objectId.

                if (isStringNullOrEmpty(objectDescription))
                {
                    errorMessage = "PdfPlugin.CreateObject 1: objectDescription=" + objectDescription
                        + " is empty.";
                    return null;
                }
                Regex r0 = new Regex(@"^([a-zA-Z_][a-zA-Z0-9.\-_]*)$");
                if (isStringNullOrEmpty(objectId) || !r0.IsMatch(objectId))
                {
                    errorMessage = "PdfPlugin.CreateObject 2: objectId=" + objectId
                        + " has some invalid characters. Allowed regex characters are "
                        + @"^([a-zA-Z_][a-zA-Z0-9.\-_]*)$";
                    return null;
                }

                #endregion
                // Check Uri.
                string obj_name = "objectFormatIdentifier";
                try
                {
                    Uri tmp = new Uri(objectFormatIdentifier);
                }
                catch (Exception ex)
                {
                    errorMessage = "PdfPlugin.CreateObject 4: " + obj_name 
                        + " is incorrect Uri. Error=" + ex.ToString();
                    return null;
                }

                errorMessage = "";
                return new PdfObject(objectId, objectDescription, sourcePdfBase64, 
                    password, objectFormatIdentifier, reqLevel, convert);
            }
        }

        public int CheckPDFACompliance(string sourcePdfBase64, string password, RequiredConformanceLevel reqLevel, out string errorMessage)
        {
            lock(this)
            {
                try
                {
                    errorMessage = "";

                    PDFACompliance.Conformance check_level = PDFACompliance.Conformance.e_Level1B;
                    switch (reqLevel)
                    {
                        case RequiredConformanceLevel.e_Level1A:
                            check_level = PDFACompliance.Conformance.e_Level1A;
                            break;
                        case RequiredConformanceLevel.e_Level1B:
                            check_level = PDFACompliance.Conformance.e_Level1B;
                            break;
                        case RequiredConformanceLevel.e_None:
                            check_level = PDFACompliance.Conformance.e_NoConformance;
                            break;
                        default:
                            errorMessage = "PdfPlugin.CheckPDFACompliance 1: Unsupported conformance level: "
                                + reqLevel.ToString();
                            return -1;
                    }

                    if (!initPDFtron(out errorMessage))
                    {
                        errorMessage = "PdfPlugin.CheckPDFACompliance 2: initialization failed: " + errorMessage;
                        return -2;
                    }

                    byte[] pdfData = Convert.FromBase64String(sourcePdfBase64);

                    PDFDoc modp_doc = new PDFDoc(pdfData, pdfData.Length);
                    if (!isStringNullOrEmpty(password))
                    {
                        if (!modp_doc.InitStdSecurityHandler(password))
                        {
                            errorMessage = "PdfPlugin.CheckPDFACompliance 3: InitStdSecurityHandler with password failed.";
                            return -3;
                        }
                    }

                    if (check_level != PDFACompliance.Conformance.e_NoConformance)
                    {
                        PDFACompliance pdfaComp = new PDFACompliance(false,
                            pdfData, password, check_level, null, 0, false);

                        int errCount = pdfaComp.GetErrorCount();
                        if (errCount != 0)
                        {
                            StringBuilder strBld = new StringBuilder();
                            strBld.Append("Invalid pdf data according to PdfACompliance level " 
                                + check_level.ToString());
                            strBld.Append(Environment.NewLine);
                            for (int i = 0; i < errCount; i++)
                            {
                                PDFACompliance.ErrorCode code = pdfaComp.GetError(i);
                                strBld.AppendFormat(" - e_PDFA{0}: {1}.", 
                                    code, PDFACompliance.GetPDFAErrorMessage(code));
                                strBld.Append(Environment.NewLine);
                            }
                            errorMessage = "PdfPlugin.CheckPDFACompliance 4: " + strBld.ToString();
                        }
                        pdfaComp.Dispose();
                        if (errCount != 0)
                        {
                            return -4;
                        }
                    }

                    if (modp_doc.GetSDFDoc().GetHeader() != pdfVersion1_3
                        && modp_doc.GetSDFDoc().GetHeader() != pdfVersion1_4)
                    {
                        errorMessage = "PdfPlugin.CheckPDFACompliance 5: Invalid pdf version - "
                            + modp_doc.GetSDFDoc().GetHeader();
                        return -5;
                    }

                    return 0;
                }
                catch(Exception ex)
                {
                    errorMessage = "PdfPlugin.CheckPDFACompliance 10: Error=" + ex.ToString();
                    return -10;
                }
            }
        }

        public int ConvertToPDFA(string sourcePdfBase64, string password, RequiredConformanceLevel reqLevel
            , out string errorMessage, out string convertedPDFA)
        {
            lock(this)
            {
                errorMessage = "";
                convertedPDFA = "";
                try
                {
                    PDFACompliance.Conformance check_level = PDFACompliance.Conformance.e_Level1B;
                    switch (reqLevel)
                    {
                        case RequiredConformanceLevel.e_Level1A:
                            check_level = PDFACompliance.Conformance.e_Level1A;
                            break;
                        case RequiredConformanceLevel.e_Level1B:
                            check_level = PDFACompliance.Conformance.e_Level1B;
                            break;
                        case RequiredConformanceLevel.e_None:
                            check_level = PDFACompliance.Conformance.e_NoConformance;
                            break;
                        default:
                            errorMessage = "PdfPlugin.ConvertToPDFA 1: Unsupported conformance level: "
                                + reqLevel.ToString();
                            return -1;
                    }

                    if (!initPDFtron(out errorMessage))
                    {
                        errorMessage = "PdfPlugin.ConvertToPDFA 2: initialization failed: " + errorMessage;
                        return -2;
                    }

                    byte[] pdfData = Convert.FromBase64String(sourcePdfBase64);

                    PDFDoc modp_doc = new PDFDoc(pdfData, pdfData.Length);
                    if (!isStringNullOrEmpty(password))
                    {
                        if (!modp_doc.InitStdSecurityHandler(password))
                        {
                            errorMessage = "PdfPlugin.CheckPDFACompliance 3: InitStdSecurityHandler with password failed.";
                            return -3;
                        }
                    }

                    pdftron.PDF.PDFA.PDFACompliance pdfaComp = new pdftron.PDF.PDFA.PDFACompliance(true, pdfData, password, check_level, null, 0, false);
                    convertedPDFA = Convert.ToBase64String(pdfaComp.SaveAs(true));
                    int errCount = pdfaComp.GetErrorCount();
                    pdfaComp.Dispose();

                    // Violations found: the converted document is checked again, and what the conversion could not mend is reported.
                    return errCount == 0 ? 0 : CheckPDFACompliance(convertedPDFA, password, reqLevel, out errorMessage);
                }
                catch(Exception ex)
                {
                    errorMessage = "PdfPlugin.ConvertToPDFA 10: Error=" + ex.ToString();
                    return -10;
                }
            }
        }

        private bool initPDFtron(out string errorMessage)
        {
            errorMessage = "";
            try
            {
                PDFNet.Initialize(GetLK());
            }
            catch (Exception ex)
            {
                errorMessage = "PdfPlugin.initPDFtron 1: " + ex.ToString();
                return false;
            }
            PDFNet.SetColorManagement(PDFNet.CMSType.e_lcms);

            return true;
        }

        internal static string GetLK()
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(""));
        }

        #endregion
    }
}
