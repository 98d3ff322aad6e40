using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ViewerControls
{
    /// <summary>
    /// Shows a signed image (PNG, JPEG, GIF, BMP, TIFF) and prints it.
    /// </summary>
    internal sealed partial class ImageViewer : UserControl
    {
        private string errorMessage = string.Empty;

        public ImageViewer()
        {
            InitializeComponent();
        }

        public string GetErrorMessage()
        {
            return errorMessage;
        }

        /// <summary>
        /// False with the cause in GetErrorMessage when the data is no image WPF can decode.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                BitmapImage image = new BitmapImage();
                // Null data throws inside the try and is reported as false, like any other decode
                // failure.
                using (MemoryStream stream = new MemoryStream(data))
                {
                    image.BeginInit();
                    // OnLoad decodes the whole stream during EndInit, so the image stays valid
                    // after the stream is disposed.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = stream;
                    image.EndInit();
                }
                image.Freeze();
                ContentImage.Source = image;
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.ToString();
                return false;
            }
        }

        public void PrintImage()
        {
            PrintDialog dialog = new PrintDialog();
            if (dialog.ShowDialog() == true)
            {
                Image page = new Image { Source = ContentImage.Source, Stretch = System.Windows.Media.Stretch.Uniform };
                // The printed Image is never in a visual tree, so Measure and Arrange size it to
                // the printable area.
                page.Measure(new Size(dialog.PrintableAreaWidth, dialog.PrintableAreaHeight));
                page.Arrange(new Rect(new Size(dialog.PrintableAreaWidth, dialog.PrintableAreaHeight)));
                dialog.PrintVisual(page, string.Empty);
            }
        }
    }
}
