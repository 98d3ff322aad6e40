/*
 * Prepares the environment and opens the main window, passing it the file path given on the
 * command line, or an empty string when none is given.
 */
using System;
using System.Windows.Forms;
using Lorbenia.Beldebex.DViewer.Forms;
using System.Windows;
using Lorbenia.Beldebex.DViewer.Utils;

namespace Lorbenia.Beldebex.DViewer
{
    public class Program
    {
        /// <summary>
        /// Hlavný bod vstupu aplikácie.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            AppEnviroment.MakeEnviroment();
            string[] args = Environment.GetCommandLineArgs();
            string path = "";

            // Element 0 of GetCommandLineArgs is the executable itself, so the first user argument
            // is at index 1; any further arguments are ignored.
            if (args.Length > 1)
            {
                path = args[1];
            }

            Application.Run(new frmMain(path));
        }
    }
}
