using System;
using System.Windows.Forms;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp;
using MessageType = Lorbenia.Sysfra.FrontEnd.Notification.Tools.MessageType;

namespace Lorbenia.eGOV.DBulkSignerClient
{
    /// <summary>
    /// Start of the program: logging from the program's configuration file, the settings (the main
    /// window reads them at once), then the main window on the input folder, or on the file given on the
    /// command line.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            log4net.Config.XmlConfigurator.Configure();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (!ConfigurationDBulkSignerProvider.Load(out string error))
            {
                DBulkSignerLogger.logger.Error(error);
                Lorbenia.Sysfra.FrontEnd.Notification.Tools.ShowMessage(null, error, MessageType.Error);
                return 1;
            }
            Application.Run(args.Length > 0 ? new frmSignFiles(args[0]) : new frmSignFiles());
            return 0;
        }
    }
}
