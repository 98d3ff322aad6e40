/*
 * Checks the caller's arguments for a PNG object and wraps them in a PngBpObject, which
 * PngBpMain.SetData later consumes. The checks run in order: file-name and path characters and
 * META-INF in objectId, a rooted objectId, an optional format identifier that must parse as an
 * absolute Uri, then data that must decode as PNG. The first check that fails sets errorMessage
 * and returns null. Both classes derive from MarshalByRefObject, so they can be used by reference
 * across application domains.
 */
using System;
using System.IO;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
    // realizuje dodatocne CreateObject(...) metodu na pre PKI:PNG objekty
    public class PngBpPlugin : MarshalByRefObject, IPngBpPlugin
    {
        public PngBpPlugin()
        {
        }

        private Boolean isStringNullOrEmpty(String str)
        {
            if (str == null)
                return true;
            if (str.Trim().Length == 0)
                return true;

            return false;
        }

        public Object CreateObject(String objectId, String objectDescription,
            String sourcePngBase64, String objectFormatIdentifier, out String errorMessage)
        {
            // Calls on the same instance run one at a time.
            lock (this)
            {
                errorMessage = "";
                // The META-INF test is case-insensitive through ToUpper, so "meta-inf/a.png" is
                // rejected; an objectId with no directory part skips the path-character test.
                if (Path.GetFileName(objectId).IndexOfAny(Path.GetInvalidFileNameChars()) > -1
                    || (Path.GetDirectoryName(objectId) != null && Path.GetDirectoryName(objectId).IndexOfAny(Path.GetInvalidPathChars()) > -1)
                    || objectId.ToUpper().Contains("META-INF"))
                {
                    errorMessage = "PngBpPlugin.CreateObject 2: objectId=" + objectId + " has some invalid characters not allowed for filename or path.";
                    return null;
                }
                // Only relative ids pass, for example "img/a.png"; "/a.png" or "C:\a.png" get
                // error 3.
                if (Path.IsPathRooted(objectId))
                {
                    errorMessage = "PngBpPlugin.CreateObject 3: objectId=" + objectId + " contains a root.";
                    return null;
                }

                try
                {
                    if (!String.IsNullOrEmpty(objectFormatIdentifier))
                        new Uri(objectFormatIdentifier);
                }
                catch (Exception e)
                {
                    errorMessage = "PngBpPlugin.CreateObject 4: objectFormatIdentifier is incorrect Uri. Error=" + e.ToString();
                    return null;
                }

                if (!detectImageType(sourcePngBase64))
                {
                    errorMessage = "PngBpPlugin.CreateObject 5: Unsupported image format.";
                    return null;
                }

                errorMessage = "";
                return new PngBpObject(objectId, objectDescription, sourcePngBase64, objectFormatIdentifier);
            }
        }

        /// <summary>
        /// Decodes the base64 and lets System.Drawing read the image; bad base64, a null string or
        /// data that is not an image all throw and give false, and a valid JPEG decodes but fails
        /// the RawFormat comparison.
        /// </summary>
        private Boolean detectImageType(String sourcePngBase64)
        {
            try
            {
                System.Drawing.Imaging.ImageFormat format = new System.Drawing.Bitmap(new MemoryStream(Convert.FromBase64String(sourcePngBase64))).RawFormat;
                if (!System.Drawing.Imaging.ImageFormat.Png.Equals(format))
                    return false;
            }
            catch
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Holder that is filled once by the constructor and exposes getters only.
    /// </summary>
    internal class PngBpObject : MarshalByRefObject
    {
        private String objectId = "";
        private String objectDescription = "";
        private String sourcePngBase64 = "";
        private String objectFormatIdentifier = "";

        public PngBpObject(String objectId, String objectDescription,
            String sourcePngBase64, String objectFormatIdentifier)
        {
            this.objectId = objectId;
            this.objectDescription = objectDescription;
            this.objectFormatIdentifier = objectFormatIdentifier;
            this.sourcePngBase64 = sourcePngBase64;
        }

        public String ObjectId
        {
            get { return objectId; }
        }
        public String ObjectDescription
        {
            get { return objectDescription; }
        }
        public String SourcePngBase64
        {
            get { return sourcePngBase64; }
        }
        public String ObjectFormatIdentifier
        {
            get { return objectFormatIdentifier; }
        }
        /// <summary>
        /// Each value except the last has a newline appended as an argument, so the output prints
        /// one field per line.
        /// </summary>
        public override string ToString() // pre debuggovanie
        {
            string nl = Environment.NewLine;
            return String.Format("objectId={0}" + "objectDescription={1}" + "sourcePngBase64={2}" + "objectFormatIdentifier={3}",
                objectId + nl, objectDescription + nl, sourcePngBase64 + nl, objectFormatIdentifier);
        }
    }
}
