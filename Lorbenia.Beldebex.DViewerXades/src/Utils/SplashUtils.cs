namespace Lorbenia.Beldebex.DViewerXades.Utils
{
    using System.Threading;
    using Lorbenia.Beldebex.DViewerXades.Forms;
    using System.Windows.Forms;

    /// <summary>
    /// Trieda pre SplashScreen
    /// </summary>
    internal class SplashUtils
    {
        #region Members

        /// <summary>
        /// Vlakno pre splashscreen
        /// </summary>
        private static Thread thSplash;

        /// <summary>
        /// Splashscreen
        /// </summary>
        private static frmSplash sp;

        #endregion

        #region Methods

        /// <summary>
        /// Zobrazi splashscreen vo vlastnom threade
        /// </summary>
        public static void ShowSplash()
        {
            // Nacitanie splashscreen
            sp = new frmSplash();

            // Nove vlakno pre splashscreen
            thSplash = new Thread(new ThreadStart(doSplash));
            // The form is created on the caller's thread but has no handle yet, so doSplash sees
            // InvokeRequired false and ShowDialog creates the window and its message loop on the
            // new thread.
            thSplash.Start();
        }




        /// <summary>
        /// Zavrie splashscreen
        /// </summary>
        public static void CloseSplash()
        {
            if (thSplash != null)
            {
                // Try-catch kvoli moznej vynimke
                // ked sa skusi zavriet pocas spustania
                try
                {
                    // Zavrie okno
                    if (sp.InvokeRequired)
                    {
                        // When called from another thread, the close is queued to the splash
                        // thread and this call returns at once.
                        MethodInvoker method = new MethodInvoker(CloseSplash);
                        sp.BeginInvoke(method);
                    }
                    else
                    {
                        sp.Visible = false;
                        // The pauses run on the splash thread and hold its message loop for about
                        // 500 ms in total.
                        Thread.Sleep(300);
                        sp.Close();
                        Thread.Sleep(200);
                    }
                }
                catch { }
            }
        }




        /// <summary>
        /// Vytvori splashscreen
        /// </summary>
        private static void doSplash()
        {
            // Try-catch kvoli moznej vynimke
            // ked sa skusi zavriet pocas spustania
            try
            {
                // Zobrazi okno modalne
                if (sp.InvokeRequired)
                {
                    MethodInvoker method = new MethodInvoker(doSplash);
                    sp.BeginInvoke(method);
                }
                else
                {
                    // Blocks this thread until Close ends the dialog, after which the thread
                    // exits.
                    sp.ShowDialog();
                }
            }  
            
            catch { }
        }

        #endregion
    }
}
