// Stand-in for DevExpress.XtraEditors.DropDownButton (DevExpress WinForms, not served): a button whose
// right-hand part drops down its popup menu; a click elsewhere on it is its Click.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;

namespace DevExpress.XtraEditors
{
    public enum ImageLocation { Default, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight }

    public class SimpleButtonImageOptions
    {
        private readonly Button owner;

        public SimpleButtonImageOptions(Button owner)
        {
            this.owner = owner;
        }

        public Image Image
        {
            get { return owner.Image; }
            set { owner.Image = value; }
        }

        public ImageLocation Location { get; set; }
    }

    public class DropDownButton : Button
    {
        private const int ArrowWidth = 20;

        public DropDownButton()
        {
            ImageOptions = new SimpleButtonImageOptions(this);
        }

        public new AppearanceObjectEx Appearance { get; } = new AppearanceObjectEx();
        public PopupMenu DropDownControl { get; set; }
        public SimpleButtonImageOptions ImageOptions { get; }
        public Controls.PaintStyles PaintStyle { get; set; }

        private bool onArrow;

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The rightmost 20 pixels act as the arrow, undrawn here; a press there shows the
            // menu, not Click.
            onArrow = DropDownControl != null && e.X >= Width - ArrowWidth;
            base.OnMouseUp(e);
            onArrow = false;
        }

        protected override void OnClick(System.EventArgs e)
        {
            if (onArrow)
            {
                DropDownControl.ShowPopup(this, new Point(0, Height));
                return;
            }
            base.OnClick(e);
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum PaintStyles { Default, Light }
}
