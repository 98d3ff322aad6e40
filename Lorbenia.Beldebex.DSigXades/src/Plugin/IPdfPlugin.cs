/*
 * Plugin contract that turns PDF bytes into a Forms control, reports errors and cleans up.
 */
using System.Windows.Forms;
namespace Lorbenia.Beldebex.DSigXades.Plugin
{
  public interface IPdfPlugin
  {
    string ErrorMessagePdf
    {
      get;
    }

    Control GetPdfVisualizer(byte[] pdfData);

    void CleanUpPdf();
  }
}
