using System;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    /// <summary>
    /// COM factory of the XAdES (non-BP) signer's PDF objects (DSig.PdfPlugin): creates the
    /// PdfObject that XadesSig.AddObject takes, and checks or converts PDF/A on its own.
    /// </summary>
    [Guid("05FF0C73-915B-41B3-8DE6-FB3EAF88AA5A")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [ProgId("DSig.PdfPlugin")]
    public class PdfPlugin : IObjectSafety
    {
        /// <summary>
        /// PDF headers PdfVisualizer accepts.
        /// </summary>
        private static readonly string[] _headers = { "%PDF-1.4", "%PDF-1.7" };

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
        /// Creates the PdfObject; null with ErrorMessage set when an argument is not valid. The PDF
        /// itself is checked when the signer shows it.
        /// </summary>
        public object CreateObject(string objectId, string objectDescription, string sourcePdfBase64, string password, string objectFormatIdentifier,
            RequiredConformanceLevel reqLevel, bool convert)
        {
            if (string.IsNullOrEmpty(objectDescription))
            {
                _errorMessage = "PdfPlugin.CreateObject 1: invalid ObjectDescription: " + objectDescription;
                return null;
            }

            // The id becomes the Id of a ds:Object.
            if (string.IsNullOrEmpty(objectId) || !Regex.IsMatch(objectId, @"^[a-zA-Z][\w-\.]*$"))
            {
                _errorMessage = "PdfPlugin.CreateObject 2: invalid ObjectId: " + objectId;
                return null;
            }

            try
            {
                new Uri(objectFormatIdentifier);
            }
            catch (Exception ex)
            {
                _errorMessage = "PdfPlugin.CreateObject 3: ObjectFormatIdentifier is not a valid Uri. Error=" + ex.ToString();
                return null;
            }

            _errorMessage = string.Empty;
            return new PdfObject(objectId, objectDescription, sourcePdfBase64, password, objectFormatIdentifier, reqLevel, convert);
        }

        public int CheckPDFACompliance(string sourcePdfBase64, string password, RequiredConformanceLevel reqLevel)
        {
            return PdfSetup.CheckPDFACompliance(sourcePdfBase64, password, reqLevel, false, _headers, out _errorMessage);
        }

        public int ConvertToPDFA(string sourcePdfBase64, string password, RequiredConformanceLevel reqLevel)
        {
            return PdfSetup.ConvertToPDFA(sourcePdfBase64, password, reqLevel, false, out _errorMessage, out _convertedPdfa);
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
