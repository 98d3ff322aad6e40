/*
 * Lists the form visualizations recorded in a local XML file and fetches new ones from the
 * configured update sources. Load reads the file, makes sure its root element carries the expected
 * namespace, and fills the grid with one row per visualization element. The version shown in each
 * row is taken from that element's transform URI. The refresh handler queries each update source
 * in turn, applies any returned archive, stores the new version in the config and reloads the
 * grid. It collects a text report and shows it once all sources are done. The security protocol
 * and certificate callback it sets are process-wide ServicePointManager settings.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Lorbenia.Beldebex.DViewer.Utils;
using System.Xml;
using System.IO;

namespace Lorbenia.Beldebex.DViewer.Forms
{
    public partial class frmVisualizations : Form
    {
        /// <summary>
        /// Only the constructor taking a Config sets this field. btnRefresh_Click reads the update
        /// sources, proxy settings and stored versions from it.
        /// </summary>
        Config config;

        /// <summary>
        /// The path is computed once, when the form is created.
        /// </summary>
        String visPath = Path.Combine(Utils.AppEnviroment.VisualizationsPath, "visualizations.xml");

        /// <summary>
        /// Accepts a dotted number with two to four parts, such as 1.0 or 2.3.4.5. A bare 7 or
        /// 1.2.a does not match.
        /// </summary>
        System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex(@"^\d+(\.\d+){1,3}$");

        public frmVisualizations()
        {
            InitializeComponent();
        }

        public frmVisualizations(Config config)
        {
            this.config = config;
            InitializeComponent();
        }

        private void frmVisualizations_Load(object sender, EventArgs e)
        {
            try
            {
                setText();

                // Clearing first lets the refresh handler call this method again to rebuild the
                // grid without duplicating rows.
                gvVisualizations.Rows.Clear();

                // A missing file shows an error and leaves the grid empty, and the status label is
                // not updated.
                if (!File.Exists(visPath))
                {
                    MessageForm.ShowMessage(this, LanguageReader.GetString("Forms.frmMain.Code.unknownErrorText"), LanguageReader.GetString("Forms.frmVisualizations.Code.UpdateForms"), MessageType.Error);
                    return;
                }

                XmlDocument localVisualizationsXmlDoc = new XmlDocument();
                localVisualizationsXmlDoc.Load(visPath);
                // This call may rewrite the file on disk. A root element in another namespace
                // throws, and the outer catch reports it.
                XmlDocument xmlDoc = checkAndUpdateNamespace(localVisualizationsXmlDoc, visPath, "http://www.lorbenia.sk/ep/products/dviewer/configuration/visualizations/v1.0");

                XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nsmgr.AddNamespace("vis", "http://www.lorbenia.sk/ep/products/dviewer/configuration/visualizations/v1.0");

                // The prefix is bound above, so only elements in that namespace match. This is why
                // the namespace is checked and fixed before the query.
                foreach (XmlNode node in xmlDoc.SelectNodes("//vis:visualization", nsmgr))
                {
                    // A row with a missing attribute (GetNamedItem returns null) or an unparsable
                    // date throws here and is skipped, while the other rows still load.
                    try
                    {
                        // The value order must match the column order: code, name, valid-from,
                        // type, version. The date is parsed and converted to local time.
                        gvVisualizations.Rows.Add(new object[] { 
                                node.Attributes.GetNamedItem("externalCode").Value,
                                node.Attributes.GetNamedItem("name").Value,
                                DateTime.Parse(node.Attributes.GetNamedItem("validFromUtc").Value).ToLocalTime(),
                                node.Attributes.GetNamedItem("visualTransformType").Value,
                                getVisualizationVersion(node.Attributes.GetNamedItem("visualTransformURI").Value)
                                });

                    }
                    catch
                    {
                    }

                }

                // The grid does not allow a new-row placeholder, so Rows.Count equals the number
                // of rows loaded.
                toolStripStatusLabel.Text = LanguageReader.GetString("Forms.frmVisualizations.Code.FormCount") + " " + gvVisualizations.Rows.Count;


            }
            catch (Exception ex)
            {
                MessageForm.ShowMessage(this, LanguageReader.GetString("Forms.frmMain.Code.unknownErrorText"), ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Takes the second-to-last path segment as the version. Example: a URI whose path is
        /// /forms/1.2/form.xslt splits into forms, 1.2 and form.xslt, which gives 1.2.
        /// </summary>
        private string getVisualizationVersion(string xsltUri)
        {
            try
            {
                Uri uri = new Uri(xsltUri);
                string[] segments = uri.LocalPath.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                // A path with only one segment gives index -1, which throws and ends in the empty
                // result. A relative URI already throws in the Uri constructor.
                string version = segments[segments.Length - 2];
                if (rgx.IsMatch(version))
                    return version;
                else
                    return "";
            }
            catch
            {
                return "";
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            string updatesInfo = "";
            SplashUtils.ShowSplash();
            
            // This is read once, before the loop, so reloads done for earlier sources do not
            // change the version that later sources receive.
            bool isDbEmpty = gvVisualizations.RowCount == 0;
            foreach (VisualUpdate upd in config.VisualizationUpdates)
            {
                // Each source gets its own block in the report, closed by the separator line at
                // the end of the iteration.
                updatesInfo += String.Format("{0}:{1}", upd.Url, Environment.NewLine);
                try
                {
                    // This sets the protocol for the whole process, not only for this updater.
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                    using (Updater updater = new Updater(upd.Url))
                    {
                        if (config.AcceptInvalidSSlConnection)
                        {
                            // Removing before adding keeps the same static handler from being
                            // attached twice, because delegates to the same static method compare
                            // equal.
                            System.Net.ServicePointManager.ServerCertificateValidationCallback -= new System.Net.Security.RemoteCertificateValidationCallback(SslCertClass.CertValidation);
                            System.Net.ServicePointManager.ServerCertificateValidationCallback += new System.Net.Security.RemoteCertificateValidationCallback(SslCertClass.CertValidation);
                        }

                        // With no proxy URL, the updater's Proxy is left as it is.
                        if(config.UrlProxy != "")
                        {
                            Uri proxyUri = new Uri(config.UrlProxy);
                            // A nonzero port replaces the port in the proxy URL. For example, a
                            // URL on port 8080 with ProxyPort 3128 becomes the same host on port
                            // 3128.
                            if (config.ProxyPort != 0)
                            {
                                UriBuilder ub = new UriBuilder(proxyUri);
                                ub.Port = config.ProxyPort;
                                proxyUri = ub.Uri;    
                            }

                            // The true argument makes local addresses bypass the proxy.
                            System.Net.WebProxy myProxy = new System.Net.WebProxy(proxyUri, true);

                            if (config.ProxyLogin != "")
                            {
                                if (config.UserAccountDomain != "")
                                    myProxy.Credentials = new System.Net.NetworkCredential(config.ProxyLogin, config.ProxyPassword, config.UserAccountDomain);
                                else
                                    myProxy.Credentials = new System.Net.NetworkCredential(config.ProxyLogin, config.ProxyPassword);
                            }
                            else
                            {
                                // Without a login, the proxy gets the current user's default
                                // credentials.
                                myProxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
                            }

                            updater.Proxy = myProxy;
                        }

                        // When the grid had no rows at click time, an empty version is sent
                        // instead of the version stored for this source.
                        string updVerzia = isDbEmpty ? "" : upd.Version;
                        
                        UpdateResult ur = updater.UpdateVisualizations(updVerzia);
                        // Code 0 returns an archive to apply. Code 1 adds only an informational
                        // line, and any other code is reported as an error.
                        if (ur.ResultCode == 0)
                        {
                            bool res = VisualizationsUpdater.UpdateVisualizations(ur.VisualizationsZipB64);

                            if (res)
                            {
                                // The stored version is advanced only after the archive was
                                // applied, so a failed apply keeps the old version for the next
                                // attempt.
                                config.SetVersionForUrl(upd.Url, ur.Version);
                                config.SaveConfig();
                                updatesInfo += (String.Format("{0} - {1}{2}",LanguageReader.GetString("Forms.frmVisualizations.Code.Info"),ur.ResultMessage, Environment.NewLine));
                                // Reloads the grid so the new rows and count appear before the
                                // next source is processed.
                                frmVisualizations_Load(null, null);
                            }
                            else
                            {
                                updatesInfo += (String.Format("{0} - {1}{2}",LanguageReader.GetString("Forms.frmVisualizations.Code.Error"),
                                    LanguageReader.GetString("Forms.frmMain.Code.updateVisualizationsError"), Environment.NewLine));
                                frmVisualizations_Load(null, null);
                            }
                        }
                        else if(ur.ResultCode == 1)
                        {
                            updatesInfo += (String.Format("{0} - {1}{2}",LanguageReader.GetString("Forms.frmVisualizations.Code.Info"),ur.ResultMessage, Environment.NewLine));
                        }
                        else
                        {
                            updatesInfo += (String.Format("{0} - {1}{2}", LanguageReader.GetString("Forms.frmVisualizations.Code.Error"),ur.ResultMessage, Environment.NewLine));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Catching per source lets later sources still run. The grid is also reloaded
                    // from the file here.
                    updatesInfo += (String.Format("{0} - {1}{2}", LanguageReader.GetString("Forms.frmVisualizations.Code.Error"),ex.ToString(), Environment.NewLine));
                    frmVisualizations_Load(null, null);
                }
                updatesInfo += (String.Format("{0}{1}","~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~",Environment.NewLine));
            }
            // The splash closes before the report is shown.
            SplashUtils.CloseSplash();
            MessageForm.ShowMessage(this, LanguageReader.GetString("Forms.frmMain.Code.updateEndedText"), updatesInfo, MessageType.Info);            
            
            // Detaches the handler attached inside the loop, so the process-wide validation
            // callback does not stay in place after the refresh.
            if (config.AcceptInvalidSSlConnection)
            {
                System.Net.ServicePointManager.ServerCertificateValidationCallback -= new System.Net.Security.RemoteCertificateValidationCallback(SslCertClass.CertValidation);
            }            

            // The same TopMost toggle as in frmMessage pulls this form back in front after the
            // splash and the report.
            TopMost = true;
            this.Focus();
            this.BringToFront();
            TopMost = false;

        }

        /// <summary>
        /// A root with a non-blank namespace must equal requiredNs exactly, or an exception is
        /// thrown. A root without one gets an xmlns attribute, and the file is saved and loaded
        /// again. Setting the attribute does not move already parsed nodes into the namespace; only
        /// reparsing does that.
        /// </summary>
        private static XmlDocument checkAndUpdateNamespace(XmlDocument xDoc, string xDocPath, string requiredNs)
        {
            if (!String.IsNullOrWhiteSpace(xDoc.DocumentElement.NamespaceURI))
            {
                if (!object.Equals(requiredNs, xDoc.DocumentElement.NamespaceURI))
                    throw new Exception("Unknown visualizations.xml namespace: " + xDoc.DocumentElement.NamespaceURI);
            }
            else
            {
                xDoc.DocumentElement.SetAttribute("xmlns", requiredNs);
                xDoc.Save(xDocPath);
                xDoc = new XmlDocument();
                xDoc.Load(xDocPath);
            }
            return xDoc;
        }

        /// <summary>
        /// Replaces the designer's fixed captions with strings from LanguageReader. Load calls it
        /// on every run, including the reloads from the refresh handler.
        /// </summary>
        private void setText()
        {
            btnClose.Text = LanguageReader.GetString("Forms.frmVisualizations.btnClose.Text");
            btnRefresh.Text = LanguageReader.GetString("Forms.frmVisualizations.btnRefresh.Text");

            colExternalCode.HeaderText = LanguageReader.GetString("Forms.frmVisualizations.colExternalCode.HeaderText");
            colName.HeaderText = LanguageReader.GetString("Forms.frmVisualizations.colName.HeaderText");
            colValidFrom.HeaderText = LanguageReader.GetString("Forms.frmVisualizations.colValidFrom.HeaderText");
            colVisualizationType.HeaderText = LanguageReader.GetString("Forms.frmVisualizations.colVisualizationType.HeaderText");
            colVersion.HeaderText = LanguageReader.GetString("Forms.frmVisualizations.colVersion.HeaderText");

            this.Text = LanguageReader.GetString("Forms.frmVisualizations.Text");
        }
    }
}
