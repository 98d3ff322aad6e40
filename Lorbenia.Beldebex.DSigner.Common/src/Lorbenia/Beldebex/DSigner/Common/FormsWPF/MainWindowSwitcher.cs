/*
 * Static entry point that forwards navigation and overlay calls to one MainWindow, so pages can
 * switch content without holding a window reference.
 */
namespace Lorbenia.Beldebex.DSigner.Common.FormsWPF
{
    using System.Windows.Controls;

    public static class MainWindowSwitcher
    {
        /// <summary>
        /// Set by each MainWindow constructor; every method dereferences it, so a call made before
        /// then throws NullReferenceException.
        /// </summary>
        public static MainWindow Window;

        public static void Home(bool setText = false)
        {
            Window.NavigateHome(setText);
        }

        public static void ReloadHome()
        {
            Window.ReloadHome();
        }

        public static void Switch(UserControl newPage)
        {
            Window.Navigate(newPage);
        }

        public static void SwitchPadesSettings()
        {
            Window.Navigate(new frmPadesSetting());
        }

        public static void ShowOverlay()
        {
            Window.ShowOverlay();
        }

        public static void HideOverlay()
        {
            Window.HideOverlay();
        }
    }
}
