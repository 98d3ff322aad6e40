using System.Windows.Controls;

namespace ViewerControls
{
    /// <summary>
    /// ToolHost members under the names the document views call them by (the selected item is the
    /// action button's tag).
    /// </summary>
    internal sealed partial class ToolHost
    {
        public object GetSelectedItem()
        {
            return GetButtonTag();
        }

        public void SetSelectedItem(object item)
        {
            SetButtonTag(item);
        }

        public void SetMenu(ContextMenu menu)
        {
            SetContextMenu(menu);
        }
    }
}
