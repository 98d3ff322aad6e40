/*
 * Checks caller input and builds XmlObject instances for XmlMain to process. The two public entry
 * points differ only in the transform type and version they fix: CreateObject gives TXT with
 * version 1.0, and CreateObject2 gives TXT or HTML with version 2.0. Both go through createObject,
 * which checks the description, the Id pattern, that the three sources parse as XML and that the
 * URIs parse. It throws SignatureException with OBJECT_ERROR on the first failure.
 */
using System;
using System.Xml;
using System.Text.RegularExpressions;
using Lorbenia.Kep.DSigner.Error;

namespace Lorbenia.Kep.DSigner.Xades.Plugins.Xml
{
      internal class XmlPlugin :MarshalByRefObject, IXmlPlugin
      {
            public XmlPlugin()
            {
            }


            public Object CreateObject(string objectId, string objectDescription, string sourceXml, string sourceXsd, string namespaceUri, string xsdReference, string sourceXsl, string xslReference)
            {
                  return createObject(objectId, objectDescription, sourceXml, sourceXsd, namespaceUri, xsdReference, sourceXsl, xslReference, "TXT", "1.0");
            }

            public Object CreateObject2(string objectId, string objectDescription, string sourceXml, string sourceXsd, string namespaceUri, string xsdReference, string sourceXsl, string xslReference, string transformType)
            {
                  // Matching is case-insensitive through ToUpper, and the stored value is the
                  // uppercase literal; a null transformType throws NullReferenceException before
                  // any check.
                  switch (transformType.ToUpper())
                  {
                        case "TXT":
                              return createObject(objectId, objectDescription, sourceXml, sourceXsd, namespaceUri, xsdReference, sourceXsl, xslReference, "TXT", "2.0");
                        case "HTML":
                              return createObject(objectId, objectDescription, sourceXml, sourceXsd, namespaceUri, xsdReference, sourceXsl, xslReference, "HTML", "2.0");
                        default:
                              throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR), "CreateObject2 100: " + transformType + " is unknown.");
                  }
            }
            
            private Object createObject(string objectId, string objectDescription, string sourceXml, string sourceXsd, string namespaceUri, string xsdReference, string sourceXsl, string xslReference, string transformType, string version)
            {            
                  // Locking on the instance serialises createObject calls made on the same plugin
                  // object.
                  lock(this)
                  {
                        if (String.IsNullOrEmpty(objectDescription))
                              throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR), "XmlPlugin.CreateObject 1: objectDescription=" + objectDescription + " is empty.");

                        // The first character must be an ASCII letter or underscore, and later
                        // ones may be letters, digits, dot, hyphen or underscore; e.g. doc-1.a
                        // passes and 1doc fails. XmlMain inserts this Id unescaped into Id and
                        // attribute values.
                        Regex regexp = new Regex(@"^([a-zA-Z_][a-zA-Z0-9.\-_]*)$"); //xml:id je vlastne NCName atribut, standard NCName= ([a-zA-Z_][\\-_a-zA-Z0-9]*)

                        if (String.IsNullOrEmpty(objectId) || !regexp.IsMatch(objectId))
                              throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR), "XmlPlugin.CreateObject 2: objectId=" + objectId + " has some invalid characters. Allowed regex characters are ^([a-zA-Z_][a-zA-Z0-9.\\-_]*)$");
                        
                        // str names the input being checked so the message can say which one
                        // failed. Each source has its leading text stripped before parsing, and
                        // the stripped text is what gets stored.
                        string str = "sourceXml";
                        try
                        {
                              sourceXml = removeBOM(sourceXml);
                              XmlDocument document = new XmlDocument();
                              document.LoadXml(sourceXml);
                              str = "sourceXsd";
                              sourceXsd = removeBOM(sourceXsd);
                              document = new XmlDocument();
                              document.LoadXml(sourceXsd);
                              str = "sourceXsl";
                              sourceXsl = removeBOM(sourceXsl);
                              document = new XmlDocument();
                              document.LoadXml(sourceXsl);
                        }
                        catch(Exception e)
                        {
                              throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR), "XmlPlugin.CreateObject 3: " + str + " is incorrect xml document. Error=" + e.ToString());
                        }


                        try
                        {
                              str = "namespaceUri";
                              // A blank namespaceUri is allowed and skipped, while xsdReference
                              // and xslReference must be absolute URIs. A null namespaceUri throws
                              // inside the try and is reported as an incorrect Uri.
                              if(namespaceUri.Trim() != "")
                              {
                                    Uri uri1 = new Uri(namespaceUri);
                              }
                              str = "xsdReference";
                              Uri uri2 = new Uri(xsdReference);
                              str = "xslReference";
                              Uri uri3 = new Uri(xslReference);
                        }
                        catch(Exception e)
                        {
                              throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR), "XmlPlugin.CreateObject 4: " + str + " is incorrect Uri. Error=" + e.ToString());
                        }
                  
                        // Only the three source texts can differ from the caller's arguments; all
                        // other values are stored as passed.
                        Object o = new XmlObject(objectId, objectDescription, sourceXml, sourceXsd, namespaceUri, xsdReference, sourceXsl, xslReference, transformType, version);
                        return o;
                  }
            }

            private static string removeBOM(string input)
            {
                  int firstChar = input.IndexOf('<');
                  if (firstChar > 0)
                        input = input.Substring(firstChar, input.Length - firstChar);
                  return input;
            }
        }
}
