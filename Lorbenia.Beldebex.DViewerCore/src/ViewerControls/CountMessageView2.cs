/*
 * Shows a translated title and a count formatted into a table string, and keeps a tag that
 * GetViewTag returns.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace ViewerControls
{
    /// <summary>Interaction logic for txpgContent.xaml</summary>   
    internal sealed partial class CountMessageView2 : UserControl, ICaptioned
    {
        private string viewTag = string.Empty;

        public CountMessageView2(int count, string tag)
        {
            InitializeComponent();
            ApplyTranslations();

            viewTag = tag;
            // The count is passed as the only format argument, so the string can refer to it only
            // as index 0.
            countText.Text = string.Format(StringTable.Get(1964102909), count);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public string GetViewTag()
        {
            return viewTag;
        }

        #region 多语言

        private void ApplyTranslations()
        {
            titleText.Text = Localizer.Translate(StringTable.Get(1964080160));
        }

        #endregion
    }
}
