// Stand-in for DevExpress.Utils.AppearanceObject and DefaultBoolean (DevExpress WinForms, not served):
// the appearance settings the designers set. They are kept; the plain WinForms controls under the
// stand-ins draw in their own style.
using System.Drawing;

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }

    public class AppearanceObject
    {
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Color BorderColor { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseBorderColor { get; set; }
    }
}
