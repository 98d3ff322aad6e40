/*
 * Validates one XML data-container input and produces what a XAdES signature needs for it: the
 * container bytes, one xades:DataObjectFormat fragment and one ds:Reference fragment. SetData
 * hands the input to processData. processData checks the required fields, then runs these steps in
 * order: XML well-formedness, XSD validation, XSLT well-formedness, the XSLT transform, and a
 * content check chosen by media type. Only after every check passes does createObjects fill
 * objectData and the two collections, which the getters then return. The fields are per-instance
 * state that each call overwrites, so after a validation failure objectData is null and both
 * collections are empty.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Xsl;

using Lorbenia.Kep.DSigner.Utils;
using Lorbenia.Kep.DSigner.Digest;

namespace Lorbenia.Kep.DSigner.Xades.Plugins.Xml
{
	/// <summary>
	/// Main logic of 'xml'-plugin.
	/// </summary>
	class XmlBpMain : IPluginBp
	{
		// Flag for xmldocument scheme validation
		bool schemaValidationFlag = false;
		/// <summary>
		/// Holds the messages of Error-severity events from validationCallBack. xsdValidation
		/// recreates it on every run, and it works together with schemaValidationFlag.
		/// </summary>
		StringBuilder schemaValidationMessage;

		/// <summary>
		/// SetData resets this, every failure path of processData sets it, and ErrorMessage exposes
		/// it.
		/// </summary>
		string errorMessage = "";

		/// <summary>
		/// id of digest algorithm, allowed digestMethods.
		/// </summary>
		DigestAlgs digestAlg;
		/// <summary>
		/// Derived from digestAlg in processData and written as the ds:DigestMethod Algorithm.
		/// </summary>
		string digestAlgUri = "";
		
		/// <summary>
		/// The input of the last processData call, which createObjects reads.
		/// </summary>
		XmlBpObject data;
		/// <summary>
		/// UTF-8 bytes of the container text; stays null until createObjects succeeds.
		/// </summary>
		byte[] objectData;
		/// <summary>
		/// Cleared at the start of processData; a successful run leaves exactly one entry in each
		/// collection.
		/// </summary>
		StringCollection xadesDataObjectFormats   = new StringCollection();
		StringCollection dsReferences  = new StringCollection();

		public string ErrorMessage
		{
			get{ return errorMessage; }
		}


		/// <summary>
		/// A data argument that is not an XmlBpObject throws InvalidCastException to the caller
		/// instead of returning false. A null argument passes the cast and fails inside
		/// processData's try.
		/// </summary>
		public bool SetData(object data, DigestAlgs digestAlg)
		{
			this.errorMessage = "";
			if( this.processData( (XmlBpObject)data, digestAlg ) == true )
			{
				return true;
			}
			return false;
		}


		public string TypeName
		{
			get{ return typeof(XmlBpObject).FullName; }
		}


		public string PluginVersion
		{
			// Version of the assembly that contains this code.
			get{ return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
		}

		
		public string GetObjectId(object data)
		{
			return ((XmlBpObject)data).ObjectId;
		}


		public string GetObjectDescription(object data)
		{
			return ((XmlBpObject)data).ObjectDescription;
		}


		/// <summary>
		/// Returns the array itself, not a copy, so the caller shares it with this instance until
		/// the next processData call replaces it.
		/// </summary>
		public byte[] GetObjectData()
		{
			return(objectData);
		}
		

		/// <summary>
		/// The same collection instance is cleared by the next processData call.
		/// </summary>
		public StringCollection GetXadesDataObjectFormats()
		{
			return(this.xadesDataObjectFormats);
		}


		public StringCollection GetDSReferences()
		{
			return(this.dsReferences);
		}

		
		public string GetMimeType()
		{
			return XmlDataContainer.MimeType;
		}
		

		/// <summary>
		/// XSD schema validation - 
		///	1. read sourceXML with an XmlTextReader
		///	2. read sourceXSD as XmlSchema: XmlSchema.Read()
		///	3. validate sourceXML against sourceXSD with a validating XmlReader and a callback function
		/// </summary>
		/// <param name="sourceXML">source XML</param>
		/// <param name="sourceXSD">source XSD</param>
		/// <param name="errorMessage">out parameter, error message</param>
		/// <returns>if the source XML file satisfies the source XSD - returns true, in the opposite case - returns false.</returns>
		bool xsdValidation(string sourceXML, string sourceXSD, out string errorMessage)
		{
			// Every failure, including a schema read or parse error, ends up in the catch block
			// below and makes the method return false.
			errorMessage = "";
			try
			{
				// 1. Source XML
				XmlTextReader xmlTextReader = new XmlTextReader(sourceXML, XmlNodeType.Element, null);
				// XmlTextReader.Normalization = TRUE causes to replace end-of-line symbols (CR LF) with LF for string values of attributes.
				xmlTextReader.Normalization = true;
				// With no resolver, the reader does not fetch external DTDs or entities.
				xmlTextReader.XmlResolver = null;

				// 2. Source XSD
				XmlSchema xmlSchema = XmlSchema.Read( new XmlTextReader(sourceXSD, XmlNodeType.Element, null){ Normalization = true, XmlResolver = null }, null);

				// Check XML doc namespace with XSD namespace:
				XmlDocument xd = new XmlDocument();
				// The document is loaded a second time only to read the namespace of the root
				// element.
				xd.XmlResolver = null;
				xd.LoadXml(sourceXML);
				// an XML-doc without XMLNS needs an XSD without targetNamespace
				if( string.Format("{0}", xd.DocumentElement.NamespaceURI) != string.Format("{0}", xmlSchema.TargetNamespace) )
				{
					// string.Format turns a null into "". For example, a root without xmlns gives
					// "" and a schema without targetNamespace gives null, which becomes "", so
					// they match. A root in urn:a checked against targetNamespace urn:b reaches
					// this throw.
					throw new System.Exception("different namespaces: XML document namespace '"+xd.DocumentElement.NamespaceURI+"' != XSD schema namespace '"+xmlSchema.TargetNamespace+"'");
				}

				// 3. Combining both
				XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
				xmlReaderSettings.ValidationType = ValidationType.Schema;
				// Auto lets the validating reader take on the conformance of the wrapped reader
				// instead of forcing document level.
				xmlReaderSettings.ConformanceLevel = ConformanceLevel.Auto;
				// Warnings are reported, but validationCallBack ignores them, so they never fail
				// validation.
				xmlReaderSettings.ValidationFlags =  xmlReaderSettings.ValidationFlags | XmlSchemaValidationFlags.ReportValidationWarnings; 
				xmlReaderSettings.ValidationEventHandler +=new ValidationEventHandler(validationCallBack);
				xmlReaderSettings.Schemas.XmlResolver = null;
				xmlReaderSettings.Schemas.Add(xmlSchema);

				// Reset before reading, because the callback can only set the flag to false.
				// Without the reset, the result of an earlier run would carry over.
				schemaValidationFlag = true;
				schemaValidationMessage = new StringBuilder();
				// Validation happens while reading, so every node must be read. Well-formedness
				// errors throw XmlException, which the catch below reports.
				using (XmlReader xmlReader = XmlReader.Create(xmlTextReader, xmlReaderSettings))
				{
					// Parse and validate the content...
					do{} while (xmlReader.Read());
				}
				// Set after the full read if any Error event fired. The collected messages, joined
				// with no separator, become the exception text.
				if( schemaValidationFlag == false )
				{
					throw new System.Exception( schemaValidationMessage.ToString() );
				}
				return true;
			}
			catch( System.Exception ex )
			{
				// ex.ToString() includes the exception type and stack trace.
				errorMessage = "XmlBpMain.xsdValidation 10 exception: "+ex.ToString();
			}
			return false;
		}



		/// <summary>
		/// Only Error severity counts; warnings pass silently.
		/// </summary>
		void validationCallBack(object sender, ValidationEventArgs args)
		{
			if( args.Severity == XmlSeverityType.Error )
			{
				schemaValidationFlag = false;
				schemaValidationMessage.Append(args.Message);
			}
		}



		/// <summary>
		/// Checks only that the stylesheet is well-formed XML. XslCompiledTransform compiles it
		/// later in transform, and processData catches any failure there.
		/// </summary>
		bool xslValidation(string sourceXSL, out string errMsg)
		{
			errMsg = "";
			try
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.PreserveWhitespace = true;
				xmlDocument.XmlResolver = null;
				xmlDocument.LoadXml( sourceXSL );
				return true;
			}
			catch( XmlException )
			{
				errMsg = "XmlBpMain.xslValidation 1: source xsl file is not xml.";
			}
			return false;
		}


		bool uriValidation(string sourceURI)
		{
			try
			{
				new System.Uri(sourceURI);
				return true;
			}
			catch(UriFormatException)
			{
			}
			return false;
		}


		bool xmlValidation(string sourceXML, out string errMsg)
		{
			errMsg = "";
			try
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.PreserveWhitespace = true;
				xmlDocument.XmlResolver = null;
				// Success depends only on LoadXml parsing the text.
				xmlDocument.LoadXml( sourceXML );
				if( xmlDocument.DocumentElement.Attributes.GetNamedItem("xmlns") == null )
				{
					XmlAttribute attr = xmlDocument.CreateAttribute("xmlns");
					attr.InnerText = "";
					if( xmlDocument.DocumentElement.Attributes.Count == 0 )
					{
						xmlDocument.DocumentElement.Attributes.Append(attr);
					}
					else
					{
						xmlDocument.DocumentElement.Attributes.InsertBefore(attr, xmlDocument.DocumentElement.Attributes[0]);
					}
					sourceXML = xmlDocument.DocumentElement.OuterXml;
				}
				return true;
			}
			catch( XmlException )
			{
				errMsg = "XmlBpMain.xmlValidation 1: source xml file is not xml.";
			}
			return false;
		}


		/// <summary>
		/// Check for valid xml 1.0  characters - suitable for text/plain or text/xml.
		/// </summary>
		/// <param name="transformedData"></param>
		/// <param name="errMsg"></param>
		/// <returns></returns>
		bool checkForValidCharacters(string transformedData, out string errMsg)
		{
			errMsg = "";
			try
			{
				// create test xml...
				StringWriter sw = new StringWriter();
				// Writing the text inside a <test> element escapes markup characters. Reparsing
				// the output then throws if the text holds characters XML 1.0 does not allow,
				// whether writing or loading raises the error.
				XmlTextWriter xw = new XmlTextWriter(sw);
				xw.WriteStartElement("test");
				xw.WriteString(transformedData);
				xw.WriteEndElement();
				xw.Close();
				// and load xml document
				XmlTextReader xr = new XmlTextReader(sw.ToString(), XmlNodeType.Element, null);
				// XmlTextReader.Normalization = TRUE causes to replace end-of-line symbols (CR LF) with LF for string values of attributes.
				xr.Normalization = true;	// normalize
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.PreserveWhitespace = true;
				xmlDocument.Load(xr);
				return true;
			}
			catch(Exception ex)
			{
				errMsg = "XmlBpMain.checkForValidCharacters 1: transformed xml contains invalid characters. Error=" + ex.ToString();
			}
			return false;
		}

		
		/// <summary>
		/// Non-valid HTML tags - applet, object, script, iframe, link and embed; event handler attributes and javascript urls
		/// </summary>
		/// <param name="transformedData"></param>
		/// <param name="errMsg"></param>
		/// <returns></returns>
		bool checkForValidHtml(string transformedData, out string errMsg)
		{
			errMsg = "";
			HtmlTag t;
			// Each tag search starts a new parser at the beginning of the text. Each loop body
			// returns on the first match, so it runs at most once. The order of checks decides the
			// message: text with both script and iframe reports code 3.
			HtmlParser parser = new HtmlParser(transformedData);
			while(parser.ParseNext("applet", out t))
			{
				errMsg = "XmlBpMain.checkForValidHtml 1: transformedData contains applet tag.";
				return false;
			}
			parser = new HtmlParser(transformedData);
			while(parser.ParseNext("object", out t))
			{
				errMsg = "XmlBpMain.checkForValidHtml 2: transformedData contains object tag.";
				return false;
			}

			parser = new HtmlParser(transformedData);
			while(parser.ParseNext("script", out t))
			{
				errMsg = "XmlBpMain.checkForValidHtml 3: transformedData contains script tag.";
				return false;
			}
			parser = new HtmlParser(transformedData);
			while(parser.ParseNext("iframe", out t))
			{
				errMsg = "XmlBpMain.checkForValidHtml 4: transformedData contains iframe tag.";
				return false;
			}
			parser = new HtmlParser(transformedData);
			while(parser.ParseNext("link", out t))
			{
				errMsg = "XmlBpMain.checkForValidHtml 5: transformedData contains link tag.";
				return false;
			}
			parser = new HtmlParser(transformedData);
			while(parser.ParseNext("embed", out t))
			{
				errMsg = "XmlBpMain.checkForValidHtml 6: transformedData contains embed tag.";
				return false;
			}
			// Checked after all tag searches, so a forbidden tag is reported before an
			// event-handler attribute or javascript URL.
			if(HtmlParser.HasActiveContent(transformedData))
			{
				errMsg = "XmlBpMain.checkForValidHtml 7: transformedData contains event handler attribute or javascript url.";
				return false;
			}
			return true;
		}


		/// <summary>
		/// XML transformer.
		/// </summary>
		/// <param name="xslt">XSLT source</param>
		/// <param name="xml">XML source</param>
		/// <returns></returns>
		string transform( string xslt, string xml )
		{
			if( string.IsNullOrEmpty( xslt ) )
			{
				// processData catches these exceptions as code 100.
				throw new System.ArgumentNullException("xslt is null or empty.");
			}
			if( string.IsNullOrEmpty( xml ) )
			{
				throw new System.ArgumentNullException("xml is null or empty.");
			}

			// Create the XSLT settings objects to handle the DTDs
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.ProhibitDtd = false;
				settings.XmlResolver = null;

				XmlReader reader = XmlReader.Create( new System.IO.StringReader( xslt ), settings );

				// Load the style sheet.
				XslCompiledTransform transform = new XslCompiledTransform();
				// XsltSettings.Default leaves the document() function and embedded script
				// disabled. With a null resolver, xsl:import and xsl:include cannot be resolved.
				transform.Load( reader, XsltSettings.Default, null );

				// Load the data file.
				XmlTextReader dataReader = new XmlTextReader( new System.IO.StringReader( xml ) );
				// External resources of the input document are not resolved either.
				dataReader.XmlResolver = null;
				XPathDocument xDocument = new XPathDocument( dataReader );
				
				string result = "";
				using ( StringWriter sw = new StringWriter())
				{
					// The output goes to a string with no extra arguments. Its form depends on the
					// stylesheet's xsl:output, and the media-type check in processData then
					// inspects it.
					transform.Transform( xDocument, null, sw );
					result = sw.ToString();
				}
				return result;
		}


		/// <summary>
		/// Process input data
		/// </summary>
		/// <param name="data"></param>
		/// <param name="digestAlg"></param>
		/// <returns></returns>
		internal bool processData( XmlBpObject data, DigestAlgs digestAlg )
		{
			// All per-call state is replaced before validation, so no output from an earlier call
			// survives a failed one.
			this.digestAlg = digestAlg;
			this.digestAlgUri = DigestHelper.GetDigestAlgUri( this.digestAlg );

			this.data = data;
			this.objectData = null;
			xadesDataObjectFormats.Clear();
			dsReferences.Clear();

			try
			{
				// 0. input parameters are valid:
				if( data.XdcXMLData.Length == 0 )
				{
					// These checks test Length. A null field throws NullReferenceException, which
					// the catch at the end reports as code 100.
					errorMessage = "XmlBpMain.processData 10 - empty input parameter: XdcXMLData";
					return false;
				}
				if( data.XdcUsedXSD.Length == 0 )
				{
					errorMessage = "XmlBpMain.processData 20 - empty input parameter: XdcUsedXSD";
					return false;
				}
				if( data.XdcUsedXSLT.Length == 0 )
				{
					errorMessage = "XmlBpMain.processData 30 - empty input parameter: XdcUsedXSLT";
					return false;
				}
				// XdcXDcB64 is empty
				if( data.XdcXDCB64.Length == 0 )
				{
					// 'XdcXDcB64' is empty - check for XsdReferenceURI and XslReferenceURI:
					if( data.XsdReferenceURI.Length == 0 )
					{
						// Both reference URIs are required only when no Base64 container is
						// supplied, because only then does createObjects build the container from
						// these fields.
						errorMessage = "XmlBpMain.processData 40 - empty input parameter: XsdReferenceURI";
						return false;
					}
					if( data.XslReferenceURI.Length == 0 )
					{
						errorMessage = "XmlBpMain.processData 50 - empty input parameter: XslReferenceURI";
						return false;
					}
				}
				
				// 2. check source xml against xsd
				string errMsg= "";
				// Order matters: the XSD check runs only on well-formed XML, and the transform
				// runs only after the XSLT is known to be well-formed.
				if( xmlValidation( data.XdcXMLData, out errMsg ) == false )
				{
					errorMessage = errMsg;
					return false;
				}
				if( xsdValidation( data.XdcXMLData, data.XdcUsedXSD, out errMsg ) == false )
				{
					errorMessage = errMsg;
					return false;
				}

				// 3. check xsl
				if( xslValidation( data.XdcUsedXSLT, out errMsg ) == false )
				{
					errorMessage = errMsg;
					return false;
				}
				
				// 4. transform of sourceXML with sourceXSL
				string transformedData = transform( data.XdcUsedXSLT, data.XdcXMLData );

				// 5. check transformedData for 'text/plain' or 'text/html':
				if( data.XslMediaDestinationTypeDescription == XmlBpPlugin.MEDIA_DESTINATION_TYPE_DESC_TXT )
				{
					if( checkForValidCharacters(transformedData, out errMsg) == false )
					{
						errorMessage = errMsg;
						return false;
					}
				}
				else if( data.XslMediaDestinationTypeDescription == XmlBpPlugin.MEDIA_DESTINATION_TYPE_DESC_HTML 
					|| data.XslMediaDestinationTypeDescription == XmlBpPlugin.MEDIA_DESTINATION_TYPE_DESC_XHTML )
				{
					if( checkForValidHtml(transformedData, out errMsg) == false )
					{
						errorMessage = errMsg;
						return false;
					}
				}
				else
				{
					errorMessage = "XmlBpMain.processData 80: XslMediaDestinationTypeDescription '"+data.XslMediaDestinationTypeDescription+"' is unknown.";
					return false;
				}
				// Reached only when every check has passed. An exception here is also reported as
				// code 100.
				createObjects();
			}
			catch( System.Exception ex )
			{
				errorMessage = "XmlBpMain.processData 100: "+ex.ToString();
				return false;
			}
			return(true);
		}
		

		/// <summary>
		/// create XadesDataObjectFormat and Reference objects
		/// </summary>
		void createObjects()
		{
			string xdcData = "";
			string id = string.Format("{0}", data.ObjectId);
			string xadesDataObjectFormat = "";
			string dsRef = "";
			// without file extention
			string dsDataObjRefArg = "";
			// create ds:Reference into Manifest element:
			//		<ds:Reference Id="Reference_c8cafa60-22fa-44a8-a954-582e79fffcfd" URI="objects/Object1">
			dsDataObjRefArg = string.Format("Reference_{0}", Guid.NewGuid().ToString());

			// precompute XdcUsedXSD and XdcUsedXSLT C14N digests
			string cdataUsedXSDDigest = DigestHelper.ComputeDigest( XmlHelper.Canonicalize( data.XdcUsedXSD ), this.digestAlg );
			string cdataUsedXSLTDigest = DigestHelper.ComputeDigest( XmlHelper.Canonicalize( data.XdcUsedXSLT ), this.digestAlg );
			
			string xdcC14NDigest;
			// An empty XdcXDCB64 means the container is built from the separate parts. Otherwise
			// the supplied container is decoded and used as given.
			if( string.IsNullOrEmpty( data.XdcXDCB64 ) )
			{
				XmlDataContainer xdc = new XmlDataContainer(
					data.XdcXMLData, 
					data.XdcIdentifier, 
					data.XdcVersion, 
					data.XdcUsedXSD, 
					data.XsdReferenceURI, 
					XmlHelper.C14NAlgUri, 
					DigestHelper.GetOidByDigestAlg( digestAlg ), 
					cdataUsedXSDDigest, 
					data.XdcUsedXSLT, 
					data.XslReferenceURI, 
					XmlHelper.C14NAlgUri, 
					DigestHelper.GetOidByDigestAlg( digestAlg ), 
					cdataUsedXSLTDigest, 
					data.XslMediaDestinationTypeDescription,
					data.XslXSLTLanguage,
					data.XslTargetEnvironment,
					data.XdcIncludeRefs,
					data.XdcNamespaceURI );

				// remove UTF-8 mark, if there's some
				xdcData = XmlHelper.RemoveBOM( xdc.GetXmlDataContainer() );

				// MimeType==application/xdc+xml
				// to refernce xdc file
				xdcC14NDigest = XmlHelper.FormatBase64( DigestHelper.ComputeDigest( XmlHelper.Canonicalize( xdcData ), this.digestAlg ) );
			}
			else
			{
				// XdcXDCB64 is used as input:
				xdcData = System.Text.Encoding.UTF8.GetString( Convert.FromBase64String( data.XdcXDCB64 ) );

				// MimeType==application/xdc+xml
				// to refernce xdc file
				xdcC14NDigest = XmlHelper.FormatBase64( DigestHelper.ComputeDigest( XmlHelper.Canonicalize( XmlHelper.RemoveBOM( xdcData ) ), this.digestAlg ) );
			}

			// ------------------------------------------------------------
			// create XadesDataObjectFormat:
			// ------------------------------------------------------------
			StringWriter sw1 = new StringWriter();
			// The fragments use literal prefixed names without xmlns declarations. The prefixes
			// are bound only once a fragment is placed into a document that declares them.
			XmlTextWriter xw1 = new XmlTextWriter(sw1);

			xw1.WriteStartElement("xades:DataObjectFormat");
				xw1.WriteAttributeString( "ObjectReference", "#"+dsDataObjRefArg );

			// Optional parts are left out when null or empty. MimeType is always written.
			if( !string.IsNullOrEmpty( data.ObjectDescription ) )
			{
				xw1.WriteElementString("xades:Description", data.ObjectDescription );
			}

			if( !string.IsNullOrEmpty( data.ObjectFormatIdentifier ) )
			{
				xw1.WriteStartElement("xades:ObjectIdentifier");
				xw1.WriteElementString("xades:Identifier",data.ObjectFormatIdentifier );
				xw1.WriteEndElement();	// xades:ObjectIdentifier
			}

			// MimeType==application/xdc+xml
			xw1.WriteElementString("xades:MimeType", XmlDataContainer.MimeType );
			xw1.WriteEndElement();	// xades:DataObjectFormat

			xw1.Close();
			xadesDataObjectFormat = sw1.ToString();
			
			
			// ------------------------------------------------------------
			// create ds:Reference
			// ------------------------------------------------------------
			StringWriter sw2 = new StringWriter();
			XmlTextWriter xw2 = new XmlTextWriter(sw2);

			xw2.WriteStartElement("ds:Reference");
			xw2.WriteAttributeString( "Id", dsDataObjRefArg );
			// The URI is the encoded ObjectId, so a verifier resolves it to the stored container
			// bytes.
			xw2.WriteAttributeString( "URI", XmlHelper.UriEncode( data.ObjectId ) );

			xw2.WriteStartElement("ds:Transforms");
				xw2.WriteStartElement("ds:Transform");
				// A single C14N transform tells the verifier to canonicalize before digesting,
				// which reproduces xdcC14NDigest.
				xw2.WriteAttributeString("Algorithm", XmlHelper.C14NAlgUri );
				xw2.WriteEndElement();	// ds:Transform
			xw2.WriteEndElement();	// ds:Transforms

			xw2.WriteStartElement("ds:DigestMethod");
			xw2.WriteAttributeString("Algorithm", this.digestAlgUri );
			xw2.WriteEndElement();	// "ds:DigestMethod"

			xw2.WriteElementString("ds:DigestValue", xdcC14NDigest );

			xw2.WriteEndElement();	// ds:Reference 

			xw2.Close();
			dsRef = sw2.ToString();
			
			
			// ---------------------------------------------------------
			// return calculated arguments
			// ---------------------------------------------------------
			objectData = System.Text.Encoding.UTF8.GetBytes(xdcData);

			xadesDataObjectFormats.Add( xadesDataObjectFormat );
			dsReferences.Add( dsRef );
		}
	}
}
