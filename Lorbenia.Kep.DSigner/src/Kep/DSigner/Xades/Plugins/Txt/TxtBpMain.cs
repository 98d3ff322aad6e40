/*
 * Converts a TxtBpObject holding plain text into what a XAdES signature needs: one
 * xades:DataObjectFormat fragment, one ds:Reference fragment with the digest of the text's UTF-8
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
using System.Text;
using System.Xml;

namespace Lorbenia.Kep.DSigner.Xades.Plugins.Txt
{
    internal class TxtBpMain : IPluginBp
    {
        private DigestAlgs digestAlg;
        private String digestAlgUri = "";
        private String errorMessage = "";

        private TxtBpObject                data                      = null;
        /// <summary>
        /// The getters return these collections by reference, so the next SetData clears and
        /// refills the same collection a caller may still hold.
        /// </summary>
        private StringCollection           xadesDataObjectFormats    = new StringCollection();
        private StringCollection           dsReferences              = new StringCollection();
        private byte[]                     objectData                = null;
        /// <summary>
        /// The charset is declared as UTF-8 because createObjects digests and returns the
        /// Encoding.UTF8 bytes of SourceTxt; this value and that encoding must change together.
        /// </summary>
        private String                     mimeType                  = "text/plain; charset=UTF-8";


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
              if (processData((TxtBpObject)data, digestAlg))
              {
                 return true;
              }

              return false;
          }

          public String TypeName
          {
            get { return typeof(TxtBpObject).FullName; }
          }

          public String PluginVersion
          {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
          }

          public String GetObjectId(Object data)
          {
            return ((TxtBpObject)data).ObjectId;
          }

          public String GetObjectDescription(Object data)
          {
            return ((TxtBpObject)data).ObjectDescription;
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

          internal Boolean processData(TxtBpObject data, DigestAlgs digestAlg)
          {
              this.digestAlg = digestAlg;
              this.digestAlgUri = DigestHelper.GetDigestAlgUri(this.digestAlg);

              this.data            = data;
              // The previous result is reset before validation, so a failed call never leaves the
              // previous object's bytes, formats or references behind.
              objectData           = null;

              xadesDataObjectFormats.Clear();
              dsReferences.Clear();

              try
              {
                 // Only the empty string is refused here; whitespace-only text passes. A null
                 // SourceTxt or null data throws, and the catch below turns that into false.
                 if (data.SourceTxt.Length == 0) // is empty
                 {
                     errorMessage = "TxtBpMain.processData 10 - empty input parameter: SourceTxt";
                     return false;
                 }

                 createObjects();
              }
              catch (Exception ex)
              {
                  errorMessage = "TxtBpMain.processData 100: " + ex.ToString();
                  return false;
              }

              return true;
          }

          private void createObjects()
          {
              String xadesDOFormat      = "";
              String dsReference        = "";

              // The generated id links the fragments: the ds:Reference gets Id "Reference_<guid>"
              // and the DataObjectFormat points to it with ObjectReference "#Reference_<guid>".
              String objectId         = String.Format("Reference_{0}", Guid.NewGuid().ToString());

              // Encoding.UTF8.GetBytes writes no byte-order mark, so the digest covers exactly the
              // text's UTF-8 bytes; for example, "é" contributes the two bytes C3 A9.
              String sourceTxtDigest  = XmlHelper.FormatBase64(DigestHelper.ComputeDigest(Encoding.UTF8.GetBytes(data.SourceTxt), digestAlg));

              StringWriter  sw = new StringWriter();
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
              // URI carries the caller's ObjectId as passed through XmlHelper.UriEncode, while Id
              // carries the generated value the DataObjectFormat points to.
              xw.WriteAttributeString("URI", XmlHelper.UriEncode(data.ObjectId));
              xw.WriteStartElement("ds:DigestMethod");
              xw.WriteAttributeString("Algorithm", digestAlgUri);
              xw.WriteEndElement();
              xw.WriteElementString("ds:DigestValue", sourceTxtDigest);
              xw.WriteEndElement();
              xw.Close();

              dsReference = sw.ToString();

              // The text is encoded the same way as for the digest above, so GetObjectData returns
              // exactly the bytes that were digested.
              objectData = Encoding.UTF8.GetBytes(data.SourceTxt);

              // The collections are filled only after every earlier step has succeeded, so an
              // exception midway leaves them empty.
              xadesDataObjectFormats.Add(xadesDOFormat);
              dsReferences.Add(dsReference);
          }

    }
}
