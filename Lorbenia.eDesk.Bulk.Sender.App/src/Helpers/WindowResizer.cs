/*
 * Resizes a window to a fixed normal size (760 by 630) or wide size (1030 by 630) and centres it
 * on the primary screen.
 */
using System.Windows;

namespace Lorbenia.eDesk.Bulk.Sender.App.Helpers
{
    public static class WindowResizer
    {
        private const int WINDOW_WIDTH_WIDE = 1030;
        private const int WINDOW_HEIGHT_WIDE = 630;
        private const int WINDOW_WIDTH_NORMAL = 760;
        private const int WINDOW_HEIGHT_NORMAL = 630;

        public static void ResizeAndCenter(Window window, int width, int height)
        {
            window.RenderTransformOrigin = new Point(window.Width / 2.0d, window.Height / 2.0d);
            window.Width = width;
            window.Height = height;
            // Worked example: on a 1920 by 1080 primary screen, a 760 by 630 window gets Left =
            // 960 - 380 = 580 and Top = 540 - 315 = 225.
            window.Left = (SystemParameters.PrimaryScreenWidth / 2) - (window.Width / 2);
            window.Top = (SystemParameters.PrimaryScreenHeight / 2) - (window.Height / 2);
        }

        public static void ResizeAndCenterNormal(Window window)
        {
            ResizeAndCenter(window, WINDOW_WIDTH_NORMAL, WINDOW_HEIGHT_NORMAL);
        }

        public static void ResizeAndCenterWide(Window window)
        {
            ResizeAndCenter(window, WINDOW_WIDTH_WIDE, WINDOW_HEIGHT_WIDE);
        }
    }
}
