/*
 * Contract for PDF plugins: build a viewer control from PDF bytes, expose an error text, and clean
 * up.
 */
namespace Lorbenia.Beldebex.DSigXades.Plugin
{
	using System.Windows.Forms;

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
