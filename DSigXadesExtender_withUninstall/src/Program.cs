/*
 * Removes earlier installations listed in an embedded resource and then runs the setup program.
 * Main splits the resource into product codes, one per line, and stops if the setup executable is
 * missing or the user declines the prompt. It runs a passive msiexec uninstall for each code,
 * waiting for each one, and then starts the setup and waits for it. Any exception is written to
 * the Windows event log through eventLog and reported in a message box.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace DSigXadesExtender_withUninstall {
    static class Program {
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            try {
                var productCodes = DSigXadesExtender_withUninstall.Properties.Resources.ProductCodes;
                // Blank lines are dropped, so an empty resource skips all uninstalls and goes
                // straight to setup.
                string[] codeArrays = productCodes.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

                // The path is relative, so it is resolved against the current working directory.
                if (!System.IO.File.Exists("DSigXadesExtenderSetup.exe")) {
                    MessageBox.Show("Nie je možné nájst súbor 'DSigXadesExtenderSetup.exe'", "D.Signer/XAdES Extender", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }
                if (MessageBox.Show("Ak existujú predchádzajúce verzie D.Signer/XAdES Extender, tak budu odinštalované. Pokračovať?", "D.Signer/XAdES Extender Setup", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No) {
                    return;
                }
                // Waiting on each process makes the uninstalls run one after another and finish
                // before setup starts.
                foreach (string productCode in codeArrays) {
                    var tmp = Process.Start("msiexec.exe", "/X" + productCode + " /passive");
                    tmp.WaitForExit();
                }
                {
                    var setup = Process.Start("DSigXadesExtenderSetup.exe");
                    setup.WaitForExit();
                }
            }
            catch (Exception ex) {
                eventLog(ex.ToString());
                MessageBox.Show("Počas inštalácie nastala neočakávaná chyba.", "D.Signer/XAdES Extender Setup", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

        }
        /// <summary>
        /// Any failure while writing the entry is swallowed, so the catch block in Main cannot
        /// throw again.
        /// </summary>
        static void eventLog(string message) {
            try {
                EventLogEntryType logType = EventLogEntryType.Error;
                EventLog myLog = new EventLog();
                myLog.Source = "D.Signer/XAdES Extender Setup";
                myLog.WriteEntry("D.Signer/XAdES Extender Setup ErrorLog: " + message, logType);
            }
            catch {
            }
        }
    }
}
