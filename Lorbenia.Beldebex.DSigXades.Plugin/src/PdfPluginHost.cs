/*
 * Forwards every member call unchanged to the one IPdfPlugin given at construction.
 */
namespace Lorbenia.Beldebex.DSigXades.Plugin
{
	using System.Windows.Forms;

	public class PdfPluginHost
	{
		private IPdfPlugin plugin;

		/// <summary>
		/// A null plugin is stored as-is, and every later member call then throws
		/// NullReferenceException.
		/// </summary>
		public PdfPluginHost(IPdfPlugin plg)
		{
			this.plugin = plg;
		}

		public string ErrorMessagePdf
		{
			get
			{
				return this.plugin.ErrorMessagePdf;
			}
		}

		public Control GetPdfVisualizer(byte[] pdfData)
		{
			return this.plugin.GetPdfVisualizer(pdfData);
		}

		public void CleanUpPdf()
		{
			this.plugin.CleanUpPdf();
		}
	}
}
