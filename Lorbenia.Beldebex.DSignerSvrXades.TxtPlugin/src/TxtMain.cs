/*
 * Turns a TxtObject into the XML-DSig and XAdES fragments that embed plain text inside the
 * signature. SetData runs processData, which resets state and calls createObjects. createObjects
 * always emits two ds:Object items: the Base64 text and an XML verification object that points at
 * it. For each of them, it emits a DataObjectFormat and a Reference. The envelope namespace picks
 * the layout: for EnvelopeNS20, the References target the objects directly; for any other value,
 * two ds:Manifest items sit between the References and the objects. Across all collections, item 0
 * is the text and item 1 is the verification data.
 */
namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
  using System;
  using System.Collections.Specialized;
  using System.Xml;
  using System.Reflection;
  using Lorbenia.Beldebex.DSignerSvrXades.Plugin;

  [PluginDescriptionAttribute("DSignerSvrXades Txt plugin.")]
  public class TxtMain : IPlugin
  {
    /// <summary>
    /// Declared on each ds:Object and ds:Manifest, so each fragment can be canonicalized
    /// standalone.
    /// </summary>
    private string dsNS             = "http://www.w3.org/2000/09/xmldsig#";
    /// <summary>
    /// Used both as the default namespace of TXTVerificationData and as the Identifier of the
    /// second DataObjectFormat.
    /// </summary>
    private string verificationDataNS10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_txt/v1.0";
    private string b64AlgUri        = "http://www.w3.org/2000/09/xmldsig#base64";
    private string digestAlgUri     = "";
    /// <summary>
    /// A whole attribute declaration, such as xmlns:p="uri", inserted verbatim into start tags;
    /// createObjects also cuts the URI out of it.
    /// </summary>
    private string envelopeNS      = "";
    private Core.DigestAlgs digestAlg;
    private string errorMessage      = "";
    private TxtObject data;
    /// <summary>
    /// Filled only by createObjects, and only at its very end, with content items placed before
    /// verification items.
    /// </summary>
    private StringCollection dsObjects      = new StringCollection();
    private StringCollection dsManifests   = new StringCollection();
    private StringCollection xadesDataObjectFormats = new StringCollection();
    private StringCollection dsReferences           = new StringCollection();


    /// <summary>
    /// Only EnvelopeNS20 is compared against; every other envelope URI takes the manifest layout.
    /// </summary>
    internal class EnvelopeNamespaces
    {
      internal const string EnvelopeNS10         = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.0";
      internal const string EnvelopeNS11         = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.1";
      internal const string EnvelopeNS20         = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v2.0";
    }

    public string ErrorMessage
    { 
      get{return this.errorMessage;}
    }

    /// <summary>
    /// The cast runs outside processData's try block, so a non-TxtObject argument throws instead of
    /// setting ErrorMessage.
    /// </summary>
    public bool SetData(object data, Core.DigestAlgs digestAlg, string envelopeNS)
    {
      this.errorMessage     = "";
      if(this.processData((TxtObject) data, digestAlg, envelopeNS))
        return true;
      else
        return false;
    }

    public string TypeName
    {
      get{return typeof(TxtObject).FullName;}
    }

    public string PluginVersion
    {
      get{return Assembly.GetExecutingAssembly().GetName().Version.ToString();}
    }

    public string GetObjectId(object data)
    {
      return ((TxtObject) data).ObjectId;
    }

    public string GetObjectDescription(object data)
    {
      return ((TxtObject) data).ObjectDescription;
    }

    /// <summary>
    /// These getters return the live collections, which the next SetData clears.
    /// </summary>
    public StringCollection GetDSObjects()
    {
      return this.dsObjects;
    }

    public StringCollection GetDSManifests()
    {
      return this.dsManifests;
    }

    public StringCollection GetXadesDataObjectFormats()
    {
      return this.xadesDataObjectFormats;
    }

    public StringCollection GetDSReferences()
    {
      return this.dsReferences;
    }

    /// <summary>
    /// A null envelopeNS or null SourceTxt throws inside the try block and is reported as code 100.
    /// An empty SourceTxt is reported as code 10.
    /// </summary>
    internal bool processData(TxtObject data, Core.DigestAlgs digestAlg, string envelopeNS)
    {
      this.envelopeNS            = envelopeNS;
      this.digestAlg              = digestAlg;
      this.digestAlgUri           = Lorbenia.Beldebex.DSignerSvrXades.Core.GetDigestAlgUri(this.digestAlg);
      this.data                   = data;

      // All four collections are cleared first, so a failed call leaves them empty and not holding
      // the previous result.
      this.dsObjects.Clear();
      this.dsManifests.Clear();
      this.xadesDataObjectFormats.Clear();
      this.dsReferences.Clear();
      try
      {
        if(this.data.SourceTxt.Length == 0)
        {
          this.errorMessage = "TxtMain.processData 10 - empty input parameter: SourceTxt";
          return false;
        }
        createObjects();
      }
      catch(Exception e)
      {
        this.errorMessage   = "TxtMain.processData 100: "+e.ToString();
        return false;
      }

      return true;
    }

    /// <summary>
    /// The steps must run in this order: the ids first, then the objects, the digests over them,
    /// the manifests and the reference digests over those manifests.
    /// </summary>
    private void createObjects()
    {
      // One GUID is shared by all ids of this call, so the paired ids of the text and the
      // verification object match.
      Guid uuid                   = Guid.NewGuid();
      string dsObjectsItem        = "";
      string dsObjectsItem2       = "";
      // ObjectId goes unescaped into Id attributes and URI fragments. TxtPlugin's regex limits it
      // to letters, digits, '.', '-' and '_'.
      string dsObjId              = String.Format("{0}", data.ObjectId);
      string dsObject2Id          = String.Format("{0}VerificationObject", data.ObjectId);
      string dsManifestsItem      = "";
      string dsManifest2Item      = "";
      // For ObjectId "doc1" and GUID U, these are "Manifestdoc1_U" and
      // "Manifestdoc1VerificationObject_U".
      string dsManId              = String.Format("Manifest{0}_{1}", dsObjId, uuid);
      string dsManId2             = String.Format("Manifest{0}_{1}", dsObject2Id, uuid);
      string xadesDataObjectFormatsItem = "";
      string xadesDataObjectFormatsItem2= "";
      string dsReferencesItem     = "";
      string dsReferencesItem2    = "";
      string dsRefId              = "";
      string dsRef2Id             = "";
      int ix                      = this.envelopeNS.IndexOf('=');
      this.envelopeNS.Substring(0, ix);
      string envelopeNSUrl        = this.envelopeNS.Substring(ix+2, this.envelopeNS.Length - ix - 3);
      string verificationNS       = this.verificationDataNS10;

      // all new methodology is valid as of EnvelopeNS20
      if(envelopeNSUrl == EnvelopeNamespaces.EnvelopeNS20)
      {
        // With the example ids, these give "Referencedoc1_U" and
        // "Referencedoc1VerificationObject_U".
        dsRefId = String.Format("Reference{0}_{1}", dsObjId, uuid);
        dsRef2Id= String.Format("Reference{0}_{1}", dsObject2Id, uuid);
      }
      else        // deprecated methodology valid upto EnvelopeNS11
      {
        // Legacy ids are built from the manifest ids, for example "ReferenceManifestdoc1_U".
        dsRefId     = String.Format("Reference{0}", dsManId);
        dsRef2Id    = String.Format("Reference{0}", dsManId2);
      }

      // Create DSObjetcs
      dsObjectsItem = "<ds:Object Encoding=\""+b64AlgUri+"\" Id=\""+dsObjId+"\" xmlns:ds=\""+dsNS+"\" "+this.envelopeNS+">"
        + Core.FormatBase64(System.Text.Encoding.UTF8.GetBytes(data.SourceTxt))
        + "</ds:Object>";
      // An empty TXTVerificationData element whose DataTarget points at the text object, binding
      // both objects.
      dsObjectsItem2 = "<ds:Object Id=\""+dsObject2Id+"\" xmlns:ds=\""+dsNS+"\" "+this.envelopeNS+">";
      dsObjectsItem2 = dsObjectsItem2+"<TXTVerificationData xmlns=\""+verificationNS+"\" DataTarget=\"#"+dsObjId+"\">";
      dsObjectsItem2 = dsObjectsItem2+"</TXTVerificationData></ds:Object>";

      // compute digests
      string contentDigest        = Core.FormatBase64(Core.ComputeDigest(System.Text.Encoding.UTF8.GetBytes(data.SourceTxt), digestAlg));
      // The digest is taken over the canonical form of the verification object string, matching
      // the c14n transform declared in the References and Manifests that point at it.
      // contentDigest above uses the raw UTF-8 bytes, which the Base64 transform recovers from the
      // Object content.
      string verificationDigest   =  Core.ComputeDigest(Core.Canonicalize(dsObjectsItem2), digestAlg);

      // Legacy layout: each manifest references one object by its Id and carries that object's
      // digest.
      if(envelopeNSUrl != EnvelopeNamespaces.EnvelopeNS20)
      {
        // Create DSManifests
        dsManifestsItem  = "<ds:Manifest Id=\""+dsManId+"\" xmlns:ds=\""+dsNS+"\" "+this.envelopeNS+">";
        dsManifestsItem  = dsManifestsItem+"<ds:Reference Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#"+dsObjId+"\">";
        dsManifestsItem  = dsManifestsItem+"<ds:Transforms><ds:Transform Algorithm=\""+b64AlgUri+"\" /></ds:Transforms>";
        dsManifestsItem  = dsManifestsItem+"<ds:DigestMethod Algorithm=\""+digestAlgUri+"\" /><ds:DigestValue>"+contentDigest+"</ds:DigestValue></ds:Reference></ds:Manifest>";

        dsManifest2Item  = "<ds:Manifest Id=\""+dsManId2+"\" xmlns:ds=\""+dsNS+"\" "+this.envelopeNS+">";
        dsManifest2Item  = dsManifest2Item+"<ds:Reference Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#"+dsObject2Id+"\">";
        // The verification object is declared with c14n, while the text object uses the Base64
        // transform, matching how each digest was computed.
        dsManifest2Item  = dsManifest2Item+"<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>";
        dsManifest2Item  = dsManifest2Item+"<ds:DigestMethod Algorithm=\""+digestAlgUri+"\" /><ds:DigestValue>"+verificationDigest+"</ds:DigestValue></ds:Reference></ds:Manifest>";
      }

      // Create XadesDataObjectFormat
      System.IO.StringWriter sw   = new System.IO.StringWriter();
      XmlTextWriter dsXmlTextWriter;
      dsXmlTextWriter             = new XmlTextWriter(sw);
      // Unlike TxtBpMain, Description and Identifier are written even when empty. TxtPlugin
      // requires both, so they are normally set.
      dsXmlTextWriter.WriteStartElement("xades:DataObjectFormat");
      dsXmlTextWriter.WriteAttributeString("ObjectReference", "#"+dsRefId);
      dsXmlTextWriter.WriteElementString("xades:Description", data.ObjectDescription);
      dsXmlTextWriter.WriteStartElement("xades:ObjectIdentifier");
      dsXmlTextWriter.WriteElementString("xades:Identifier",data.ObjectFormatIdentifier);
      dsXmlTextWriter.WriteEndElement();
      dsXmlTextWriter.WriteElementString("xades:MimeType", "text/plain");
      // Encoding declares that the object content is Base64 and not raw text.
      dsXmlTextWriter.WriteElementString("xades:Encoding", b64AlgUri);
      dsXmlTextWriter.WriteEndElement();
      dsXmlTextWriter.Close();
      xadesDataObjectFormatsItem = sw.ToString();

      sw                          = new System.IO.StringWriter();
      dsXmlTextWriter             = new XmlTextWriter(sw);
      dsXmlTextWriter.WriteStartElement("xades:DataObjectFormat");
      dsXmlTextWriter.WriteAttributeString("ObjectReference", "#"+dsRef2Id);
      // The caller's description is prefixed, so the verification object's description follows
      // from the text object's description.
      dsXmlTextWriter.WriteElementString("xades:Description", "Verifikačné dáta pre "+data.ObjectDescription);
      dsXmlTextWriter.WriteStartElement("xades:ObjectIdentifier");
      dsXmlTextWriter.WriteElementString("xades:Identifier", verificationNS);
      dsXmlTextWriter.WriteEndElement();
      dsXmlTextWriter.WriteElementString("xades:MimeType", "application/xml");
      dsXmlTextWriter.WriteEndElement();
      dsXmlTextWriter.Close();
      xadesDataObjectFormatsItem2 = sw.ToString();

      // Create DSReferences
      if(envelopeNSUrl != EnvelopeNamespaces.EnvelopeNS20)
      {
        // Legacy References point at the manifests, with digests over their canonicalized strings;
        // the manifests must therefore be final before this line runs.
        dsReferencesItem  = "<ds:Reference Id=\""+dsRefId+"\" Type=\"http://www.w3.org/2000/09/xmldsig#Manifest\" URI=\"#"+dsManId+"\">";
        dsReferencesItem  = dsReferencesItem+"<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>";
        dsReferencesItem  = dsReferencesItem+"<ds:DigestMethod Algorithm=\""+digestAlgUri+"\" /><ds:DigestValue>"+Core.ComputeDigest(Core.Canonicalize(dsManifestsItem), digestAlg)+"</ds:DigestValue></ds:Reference>";

        dsReferencesItem2 = "<ds:Reference Id=\""+dsRef2Id+"\" Type=\"http://www.w3.org/2000/09/xmldsig#Manifest\" URI=\"#"+dsManId2+"\">";
        dsReferencesItem2 = dsReferencesItem2+"<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>";
        dsReferencesItem2 = dsReferencesItem2+"<ds:DigestMethod Algorithm=\""+digestAlgUri+"\" /><ds:DigestValue>"+Core.ComputeDigest(Core.Canonicalize(dsManifest2Item), digestAlg)+"</ds:DigestValue></ds:Reference>";
      }
      else
      {
        // EnvelopeNS20 References point straight at the objects and reuse the digests of the
        // legacy manifest entries.
        dsReferencesItem  = "<ds:Reference Id=\""+dsRefId+"\" Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#"+dsObjId+"\">";
        dsReferencesItem  = dsReferencesItem+"<ds:Transforms><ds:Transform Algorithm=\""+b64AlgUri+"\" /></ds:Transforms>";
        dsReferencesItem  = dsReferencesItem+"<ds:DigestMethod Algorithm=\""+digestAlgUri+"\" /><ds:DigestValue>"+contentDigest+"</ds:DigestValue></ds:Reference>";

        dsReferencesItem2 = "<ds:Reference Id=\""+dsRef2Id+"\" Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#"+dsObject2Id+"\">";
        dsReferencesItem2 = dsReferencesItem2+"<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>";
        dsReferencesItem2 = dsReferencesItem2+"<ds:DigestMethod Algorithm=\""+digestAlgUri+"\" /><ds:DigestValue>"+verificationDigest+"</ds:DigestValue></ds:Reference>";
      }

      // The adds come last, so an exception earlier in this method leaves every collection empty.
      dsObjects.Add(dsObjectsItem);
      dsObjects.Add(dsObjectsItem2);
      if(envelopeNSUrl != EnvelopeNamespaces.EnvelopeNS20)
      {
        dsManifests.Add(dsManifestsItem);
        dsManifests.Add(dsManifest2Item);
      }
      xadesDataObjectFormats.Add(xadesDataObjectFormatsItem);
      xadesDataObjectFormats.Add(xadesDataObjectFormatsItem2);
      dsReferences.Add(dsReferencesItem);
      dsReferences.Add(dsReferencesItem2);
    }
  }
}
