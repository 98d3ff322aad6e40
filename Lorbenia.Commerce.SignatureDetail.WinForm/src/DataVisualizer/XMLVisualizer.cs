using Lorbenia.Commerce.SignatureDetail.Forms;
using Lorbenia.Commerce.SignatureDetail.Logging;
using System;
using System.Text;
using System.Xml;

namespace Lorbenia.Commerce.SignatureDetail.WinForm.DataVisualizer
{
    public class XMLVisualizer : IDataVisualizer
    {
        private UPVSForms _upvsForms;
        private string _customXSLT;

        public XMLVisualizer(string customXSLT)
        {
            _upvsForms = new UPVSForms();
            _customXSLT = customXSLT;
        }

        /// <summary>
        /// Handles the requests to transform the XML content of a document
        /// into html content that can be visualized in a browserControl.
        /// 
        /// Content is given either as a string or as a byte array, XSLT is either the custom one
        /// or the stylesheet found for the document.
        /// </summary>
        public VisualizerOutput GetData(BOC.Document signedDoc, ref string documentData)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // Decoded bytes are written back into signedDoc.Data, so the caller's document object
            // is changed.
            if (string.IsNullOrEmpty(signedDoc.Data) && (signedDoc.ByteData.Length != 0))
            {
                signedDoc.Data = System.Text.Encoding.UTF8.GetString(signedDoc.ByteData);
            }

            // Anything before the first '<', such as a byte order mark, is cut off before parsing.
            xmlDoc.LoadXml(RemoveBOM(signedDoc.Data));

            //dodawaj deklarację, jeżeli jej nie ma
            if (xmlDoc.FirstChild.NodeType != XmlNodeType.XmlDeclaration)
            {
                // The first child of a parsed document is never a Document node, so no declaration
                // is added here.
                if (xmlDoc.FirstChild.NodeType == XmlNodeType.Document)
                {
                    xmlDoc.InsertBefore(xmlDoc.CreateXmlDeclaration("1.0", null, null), xmlDoc.DocumentElement);
                }
            }

            // A custom XSLT overrides lookup; otherwise the stylesheet is looked up by the object
            // identifier, falling back to the root element's namespace.
            string style = _customXSLT ?? _upvsForms.GetStyleSheet(signedDoc.ObjectIdentifier ?? xmlDoc.DocumentElement.NamespaceURI);
            string htmlResult = null;

            if (xmlDoc.OuterXml != string.Empty && !string.IsNullOrWhiteSpace(style))
            {
                try
                {
                    // On a transform failure the exception is logged and htmlResult stays null,
                    // yet Success is still reported as true.
                    htmlResult = _upvsForms.TransformXMLToHTML(xmlDoc.OuterXml, style);

                }
                catch (Exception e)
                {
                    WriteToTraceLog.Exception(e);
                }
            }
            else
            {
                // Without a usable stylesheet the raw XML is shown instead of HTML.
                htmlResult = xmlDoc.OuterXml;
            }

            // The ref argument gets the source XML, not the HTML result.
            documentData = signedDoc.Data;
            VisualizerOutput output = new VisualizerOutput
            {
                DocumentData = htmlResult,
                Success = true
            };
            return output;
        }

        private string RemoveBOM(string input)
        {
            int charIndex = input.IndexOf('<');
            // Index 0 needs no cut; -1 (no '<') leaves the input unchanged.
            if (charIndex > 0)
            {
                input = input.Substring(charIndex, input.Length - charIndex);
            }
            return input;
        }
    }
}
