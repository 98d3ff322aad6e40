/*
 * Holds one PNG object's id, description, base64 image and format identifier, set only in the
 * constructor and read through getters. It derives from MarshalByRefObject, so a caller in another
 * application domain reaches the instance by reference rather than by copy.
 * PngBpPlugin.CreateObject creates these instances once their values pass its checks.
 */
using System;

namespace Lorbenia.Kep.DSigner.Xades.Plugins.Png
{
    internal class PngBpObject : MarshalByRefObject
    {
        private string objectId = "";
        private string objectDescription = "";
        private string sourcePngBase64 = "";
        private string objectFormatIdentifier = "";

        public PngBpObject(string objectId, string objectDescription, string sourcePngBase64, string objectFormatIdentifier)
        {
            this.objectId = objectId;
            this.objectDescription = objectDescription;
            this.objectFormatIdentifier = objectFormatIdentifier;
            this.sourcePngBase64 = sourcePngBase64;

        }

        public string ObjectId
        {
            get { return objectId; }
        }
        public string ObjectDescription
        {
            get { return objectDescription; }
        }
        public string SourcePngBase64
        {
            get { return sourcePngBase64; }
        }
        public string ObjectFormatIdentifier
        {
            get { return objectFormatIdentifier; }
        }

        /// <summary>
        /// The pairs are separated only by newlines, the last value has none after it, and the full
        /// base64 image is included.
        /// </summary>
        public override string ToString()
        {
            string nl = Environment.NewLine;
            return String.Format("objectId={0}objectDescription={1}sourcePngBase64={2}objectFormatIdentifier={3}",
                objectId + nl, objectDescription + nl, sourcePngBase64 + nl, objectFormatIdentifier);
        }

    }
}
