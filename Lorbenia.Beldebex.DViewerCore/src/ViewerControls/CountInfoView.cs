/*
 * Shows a single count under a translated caption and returns the source key it was given. The
 * count is written once in the constructor and is not changed anywhere else in this class.
 */
using System.Windows;
using System.Windows.Controls;

namespace ViewerControls
{
    internal sealed partial class CountInfoView : UserControl, IDocumentView
    {
        private string sourceKey = string.Empty;

        public CountInfoView(int count, string sourceKey)
        {
            InitializeComponent();
            ApplyTexts();
            this.sourceKey = sourceKey;
            countText.Text = count.ToString();
        }

        public string GetSourceKey()
        {
            return sourceKey;
        }

        private void ApplyTexts()
        {
            captionText.Text = Localizer.Translate(StringResources.GetString(1964069023));
        }
    }
}
