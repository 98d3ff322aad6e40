/*
 * Holds the signing settings: reason, location, contact info, whether to add a visible signature,
 * and that signature's look and place. It loads them from an XML string in the padesconfig
 * namespace. Initialize parses the XML into the fields and a SignatureAppearance, marking each
 * loaded group fixed when asked. It also keeps the loaded page and rectangle aside as a default
 * that UseDefaultVisualSignaturePosition can restore. OverwriteBy layers another PadesConfig on
 * top group by group, copying only the groups the other one sets.
 */
using System;
using System.Globalization;
using System.Xml;

namespace Lorbenia.Beldebex.DSigner.Common.Utils
{
    public class PadesConfig
    {
        /// <summary>
        /// Initialize requires the root element to be in this namespace; the XPath queries bind it
        /// to the prefix pc.
        /// </summary>
        public static string PadesConfNS = "https://www.vendor.example/beldebex/signserver/padesconfig.xsd";

        /// <summary>
        /// Read from signatureBufferSize; 0 when the element is missing or not an integer, and
        /// OverwriteBy treats 0 or less as not set.
        /// </summary>
        private int _signatureBufferSize;
        private string _reason;
        private string _location;
        private string _contactInfo;
        /// <summary>
        /// Initialize sets this only when it finds at least one of reason, location or contact
        /// info; otherwise the earlier value stays.
        /// </summary>
        private bool _parametersFixed;
        private bool _changed;
        /// <summary>
        /// Null means the XML gave no valid true/false value, which lets OverwriteBy skip this
        /// setting.
        /// </summary>
        private bool? _insertVisualSignature;
        private bool _insertVisualSignatureFixed;
        private SignatureAppearance _visualSignature = new SignatureAppearance();
        /// <summary>
        /// Page and rectangle read by Initialize, kept apart from _visualSignature so
        /// UseDefaultVisualSignaturePosition can put them back after the position was changed.
        /// </summary>
        private SignatureAppearance.Rectangle _defaultRect;
        /// <summary>
        /// Stays -1, with a null rectangle, until Initialize reaches the position element.
        /// </summary>
        private int _defaultPageNumber = -1;

        /// <summary>
        /// Gives a new config a usable appearance before any XML is read: picture and text on the
        /// left, and both the text id and the text taken from the first entry of
        /// SignatureTexts.SignatureTextList. Initialize replaces this whole object.
        /// </summary>
        public PadesConfig()
        {
            _visualSignature = new SignatureAppearance();
            _visualSignature.PicturePosition = SignatureAppearance.PicturePositionTypeInternal.Left;
            _visualSignature.TextAlignment = SignatureAppearance.TextAlignmentTypeInternal.Left;
            _visualSignature.SignatureTextId = SignatureTexts.SignatureTextList[0].GetData().Value;
            _visualSignature.Text = SignatureTexts.SignatureTextList[0].GetData().Value;
        }

        /// <summary>
        /// padesConfig is the XML text itself, parsed as an element fragment. Any exception gives
        /// false: a wrong namespace, a missing picture, text or position element, bad Base64 or a
        /// non-numeric page. Fields assigned before the failure keep their new values. makeFixed
        /// goes into the fixed flag of each group that was loaded.
        /// </summary>
        public bool Initialize(string padesConfig, bool makeFixed)
        {
            try
            {
                using (var textReader = new XmlTextReader(padesConfig, XmlNodeType.Element, null))
                {
                    textReader.Normalization = true;
                    var document = new XmlDocument();
                    document.Load(textReader);
                    textReader.Close();
                    // Thrown so the outer catch turns a wrong namespace into a false result.
                    if (document.DocumentElement.NamespaceURI != PadesConfNS)
                    {
                        throw new XmlException("Zle je namespace v dokumente. Bol zadany '" +
                                               document.DocumentElement.NamespaceURI +
                                               "', ocakavany 'https://www.vendor.example/beldebex/signserver/padesconfig.xsd'.");
                    }

                    var nsmgr = new XmlNamespaceManager(document.NameTable);
                    nsmgr.AddNamespace("pc", PadesConfNS);
                    // The elements are looked up below the root at any depth: the user file that
                    // ConfigReader.SavePadesSettings writes nests picture, text and position.

                    try
                    {
                        // Convert.ToInt32 gives 0 for a missing element (null text), and the catch
                        // gives 0 for text that is not a 32-bit integer.
                        _signatureBufferSize = Convert.ToInt32(document.SelectSingleNode("//pc:signatureBufferSize", nsmgr)
                            ?.InnerText);
                    }
                    catch
                    {
                        _signatureBufferSize = 0;
                    }

                    _reason = document.SelectSingleNode("//pc:reason", nsmgr)?.InnerText;
                    _location = document.SelectSingleNode("//pc:location", nsmgr)?.InnerText;
                    _contactInfo = document.SelectSingleNode("//pc:contactInfo", nsmgr)?.InnerText;

                    // The three values form one group: if any of them is present, the group's
                    // fixed flag follows makeFixed.
                    if (_reason != null || _location != null || _contactInfo != null)
                    {
                        _parametersFixed = makeFixed;
                    }

                    var insertVisualSignature = document.SelectSingleNode("//pc:insertVisualSignature", nsmgr);
                    bool tmpInsertVisualSignature;
                    // bool.TryParse accepts true or false in any letter case; anything else leaves
                    // the setting null and the fixed flag unchanged.
                    if (insertVisualSignature != null && bool.TryParse(
                            document.SelectSingleNode("//pc:insertVisualSignature", nsmgr)?.InnerText,
                            out tmpInsertVisualSignature))
                    {
                        _insertVisualSignatureFixed = makeFixed;
                        _insertVisualSignature = tmpInsertVisualSignature;
                    }

                    else
                    {
                        _insertVisualSignature = null;
                    }

                    // A fresh appearance drops the constructor defaults and any earlier load, so
                    // values the XML does not set fall back to the enum defaults and nulls.
                    _visualSignature = new SignatureAppearance();
                    _visualSignature.AppearenceFixed = false;
                    _visualSignature.PositionFixed = false;

                    // picture is required: if the element is missing, reading InnerText throws and
                    // Initialize returns false. Empty or whitespace content means no picture.
                    var picture = document.SelectSingleNode("//pc:picture", nsmgr);
                    _visualSignature.Picture = string.IsNullOrWhiteSpace(picture.InnerText)
                        ? null
                        : Convert.FromBase64String(picture.InnerText);
                    // The attribute is compared lower-cased, so Right and RIGHT both match; a
                    // missing or unknown value gives Left.
                    switch (picture.Attributes["position"]?.Value?.ToLower())
                    {
                        case "left":
                            _visualSignature.PicturePosition = SignatureAppearance.PicturePositionTypeInternal.Left;
                            break;
                        case "right":
                            _visualSignature.PicturePosition = SignatureAppearance.PicturePositionTypeInternal.Right;
                            break;
                        default:
                            _visualSignature.PicturePosition = SignatureAppearance.PicturePositionTypeInternal.Left;
                            break;
                    }

                    _visualSignature.AppearenceFixed = makeFixed;

                    // The text element must have id and content children, or Initialize fails.
                    var text = document.SelectSingleNode("//pc:text", nsmgr);
                    _visualSignature.SignatureTextId = text.SelectSingleNode("pc:id", nsmgr).InnerText;
                    _visualSignature.Text = text.SelectSingleNode("pc:content", nsmgr).InnerText;
                    // Same matching as the picture position, with center as a third choice and
                    // Left as the default.
                    switch (text.Attributes["alignment"]?.Value?.ToLower())
                    {
                        case "left":
                            _visualSignature.TextAlignment =
                                SignatureAppearance.TextAlignmentTypeInternal.Left;
                            break;
                        case "right":
                            _visualSignature.TextAlignment =
                                SignatureAppearance.TextAlignmentTypeInternal.Right;
                            break;
                        case "center":
                            _visualSignature.TextAlignment =
                                SignatureAppearance.TextAlignmentTypeInternal.Center;
                            break;
                        default:
                            _visualSignature.TextAlignment = SignatureAppearance.TextAlignmentTypeInternal.Left;
                            break;
                    }

                    _visualSignature.AppearenceFixed = makeFixed;

                    var position = document.SelectSingleNode("//pc:position", nsmgr);
                    // Missing coordinates become 0 through ParseDouble.
                    double x1 = ParseDouble(position.SelectSingleNode("pc:x1", nsmgr)?.InnerText);
                    double y1 = ParseDouble(position.SelectSingleNode("pc:y1", nsmgr)?.InnerText);
                    double x2 = ParseDouble(position.SelectSingleNode("pc:x2", nsmgr)?.InnerText);
                    double y2 = ParseDouble(position.SelectSingleNode("pc:y2", nsmgr)?.InnerText);
                    // The same page and rectangle go both to the stored default and to the live
                    // appearance; Convert.ToInt32 gives page 0 when page is missing.
                    SetDefaultSignaturePosition(
                        Convert.ToInt32(position.SelectSingleNode("pc:page", nsmgr)?.InnerText), x1, y1, x2, y2,
                        false);
                    _visualSignature.SetPosition(Convert.ToInt32(position.SelectSingleNode("pc:page", nsmgr)?.InnerText),
                        x1, y1, x2, y2);
                    // SetPosition clears RequiredFrameId and resets PositionFixed to false, so the
                    // fixed flag has to be applied after it.
                    _visualSignature.PositionFixed = makeFixed;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Accepts a comma or a dot as decimal separator: "12,5" becomes "12.5" and parses to 12.5.
        /// A string with both, such as "1,234.5", becomes "1.234.5" and gives 0. Null also gives 0,
        /// since Replace throws and the catch returns 0.
        /// </summary>
        private static double ParseDouble(string s)
        {
            try
            {
                s = s.Replace(',', '.');
                return double.Parse(s, NumberFormatInfo.InvariantInfo);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Merges otherItem into this config one group at a time. A group is copied whole, fixed
        /// flag included, only when otherItem sets it; otherwise this config keeps its own. Changed
        /// and the stored default position are not touched.
        /// </summary>
        public void OverwriteBy(PadesConfig otherItem)
        {
            // 0 is what Initialize stores for a missing size, so it never overwrites a real one.
            if (otherItem.SignatureBufferSize > 0)
            {
                _signatureBufferSize = otherItem.SignatureBufferSize;
            }

            // The three fields move together: if otherItem has only a reason, this config's
            // location and contact info become null.
            if (otherItem.Reason != null || otherItem.Location != null || otherItem.ContactInfo != null)
            {
                _reason = otherItem.Reason;
                _location = otherItem.Location;
                _contactInfo = otherItem.ContactInfo;
                _parametersFixed = otherItem.ParametersFixed;
            }

            if (otherItem.InsertVisualSignature != null)
            {
                _insertVisualSignatureFixed = otherItem.InsertVisualSignatureFixed;
                _insertVisualSignature = otherItem.InsertVisualSignature;
            }

            // Appearance counts as set when there is non-blank text or a picture. Picture is
            // copied as the same array reference.
            if (!string.IsNullOrWhiteSpace(otherItem.VisualSignature.Text) || otherItem.VisualSignature.Picture != null)
            {
                _visualSignature.SignatureTextId = otherItem.VisualSignature.SignatureTextId;
                _visualSignature.Text = otherItem.VisualSignature.Text;
                _visualSignature.TextAlignment = otherItem.VisualSignature.TextAlignment;
                _visualSignature.Picture = otherItem.VisualSignature.Picture;
                _visualSignature.PicturePosition = otherItem.VisualSignature.PicturePosition;
                _visualSignature.AppearenceFixed = otherItem.VisualSignature.AppearenceFixed;
            }

            // && binds tighter than ||. The position is taken when otherItem has both a rectangle
            // and a page above 0, or has a non-blank frame id. Rect is then shared by reference
            // with otherItem.
            if (otherItem.VisualSignature.Rect != null && otherItem.VisualSignature.PageNumber > 0 ||
                !string.IsNullOrWhiteSpace(otherItem.VisualSignature.RequiredFrameId))
            {
                _visualSignature.Rect = otherItem.VisualSignature.Rect;
                _visualSignature.PageNumber = otherItem.VisualSignature.PageNumber;
                _visualSignature.RequiredFrameId = otherItem.VisualSignature.RequiredFrameId;
                _visualSignature.PositionFixed = otherItem.VisualSignature.PositionFixed;
            }
        }

        /// <summary>
        /// Records the page and rectangle that UseDefaultVisualSignaturePosition restores later.
        /// </summary>
        private void SetDefaultSignaturePosition(int pageNumber, double x1, double y1, double x2, double y2,
            bool positionFixed = false)
        {
            _defaultPageNumber = pageNumber;
            _defaultRect = new SignatureAppearance.Rectangle(x1, y1, x2, y2);
        }

        /// <summary>
        /// Puts back the page and rectangle recorded by Initialize, while RequiredFrameId and
        /// PositionFixed keep their current values. The rectangle object is then shared with the
        /// default, so changing its coordinates changes the default too.
        /// </summary>
        public void UseDefaultVisualSignaturePosition()
        {
            _visualSignature.PageNumber = _defaultPageNumber;
            _visualSignature.Rect = _defaultRect;
        }

        public string Reason
        {
            get => _reason;
            set => _reason = value;
        }

        public string Location
        {
            get => _location;
            set => _location = value;
        }

        public string ContactInfo
        {
            get => _contactInfo;
            set => _contactInfo = value;
        }

        public bool? InsertVisualSignature
        {
            get => _insertVisualSignature;
            set => _insertVisualSignature = value;
        }

        public SignatureAppearance VisualSignature
        {
            get => _visualSignature;
            set => _visualSignature = value;
        }

        public bool ParametersFixed
        {
            get => _parametersFixed;
            set => _parametersFixed = value;
        }

        public bool Changed
        {
            get => _changed;
            set => _changed = value;
        }

        public bool InsertVisualSignatureFixed
        {
            get => _insertVisualSignatureFixed;
            set => _insertVisualSignatureFixed = value;
        }

        public int SignatureBufferSize
        {
            get => _signatureBufferSize;
            set => _signatureBufferSize = value;
        }
    }
}
