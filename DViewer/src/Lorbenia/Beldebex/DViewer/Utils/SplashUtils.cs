/*
 * Shows a splash form on a thread of its own and closes it from elsewhere. Both methods share the
 * static thread and form fields, so CloseSplash does nothing until ShowSplash has run.
 */
using System.Threading;
using System.Windows.Forms;
using Lorbenia.Beldebex.DViewer.Forms;

namespace Lorbenia.Beldebex.DViewer.Utils
{
    /// <summary>
    /// Trieda slúži na spustanie a ukončenie SplashFormu
    /// </summary>
    internal class SplashUtils
    {
        static Thread thSplash = null;
        static frmSplash sp = null;

        /// <summary>
        /// Spúšťa Splash Form-u
        /// </summary>
        public static void ShowSplash()
        {
            sp = new frmSplash();
            thSplash = new Thread(new ThreadStart(doSplash));
            thSplash.Start();
        }

        /// <summary>
        /// Zatvorí spustený Splash Form
        /// </summary>
        public static void CloseSplash()
        {
            if (thSplash != null)
            {
                try
                {
                    // Once the dialog is shown, its handle belongs to the splash thread. A call
                    // from any other thread is posted there with BeginInvoke and returns at once.
                    if (sp.InvokeRequired)
                    {
                        MethodInvoker method = delegate { CloseSplash(); };
                        sp.BeginInvoke(method);
                    }
                    else
                    {
                        sp.Visible = false;
                        Thread.Sleep(300);
                        sp.Close();
                        Thread.Sleep(200);
                    }
                }
                catch { }
            }
        }

        private static void doSplash()
        {
            try
            {
                // Just after the thread starts, the form has no handle yet, so this branch runs
                // ShowDialog, which blocks this thread until the form closes.
                if (sp.InvokeRequired)
                {
                    MethodInvoker method = delegate { doSplash(); };
                    sp.BeginInvoke(method);
                }
                else
                {
                    sp.ShowDialog();
                }
            }
            catch { }
        }
    }
}
