using System;
using System.Runtime.InteropServices;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    /// <summary>
    /// COM factory of the XAdES-BP signer's PNG objects (DSig.PngBpPlugin): creates the
    /// PngBpObject that XadesBpSig.AddObject takes and PngBpMain puts into the container.
    /// </summary>
    [Guid("8E1F4A67-2B9C-4D35-B0E8-5A7C3D9F1B26")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [ProgId("DSig.PngBpPlugin")]
    public class PngBpPlugin : IObjectSafety
    {
        private string _errorMessage = string.Empty;

        public string ErrorMessage
        {
            get { return _errorMessage; }
        }

        /// <summary>
        /// Creates the PngBpObject; its objectId is the file name in the container. Null with
        /// ErrorMessage set when an argument is not valid or the content is not a PNG image.
        /// </summary>
        public object CreateObject(string objectId, string objectDescription, string sourcePngBase64, string objectFormatIdentifier)
        {
            try
            {
                objectId = Lorbenia.Beldebex.DSigner.Core.NormalizeAndValidatePath(objectId);
            }
            catch (ArgumentException ex)
            {
                _errorMessage = "PngBpPlugin.CreateObject 1: invalid ObjectId: " + ex.Message;
                return null;
            }

            try
            {
                if (!string.IsNullOrWhiteSpace(objectFormatIdentifier))
                    new Uri(objectFormatIdentifier);
            }
            catch (Exception ex)
            {
                _errorMessage = "PngBpPlugin.CreateObject 2: ObjectFormatIdentifier is not a valid Uri. Error=" + ex.ToString();
                return null;
            }

            if (!PngPlugin.IsPng(sourcePngBase64))
            {
                _errorMessage = "PngBpPlugin.CreateObject 3: Unsupported image format.";
                return null;
            }

            _errorMessage = string.Empty;
            string referenceId = string.Format("Reference-Id-{0}", Guid.NewGuid().ToString());
            return new PngBpObject(objectId, objectDescription, sourcePngBase64, objectFormatIdentifier, referenceId);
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
