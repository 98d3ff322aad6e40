using System;
using System.Windows.Forms;
using Lorbenia.eDesk.Tools.Views;

namespace Lorbenia.eDesk.Tools
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
