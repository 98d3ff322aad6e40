/*
 * Converts a PngBpObject holding base64 PNG content into what a XAdES signature needs: one
 * xades:DataObjectFormat fragment, one ds:Reference fragment with the digest of the decoded image
 * bytes, and those bytes. SetData passes the input to processData, which stores the algorithm and
 * input, clears the previous result and calls createObjects. After that, the getters return what
 * that call produced. A successful call leaves exactly one entry in each string collection; a
 * failed call leaves them empty and puts the reason in ErrorMessage.
 */
using Lorbenia.Kep.DSigner.Digest;
using Lorbenia.Kep.DSigner.Utils;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Lorbenia.Kep.DSigner.Xades.Plugins.Png
{
    internal class PngBpMain : IPluginBp
    {
        /// <summary>
        /// createObjects reads both the algorithm and its URI, so processData sets them before
        /// calling it.
        /// </summary>
        private DigestAlgs digestAlg;
        private String digestAlgUri = "";
        private String errorMessage = "";

        private PngBpObject data = null;
        /// <summary>
        /// The getters return these collections by reference, so a later SetData clears and refills
        /// the same collection a caller may still hold.
        /// </summary>
        private StringCollection xadesDataObjectFormats = new StringCollection();
        private StringCollection dsReferences = new StringCollection();
        private byte[] objectData = null;
        private String mimeType = "image/png";


        #region IPluginBp Members

        public String ErrorMessage
        {
            get { return errorMessage; }
        }

        public Boolean SetData(Object data, DigestAlgs digestAlg)
        {
            errorMessage = "";
            // The cast is outside processData's try block, so an object of another type raises
            // InvalidCastException to the caller instead of returning false.
            if (processData((PngBpObject)data, digestAlg))
            {
                return true;
            }

            return false;
        }

        public String TypeName
        {
            get { return typeof(PngBpObject).FullName; }
        }

        public String PluginVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public String GetObjectId(Object data)
        {
            return ((PngBpObject)data).ObjectId;
        }

        public String GetObjectDescription(Object data)
        {
            return ((PngBpObject)data).ObjectDescription;
        }

        public byte[] GetObjectData()
        {
            return objectData;
        }

        public StringCollection GetXadesDataObjectFormats()
        {
            return xadesDataObjectFormats;
        }

        public StringCollection GetDSReferences()
        {
            return dsReferences;
        }

        public String GetMimeType()
        {
            return mimeType;
        }

        #endregion

        internal Boolean processData(PngBpObject data, DigestAlgs digestAlg)
        {
            this.digestAlg = digestAlg;
            this.digestAlgUri = DigestHelper.GetDigestAlgUri(this.digestAlg);

            this.data = data;
            // The previous result is reset before validation, so a failed call never leaves the
            // previous object's bytes, formats or references behind.
            objectData = null;

            xadesDataObjectFormats.Clear();
            dsReferences.Clear();

            try
            {
                // A null PngBpObject or a null SourcePngBase64 throws here, and the catch below
                // turns it into false, as it does for invalid base64 in createObjects.
                if (data.SourcePngBase64.Length == 0) // is empty
                {
                    errorMessage = "PngBpMain.processData 10 - empty input parameter: SourcePngBase64";
                    return false;
                }

                createObjects();
            }
            catch (Exception ex)
            {
                errorMessage = "PngBpMain.processData 100: " + ex.ToString();
                return false;
            }

            return true;
        }

        private void createObjects()
        {
            String xadesDOFormat = "";
            String dsReference = "";

            // The generated id links the two fragments: the ds:Reference gets Id
            // "Reference_<guid>" and the DataObjectFormat points to it with ObjectReference
            // "#Reference_<guid>".
            String objectId = String.Format("Reference_{0}", Guid.NewGuid().ToString());

            // The digest covers the decoded PNG bytes, not the base64 text. objectData is decoded
            // again from the same string below, so the digest matches GetObjectData byte for byte.
            String sourcePngBase64Digest = XmlHelper.FormatBase64(DigestHelper.ComputeDigest(Convert.FromBase64String(data.SourcePngBase64), digestAlg));

            StringWriter sw = new StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);

            // Create XadesDataObjectFormat
            xw.WriteStartElement("xades:DataObjectFormat");
            xw.WriteAttributeString("ObjectReference", "#" + objectId);
            // Description and ObjectIdentifier are optional and are left out when null or empty;
            // MimeType is always written.
            if (!string.IsNullOrEmpty(data.ObjectDescription)) xw.WriteElementString("xades:Description", data.ObjectDescription);
            if (!string.IsNullOrEmpty(data.ObjectFormatIdentifier)) { xw.WriteStartElement("xades:ObjectIdentifier"); xw.WriteElementString("xades:Identifier", data.ObjectFormatIdentifier); xw.WriteEndElement(); }
            xw.WriteElementString("xades:MimeType", mimeType);
            xw.WriteEndElement();
            xw.Close();

            xadesDOFormat = sw.ToString();

            sw = new StringWriter();
            xw = new XmlTextWriter(sw);

            // Create DSReference
            xw.WriteStartElement("ds:Reference");
            xw.WriteAttributeString("Id", objectId);
            xw.WriteAttributeString("URI", XmlHelper.UriEncode(data.ObjectId));
            xw.WriteStartElement("ds:DigestMethod");
            xw.WriteAttributeString("Algorithm", digestAlgUri);
            xw.WriteEndElement();
            xw.WriteElementString("ds:DigestValue", sourcePngBase64Digest);
            xw.WriteEndElement();
            xw.Close();

            dsReference = sw.ToString();

            // The collections are filled only after every earlier step has succeeded, so an
            // exception midway leaves them empty.
            objectData = Convert.FromBase64String(data.SourcePngBase64);

            xadesDataObjectFormats.Add(xadesDOFormat);
            dsReferences.Add(dsReference);
        }

    }
}
