using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    /// <summary>
    /// COM factory of the XAdES (non-BP) signer's PNG objects (DSig.PngPlugin): creates the
    /// PngObject that XadesSig.AddObject takes and PngMain shows.
    /// </summary>
    [Guid("3C5E2B1A-7D4F-4E9B-9A61-2F0C8B7D5E41")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [ProgId("DSig.PngPlugin")]
    public class PngPlugin : IObjectSafety
    {
        private string _errorMessage = string.Empty;

        public string ErrorMessage
        {
            get { return _errorMessage; }
        }

        /// <summary>
        /// Creates the PngObject; null with ErrorMessage set when an argument is not valid or the
        /// content is not a PNG image.
        /// </summary>
        public object CreateObject(string objectId, string objectDescription, string sourcePngBase64, string objectFormatIdentifier)
        {
            if (string.IsNullOrWhiteSpace(objectDescription))
            {
                _errorMessage = "PngPlugin.CreateObject 1: invalid ObjectDescription: " + objectDescription;
                return null;
            }

            // The id becomes the Id of a ds:Object.
            if (string.IsNullOrEmpty(objectId) || !Regex.IsMatch(objectId, @"^[a-zA-Z_][a-zA-Z0-9.\-_]*$"))
            {
                _errorMessage = "PngPlugin.CreateObject 2: invalid ObjectId: " + objectId;
                return null;
            }

            try
            {
                new Uri(objectFormatIdentifier);
            }
            catch (Exception ex)
            {
                _errorMessage = "PngPlugin.CreateObject 3: ObjectFormatIdentifier is not a valid Uri. Error=" + ex.ToString();
                return null;
            }

            if (!IsPng(sourcePngBase64))
            {
                _errorMessage = "PngPlugin.CreateObject 4: Unsupported image format.";
                return null;
            }

            _errorMessage = string.Empty;
            return new PngObject(objectId, objectDescription, sourcePngBase64, objectFormatIdentifier);
        }

        /// <summary>
        /// True when the base64 text decodes to an image whose format is PNG.
        /// </summary>
        internal static bool IsPng(string sourcePngBase64)
        {
            try
            {
                using (var image = System.Drawing.Image.FromStream(new MemoryStream(Convert.FromBase64String(sourcePngBase64))))
                    return System.Drawing.Imaging.ImageFormat.Png.Equals(image.RawFormat);
            }
            catch
            {
                return false;
            }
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
