using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    /// <summary>
    /// COM factory of the XAdES-BP signer's PDF objects (DSig.PdfBpPlugin): creates the
    /// PdfBpObject that XadesBpSig.AddObject takes, and checks or converts PDF/A on its own.
    /// </summary>
    [Guid("835BEC5B-2020-44A2-9D94-953DDACB0D7E")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [ProgId("DSig.PdfBpPlugin")]
    public class PdfBpPlugin : IObjectSafety
    {
        /// <summary>
        /// PDF headers accepted for signing (PdfBpVisualizer checks them with and without PDF/A).
        /// </summary>
        internal static readonly List<string> gt = new List<string> { "%PDF-1.3", "%PDF-1.4", "%PDF-1.7" };

        private string _errorMessage = string.Empty;
        private string _convertedPdfa = string.Empty;

        public string ErrorMessage
        {
            get { return _errorMessage; }
        }

        /// <summary>
        /// Result of the last ConvertToPDFA, base64.
        /// </summary>
        public string ConvertedPDFA
        {
            get { return _convertedPdfa; }
        }

        /// <summary>
        /// Creates the PdfBpObject; its objectId is the file name in the container. Null with
        /// ErrorMessage set when an argument is not valid.
        /// </summary>
        public object CreateObject(string objectId, string objectDescription, string sourcePdfBase64, string password, string objectFormatIdentifier,
            RequiredConformanceLevel reqLevel, bool convert)
        {
            try
            {
                objectId = Lorbenia.Beldebex.DSigner.Core.NormalizeAndValidatePath(objectId);
            }
            catch (ArgumentException ex)
            {
                _errorMessage = "PdfBpPlugin.CreateObject 1: invalid ObjectId: " + ex.Message;
                return null;
            }

            try
            {
                if (!string.IsNullOrWhiteSpace(objectFormatIdentifier))
                    new Uri(objectFormatIdentifier);
            }
            catch (Exception ex)
            {
                _errorMessage = "PdfBpPlugin.CreateObject 2: ObjectFormatIdentifier is not a valid Uri. Error=" + ex.ToString();
                return null;
            }

            _errorMessage = string.Empty;
            string referenceId = string.Format("Reference-Id-{0}", Guid.NewGuid().ToString());
            return new PdfBpObject(objectId, objectDescription, sourcePdfBase64, password, objectFormatIdentifier, reqLevel, convert, referenceId);
        }

        public int CheckPDFACompliance(string sourcePdfBase64, string password, RequiredConformanceLevel reqLevel)
        {
            return PdfSetup.CheckPDFACompliance(sourcePdfBase64, password, reqLevel, true, gt, out _errorMessage);
        }

        public int ConvertToPDFA(string sourcePdfBase64, string password, RequiredConformanceLevel reqLevel)
        {
            return PdfSetup.ConvertToPDFA(sourcePdfBase64, password, reqLevel, true, out _errorMessage, out _convertedPdfa);
        }

        public int GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions)
        {
            pdwSupportedOptions = NativeMethods.INTERFACESAFE_FOR_UNTRUSTED_CALLER | NativeMethods.INTERFACESAFE_FOR_UNTRUSTED_DATA;
            pdwEnabledOptions = NativeMethods.INTERFACESAFE_FOR_UNTRUSTED_CALLER | NativeMethods.INTERFACESAFE_FOR_UNTRUSTED_DATA;
            return NativeMethods.S_OK;
        }

        public int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions)
        {
            return NativeMethods.S_OK;
        }
    }
}
