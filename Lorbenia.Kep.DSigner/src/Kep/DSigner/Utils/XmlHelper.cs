/*
 * Helpers for preparing XML and related strings: they trim leading text before the first '<', make
 * a standalone copy of an element that carries the namespace declarations it inherits from its
 * ancestors, run inclusive C14N (without comments), tidy Base64 text and percent-encode URIs. All
 * methods are static and share no state apart from the public C14NAlgUri field. BeforeCanonicalize
 * returns an XmlDocument, which is the input type of Canonicalize(XmlDocument).
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Security.Cryptography.Xml;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using System.Xml;

namespace Lorbenia.Kep.DSigner.Utils
{
    class XmlHelper
    {
        internal static String RemoveBOM(String input)
        {
            int firstBrace = input.IndexOf('<');
            if (firstBrace > 0)
                input = input.Substring(firstBrace, input.Length - firstBrace);
            return input;
        }

        internal static byte[] RemoveBOM(byte[] inputData)
        {
            // Encoding.UTF8.GetString keeps a leading byte-order mark as the character U+FEFF, so
            // the '<' search below removes it, and GetBytes writes no preamble back.
            string input = System.Text.Encoding.UTF8.GetString(inputData);
            int firstBrace = input.IndexOf('<');
            if (firstBrace > 0)
                input = input.Substring(firstBrace, input.Length - firstBrace);
            return System.Text.Encoding.UTF8.GetBytes(input);
        }

        /// <summary>
        /// A specialized method that will copy all non-default XML namespace attributes from the parent of the inputNode
        /// into the inputNode so that it can be canonicalized without the required namespace declarations of the
        /// rest of the document.
        /// https://stackoverflow.com/questions/11688346/how-can-i-compute-the-c14n-exclusive-canonical-form-from-a-net-xmlelement
        /// This method assumes that you will not include the default namespace, xmlns:http://www.w3.org/XML/1998/namespace,
        /// which is included by the .NET method XmlDocument.  However, the suggested workaround is to strip non-populated
        /// default namespaces before canonicalizing.
        /// </summary>
        /// <param name="inputNode"></param>
        /// <returns></returns>
        internal static XmlDocument BeforeCanonicalize(XmlNode inputNode)
        {
            // Create a hashtable of our namespace items
            Hashtable addTable = new Hashtable();

            // Create another hashtable of the namespace attributes that are
            // already present in inputNode.
            Hashtable mappingTable = new Hashtable();

            // The walks below start from the original node, while tmpDoc is a detached copy parsed
            // from its OuterXml with whitespace kept, so later changes never touch the source
            // document.
            XmlNode curNode = inputNode;

            string attrName;
            XmlTextReader localReader = new XmlTextReader(curNode.OuterXml, XmlNodeType.Element, null)
            {
                Normalization = true
            };
            XmlDocument tmpDoc = new XmlDocument
            {
                PreserveWhitespace = true
            };
            tmpDoc.Load(localReader);

            // First walk: records each ancestor's own element prefix and URI under "xmlns" or
            // "xmlns:prefix", stopping below the document node; the nearest ancestor wins because
            // existing keys are not overwritten.
            while ((curNode.ParentNode != null) && (curNode.ParentNode.NodeType != XmlNodeType.Document))
            {
                // move up to the parent:
                curNode = curNode.ParentNode;

                if (curNode.Prefix.Length == 0)
                {
                    attrName = "xmlns";
                }
                else
                {
                    attrName = "xmlns:" + curNode.Prefix;
                }

                if (!addTable.Contains(attrName))
                {
                    addTable.Add(attrName, curNode.NamespaceURI);
                }

            }

            // restart node iterator
            XmlParserContext context = new XmlParserContext(null, null, null, XmlSpace.Preserve);
            // The reader works on a string snapshot of the copy's root, so attributes appended to
            // tmpDoc inside the loop do not change what is read.
            localReader = new XmlTextReader(tmpDoc.DocumentElement.OuterXml, XmlNodeType.Element, context);


            // Now clone into a new output document, adding the mappings as we do so
            while (localReader.Read())
            {
                if (localReader.NodeType == XmlNodeType.Element)
                {
                    bool missing = true;
                    // Matches by attribute value only, so any attribute on the root whose value
                    // equals the element's namespace URI counts as an existing declaration.
                    for (int i = 0; i < tmpDoc.DocumentElement.Attributes.Count && missing == true; i++)
                    {
                        if (tmpDoc.DocumentElement.Attributes[i].Value == localReader.NamespaceURI)
                        {
                            // the attribute is already present, we don't need to add it
                            missing = false;
                        }
                    }
                    // only add if its missing, otherwise we get an identical attribute twice!
                    if (missing == false)
                        continue;
                    // Elements in no namespace need no declaration and are skipped.
                    if (localReader.NamespaceURI.Length != 0)
                    {
                        if (localReader.Prefix.Length == 0)
                        {
                            attrName = "xmlns";
                        }
                        else
                        {
                            attrName = "xmlns:" + localReader.Prefix;
                        }

                        // Declares only prefixes whose URI equals the one the nearest ancestor
                        // element used with that prefix; Append replaces an attribute of the same
                        // name already on the root.
                        if (addTable.Contains(attrName) && (string)addTable[attrName] == localReader.NamespaceURI)
                        {
                            // Add the attribute to the output document
                            XmlAttribute newAttr = tmpDoc.CreateAttribute(attrName);
                            newAttr.Value = localReader.NamespaceURI;
                            tmpDoc.DocumentElement.Attributes.Append(newAttr);
                        }
                    }
                }
            }
            localReader.Close();
            curNode = tmpDoc.DocumentElement;
            // Add the attributes of the output document to the mapping table so we don't duplicate
            // declarations
            if (curNode.Attributes != null)
            {
                foreach (XmlAttribute curAttr in curNode.Attributes)
                {
                    // mappingTable now holds every xmlns-style attribute name on the copy's root,
                    // so the second walk will not declare those names again.
                    if (curAttr.Name.StartsWith("xmlns"))
                    {
                        if (!mappingTable.Contains(curAttr.Name))
                        {
                            {
                                mappingTable.Add(curAttr.Name, curAttr.Value);
                            }

                        }
                    }
                }
            }

            addTable.Clear();
            curNode = inputNode;
            // Second walk climbs every ancestor, including the document node, whose Attributes is
            // null and is skipped by the check below; it collects declared xmlns attributes, the
            // nearest ancestor winning for each name.
            while ((curNode.ParentNode != null))
            {
                // move up to the parent:
                curNode = curNode.ParentNode;

                if (curNode.Attributes != null)
                {
                    foreach (XmlAttribute curAttr in curNode.Attributes)
                    {
                        if (curAttr.Name.StartsWith("xmlns"))
                        {
                            if (!mappingTable.Contains(curAttr.Name) && !addTable.Contains(curAttr.Name))
                            {

                                addTable.Add(curAttr.Name, curAttr.Value);
                            }
                        }
                    }
                }
            }
            // Appends the collected ancestor declarations to the copy's root so it keeps the
            // namespace bindings it had in place.
            foreach (string key in addTable.Keys)
            {
                XmlAttribute newAttr = tmpDoc.CreateAttribute(key);
                newAttr.Value = (string)addTable[key];
                tmpDoc.DocumentElement.Attributes.Append(newAttr);
            }

            return tmpDoc;
        }

        /// <summary>
        /// Parses an element fragment, applies inclusive C14N without comments and returns the
        /// canonical output as a stream.
        /// </summary>
        public static Stream Canonicalize(string xml)
        {
            // Kijavitjuk.
            string badXml = "xmlns:xml=\"http://www.w3.org/XML/1998/namespace\"";
            // A plain text Replace, so only this exact spelling with double quotes is removed,
            // wherever it occurs.
            xml = xml.Replace(badXml, "");
            XmlDsigC14NTransform t = new XmlDsigC14NTransform();

            XmlTextReader Reader = new XmlTextReader(xml, XmlNodeType.Element, null)
            {
                Normalization = true
            };

            XmlDocument doc = new XmlDocument
            {
                PreserveWhitespace = true
            };
            doc.Load(Reader);

            t.LoadInput(doc);

            return (Stream)t.GetOutput();
        }

        /// <summary>
        /// Same transform applied to an already loaded document, without the text clean-up of the
        /// string overload.
        /// </summary>
        public static Stream Canonicalize(XmlDocument xmlDoc)
        {
            XmlDsigC14NTransform t = new XmlDsigC14NTransform();
            t.LoadInput(xmlDoc);
            return (Stream)t.GetOutput();
        }

        public static string FormatBase64(string base64Data)
        {
            if (string.IsNullOrEmpty(base64Data))
            {
                return "";
            }
            else
            {
                try
                {
                    // The decode and re-encode round trip checks the input and rewraps it with a
                    // line break after every 76 characters.
                    return Convert.ToBase64String(Convert.FromBase64String(base64Data), Base64FormattingOptions.InsertLineBreaks);
                }
                catch
                {
                    // Invalid Base64 gives the same empty result as empty input, so callers cannot
                    // tell the two apart.
                    return "";

                }
            }
        }

        internal static string FormatBase64(byte[] data)
        {
            // Null or empty arrays give "", otherwise the bytes are encoded and then wrapped by
            // the string overload.
            return data == null || data.Length == 0 ? "" : FormatBase64(Convert.ToBase64String(data));
        }

        internal static string ParseBase64(string base64Data)
        {
            if (String.IsNullOrEmpty(base64Data))
                return "";
            try
            {
                // Re-encoding without options joins wrapped input into one line, for example
                // "QUJD\r\nREVG" becomes "QUJDREVG"; invalid input yields "".
                return Convert.ToBase64String(Convert.FromBase64String(base64Data));
            }
            catch
            {
                return "";
            }
        }

        public static string UriEncode(string str)
        {
            // After EscapeUriString, the regex percent-encodes any '#', '?', '[' or ']' left in
            // the result, so "a#b" becomes "a%23b".
            return Regex.Replace(Uri.EscapeUriString(str), @"([#?\[\]])", escapeReservedCharacters);
        }

        public static string UriDecode(string str)
        {
            // Unescapes every %xx sequence, including those produced by UriEncode.
            return Uri.UnescapeDataString(str);
        }

        private static string escapeReservedCharacters(Match m)
        {
            // Each match is a single character; "x2" gives lowercase hex, so '[' (0x5B) becomes
            // "%5b".
            return "%" + Convert.ToUInt16(m.Value[0]).ToString("x2", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// URI of inclusive Canonical XML 1.0 without comments, the algorithm that
        /// XmlDsigC14NTransform applies in both Canonicalize methods.
        /// </summary>
        public static string C14NAlgUri = "http://www.w3.org/TR/2001/REC-xml-c14n-20010315";

    }
}
