/*
 * Builds the signing inputs for a plain-text document: `ProcessData` shows the text, then produces
 * two `ds:Object` strings, two data-object-format strings, two reference strings and, depending on
 * the envelope namespace value, two manifest strings. The outputs are held in four lists that the
 * public properties expose directly. Most strings are put together by concatenating `StringTable`
 * fragments, and two format elements are written with `XmlTextWriter`. Several digests depend on
 * strings built earlier in the same call, so the build steps must keep their order. A failure
 * anywhere in processing is caught and reported through `ErrorMessage` and a false return value.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Lorbenia.Beldebex.DSigXades.Plugins;
using System.Xml;
using System.IO;

namespace Lorbenia.Beldebex.DSigXades.Plugins.FormsWPF
{
    /// <summary>
    /// Interaction logic for TxtVisualizer.xaml
    /// </summary>
    public partial class TxtVisualizer : UserControl
    {
        /// <summary>
        /// MIME type placed into both Base64 `ds:Object` strings and the manifest and reference
        /// bodies built for the non-matching namespace.
        /// </summary>
        private string m_MimeType = StringTable.at(1012815050);
        /// <summary>
        /// Used as `strReferenceId2`, which becomes the format identifier of the second
        /// data-object-format string and part of the second `ds:Object`.
        /// </summary>
        private string m_OriginalMimeType = StringTable.at(1012815013);
        /// <summary>
        /// Description text reused in the first `ds:Object`, the first data-object-format string
        /// and the first manifest or reference body.
        /// </summary>
        private string ObjDescripdefault = StringTable.at(1012815207);

        /// <summary>
        /// Input of the last `ProcessData` call; it is replaced on every call.
        /// </summary>
        private TxtObject m_TxtObject = null;
        private Lorbenia.Beldebex.DSigner.Core.DigestAlgs m_DigestAlg;
        private string m_DigestUri = string.Empty;
        /// <summary>
        /// Expected in the form `name="value"`; `ProcessData` splits it at the first '=' and
        /// compares the unquoted value.
        /// </summary>
        private string m_EnvelopeNS = string.Empty;
        private string m_ErrorMessage = string.Empty;
        /// <summary>
        /// The four lists are cleared and refilled by each `ProcessData` call, and the properties
        /// return these same instances, so a caller that keeps a reference sees them change on the
        /// next call.
        /// </summary>
        private List<string> m_DSObjectArray = new List<string>();
        /// <summary>
        /// Filled only when the envelope namespace value differs from the table value tested in
        /// `ProcessData`; otherwise it stays empty after processing.
        /// </summary>
        private List<string> m_DSManifestArray = new List<string>();
        private List<string> m_DSReferenceArray = new List<string>();
        private List<string> m_XadesDataObjectFormatArray = new List<string>();

        /// <summary>
        /// Default constructor
        /// </summary>
        public TxtVisualizer()
        {
            InitializeComponent();
            // Runs after `InitializeComponent` because it sets properties on `wrapToggleButton`
            // and `sourceTextBox`, which exist only once the XAML is loaded.
            ApplyCulture();
        }

        /// <summary>
        /// Returns the generated ds:Objects
        /// </summary>
        public List<string> DSObjects
        {
            get { return m_DSObjectArray; }
        }

        /// <summary>
        /// Returns the generated ds:Manifests
        /// </summary>
        public List<string> DSManifests
        {
            get { return m_DSManifestArray; }
        }

        /// <summary>
        /// Returns the generated ds:XadesDataObjectFormats
        /// </summary>
        public List<string> XadesDataObjectFormats
        {
            get { return m_XadesDataObjectFormatArray; }
        }

        /// <summary>
        /// Returns the generated ds:References
        /// </summary>
        public List<string> DSReferences
        {
            get { return m_DSReferenceArray; }
        }

        /// <summary>
        /// Returns the error message (if something has gone wrong during processing)
        /// </summary>
        public string ErrorMessage
        {
            get { return m_ErrorMessage; }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The button's `Tag` holds the wrap state: it matches this table value only while
            // wrapping is off, and each click switches `Tag`, label and `TextWrapping` together.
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
        /// Applies culture
        /// </summary>
        private void ApplyCulture()
        {
            // Gives the button the same label that the no-wrap branch of `Button_Click` sets.
            wrapToggleButton.Content = Localizer.GetString(StringTable.at(1012815719));
            sourceTextBox.Language = System.Windows.Markup.XmlLanguage.GetLanguage(Localizer.GetCultureName());
        }

        /// <summary>
        /// Processes the specific text document. The result can be found within the public
        /// members of this class (e.g. DSObjects, DSManifests, XadesDataObjectFormats, DSReferences).
        /// In case of an error, ErrorMessage member is set appropriately.
        /// </summary>
        /// <param name="data">specific txt document</param>
        /// <param name="digestAlg">digest algorithm to use</param>
        /// <param name="envelopeNS">envelope namespace</param>
        /// <returns>True for success, false for error</returns>
        public bool ProcessData(TxtObject data, Lorbenia.Beldebex.DSigner.Core.DigestAlgs digestAlg, string envelopeNS)
        {
            m_EnvelopeNS = envelopeNS;
            m_DigestAlg = digestAlg;
            m_DigestUri = Lorbenia.Beldebex.DSigner.Core.GetDigestAlgUri(m_DigestAlg);
            // The error message is not cleared here, so after a successful call it may still hold
            // text from an earlier failure; callers should rely on the return value.
            m_TxtObject = data;

            // Clearing happens before the try block, so a failed call leaves every output list
            // empty or partly filled, never holding the previous results.
            m_DSObjectArray.Clear();
            m_DSManifestArray.Clear();
            m_XadesDataObjectFormatArray.Clear();
            m_DSReferenceArray.Clear();

            try
            {
                // Only the displayed text goes through `TextTransform`; every encoding and digest
                // below uses the untransformed `SourceTxt`.
                sourceTextBox.Text = TextTransform(m_TxtObject.SourceTxt);
                // A fresh GUID on each call, so processing the same input twice gives different
                // reference strings and therefore different digests.
                string manifest2Id = Guid.NewGuid().ToString();
                string originalObject, ds2Manifest = string.Empty, object2, object1;

                string originalDataObjectFormat = String.Format(StringTable.at(1012815188), m_TxtObject.ObjectId);

                string originalReference = String.Format(StringTable.at(1012815150), m_TxtObject.ObjectId);
                string reference = string.Empty;

                // Both strings use the same format pattern, one combining the data-object-format
                // id and the other the reference id with the GUID.
                string useObjectRef = String.Format(StringTable.at(1012815114), originalDataObjectFormat, manifest2Id);
                string useManifestRef = String.Format(StringTable.at(1012815114), originalReference, manifest2Id);

                string formatXadesBase64Object = string.Empty;
                string formatManifestBase64Obj = string.Empty;
                string strReference = string.Empty;
                string strReference2 = string.Empty;

                string _envelopeNS = this.m_EnvelopeNS;
                // If there is no '=', `IndexOf` returns -1 and `Substring(0, -1)` throws; the
                // exception is caught below and the method returns false.
                int indexQ = _envelopeNS.IndexOf('=');
                string _envelopeNSName = _envelopeNS.Substring(0, indexQ);
                // Skips '=' and the opening quote and drops the last character. For example, with
                // `p="v"` (length 5), indexQ = 1, so the name is "p" and the value is
                // `Substring(3, 5 - 1 - 3)`, which is "v".
                string _envelopeNSValue = _envelopeNS.Substring(indexQ + 2, _envelopeNS.Length - indexQ - 3);

                string strReferenceId2 = m_OriginalMimeType;
                // When the value matches, the reference ids come straight from the ids; otherwise
                // they come from the GUID-combined ids built above, which the manifest branch
                // later points at.
                if (_envelopeNSValue == StringTable.at(1012815120))
                {
                    strReference = string.Format(StringTable.at(1012815326), originalDataObjectFormat, manifest2Id);
                    strReference2 = string.Format(StringTable.at(1012815326), originalReference, manifest2Id);
                }
                else
                {
                    strReference = string.Format(StringTable.at(1012815271), useObjectRef, manifest2Id);
                    strReference2 = string.Format(StringTable.at(1012815271), useManifestRef, manifest2Id);
                }

                // The first `ds:Object` carries the source text as Base64 of its UTF-8 bytes,
                // wrapped with the description, MIME type and full namespace declaration.
                formatXadesBase64Object = StringTable.at(1012815240) + ObjDescripdefault + StringTable.at(1012815252) + originalDataObjectFormat + StringTable.at(1012814435) + this.m_MimeType + StringTable.at(1012814452) + this.m_EnvelopeNS + StringTable.at(1012814415);
                formatXadesBase64Object += Lorbenia.Beldebex.DSigner.Core.FormatBase64(System.Text.Encoding.UTF8.GetBytes(m_TxtObject.SourceTxt)) + StringTable.at(1012814407);
                formatManifestBase64Obj = StringTable.at(1012814376) + originalReference + StringTable.at(1012814435) + this.m_MimeType + StringTable.at(1012814452) + this.m_EnvelopeNS + StringTable.at(1012814415);
                formatManifestBase64Obj += StringTable.at(1012814398) + strReferenceId2 + StringTable.at(1012814355) + originalDataObjectFormat + StringTable.at(1012814585);
                formatManifestBase64Obj += StringTable.at(1012814576);

                // Base64 digest of the raw UTF-8 text. It is used directly in the
                // matching-namespace reference, or inside the first manifest otherwise.
                string calculatedDigest = Lorbenia.Beldebex.DSigner.Core.FormatBase64(Lorbenia.Beldebex.DSigner.Core.ComputeDigest(System.Text.Encoding.UTF8.GetBytes(m_TxtObject.SourceTxt), m_DigestAlg));
                // Must follow the three statements that complete `formatManifestBase64Obj`,
                // because any later change to that string would no longer match this digest.
                string preCalculatedDigest = Lorbenia.Beldebex.DSigner.Core.ComputeDigest(Lorbenia.Beldebex.DSigner.Core.Canonicalize(formatManifestBase64Obj), m_DigestAlg);

                if (_envelopeNSValue != StringTable.at(1012815120))
                {
                    // Manifest bodies that are built only for the non-matching namespace. Each one
                    // wraps a digest and is itself canonicalized and digested further down.
                    ds2Manifest = StringTable.at(1012814507) + useObjectRef + StringTable.at(1012814435) + this.m_MimeType + StringTable.at(1012814452) + this.m_EnvelopeNS + StringTable.at(1012814415);
                    ds2Manifest += StringTable.at(1012814515) + originalDataObjectFormat + StringTable.at(1012814585);
                    ds2Manifest += StringTable.at(1012814668) + ObjDescripdefault + StringTable.at(1012814653);
                    ds2Manifest += StringTable.at(1012814598) + m_DigestUri + StringTable.at(1012814843) + calculatedDigest + StringTable.at(1012814788);

                    reference = StringTable.at(1012814507) + useManifestRef + StringTable.at(1012814435) + this.m_MimeType + StringTable.at(1012814452) + this.m_EnvelopeNS + StringTable.at(1012814415);
                    reference += StringTable.at(1012814515) + originalReference + StringTable.at(1012814585);
                    reference += StringTable.at(1012814731);
                    reference += StringTable.at(1012814598) + m_DigestUri + StringTable.at(1012814843) + preCalculatedDigest + StringTable.at(1012814788);
                }

                // `object2`, the first data-object-format string, points at `strReference` and
                // uses the input's description and format identifier.
                StringWriter strWriter = new StringWriter();
                XmlTextWriter writer = new XmlTextWriter(strWriter);
                writer.WriteStartElement(StringTable.at(1012815664));

                writer.WriteAttributeString(StringTable.at(1012815647), StringTable.at(1012815845) + strReference);
                writer.WriteElementString(StringTable.at(1012815869), m_TxtObject.ObjectDescription);
                writer.WriteStartElement(StringTable.at(1012815813));
                writer.WriteElementString(StringTable.at(1012815776), m_TxtObject.ObjectFormatIdentifier);
                writer.WriteEndElement();
                writer.WriteElementString(StringTable.at(1012815753), StringTable.at(1012813885));
                writer.WriteElementString(StringTable.at(1012813836), ObjDescripdefault);
                writer.WriteEndElement();

                writer.Close();
                object2 = strWriter.ToString();

                // A new writer and `StringWriter` are needed because the first writer was closed
                // and its output has already been taken.
                strWriter = new StringWriter();
                writer = new XmlTextWriter(strWriter);
                writer.WriteStartElement(StringTable.at(1012815664));

                // This still uses the formatted `strReference2` from the branch above; it must run
                // before `strReference2` is overwritten further down.
                writer.WriteAttributeString(StringTable.at(1012815647), StringTable.at(1012815845) + strReference2);
                writer.WriteElementString(StringTable.at(1012815869), StringTable.at(1012813843) + m_TxtObject.ObjectDescription);
                writer.WriteStartElement(StringTable.at(1012815813));
                writer.WriteElementString(StringTable.at(1012815776), strReferenceId2);
                writer.WriteEndElement();
                writer.WriteElementString(StringTable.at(1012815753), StringTable.at(1012814018));
                writer.WriteEndElement();

                writer.Close();
                object1 = strWriter.ToString();

                // In this branch the references digest the canonicalized manifest strings, so
                // `ds2Manifest` and `reference` must be complete before this point.
                if (_envelopeNSValue != StringTable.at(1012815120))
                {
                    originalObject = StringTable.at(1012813992) + strReference + StringTable.at(1012814003) + useObjectRef + StringTable.at(1012814585);
                    originalObject += StringTable.at(1012814731);
                    originalObject += StringTable.at(1012814598) + m_DigestUri + StringTable.at(1012814843) + Lorbenia.Beldebex.DSigner.Core.ComputeDigest(Lorbenia.Beldebex.DSigner.Core.Canonicalize(ds2Manifest), m_DigestAlg) + StringTable.at(1012814194);

                    // Reuses the variable: the previous formatted id is embedded into the full
                    // reference string that replaces it.
                    strReference2 = StringTable.at(1012813992) + strReference2 + StringTable.at(1012814003) + useManifestRef + StringTable.at(1012814585);
                    strReference2 += StringTable.at(1012814731);
                    strReference2 += StringTable.at(1012814598) + m_DigestUri + StringTable.at(1012814843) + Lorbenia.Beldebex.DSigner.Core.ComputeDigest(Lorbenia.Beldebex.DSigner.Core.Canonicalize(reference), m_DigestAlg) + StringTable.at(1012814194);
                }
                else
                {
                    // Without manifests, the first reference carries the text digest and the
                    // second carries the digest of the second `ds:Object`.
                    originalObject = StringTable.at(1012813992) + strReference + StringTable.at(1012814123) + originalDataObjectFormat + StringTable.at(1012814585);
                    originalObject += StringTable.at(1012814668) + ObjDescripdefault + StringTable.at(1012814653);
                    originalObject += StringTable.at(1012814598) + m_DigestUri + StringTable.at(1012814843) + calculatedDigest + StringTable.at(1012814194);

                    strReference2 = StringTable.at(1012813992) + strReference2 + StringTable.at(1012814123) + originalReference + StringTable.at(1012814585);
                    strReference2 += StringTable.at(1012814731);
                    strReference2 += StringTable.at(1012814598) + m_DigestUri + StringTable.at(1012814843) + preCalculatedDigest + StringTable.at(1012814194);
                }

                // The list order pairs up entries: index 0 belongs to the text object and index 1
                // to the second object across all four lists.
                m_DSObjectArray.Add(formatXadesBase64Object);
                m_DSObjectArray.Add(formatManifestBase64Obj);

                if (_envelopeNSValue != StringTable.at(1012815120))
                {
                    m_DSManifestArray.Add(ds2Manifest);
                    m_DSManifestArray.Add(reference);
                }

                m_XadesDataObjectFormatArray.Add(object2);
                m_XadesDataObjectFormatArray.Add(object1);

                m_DSReferenceArray.Add(originalObject);
                m_DSReferenceArray.Add(strReference2);
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, is appended after a table
                // prefix.
                m_ErrorMessage = StringTable.at(1012815706) + ex.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Transforms the file data - it can filter out some characters for instance
        /// </summary>
        /// <param name="txt">text to transform</param>
        /// <returns>transformed text</returns>
        private string TextTransform(string txt)
        {
            // Currently returns the input unchanged; if it ever alters text, the displayed text
            // will differ from the bytes that are encoded and digested.
            string transformedText = txt;

            return transformedText;
        }
    }
}
