/*
 * Turns a validated TxtBpObject into the pieces a signer needs for a detached signature over plain
 * text. SetData casts the input and runs processData, which resets all state and then calls
 * createObjects. createObjects digests the UTF-8 bytes of the text and builds one
 * xades:DataObjectFormat fragment and one ds:Reference fragment, linked by a fresh reference Id.
 * It also keeps the same bytes as the object data. The getters return only what the latest SetData
 * produced, so SetData must run first; before that, GetObjectData returns null and both
 * collections are empty.
 */
namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
  using System;
  using System.Collections.Specialized;
  using System.Xml;
  using System.Reflection;
  using Lorbenia.Beldebex.DSignerSvrXades.Plugin;

  [PluginDescriptionAttribute("DSignerSvrXades Txt Bp plugin.")]
  public class TxtBpMain : IPluginBp
  {
    private string b64AlgUri      = "http://www.w3.org/2000/09/xmldsig#base64";
    private string digestAlgUri   = "";
    /// <summary>
    /// Digest algorithm of the latest SetData call; createObjects reads it together with
    /// digestAlgUri.
    /// </summary>
    private Core.DigestAlgs digestAlg;
    private string errorMessage    = "";
    /// <summary>
    /// Input of the latest SetData call; createObjects reads its fields.
    /// </summary>
    private TxtBpObject data;
    /// <summary>
    /// UTF-8 bytes of SourceTxt; set only once createObjects succeeds, and null after a failed
    /// SetData.
    /// </summary>
    private byte[] objectData;
    /// <summary>
    /// Each of these collections holds at most one item after SetData. The getters hand out these
    /// same instances, so a later SetData clears lists a caller still holds.
    /// </summary>
    private StringCollection xadesDataObjectFormats = new StringCollection();
    private StringCollection dsReferences           = new StringCollection();
    /// <summary>
    /// Written into the DataObjectFormat's MimeType and returned by GetMimeType, so both always
    /// agree.
    /// </summary>
    private string mimeType = "text/plain; charset=UTF-8";

    public string ErrorMessage
    { 
      get{return this.errorMessage;}
    }

    /// <summary>
    /// The cast runs before processData's try block, so a non-TxtBpObject argument throws
    /// InvalidCastException to the caller instead of setting ErrorMessage.
    /// </summary>
    public bool SetData(object data, Core.DigestAlgs digestAlg)
    {
      this.errorMessage    = "";
      if(this.processData((TxtBpObject) data, digestAlg))
        return true;
      else
        return false;
    }

    /// <summary>
    /// Full name of the input type that SetData accepts.
    /// </summary>
    public string TypeName
    {
      get{return typeof(TxtBpObject).FullName;}
    }

    public string PluginVersion
    {
      get{return Assembly.GetExecutingAssembly().GetName().Version.ToString();}
    }

    public string GetObjectId(object data)
    {
      return ((TxtBpObject) data).ObjectId;
    }

    public string GetObjectDescription(object data)
    {
      return ((TxtBpObject) data).ObjectDescription;
    }

    /// <summary>
    /// Returns the stored array itself, not a copy.
    /// </summary>
    public byte[] GetObjectData()
    {
      return this.objectData;
    }

    public StringCollection GetXadesDataObjectFormats()
    {
      return this.xadesDataObjectFormats;
    }

    public StringCollection GetDSReferences()
    {
      return this.dsReferences;
    }

    public string GetMimeType()
    {
      return mimeType;
    }

    /// <summary>
    /// Returns false with errorMessage set on failure. Every result field is reset before
    /// validation, so a failed call leaves no output from an earlier call.
    /// </summary>
    internal bool processData(TxtBpObject data, Core.DigestAlgs digestAlg)
    {
      this.digestAlg             = digestAlg;
      this.digestAlgUri          = Core.GetDigestAlgUri(this.digestAlg);
      this.data                  = data;
      this.objectData            = null;

      this.xadesDataObjectFormats.Clear();
      this.dsReferences.Clear();
      try
      {
        // An empty text gets its own error code, 10; a null SourceTxt throws here and is reported
        // as code 100 by the catch below.
        if(this.data.SourceTxt.Length == 0)
        {
          this.errorMessage   = "TxtBpMain.processData 10 - empty input parameter: SourceTxt";
          return false;
        }

        createObjects();
      }
      catch(Exception e)
      {
        // e.ToString() includes the exception type, its message and the stack trace.
        this.errorMessage   = "TxtBpMain.processData 100: "+e.ToString();
        return false;
      }

      return true;
    }


    /// <summary>
    /// Builds both fragments, and only then stores the data and adds to the collections, so an
    /// exception midway adds nothing.
    /// </summary>
    private void createObjects()
    {
      string xadesDataObjectFormatsItem = "";
      string dsReferencesItem     = "";
      // A new GUID per call, so each SetData yields a unique Id; the DataObjectFormat refers to it
      // as "#"+dsRefId.
      string dsRefId              = String.Format("Reference_{0}", Guid.NewGuid().ToString());
      // The digest is taken over the exact UTF-8 bytes later returned by GetObjectData, so the
      // signed reference matches the data handed to the signer.
      string contentDigest        = Core.FormatBase64(Core.ComputeDigest(System.Text.Encoding.UTF8.GetBytes(data.SourceTxt), digestAlg));

      // Create XadesDataObjectFormat
      System.IO.StringWriter sw   = new System.IO.StringWriter();
      XmlTextWriter dsXmlTextWriter;
      dsXmlTextWriter             = new XmlTextWriter(sw);
      dsXmlTextWriter.WriteStartElement("xades:DataObjectFormat");
      dsXmlTextWriter.WriteAttributeString("ObjectReference", "#"+dsRefId);
      // Description and ObjectIdentifier are written only when non-empty, since both inputs are
      // optional here.
      if(!String.IsNullOrEmpty(data.ObjectDescription))
        dsXmlTextWriter.WriteElementString("xades:Description", data.ObjectDescription);
      if(!String.IsNullOrEmpty(data.ObjectFormatIdentifier))
      {
        dsXmlTextWriter.WriteStartElement("xades:ObjectIdentifier");
        dsXmlTextWriter.WriteElementString("xades:Identifier",data.ObjectFormatIdentifier);
        dsXmlTextWriter.WriteEndElement();
      }
      dsXmlTextWriter.WriteElementString("xades:MimeType", this.mimeType);
      dsXmlTextWriter.WriteEndElement();
      dsXmlTextWriter.Close();
      xadesDataObjectFormatsItem    = sw.ToString();

      // Create DSReferences
      sw                 = new System.IO.StringWriter();
      dsXmlTextWriter    = new XmlTextWriter(sw);
      dsXmlTextWriter.WriteStartElement("ds:Reference");
      dsXmlTextWriter.WriteAttributeString("Id", dsRefId);
      // The reference URI is the object id run through Core.UriEncode, so it points at the
      // detached object and not at an element Id.
      dsXmlTextWriter.WriteAttributeString("URI", Core.UriEncode(data.ObjectId));
      dsXmlTextWriter.WriteStartElement("ds:DigestMethod");
      dsXmlTextWriter.WriteAttributeString("Algorithm", this.digestAlgUri);
      dsXmlTextWriter.WriteEndElement();
      dsXmlTextWriter.WriteElementString("ds:DigestValue", contentDigest);
      dsXmlTextWriter.WriteEndElement();
      dsXmlTextWriter.Close();
      dsReferencesItem = sw.ToString();

      // The same encoding as the digest; switching one without the other would break the digest
      // match.
      this.objectData = System.Text.Encoding.UTF8.GetBytes(data.SourceTxt);
      this.xadesDataObjectFormats.Add(xadesDataObjectFormatsItem);
      this.dsReferences.Add(dsReferencesItem);
    }
  }
}
