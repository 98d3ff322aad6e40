/*
 * Lists downloaded visualizations from visualizations.xml in a read-only grid and lets the user
 * fetch updates from each configured server. The Load handler rebuilds the grid from the file. The
 * refresh handler queries every entry in config.VisualizationUpdates through Updater, passes any
 * new base64 zip to VisualizationsUpdater, stores the returned version and reloads the grid.
 * Results for all servers are collected into one text report shown in a message dialog at the end.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Lorbenia.Beldebex.DViewerXades.Utils;
using System.Xml;
using Lorbenia.Beldebex.DViewerXades.Properties;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.IO;

namespace Lorbenia.Beldebex.DViewerXades.Forms
{
    public partial class frmVisualizations : Form
    {
        private Config config;
        /// <summary>
        /// Resolved once, when the form is constructed, from the application's visualizations
        /// folder.
        /// </summary>
        string visPath = Path.Combine(AppEnviroment.VisualizationsPath, "visualizations.xml");

        /// <summary>
        /// Leaves config null; btnRefresh_Click reads config, so refreshing needs the other
        /// constructor.
        /// </summary>
        public frmVisualizations()
        {
            InitializeComponent();
        }

        public frmVisualizations(Config config)
        {
            this.config = config;
            this.InitializeComponent();
        }

        /// <summary>
        /// Naplni tabulku informaciami
        /// </summary>
        private void frmVisualizations_Load(object sender, EventArgs e)
        {
            try
            {
                // Clearing first lets this handler run again after an update without duplicating
                // rows.
                gvVisualizations.Rows.Clear();

                if (!File.Exists(visPath))
                {
                    // A missing file is reported as an error asking the user to run the update,
                    // and the grid stays empty.
                    MessageForm.ShowMessage(this, Resources.unknownErrorText, "Vykonajte aktualizáciu formulárov.", MessageType.Error);
                    return;
                }

                XmlDocument doc = new XmlDocument();
                doc.Load(visPath);

                XmlNodeList xnList = doc.SelectNodes("//visualization");

                foreach (XmlNode xn in xnList)
                {
                    try
                    {
                        // The UTC timestamp is shown converted to local time. A row whose
                        // attribute is missing or whose date does not parse throws and is skipped
                        // by the empty catch, so the status count covers only the rows actually
                        // added.
                        gvVisualizations.Rows.Add(new Object[] { 
                            xn.Attributes.GetNamedItem("externalCode").Value,
                            xn.Attributes.GetNamedItem("name").Value,
                            DateTime.Parse(xn.Attributes.GetNamedItem("validFromUtc").Value).ToLocalTime()
                        });
                    }
                    catch { }
                }

                //zobraz informacie
                toolStripStatusLabel.Text = "Počet formulárov: " + gvVisualizations.Rows.Count.ToString();
            }
            catch (System.Exception ex)
            {
                MessageForm.ShowMessage(this, Resources.unknownErrorText, ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Pri kliknuti na tlacidlo aktualizovat.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            SplashUtils.ShowSplash();

            // Each server is handled inside its own try, so one failing URL adds an error line to
            // the report and the loop continues with the next.
            foreach (VisualUpdate vu in config.VisualizationUpdates)
            {
                sb.Append(string.Format("{0}:{1}", vu.Url, Environment.NewLine));

                try
                {
                    using (Updater updater = new Updater(vu.Url))
                    {
                        if (config.AcceptInvalidSSlConnection)
                        {
                            // Removing before adding keeps at most one copy of the handler
                            // registered, because removing a delegate that is not present does
                            // nothing. It stays registered until after the loop.
                            System.Net.ServicePointManager.ServerCertificateValidationCallback -= new RemoteCertificateValidationCallback(SslCertClass.CertValidation);
                            System.Net.ServicePointManager.ServerCertificateValidationCallback += new RemoteCertificateValidationCallback(SslCertClass.CertValidation);
                        }

                        // The proxy bypasses local addresses. An explicit login is used with or
                        // without a domain; otherwise the current user's default credentials are
                        // used.
                        if (config.UrlProxy != "")
                        {
                            System.Net.WebProxy proxy = new System.Net.WebProxy(config.UrlProxy, true);
                            if (config.ProxyLogin != "")
                            {
                                if (config.UserAccountDomain != "")
                                {
                                    proxy.Credentials = new System.Net.NetworkCredential(config.ProxyLogin, config.ProxyPassword, config.UserAccountDomain);
                                }
                                else
                                {
                                    proxy.Credentials = new System.Net.NetworkCredential(config.ProxyLogin, config.ProxyPassword);
                                }
                            }
                            else
                            {
                                proxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
                            }
                            updater.Proxy = proxy;
                        }

                        // Result code 0 means new data and 1 means the visualizations are already
                        // current. Any other code is an error whose message goes into the report.
                        UpdateResult resObj = updater.UpdateVisualizations(vu.Version);
                        if (resObj.ResultCode == 0)
                        {
                            //mame spravnu odpoved, updatneme visualizations.xml
                            bool result = VisualizationsUpdater.UpdateVisualizations(resObj.VisualizationsZipB64);
                            if (result)
                            {
                                // The version is saved only after the update succeeded, so a
                                // failed update leaves the stored version unchanged for the next
                                // refresh.
                                config.SetVersionForUrl(vu.Url, resObj.Version);
                                config.SaveConfig();
                                sb.Append(string.Format("{0} - {1}{2}", "Informácia", resObj.ResultMessage, Environment.NewLine));
                                frmVisualizations_Load(null, null);
                            }
                            else
                            {
                                sb.Append(string.Format("{0} - {1}{2}", "Chyba", Resources.updateVisualizationsError, Environment.NewLine));
                            }
                        }
                        else if (resObj.ResultCode == 1)
                        {
                            //je zmizualizacii aktualna, nerobime nic
                            sb.Append(string.Format("{0} - {1}{2}", "Informácia", resObj.ResultMessage, Environment.NewLine));
                        }
                        else
                        {
                            //nastala chyba pri updatovani
                            sb.Append(string.Format("{0} - {1}{2}", "Chyba", resObj.ResultMessage, Environment.NewLine));
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    sb.Append(string.Format("{0} - {1}{2}", "Chyba", ex.ToString(), Environment.NewLine));
                }

                // For one server the report reads: the URL followed by a colon, one status line,
                // then this separator.
                sb.Append(string.Format("{0}{1}", "~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~", Environment.NewLine));
            }

            SplashUtils.CloseSplash();
            //zobrazime spravu
            MessageForm.ShowMessage(this, Resources.updateEndedText, sb.ToString(), MessageType.Info);

            // Unregisters the handler added in the loop once all requests are done.
            if (config.AcceptInvalidSSlConnection)
                System.Net.ServicePointManager.ServerCertificateValidationCallback -= new RemoteCertificateValidationCallback(SslCertClass.CertValidation);

            // Briefly setting TopMost raises this form above other windows after the splash and
            // report dialog close, without keeping it on top.
            this.TopMost = true;
            this.Focus();
            this.BringToFront();
            this.TopMost = false;
        }
    }
}
