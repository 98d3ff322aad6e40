/*
 * Checks the arguments for a PNG object used by PngMain and wraps them in a PngObject. It is
 * stricter than PngBpPlugin: the description must not be blank, objectId must match a fixed
 * pattern, and the format identifier is required and must be an absolute URI. The data must also
 * decode as a PNG. The first check that fails sets errorMessage and returns null.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Drawing;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
    // realizuje dodatocne CreateObject(...) metodu na pre PKI:PNG objekty
    public class PngPlugin : MarshalByRefObject, IPngPlugin
    {
        public PngPlugin()
        {
        }

        /// <summary>
        /// Whitespace counts as empty, so "  " is rejected just like null or "".
        /// </summary>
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
                if (isStringNullOrEmpty(objectDescription))
                {
                    errorMessage = "PngPlugin.CreateObject 1: objectDescription=" + objectDescription + " is empty.";
                    return null;
                }

                // "img_1.png" matches, while "1img", "a b" or "a/b" fail, because the first
                // character must be a letter or underscore and the rest may only be letters,
                // digits, '.', '-' or '_'.
                Regex regExpForObject = new Regex(@"^([a-zA-Z_][a-zA-Z0-9.\-_]*)$");
                if (isStringNullOrEmpty(objectId) || !regExpForObject.IsMatch(objectId))
                {
                    errorMessage = @"PngPlugin.CreateObject 2: objectId=" + objectId + @" has some invalid characters. Allowed regex characters are ^([a-zA-Z_][a-zA-Z0-9.\-_]*)$";
                    return null;
                }

                // try / catch pouzijem pre skontrolovanie ci je to Uri
                String tagName = "objectFormatIdentifier";
                try
                {
                    // Unlike PngBpPlugin there is no empty check, so new Uri throws on null or
                    // empty and the identifier is effectively required; relative values such as
                    // "png" also fail.
                    new Uri(objectFormatIdentifier);
                }
                catch (Exception e)
                {
                    errorMessage = @"PngPlugin.CreateObject 4: " + tagName + " is incorrect Uri. Error=" + e.ToString();
                    return null;
                }

                if (!detectImageType(sourcePngBase64))
                {
                    errorMessage = "PngPlugin.CreateObject 5: Unsupported image format.";
                    return null;
                }
                
                errorMessage = "";
                return new PngObject(objectId, objectDescription, sourcePngBase64, objectFormatIdentifier);
            }
        }

        /// <summary>
        /// Any decoding failure or non-image data returns false through the catch; a valid image in
        /// another format decodes but fails the Png comparison.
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
    /// Holder for the values PngMain.createObjects reads; it is filled once by the constructor and
    /// has getters only.
    /// </summary>
    internal class PngObject : MarshalByRefObject
    {
        private String objectId = "";
        private String objectDescription = "";
        private String sourcePngBase64 = "";
        private String objectFormatIdentifier = "";

        public PngObject(String objectId, String objectDescription,
            String sourcePngBase64, String objectFormatIdentifier)
        {
            this.objectId = objectId;
            this.objectDescription = objectDescription;
            this.sourcePngBase64 = sourcePngBase64;
            this.objectFormatIdentifier = objectFormatIdentifier;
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
