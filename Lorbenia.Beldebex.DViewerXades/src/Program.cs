/*
 * Creates the shared data folder, then opens the main window with the first command-line argument
 * or an empty string.
 */
using System;
using System.Windows.Forms;
using Lorbenia.Beldebex.DViewerXades.Utils;
using Lorbenia.Beldebex.DViewerXades.Forms;

namespace Lorbenia.Beldebex.DViewerXades
{

	public class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			AppEnviroment.MakeEnviroment();

			string[] args = System.Environment.GetCommandLineArgs();
			string txt = "";
			// GetCommandLineArgs puts the program path at index 0.
			if (args.Length > 1)
			{
				txt = args[1];
			}

			Application.Run(new frmMain(txt));
		}
	}
}
