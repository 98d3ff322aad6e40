/*
 * Validates nothing itself; it turns a PngBpObject into the XAdES pieces of one signature
 * reference and hands them out through the getters. SetData calls processData, which resets all
 * per-call state and then runs createObjects. createObjects writes one xades:DataObjectFormat and
 * one ds:Reference whose DigestValue is the digest of the decoded PNG bytes, and it keeps those
 * bytes for GetObjectData. The getters only show what the last SetData produced, so SetData must
 * be called first. The collections are filled only at the end of createObjects, so a failed call
 * leaves them empty and objectData null.
 */
using System;
using System.Collections.Specialized;
using System.Xml;
using System.IO;
using Lorbenia.Beldebex.DSignerSvrXades.Plugin;
using System.Reflection;
using System.Security.Cryptography;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
    [PluginDescription("DSignerSvrXades Png Bp plugin.")]
    public class PngBpMain: IPluginBp
    {
        private Core.DigestAlgs digestAlg;
        /// <summary>
        /// Object from the last SetData; createObjects reads its fields.
        /// </summary>
        private PngBpObject data;
        /// <summary>
        /// Decoded PNG bytes, set by createObjects; processData resets it to null, so it stays null
        /// after a failed call.
        /// </summary>
        private Byte[] objectData;

        public String ErrorMessage
        {
            get { return errorMessage; }
        }

        /// <summary>
        /// The cast happens before processData's try block, so passing an object that is not a
        /// PngBpObject throws to the caller instead of setting ErrorMessage.
        /// </summary>
        public Boolean SetData(Object data, Core.DigestAlgs digestAlg)
        {
            errorMessage = "";
            if (processData((PngBpObject)data, digestAlg) == true)
                return true;

            return false;
        }

        /// <summary>
        /// Full name of the object type this plugin consumes, which is the type
        /// PngBpPlugin.CreateObject returns.
        /// </summary>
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

        /// <summary>
        /// Returns the stored array itself, so a caller that changes it changes what later calls
        /// see.
        /// </summary>
        public Byte[] GetObjectData()
        {
            return this.objectData;
        }

        /// <summary>
        /// Live collection: the next SetData clears and refills this same instance.
        /// </summary>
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

        /// <summary>
        /// Every field that createObjects fills is reset here first, so nothing from an earlier
        /// call survives a failure.
        /// </summary>
        internal Boolean processData(PngBpObject data, Core.DigestAlgs digestAlg)
        {
            this.digestAlg = digestAlg;
            digestAlgUri = Core.GetDigestAlgUri(this.digestAlg);

            this.data = data;
            objectData = null;

            xadesDataObjectFormats.Clear();
            dsReferences.Clear();

            try
            {
                // A null SourcePngBase64 throws here inside the try and is reported as error 100
                // rather than error 10.
                if (data.SourcePngBase64.Length == 0)
                {
                    errorMessage = "PngBpMain.processData 10 - empty input parameter: SourcePngBase64";
                    return false;
                }

                createObjects();
            }
            catch (Exception exc)
            {
                errorMessage = "PngBpMain.processData 100: " + exc.ToString();
                return false;
            }

            return true;
        }

        private void createObjects()
        {
            String DataObjectFormat = "";
            String Reference = "";

            // A fresh GUID per call links the two fragments: the DataObjectFormat's
            // ObjectReference "#Reference_<guid>" points at the ds:Reference carrying Id
            // "Reference_<guid>".
            String ReferenceId = String.Format("Reference_{0}", System.Guid.NewGuid().ToString());
            // Despite its name, Id is the base64 digest of the decoded PNG bytes and becomes the
            // DigestValue below; bad base64 throws here and ends as error 100.
            String Id = Core.FormatBase64(Core.ComputeDigest(Convert.FromBase64String(data.SourcePngBase64), digestAlg));

            StringWriter sw = new StringWriter();
            XmlTextWriter xtw = new XmlTextWriter(sw);
            xtw.WriteStartElement("xades:DataObjectFormat");
            xtw.WriteAttributeString("ObjectReference", "#" + ReferenceId);
            // Description and ObjectIdentifier are optional and left out when null or empty;
            // MimeType is always written.
            if (!String.IsNullOrEmpty(data.ObjectDescription))
            {
                xtw.WriteElementString("xades:Description", data.ObjectDescription);
            }
            if (!String.IsNullOrEmpty(data.ObjectFormatIdentifier))
            {
                xtw.WriteStartElement("xades:ObjectIdentifier");
                xtw.WriteElementString("xades:Identifier", data.ObjectFormatIdentifier);
                xtw.WriteEndElement();
            }

            xtw.WriteElementString("xades:MimeType", mimeType);
            xtw.WriteEndElement();
            xtw.Close();
            DataObjectFormat = sw.ToString();

            sw = new StringWriter();
            xtw = new XmlTextWriter(sw);
            xtw.WriteStartElement("ds:Reference");
            xtw.WriteAttributeString("Id", ReferenceId);
            // URI is the encoded ObjectId with no leading "#", unlike the ObjectReference above.
            xtw.WriteAttributeString("URI", Core.UriEncode(data.ObjectId));

            xtw.WriteStartElement("ds:DigestMethod");
            xtw.WriteAttributeString("Algorithm", digestAlgUri);
            xtw.WriteEndElement(); // ds:DigestMethod
            xtw.WriteElementString("ds:DigestValue", Id);

            xtw.WriteEndElement(); // ds:Reference
            xtw.Close();
            Reference = sw.ToString();

            // The base64 is decoded again here to keep the raw bytes that GetObjectData returns.
            objectData = Convert.FromBase64String(data.SourcePngBase64);
            
            xadesDataObjectFormats.Add(DataObjectFormat);
            dsReferences.Add(Reference);
        }

        #region Namespace section
        private String b64AlgUri = "http://www.w3.org/2000/09/xmldsig#base64";
        #endregion

        private String digestAlgUri = "";
        private String errorMessage = "";
        private StringCollection xadesDataObjectFormats = new StringCollection();
        private StringCollection dsReferences = new StringCollection();
        private String mimeType = "image/png";
    }
}
