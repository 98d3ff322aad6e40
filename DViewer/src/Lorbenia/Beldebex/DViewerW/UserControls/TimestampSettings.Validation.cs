using System.Windows.Controls;
using System.Windows.Media;

namespace Lorbenia.Beldebex.DViewerW.UserControls
{
    internal sealed partial class TimestampSettings
    {
        /// <summary>
        /// Marks the control as invalid with the text of the key (a red border and the text as its tooltip); an empty
        /// key clears the mark.
        /// </summary>
        private void Validation(Control control, string errorKey)
        {
            if (string.IsNullOrEmpty(errorKey))
            {
                control.ClearValue(Control.BorderBrushProperty);
                control.ClearValue(Control.ToolTipProperty);
                return;
            }
            control.BorderBrush = Brushes.Red;
            control.ToolTip = Localization.GetString(errorKey);
        }
    }
}
