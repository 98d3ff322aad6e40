/*
 * Immutable holder for one document to sign: its Id and description, the source XML, XSD and XSL
 * texts, the namespace and reference URIs, the transform type and the verification-data version.
 * XmlPlugin builds it after checking the inputs, and XmlMain reads it through the getters.
 * Deriving from MarshalByRefObject lets it be used by reference across application-domain
 * boundaries.
 */
using System;

namespace Lorbenia.Kep.DSigner.Xades.Plugins.Xml
{ 
	internal class XmlObject: MarshalByRefObject
	{  
		/// <summary>
		/// Defaults are empty strings, but the constructor overwrites every field with its argument
		/// as given, null included.
		/// </summary>
		private string objectId = "";
		private string objectDescription = "";
		private string sourceXml		 = "";
		private string sourceXsd		 = "";
		private string namespaceUri	 = "";
		private string xsdReference	 = "";
		private string sourceXsl		 = "";
		private string xslReference	 = "";
		private string transformType = "";
		private string version = "";

		public XmlObject(string objectId, string objectDescription, string sourceXml, string sourceXsd, string namespaceUri, string xsdReference, string sourceXsl, string xslReference, string transformType, string version)
		{
			this.objectId = objectId;
			this.objectDescription = objectDescription;
			this.sourceXml = sourceXml;
			this.sourceXsd = sourceXsd;
			this.namespaceUri = namespaceUri;
			this.xsdReference = xsdReference;
			this.sourceXsl = sourceXsl;
			this.xslReference = xslReference;
			this.transformType = transformType;
			this.version = version;
		}

		public string ObjectId
		{
			get { return objectId; }
		}

		public string ObjectDescription
		{
			get { return objectDescription; }
		}
		
		public string SourceXml
		{
			get { return sourceXml; }
		}
		
		public string SourceXsd
		{
			get { return sourceXsd; }
		}
		
		public string NamespaceUri
		{
			get { return namespaceUri; }
		}

		public string XsdReference
		{
			get { return xsdReference; }
		}

		public string SourceXsl
		{
			get { return sourceXsl; }
		}

		public string XslReference
		{
			get { return xslReference; }
		}

		public string TransformType
		{
			get { return transformType; }
		}

		public string Version
		{
			get { return version; }
		}
		
		public override string ToString()
		{
			// Each value except version is followed by a newline, and the full source texts are
			// included, so the result can be large.
			string crlf = Environment.NewLine;
			return String.Format
			      ("objectId={0}objectDescription={1}sourceXml={2}sourceXsd={3}namespaceUri={4}xsdReference={5}sourceXsl={6}xslReference={7}transformType={8}version={9}", objectId + crlf, objectDescription + crlf, sourceXml + crlf, 
                                                                                                                                              sourceXsd + crlf, namespaceUri + crlf,    xsdReference + crlf,  sourceXsl + crlf, xslReference + crlf, transformType + crlf, version);
		}
	}
}
