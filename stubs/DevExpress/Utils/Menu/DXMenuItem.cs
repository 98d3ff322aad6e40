// Stand-in for DevExpress.Utils.Menu.DXMenuItem (DevExpress WinForms, not served): a menu item that
// the control owning the menu shows as a plain WinForms menu item.
using System;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem(string caption)
        {
            Caption = caption;
        }

        public string Caption { get; set; }
        public object Tag { get; set; }
        public bool Enabled { get; set; } = true;

        public event EventHandler Click;

        /// <summary>Raises Click with this item as the sender.</summary>
        public void PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }
}
