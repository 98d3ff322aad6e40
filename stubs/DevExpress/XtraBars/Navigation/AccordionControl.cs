// Stand-in for DevExpress.XtraBars.Navigation.AccordionControl (DevExpress WinForms, not served): the
// hamburger menu of 012's main window. A click on it shows its elements as a context menu; a picked
// element raises its Click. The appearance and option settings are kept and not drawn.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars.Navigation
{
    public enum AccordionControlDisplayMode { Default, Overlay, Inline }
    public enum AccordionPopupFormAutoHeightMode { Default, FitContent }
    public enum ScrollBarMode { Default, Auto, Hidden }
    public enum AccordionControlViewType { Standard, HamburgerMenu }
    public enum ElementStyle { Group, Item }
    public enum AccordionItemFooterAlignment { Default, Near, Far }

    public class LookAndFeelSettings
    {
        public string SkinName { get; set; }
        public bool UseDefaultLookAndFeel { get; set; }
    }

    public class StateAppearances
    {
        public AppearanceObjectEx Normal { get; } = new AppearanceObjectEx();
        public AppearanceObjectEx Hovered { get; } = new AppearanceObjectEx();
        public AppearanceObjectEx Pressed { get; } = new AppearanceObjectEx();
        public AppearanceObjectEx Disabled { get; } = new AppearanceObjectEx();
    }

    public class AccordionControlAppearances
    {
        public AppearanceObjectEx AccordionControl { get; } = new AppearanceObjectEx();
        public StateAppearances Group { get; } = new StateAppearances();
        public StateAppearances Item { get; } = new StateAppearances();
        public AppearanceObjectEx Hint { get; } = new AppearanceObjectEx();
    }

    public class OptionsHamburgerMenu
    {
        public AccordionControlDisplayMode DisplayMode { get; set; }
    }

    public class OptionsMinimizing
    {
        public DefaultBoolean AllowMinimizeMode { get; set; }
        public AccordionPopupFormAutoHeightMode PopupFormAutoHeightMode { get; set; }
    }

    public class AccordionControlElement : Component
    {
        public StateAppearances Appearance { get; } = new StateAppearances();
        public AccordionItemFooterAlignment ControlFooterAlignment { get; set; }
        public string Name { get; set; }
        public ElementStyle Style { get; set; }
        public string Text { get; set; }

        public event EventHandler Click;

        public void PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }

    public class AccordionControl : Control, ISupportInitialize
    {
        public new AccordionControlAppearances Appearance { get; } = new AccordionControlAppearances();
        public bool AllowHtmlText { get; set; }
        public List<AccordionControlElement> Elements { get; } = new List<AccordionControlElement>();
        public LookAndFeelSettings LookAndFeel { get; } = new LookAndFeelSettings();
        public OptionsHamburgerMenu OptionsHamburgerMenu { get; } = new OptionsHamburgerMenu();
        public OptionsMinimizing OptionsMinimizing { get; } = new OptionsMinimizing();
        public ScrollBarMode ScrollBarMode { get; set; }
        public AccordionControlViewType ViewType { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // Unlike DevExpress, which draws the elements itself, this lists only the top-level
            // elements in a flat menu under the control; the appearance and view settings change
            // nothing.
            var menu = new ContextMenuStrip();
            foreach (AccordionControlElement element in Elements)
            {
                menu.Items.Add(element.Text, null, (s, a) => element.PerformClick());
            }
            menu.Closed += (s, a) => BeginInvoke((Action)menu.Dispose);
            menu.Show(this, 0, Height);
        }

        public void BeginInit() { }

        public void EndInit() { }
    }
}
