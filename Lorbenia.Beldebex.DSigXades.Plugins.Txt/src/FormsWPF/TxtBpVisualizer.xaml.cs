using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Lorbenia.Beldebex.DSigXades.Plugins;
using System.Xml;
using System.IO;

namespace Lorbenia.Beldebex.DSigXades.Plugins.FormsWPF
{
    /// <summary>
    /// Interaction logic for TxtBpVisualizer.xaml
    /// </summary>
    public partial class TxtBpVisualizer : UserControl
    {
        /// <summary>
        /// Reported through MimeType and written into the data object format, so both always carry
        /// the same value.
        /// </summary>
        private string m_MimeType = StringTable.at(1012815558);
        private TxtBpObject m_TxtObject = null;
        private Lorbenia.Beldebex.DSigner.Core.DigestAlgs m_DigestAlg;
        private string m_DigestUri = string.Empty;
        private byte[] m_ObjectData = null;
        private string m_ErrorMessage = string.Empty;
        private List<string> m_DSObjectArray = new List<string>();
        private List<string> m_DSReferenceArray = new List<string>();

        /// <summary>
        /// Default constructor
        /// </summary>
        public TxtBpVisualizer()
        {
            InitializeComponent();
            ApplyCulture();
        }

        /// <summary>
        /// Applies culture
        /// </summary>
        private void ApplyCulture()
        {
            wrapToggleButton.Content = Localizer.GetString(StringTable.at(1012815719));
            sourceTextBox.Language = System.Windows.Markup.XmlLanguage.GetLanguage(Localizer.GetCultureName());
        }

        /// <summary>
        /// Returns the generated plugin-specific data object as a byte array
        /// </summary>
        public byte[] ObjectData
        {
            get { return m_ObjectData; }
        }

        /// <summary>
        /// Returns the generated XAdES data object formats
        /// </summary>
        public List<string> XadesDataObjectFormats
        {
            get { return m_DSObjectArray; }
        }

        /// <summary>
        /// Returns the generated ds:References
        /// </summary>
        public List<string> DSReferences
        {
            get { return m_DSReferenceArray; }
        }

        /// <summary>
        /// Returns the MIME type of the generated plugin-specific data object
        /// </summary>
        public string MimeType
        {
            get { return m_MimeType; }
        }

        /// <summary>
        /// Returns the error message (if something has gone wrong during processing)
        /// </summary>
        public string ErrorMessage
        {
            get { return m_ErrorMessage; }
        }

        /// <summary>
        /// The Tag records the current wrap mode and is swapped on every click. Tag.ToString()
        /// throws if Tag is ever set to null.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // When the Tag matches this value, wrapping is switched on; any other Tag, including
            // the empty one from the XAML, switches it off.
            if (wrapToggleButton.Tag.ToString() == StringTable.at(1012815526))
            {
                this.sourceTextBox.TextWrapping = System.Windows.TextWrapping.Wrap;
                wrapToggleButton.Tag = StringTable.at(1012815539);
                wrapToggleButton.Content = Localizer.GetString(StringTable.at(1012815502));
            }
            else
            {
                this.sourceTextBox.TextWrapping = System.Windows.TextWrapping.NoWrap;
                wrapToggleButton.Tag = StringTable.at(1012815526);
                wrapToggleButton.Content = Localizer.GetString(StringTable.at(1012815719));
            }
        }

        /// <summary>
        /// Processes the specific text document. The result can be found within the public
        /// members of this class (e.g. ObjectData, XadesDataObjectFormats, DSReferences, MimeType).
        /// In case of an error, ErrorMessage member is set appropriately.
        /// </summary>
        /// <param name="data">specific text document</param>
        /// <param name="digestAlg">digest algorithm to use</param>
        /// <returns>True for success, false for error</returns>
        public bool ProcessData(TxtBpObject data, Lorbenia.Beldebex.DSigner.Core.DigestAlgs digestAlg)
        {
            // The digest URI comes from the same algorithm that computes the digest, so the
            // reference's DigestMethod always agrees with its DigestValue.
            m_DigestAlg = digestAlg;
            m_DigestUri = Lorbenia.Beldebex.DSigner.Core.GetDigestAlgUri(m_DigestAlg);

            m_TxtObject = data;

            // Outputs are reset before the try, so a failed call leaves ObjectData null and both
            // lists empty rather than holding results from an earlier call.
            m_ObjectData = null;
            m_DSObjectArray.Clear();
            m_DSReferenceArray.Clear();

            try
            {
                // The box shows the transformed text, but the digest and ObjectData use the
                // untransformed SourceTxt. If TextTransform ever changes text, the signed bytes
                // and the displayed text will differ.
                sourceTextBox.Text = TextTransform(m_TxtObject.SourceTxt);
                BindToDataGrid();
            }
            catch (Exception ex)
            {
                // The full exception text, including its stack trace, follows the fixed prefix.
                m_ErrorMessage = StringTable.at(1012815706) + ex.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds one data object format and one reference for the document and fills the public
        /// outputs with them.
        /// </summary>
        private void BindToDataGrid()
        {
            string sXadesDataObjectFormat = string.Empty;
            string sDSReference = string.Empty;

            // calculate the document's digest
            string docDigest = Lorbenia.Beldebex.DSigner.Core.FormatBase64(Lorbenia.Beldebex.DSigner.Core.ComputeDigest(System.Text.Encoding.UTF8.GetBytes(m_TxtObject.SourceTxt), m_DigestAlg));

            StringWriter strWriter = new StringWriter();
            // A separate writer is used for each fragment, so each result is a standalone element
            // string. No XML declaration is written because WriteStartDocument is never called.
            XmlTextWriter writer = new XmlTextWriter(strWriter);

            writer.WriteStartElement(StringTable.at(1012815664));

            writer.WriteAttributeString(StringTable.at(1012815647), StringTable.at(1012815845) + m_TxtObject.ReferenceId);
            // The description and the format identifier elements are left out when the value is
            // null, empty or whitespace.
            if (!String.IsNullOrWhiteSpace(m_TxtObject.ObjectDescription))
                writer.WriteElementString(StringTable.at(1012815869), m_TxtObject.ObjectDescription);

            if (!String.IsNullOrWhiteSpace(m_TxtObject.ObjectFormatIdentifier))
            {
                writer.WriteStartElement(StringTable.at(1012815813));
                writer.WriteElementString(StringTable.at(1012815776), m_TxtObject.ObjectFormatIdentifier);
                writer.WriteEndElement();
            }

            writer.WriteElementString(StringTable.at(1012815753), this.m_MimeType);

            writer.WriteEndElement();
            writer.Close();

            sXadesDataObjectFormat = strWriter.ToString();

            StringWriter strWriter2 = new StringWriter();
            writer = new XmlTextWriter(strWriter2);

            writer.WriteStartElement(StringTable.at(1012815772));
            // This Id must match the value written into the data object format's reference
            // attribute above, which is built from the same ReferenceId.
            writer.WriteAttributeString(StringTable.at(1012814945), m_TxtObject.ReferenceId);
            // The ObjectId is URI-encoded before it goes into the URI attribute.
            writer.WriteAttributeString(StringTable.at(1012814968), Lorbenia.Beldebex.DSigner.Core.UriEncode(m_TxtObject.ObjectId));
            writer.WriteStartElement(StringTable.at(1012814962));
            writer.WriteAttributeString(StringTable.at(1012814936), m_DigestUri);
            writer.WriteEndElement();
            writer.WriteElementString(StringTable.at(1012814888), docDigest);
            writer.WriteEndElement();

            writer.Close();

            sDSReference = strWriter2.ToString();

            // Outputs are assigned only after both fragments are built, so an exception partway
            // leaves them as cleared in ProcessData.
            m_ObjectData = System.Text.Encoding.UTF8.GetBytes(m_TxtObject.SourceTxt);
            m_DSObjectArray.Add(sXadesDataObjectFormat);
            m_DSReferenceArray.Add(sDSReference);
        }

        /// <summary>
        /// Transforms the text - it can filter out some undesired characters for instance
        /// </summary>
        /// <param name="txt">text to transform</param>
        /// <returns>transformed text</returns>
        private string TextTransform(string txt)
        {
            string transformedText = txt;

            return transformedText;
        }
    }
}
