using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Lorbenia.Commons.UI
{
    /// <summary>
    /// Default is the zero value, so an unset Themes variable, or any value not listed, falls
    /// through to the default branch.
    /// </summary>
    public enum Themes { Default, Titanium, LightBlue }

    public static class Theme
    {
        /// <summary>
        /// nastavi farby okna podla zvolenej temy; Default necha systemove farby
        /// </summary>
        public static void SetTheme(Window window, Themes theme)
        {
            switch (theme)
            {
                case Themes.Titanium:
                    window.Background = new SolidColorBrush(Color.FromRgb(0xE4, 0xE7, 0xEB));
                    break;
                case Themes.LightBlue:
                    window.Background = new SolidColorBrush(Color.FromRgb(0xE3, 0xEF, 0xFB));
                    break;
                default:
                    // ClearValue removes the local brush left by an earlier theme, so the style or
                    // system background shows again.
                    window.ClearValue(Control.BackgroundProperty);
                    break;
            }
        }
    }
}
