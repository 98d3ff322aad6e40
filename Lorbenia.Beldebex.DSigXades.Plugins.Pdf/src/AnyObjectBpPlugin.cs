using System;
using System.Runtime.InteropServices;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    /// <summary>
    /// COM factory of the XAdES-BP signer's objects of any file type (DSig.AnyObjectBpPlugin):
    /// creates the AnyObjectBpObject that XadesBpSig.AddObject takes and AnyObjectBpMain puts
    /// into the container with the MIME type the caller gives.
    /// </summary>
    [Guid("B4D2E9C3-6F1A-4B7E-8C52-0D3A9E6F7B18")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [ProgId("DSig.AnyObjectBpPlugin")]
    public class AnyObjectBpPlugin : IObjectSafety
    {
        private string _errorMessage = string.Empty;

        public string ErrorMessage
        {
            get { return _errorMessage; }
        }

        /// <summary>
        /// Creates the AnyObjectBpObject; its objectId is the file name in the container. Null with
        /// ErrorMessage set when an argument is not valid.
        /// </summary>
        public object CreateObject(string objectId, string objectDescription, string sourceBase64, string objectFormatIdentifier, string mimeType)
        {
            try
            {
                objectId = Lorbenia.Beldebex.DSigner.Core.NormalizeAndValidatePath(objectId);
            }
            catch (ArgumentException ex)
            {
                _errorMessage = "AnyObjectBpPlugin.CreateObject 1: invalid ObjectId: " + ex.Message;
                return null;
            }

            try
            {
                if (!string.IsNullOrWhiteSpace(objectFormatIdentifier))
                    new Uri(objectFormatIdentifier);
            }
            catch (Exception ex)
            {
                _errorMessage = "AnyObjectBpPlugin.CreateObject 2: ObjectFormatIdentifier is not a valid Uri. Error=" + ex.ToString();
                return null;
            }

            // The MIME type goes into the data object format and the container manifest.
            if (string.IsNullOrWhiteSpace(mimeType))
            {
                _errorMessage = "AnyObjectBpPlugin.CreateObject 3: empty MimeType.";
                return null;
            }

            try
            {
                Convert.FromBase64String(sourceBase64);
            }
            catch (Exception ex)
            {
                _errorMessage = "AnyObjectBpPlugin.CreateObject 4: SourceBase64 is not valid base64. Error=" + ex.Message;
                return null;
            }

            _errorMessage = string.Empty;
            string referenceId = string.Format("Reference-Id-{0}", Guid.NewGuid().ToString());
            return new AnyObjectBpObject(objectId, objectDescription, sourceBase64, objectFormatIdentifier, mimeType, referenceId);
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
