using System;
using System.Windows.Forms;

namespace Lorbenia.Beldebex.DSigXadesStandalone
{
  static class Program
  {
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new RcForm());
    }
  }
}
