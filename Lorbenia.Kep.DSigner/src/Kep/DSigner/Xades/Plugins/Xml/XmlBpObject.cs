using System;
using Lorbenia.Kep.DSigner.Xades.Plugins;

namespace Lorbenia.Kep.DSigner.Xades.Plugins.Xml
{
	/// <summary>
	/// Holds all inputs for one signed XML object unchanged; MarshalByRefObject lets it be passed
	/// by reference across application domains.
	/// </summary>
	internal class XmlBpObject : MarshalByRefObject
	{
		string objectId = "";
		string objectDescription = "";
		string objectFormatIdentifier = "";
		string xdcXMLData = "";
		string xdcIdentifier = "";
		string xdcVersion = "";
		string xdcUsedXSD = "";
		string xsdReferenceURI = "";
		string xdcUsedXSLT = "";
		string xslReferenceURI = "";
		string xslMediaDestinationTypeDescription = "";
		string xslXSLTLanguage = "";
		string xslTargetEnvironment = "";
		/// <summary>
		/// Defaults to true, but the constructor always sets it.
		/// </summary>
		bool xdcIncludeRefs = true;
		string xdcNamespaceURI="";
		string xdcXDCB64="";

		/// <summary>
		/// XmlBpObject init method
		/// </summary>
		/// <param name="objectId">XmlDataContainer source file name</param>
		/// <param name="objectDescription">Description</param>
		/// <param name="objectFormatIdentifier">MIME type or Resource identifier to document specification of data in the xmLString format.</param>
		/// <param name="xdcXMLData">sourceXml</param>
		/// <param name="xdcIdentifier">XDC unique Identifier</param>
		/// <param name="xdcVersion">XDC version</param>
		/// <param name="xdcUsedXSD">sourceXsd</param>
		/// <param name="xsdReferenceURI">XSD file reference URI</param>
		/// <param name="xdcUsedXSLT">sourceXsl</param>
		/// <param name="xslReferenceURI">XSL file reference URI</param>
		/// <param name="xslMediaDestinationTypeDescription">MediaDestinationTypeDescription</param>
		/// <param name="xslXSLTLanguage">XSLTLanguage</param>
		/// <param name="xslTargetEnvironment">TargetEnvironment</param>
		/// <param name="xdcIncludeRefs">flg to include references in container</param>
		/// <param name="xdcNamespaceURI">XmlDataContainer namespace</param>
		/// <param name="xdcXDCB64">XDC (XmlDataContainer Base64)</param>
		public XmlBpObject(string objectId, string objectDescription, string objectFormatIdentifier, string xdcXMLData, string xdcIdentifier, string xdcVersion,
			string xdcUsedXSD, string xsdReferenceURI, string xdcUsedXSLT, string xslReferenceURI, string xslMediaDestinationTypeDescription,
			string xslXSLTLanguage, string xslTargetEnvironment, bool xdcIncludeRefs, string xdcNamespaceURI, string xdcXDCB64)
		{
			this.objectId	 = objectId;
			this.objectDescription = objectDescription;
			this.objectFormatIdentifier = objectFormatIdentifier;
			this.xdcXMLData = xdcXMLData;
			this.xdcIdentifier = xdcIdentifier;
			this.xdcVersion = xdcVersion;
			this.xdcUsedXSD = xdcUsedXSD;
			this.xsdReferenceURI = xsdReferenceURI;
			this.xdcUsedXSLT = xdcUsedXSLT;
			this.xslReferenceURI = xslReferenceURI;
			this.xslMediaDestinationTypeDescription = xslMediaDestinationTypeDescription;
			this.xslXSLTLanguage = xslXSLTLanguage;
			this.xslTargetEnvironment = xslTargetEnvironment;
			this.xdcIncludeRefs = xdcIncludeRefs;
			this.xdcNamespaceURI = xdcNamespaceURI;
			this.xdcXDCB64 = xdcXDCB64;
		}

		/// <summary>
		/// Object identifier
		/// </summary>
		public string ObjectId
		{
			get{ return objectId; }
		}
		
		/// <summary>
		/// Object description (optional)
		/// </summary>
		public string ObjectDescription
		{
			get{ return objectDescription; }
		}

		/// <summary>
		/// Object format identifier (optional)
		/// </summary>
		public string ObjectFormatIdentifier
		{
			get{ return objectFormatIdentifier; }
		}
		/// <summary>
		/// XdcXMLData (required)
		/// </summary>
		public string XdcXMLData
		{
			get{ return xdcXMLData; }
		}
		
		/// <summary>
		/// XdcIdentifier (recommended)
		/// </summary>
		public string XdcIdentifier
		{
			get{ return xdcIdentifier; }
		}
		
		/// <summary>
		/// XdcVersion (recommended)
		/// </summary>
		public string XdcVersion
		{
			get{ return xdcVersion; }
		}
		
		/// <summary>
		/// XdcUsedXSD (required)
		/// </summary>
		public string XdcUsedXSD
		{
			get{ return xdcUsedXSD; }
		}
		
		/// <summary>
		/// XdcUsedXSDURI (recomended)
		/// </summary>
		public string XsdReferenceURI
		{
			get{ return xsdReferenceURI; }
		}
		
		/// <summary>
		/// XdcUsedXSLT (required)
		/// </summary>
		public string XdcUsedXSLT
		{
			get{ return xdcUsedXSLT; }
		}
		
		/// <summary>
		/// XdcUsedXSLTURI (recommended)
		/// </summary>
		public string XslReferenceURI
		{
			get{ return xslReferenceURI; }
		}
		
		/// <summary>
		/// XslMediaDestinationDescription (required)
		/// </summary>
		public string XslMediaDestinationTypeDescription
		{
			get{ return xslMediaDestinationTypeDescription; }
		}
		
		/// <summary>
		/// XslXSLTLanguge (optional)
		/// </summary>
		public string XslXSLTLanguage
		{
			get{ return xslXSLTLanguage; }
		}
		
		/// <summary>
		/// XslTargetEnvironment (optional)
		/// </summary>
		public string XslTargetEnvironment
		{
			get{ return xslTargetEnvironment; }
		}
		
		/// <summary>
		/// XdcIncludeRefs (required)
		/// </summary>
		public bool XdcIncludeRefs
		{
			get{ return xdcIncludeRefs; }
		}
		
		/// <summary>
		/// XdcNamespaceURI (XmlDataContainer namespace)
		/// </summary>
		public string XdcNamespaceURI
		{
			get{ return xdcNamespaceURI; }
		}

		/// <summary>
		/// XdcXDCB64 - XDC Base64, empty if not used
		/// </summary>
		public string XdcXDCB64
		{
			get{ return xdcXDCB64; }
		}


		/// <summary>
		/// Object to string
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			string env = System.Environment.NewLine;
			return string.Format("objectId={0}objectDescription={1}objectFormatIdentifier={2}xdcXMLData={3}xdcIdentifier={4}xdcVersion={5}xdcUsedXSD={6}xsdReferenceURI={7}xdcUsedXSLT={8}xslReferenceURI={9}xslMediaDestinationTypeDescription={10}xslXSLTLanguage={11}xslTargetEnvironment={12}xdcIncludeRefs={13}xdcNamespaceURI={14}xdcXDCB64={15}",
				objectId+env, 
				objectDescription+env,
				objectFormatIdentifier+env, 
				xdcXMLData+env, 
				xdcIdentifier+env, 
				xdcVersion+env, 
				xdcUsedXSD+env, 
				xsdReferenceURI+env, 
				xdcUsedXSLT+env, 
				xslReferenceURI+env, 
				xslMediaDestinationTypeDescription+env, 
				xslXSLTLanguage+env,
				xslTargetEnvironment+env,
				xdcIncludeRefs.ToString()+env,
				xdcNamespaceURI+env, 
				xdcXDCB64+env);
		}
	}

}
