/*
 * Validates caller input and builds XmlBpObject instances for the signer in one of two ways.
 * CreateObject takes the XML, XSD and XSLT as separate strings and passes an empty Base64 field,
 * so XmlBpMain later builds a new container. CreateObject2 parses a Base64 container with
 * XmlDataContainer.Initialize2, takes most values from it, and passes the original Base64 on so
 * XmlBpMain uses it as given. Each failed check throws SignatureException with
 * ErrorCode.OBJECT_ERROR and a numbered detail message. Each method locks the plugin instance.
 */
using System;
using System.IO;
using System.Xml;

using Lorbenia.Kep.DSigner.Error;
using Lorbenia.Kep.DSigner.Utils;

namespace Lorbenia.Kep.DSigner.Xades.Plugins.Xml
{

	internal class XmlBpPlugin : MarshalByRefObject, IXmlBpPlugin
	{
		/// <summary>
		/// The only two namespace URIs CreateObject accepts for xdcNamespaceURI.
		/// </summary>
		public static readonly string XDC_NAMESPACE_URI_V1_0 = XmlDataContainer.XDC_NAMESPACE_URI_V1_0;
		public static readonly string XDC_NAMESPACE_URI_V1_1 = XmlDataContainer.XDC_NAMESPACE_URI_V1_1;

		/// <summary>
		/// Compared exactly and case-sensitively here and in XmlBpMain.processData, so "html" is
		/// rejected.
		/// </summary>
		public const string MEDIA_DESTINATION_TYPE_DESC_TXT			= "TXT";
		public const string MEDIA_DESTINATION_TYPE_DESC_HTML			= "HTML";
		public const string MEDIA_DESTINATION_TYPE_DESC_XHTML			= "XHTML";
		public XmlBpPlugin()
		{
		}


		/// <summary>
		/// Create XmlBpObject signer data object
		/// </summary>
		/// <param name="objectId">
		/// objectId - user input parameter = XmlDataContainer source file name (document.xdc)
		/// </param>
		/// <param name="objectDescription">user input parameter - Description'</param>
		/// <param name="objectFormatIdentifier">user input parameter - MIME type or Resource identifier to document specification of data in the xmlString format.</param>
		/// <param name="xdcXMLData">sourceXml (required)</param>
		/// <param name="xdcIdentifier">XDC identifier (recommended)</param>
		/// <param name="xdcVersion">XDC version (recommended)</param>
		/// <param name="xdcUsedXSD">sourceXsd (required)</param>
		/// <param name="xsdReferenceURI">XSD file reference URI (recommended)</param>
		/// <param name="xdcUsedXSLT">sourceXsl (required)</param>
		/// <param name="xslReferenceURI">XSL file reference URI (recommended)</param>
		/// <param name="xslMediaDestinationDescription">MediaDestinationTypeDescription element, 'TXT', 'HTML' or 'XHTML'</param>
		/// <param name="xslXSLTLanguage">XSLTLanguage element, <c>null</c> if not defined</param>
		/// <param name="xslTargetEnvironment">TargetEnvironment element, <c>null</c> if not defined</param>
		/// <param name="xdcIncludeRefs">flag XDC with references</param>
		/// <param name="xdcNamespaceURI">XDC namespace uri</param>
		/// <returns></returns>
		public object CreateObject(	string objectId, string objectDescription, string objectFormatIdentifier, string xdcXMLData, string xdcIdentifier, string xdcVersion, string xdcUsedXSD,
			string xsdReferenceURI,
			string xdcUsedXSLT, string xslReferenceURI, string xslMediaDestinationDescription, string xslXSLTLanguage, string xslTargetEnvironment, 
			bool xdcIncludeRefs, string xdcNamespaceURI)
		{
			// Concurrent calls on the same plugin instance run one at a time.
			lock(this)
			{
				// check if String=='TXT' || String=='HTML' || String=='XHTML'
				if( xslMediaDestinationDescription != MEDIA_DESTINATION_TYPE_DESC_TXT && xslMediaDestinationDescription != MEDIA_DESTINATION_TYPE_DESC_HTML && xslMediaDestinationDescription != MEDIA_DESTINATION_TYPE_DESC_XHTML )
				{
					throw new SignatureException( ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage( ErrorCode.OBJECT_ERROR ), "XmlBpPlugin.CreateObject 1: XslMediaDestinationDescription '"+xslMediaDestinationDescription+"' is unknown." );
				}

				// xdcNamespaceURI == XDC_NAMESPACE_URI_V1_0 || xdcNamespaceURI == XDC_NAMESPACE_URI_V1_1
				if( xdcNamespaceURI != XmlDataContainer.XDC_NAMESPACE_URI_V1_0 && xdcNamespaceURI != XmlDataContainer.XDC_NAMESPACE_URI_V1_1 )
				{
					throw new SignatureException( ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage( ErrorCode.OBJECT_ERROR ), "XmlBpPlugin.CreateObject 2: XdcNamespaceURI '"+xdcNamespaceURI+"' is unknown." );
				}

				// validate objectId as Filename or FilePath
				if( Path.GetFileName( objectId ).IndexOfAny( Path.GetInvalidFileNameChars() ) > -1
					|| ( Path.GetDirectoryName(objectId) != null && Path.GetDirectoryName( objectId ).IndexOfAny( Path.GetInvalidPathChars() ) > -1 )
					|| objectId.ToUpper().Contains("META-INF") )
				{
					throw new SignatureException( ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage( ErrorCode.OBJECT_ERROR ), "XmlBpPlugin.CreateObject 3: objectId="+objectId+" has some invalid characters not allowed for filename or path." );
				}
				// Ids such as "C:\a.xdc" or "/a.xdc" are rejected, so the id stays relative.
				if( Path.IsPathRooted( objectId ) == true )
				{
					throw new SignatureException( ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage( ErrorCode.OBJECT_ERROR ), "XmlBpPlugin.CreateObject 4: objectId="+objectId+" contains a root." );
				}

				// Validacia values:
				string xmlDocName = "sourceXml";
				try
				{
					// hotfix: odstranenie zaciatocneho UTF-8 znaku - ak existuje
					xdcXMLData = XmlHelper.RemoveBOM( xdcXMLData );
					XmlDocument xmlDocument = new XmlDocument();
					xmlDocument.XmlResolver = null;
					// Only well-formedness is checked here. XmlBpMain.processData performs schema
					// validation and the transform later.
					xmlDocument.LoadXml( xdcXMLData );
					
					xmlDocName = "sourceXsd";
					// hotfix: odstranenie zaciatocneho UTF-8 znaku - ak existuje
					xdcUsedXSD = XmlHelper.RemoveBOM( xdcUsedXSD );
					xmlDocument = new XmlDocument();
					xmlDocument.XmlResolver = null;
					xmlDocument.LoadXml( xdcUsedXSD );
					
					xmlDocName = "sourceXsl";
					// hotfix: odstranenie zaciatocneho UTF-8 znaku - ak existuje
					xdcUsedXSLT = XmlHelper.RemoveBOM( xdcUsedXSLT );
					xmlDocument = new XmlDocument();
					xmlDocument.XmlResolver = null;
					xmlDocument.LoadXml( xdcUsedXSLT );
				}
				catch( Exception ex )
				{
					throw new SignatureException( ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage( ErrorCode.OBJECT_ERROR ), "XmlBpPlugin.CreateObject 5: "+xmlDocName+" is incorrect xml document. Error="+ex.ToString() );
				}
				
				try
				{
					xmlDocName = "xsdReference";
					// System.Uri(string) accepts only absolute URIs, so a relative reference
					// throws UriFormatException and a null one throws ArgumentNullException. Both
					// reference URIs are required in this method.
					new System.Uri(xsdReferenceURI);

					xmlDocName = "xslReference";
					new System.Uri(xslReferenceURI);

					// The format identifier is optional and checked only when it is non-empty.
					if( !string.IsNullOrEmpty(objectFormatIdentifier) )
					{
						xmlDocName = "objectFormatIdentifier";
						new System.Uri(objectFormatIdentifier);
					}

					xmlDocName = "xdcNamespaceURI";
					new System.Uri(xdcNamespaceURI);
				}
				catch( Exception ex )
				{
					throw new SignatureException( ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage( ErrorCode.OBJECT_ERROR ), "XmlBpPlugin.CreateObject 6: "+xmlDocName+" is incorrect Uri. Error="+ex.ToString() );
				}

				// The empty last argument makes XmlBpMain require both reference URIs and build a
				// new container in createObjects.
				return new XmlBpObject(objectId, objectDescription, objectFormatIdentifier, xdcXMLData, xdcIdentifier, xdcVersion, xdcUsedXSD, xsdReferenceURI, xdcUsedXSLT, xslReferenceURI, xslMediaDestinationDescription, xslXSLTLanguage, xslTargetEnvironment, xdcIncludeRefs, xdcNamespaceURI, "" );
			}
		}

		/// <summary>
		/// Create XmlBpObject signer data object
		/// </summary>
		/// <param name="objectId"></param>
		/// <param name="objectDescription"></param>
		/// <param name="objectFormatIdentifier"></param>
		/// <param name="xdcXDCB64"></param>
		/// <param name="xdcUsedXSD"></param>
		/// <param name="xdcUsedXSLT"></param>
		/// <returns></returns>
		public object CreateObject2(	string objectId, string objectDescription, string objectFormatIdentifier, string xdcXDCB64, string xdcUsedXSD, string xdcUsedXSLT )
		{
			lock(this)
			{
				XmlDataContainer xdc = new XmlDataContainer();
				// A non-zero status means the parse failed. The status and the container's own
				// error message go into the exception.
				int xdcInitialize2Status = xdc.Initialize2( xdcXDCB64 );
				if( xdcInitialize2Status != 0 )
				{
					throw new SignatureException( ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage( ErrorCode.OBJECT_ERROR ), "XmlBpPlugin.CreateObject2 1: XDC parse error: errorCode= "+xdcInitialize2Status+" errorMessage="+xdc.GetErrorMessage() );
				}

				// check if String=='TXT' || String=='HTML' || String=='XHTML'
				if( xdc.XslMediaDestinationTypeDescription != MEDIA_DESTINATION_TYPE_DESC_TXT && xdc.XslMediaDestinationTypeDescription != MEDIA_DESTINATION_TYPE_DESC_HTML && xdc.XslMediaDestinationTypeDescription != MEDIA_DESTINATION_TYPE_DESC_XHTML )
				{
					throw new SignatureException( ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage( ErrorCode.OBJECT_ERROR ), "XmlBpPlugin.CreateObject2 2: XslMediaDestinationDescription '"+xdc.XslMediaDestinationTypeDescription+"' is unknown." );
				}

				// validate objectId as Filename or FilePath
				if( Path.GetFileName( objectId ).IndexOfAny( Path.GetInvalidFileNameChars() ) > -1
					|| Path.GetDirectoryName( objectId ).IndexOfAny( Path.GetInvalidPathChars() ) > -1
					|| objectId.ToUpper().Contains("META-INF") )
				{
					throw new SignatureException( ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage( ErrorCode.OBJECT_ERROR ), "XmlBpPlugin.CreateObject2 2: objectId="+objectId+" has some invalid characters not allowed for filename or path." );
				}
				if( Path.IsPathRooted( objectId ) == true )
				{
					throw new SignatureException( ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage( ErrorCode.OBJECT_ERROR ), "XmlBpPlugin.CreateObject2 3: objectId="+objectId+" contains a root." );
				}

				// The XML payload comes from the container with any leading BOM removed.
				string xmlData = XmlHelper.RemoveBOM( xdc.XdcXMLData );

				// A container that holds only references needs the caller to supply the XSD and
				// XSLT. MatchesReferences checks them against the container's references, and a
				// mismatch rejects the call.
				if( xdc.XdcIncludeRefs == true )
				{
					// thows exception if not
					if( string.IsNullOrEmpty( xdcUsedXSD ) || string.IsNullOrEmpty( xdcUsedXSLT ) )
					{
						throw new SignatureException( ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage( ErrorCode.OBJECT_ERROR ), "XmlBpPlugin.CreateObject2 6: XDC includes references of XSD anf XSL only. Parameters xdcUsedXSD and xdcUsedXSLT are empty." );
					}
					// remove UTF-8 BOM character
					xdcUsedXSD = XmlHelper.RemoveBOM( xdcUsedXSD );
					xdcUsedXSLT = XmlHelper.RemoveBOM( xdcUsedXSLT );
					if( !xdc.MatchesReferences( xdcUsedXSD, xdcUsedXSLT ) )
					{
						throw new SignatureException( ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage( ErrorCode.OBJECT_ERROR ), "XmlBpPlugin.CreateObject2 7: xdcUsedXSD or xdcUsedXSLT does not match the digest of its reference in the XDC." );
					}
				}
				else
				{
					// With embedded copies, the container's XSD and XSLT replace whatever the
					// caller passed.
					xdcUsedXSD = xdc.XdcUsedXSD;
					xdcUsedXSLT = xdc.XdcUsedXSLT;
				}

				string xmlDocName = "";
				try
				{
					// validate Uri's
					if( !string.IsNullOrEmpty( xdc.XsdReferenceURI) )
					{
						xmlDocName = "xsdReference";
						new System.Uri( xdc.XsdReferenceURI );
					}
					if( !string.IsNullOrEmpty( xdc.XslReferenceURI) )
					{
						xmlDocName = "xslReference";
						new System.Uri( xdc.XslReferenceURI );
					}
					if( !string.IsNullOrEmpty( objectFormatIdentifier) )
					{
						xmlDocName = "objectFormatIdentifier";
						new System.Uri( objectFormatIdentifier );
					}
					xmlDocName = "xdcNamespaceURI";
					new System.Uri( xdc.XdcNamespaceURI );
				}
				catch( Exception ex )
				{
					throw new SignatureException( ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage( ErrorCode.OBJECT_ERROR ), "XmlBpPlugin.CreateObject2 4: "+xmlDocName+" is incorrect Uri. Error="+ex.ToString() );
				}

				// Passing the original Base64 makes XmlBpMain skip the reference-URI requirement
				// and digest the decoded container instead of rebuilding it.
				return new XmlBpObject( objectId, objectDescription, objectFormatIdentifier, xmlData, xdc.XdcIdentifier, xdc.XdcVersion, xdcUsedXSD, xdc.XsdReferenceURI, xdcUsedXSLT, xdc.XslReferenceURI, xdc.XslMediaDestinationTypeDescription, xdc.XslXSLTLanguage, xdc.XslTargetEnvironment, xdc.XdcIncludeRefs, xdc.XdcNamespaceURI, xdcXDCB64 );
			}
		}

	}
}
