/*
 * Holds what a visible signature shows (text, an image, or both) and where it goes: either a page
 * number with a rectangle, or a frame id. Setting one placement clears the other, so at most one
 * placement mode is active at a time.
 */
using pdftron.PDF;

namespace Lorbenia.Kep.DSigner.Pades
{
    class SignatureAppearance
    {
        private string requiredFrameId;
        
        private string text;
        private byte[] picture;
        private int pageNumber;
        private Rect rect;

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public byte[] Picture
        {
            get { return picture; }
            set { picture = value; }
        }

        public Rect Rect
        {
            get { return rect; }
        }

        public int PageNumber
        {
            get { return pageNumber; }
        }

        public string RequiredFrameId
        {
            get { return requiredFrameId; }
        }

        public void SetPosition(int pageNumber, double x1, double y1, double x2, double y2)
        {
            // Clearing the frame id keeps the explicit position as the only placement.
            this.requiredFrameId = null;
            this.pageNumber = pageNumber;
            this.rect = new Rect(x1, y1, x2, y2);
        }

        public void SetFrameId(string frameId)
        {
            this.pageNumber = 0;
            this.rect = null;
            this.requiredFrameId = frameId;
        }

        public bool IsFullyDefined()
        {
            // A placement counts only with a positive page and a rectangle, or a non-empty frame
            // id, so page 0 with a rectangle is still undefined.
            var isRequiredFrameIdDefined = (pageNumber > 0 && rect != null) || (!string.IsNullOrEmpty(requiredFrameId));
            // Whitespace-only text does not count, but any non-null picture does, even an empty
            // array.
            var hasOnlyTextOrBackgroundDefined = !string.IsNullOrWhiteSpace(text) || picture != null;
            return isRequiredFrameIdDefined && hasOnlyTextOrBackgroundDefined;
        }
    }
}
