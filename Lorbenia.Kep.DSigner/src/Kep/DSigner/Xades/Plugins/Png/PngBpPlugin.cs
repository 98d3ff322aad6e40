/*
 * Validates the arguments for a PNG object and returns a new PngBpObject only when every check
 * passes. Each failed check throws a SignatureException with ErrorCode.OBJECT_ERROR and a numbered
 * detail message. The checks run in a fixed order: invalid characters or META-INF in the object
 * id, a rooted id, the format identifier as a URI, then whether the data decodes to a PNG image.
 */
using Lorbenia.Kep.DSigner.Error;
using System;
using System.Drawing;
using System.IO;

namespace Lorbenia.Kep.DSigner.Xades.Plugins.Png
{
    internal class PngBpPlugin : MarshalByRefObject, IPngBpPlugin
    {
        private bool isStringNullOrEmpty(string str)
        {
            if (str == null) return true;
            if (str.Trim().Length == 0) return true;
            return false;
        }
        public object CreateObject(string objectId, string objectDescription, string sourcePngBase64, string objectFormatIdentifier)
        {
            // Locking on the instance lets only one CreateObject call at a time run on the same
            // plugin object.
            lock (this)
            {
                // The file-name part and the directory part are checked against separate character
                // sets, and "META-INF" is matched in any letter case, so "meta-inf/a.png" is
                // rejected while "docs/a.png" passes.
                if (Path.GetFileName(objectId).IndexOfAny(Path.GetInvalidFileNameChars()) > -1 ||
                    ((Path.GetDirectoryName(objectId) != null && Path.GetDirectoryName(objectId).IndexOfAny(Path.GetInvalidPathChars()) > -1) ||
                    objectId.ToUpper().Contains("META-INF")))
                {
                    throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR),
                        "PngBpPlugin.CreateObject 2: objectId=" + objectId + " has some invalid characters not allowed for filename or path.");

                }
                // An id such as "C:\\img.png" is rejected, so only relative ids get through.
                if (Path.IsPathRooted(objectId))
                {
                    throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR),
                        "PngBpPlugin.CreateObject 3: objectId=" + objectId + " contains a root.");
                }
                try
                {
                    // The format identifier is optional here. When it is given, it must parse as
                    // an absolute URI, because new Uri(string) throws for relative text such as
                    // "png".
                    if (!String.IsNullOrEmpty(objectFormatIdentifier))
                    {
                        new Uri(objectFormatIdentifier);
                    }
                }
                catch (Exception e)
                {
                    throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR),
                        "PngBpPlugin.CreateObject 4: objectFormatIdentifier is incorrect Uri. Error=" + e.ToString());
                }

                if (!detectImageType(sourcePngBase64))
                {
                    throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR),
                        "PngBpPlugin.CreateObject 5: Unsupported image format.");
                }

                return new PngBpObject(objectId, objectDescription, sourcePngBase64, objectFormatIdentifier);
            }
        }

        /// <summary>
        /// Returns true only if the decoded bytes load as a Bitmap whose RawFormat is PNG. Bad
        /// base64, unreadable data or another image type all return false.
        /// </summary>
        private bool detectImageType(string sourcePngBase64)
        {
            try
            {
                Bitmap pic = new Bitmap(new MemoryStream(Convert.FromBase64String(sourcePngBase64)));

                if (!System.Drawing.Imaging.ImageFormat.Png.Equals(pic.RawFormat))
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
