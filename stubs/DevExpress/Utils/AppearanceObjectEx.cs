// Stand-in for DevExpress.Utils.AppearanceObjectEx (DevExpress WinForms, not served): the appearance with
// font and text colour that 012's designer sets on its menu and sign button. Kept; the plain WinForms
// controls under the stand-ins draw in their own style.
using System.Drawing;

namespace DevExpress.Utils
{
    public class AppearanceObjectEx : AppearanceObject
    {
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public new AppearanceOptionsEx Options { get; } = new AppearanceOptionsEx();
    }

    public class AppearanceOptionsEx : AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
    }
}
