/*
 * Describes a visible signature: its text, its picture, their alignment, and where it goes, either
 * as a page number with a rectangle or as a frame id. SetPosition and SetFrameId each clear the
 * other form, so only one is set after either call. IsFullyDefined reports whether there is both a
 * place and some content. The fixed flags are only stored here; PadesConfig sets and copies them.
 */
namespace Lorbenia.Beldebex.DSigner.Common.Utils
{
    public class SignatureAppearance
    {
        public enum TextAlignmentTypeInternal
        {
            Left,
            Center,
            Right
        }

        public enum PicturePositionTypeInternal
        {
            Left,
            Right
        }

        private string _requiredFrameId;
        private string _text;
        private string _signatureTextId;
        private TextAlignmentTypeInternal _textAlignment;
        private PicturePositionTypeInternal _picturePosition;
        private byte[] _picture;
        private int _pageNumber;
        private Rectangle _rect;
        private bool _appearenceFixed;
        private bool _positionFixed;

        public SignatureAppearance()
        {
        }

        public string Text
        {
            get => _text;
            set => _text = value;
        }

        public TextAlignmentTypeInternal TextAlignment
        {
            get => _textAlignment;
            set => _textAlignment = value;
        }

        public byte[] Picture
        {
            get => _picture;
            set => _picture = value;
        }

        public PicturePositionTypeInternal PicturePosition
        {
            get => _picturePosition;
            set => _picturePosition = value;
        }

        public Rectangle Rect
        {
            get => _rect;
            set => _rect = value;
        }

        public int PageNumber
        {
            get => _pageNumber;
            set => _pageNumber = value;
        }

        public string RequiredFrameId
        {
            get => _requiredFrameId;
            set => _requiredFrameId = value;
        }

        public bool AppearenceFixed
        {
            get => _appearenceFixed;
            set => _appearenceFixed = value;
        }

        public bool PositionFixed
        {
            get => _positionFixed;
            set => _positionFixed = value;
        }

        public string SignatureTextId
        {
            get => _signatureTextId;
            set => _signatureTextId = value;
        }

        /// <summary>
        /// Clears the frame id so the page and rectangle decide the place; positionFixed defaults
        /// to false, so a plain call also resets the fixed flag.
        /// </summary>
        public void SetPosition(int pageNumber, double x1, double y1, double x2, double y2, bool positionFixed = false)
        {
            _requiredFrameId = null;
            _pageNumber = pageNumber;
            _rect = new Rectangle(x1, y1, x2, y2);
            _positionFixed = positionFixed;
        }

        public void SetFrameId(string frameId)
        {
            _pageNumber = 0;
            _rect = null;
            _requiredFrameId = frameId;
        }

        /// <summary>
        /// True when there is both a place and content. A place is a page above 0 with a rectangle,
        /// or a non-empty frame id; content is non-blank text or a picture. Example: page 1 with a
        /// rectangle, text "" and no picture gives false. Page 0 with a rectangle and no frame id
        /// also gives false.
        /// </summary>
        public bool IsFullyDefined()
        {
            return ((_pageNumber > 0 && _rect != null || !string.IsNullOrEmpty(_requiredFrameId)) &&
                    (!string.IsNullOrWhiteSpace(_text) || _picture != null));
        }

        ///<summary>Rectangle</summary>
        public class Rectangle
        {
            public double X1;
            public double Y1;
            public double X2;
            public double Y2;

            /// <summary>
            /// Stores the corners as given, without ordering or checking them.
            /// </summary>
            public Rectangle(double x1, double y1, double x2, double y2)
            {
                X1 = x1;
                Y1 = y1;
                X2 = x2;
                Y2 = y2;
            }
        }
    }
}
