/*
 * Shows the installed visualizations in a WPF grid and runs the check for visualization updates.
 * On load, the labels are localized, the grid is refilled from AppSettings.LoadVisualizations and
 * a total is shown. The button runs RunLicensedUpdates on the UI thread under a splash, then
 * reloads the grid and shows the collected report. RunLicensedUpdates and RunLicensedUpdatesAsync
 * follow the same path: add each licensed URL to the shared update list, then for each URL check
 * the license, call the update service, import the returned package and save the new version. The
 * async variant wraps the client's event-based call in a task and returns an UpdateOutcome
 * carrying a cancellation flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using Lorbenia.Commons.Configuration;
using Lorbenia.Beldebex.DViewerCore;
using Lorbenia.Beldebex.DViewerCore.Utils;
using Lorbenia.Beldebex.DViewerW;
using Lorbenia.Beldebex.DViewerW.Utils;
using LicensingTools = Lorbenia.Beldebex.DViewerCore.Licensing.Tools;
using Tools = Lorbenia.Beldebex.DViewerCore.Tools; // not DViewerCore.Utils.Tools, the WinForms viewer's

namespace App.Certificates
{
    /// <summary>
    /// Interaction logic for UpdateView.xaml
    /// </summary>
    internal sealed partial class UpdateView : UserControl
    {
        public UpdateView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The button handler also calls this with null arguments to refresh the grid, so the body
        /// must not use sender or e. Clearing Items first keeps a reload from duplicating rows.
        /// </summary>
        private void DViewerPluginControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                TranslateUI();
                UpdateGrid.Items.Clear();
                List<AppSettings.VisualizationInfo> installedVisualizations = AppSettings.LoadVisualizations();
                // A null list means the visualizations could not be read: an error is shown, the
                // grid stays empty and the status label keeps its previous text.
                if (installedVisualizations == null)
                {
                    Tools.ShowMessage(WindowHelper.window, Localization.GetString("Visualizaciones no disponibles"), Localization.GetString("Imposible recuperar las visualizaciones del fichero."), MessageType.Error);
                    return;
                }
                foreach (AppSettings.VisualizationInfo installedVisualization in installedVisualizations)
                {
                    // Each add has its own try, so a failing item is skipped silently and the
                    // total counts only the rows actually added.
                    try
                    {
                        UpdateGrid.Items.Add(installedVisualization);
                    }
                    catch { }
                }
                // For example, three added rows give the localized label followed by " 3".
                StatusLabel.Content = Localization.GetString("Total:") + " " + UpdateGrid.Items.Count.ToString();
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(WindowHelper.window, Localization.GetString("Visualizaciones no disponibles"), ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Runs the whole check synchronously on the UI thread. The splash is closed only after the
        /// grid has been reloaded, and the message box then shows the report.
        /// </summary>
        private void btnVisualizationsCheck_Click(object sender, RoutedEventArgs e)
        {
            Tools.ShowSplash(null, null);
            MessageType resultType = MessageType.Info;
            string resultStr;
            // resultType stays Info only when every URL succeeded; any failure switches it to
            // Error.
            bool bResult = RunLicensedUpdates(out resultStr);
            if (!bResult)
            {
                resultType = MessageType.Error;
            }
            // Reloads the grid so packages imported during the check appear in it.
            DViewerPluginControl_Loaded(null, null);

            Tools.CloseSplash();
            Tools.ShowMessage(WindowHelper.window, Localization.GetString("Resultado búsqueda actualizaciones"), resultStr, resultType);

        }

        /// <summary>
        /// Comprueba actualizaciones en los distintos WS configurados
        /// </summary>
        internal static bool RunLicensedUpdates(out string result)
        {
            // The report holds, for each URL, a "[url]" header, one OK or ERROR line, then a
            // dashed separator and a blank line. The method returns false if any URL lacks a
            // license, fails to import, gets a service error or throws.
            StringBuilder sbResult = new StringBuilder();
            UpdateResult updRes;
            bool bResult = true;
            try
            {
                // Adds each licensed URL that is not yet listed with an empty version; URLs
                // already listed keep their stored version. URLs are matched by exact string
                // comparison. The additions last only if GetVisualUpdates returns the stored list
                // rather than a copy.
                foreach (string licUrl in LicensingTools.GetLicencedUrls())
                {
                    VisualUpdate visUpd = new VisualUpdate() { Url = licUrl, Version = string.Empty };
                    if (!AppSettings.GetVisualUpdates().Exists(address => address.Url == licUrl))
                        AppSettings.GetVisualUpdates().Add(visUpd);
                }
                // With no visualizations loaded (null or empty), every URL is queried with an
                // empty version instead of its stored one.
                bool updateAll = AppSettings.LoadVisualizations() == null ||
                                AppSettings.LoadVisualizations().Count == 0;

                foreach (VisualUpdate visualUpdate in AppSettings.GetVisualUpdates())
                {
                    sbResult.Append(string.Format("[{0}]{1}", visualUpdate.Url, Environment.NewLine));

                    // An unlicensed URL records an error and skips the service call. Because of
                    // the continue, its dashed separator is also left out.
                    if (!LicensingTools.CheckLicense(visualUpdate.Url))
                    {
                        sbResult.Append(string.Format("{0}: {1}{2}", Localization.GetString("ERROR"), Localization.GetString("No dispone de licencia para comprobar actualizaciones en la URL"), Environment.NewLine));
                        bResult = false;
                        continue;
                    }

                    try
                    {
                        using (UpdaterClient premiumWS = new UpdaterClient(visualUpdate.Url))
                        {
                            // Installs a credentials callback bound to the main window before
                            // building the proxy for this URL.
                            if (NetworkSettings.Proxy != null)
                            {

                                NetworkSettings.RequestCredentials = new NetworkSettings.RequestCredentialsDelegate(new CredentialsRequestor(WindowHelper.window).RequestCredentials);
                                premiumWS.Proxy = NetworkSettings.Proxy.GetWebProxyInstance(visualUpdate.Url);
                            }
                            string updateVersion = updateAll ? string.Empty : visualUpdate.Version;
                            updRes = premiumWS.UpdateVisualizations(updateVersion);
                            // Code 0 carries a package. Its version is stored and the settings are
                            // saved right away for this URL, so a later URL's failure does not
                            // lose it.
                            if (updRes.ResultCode == 0)
                            {
                                // If the import fails, the version is not stored, so the next
                                // check asks again from the old version.
                                if (Package.ImportPackage(updRes.VisualizationsZipB64))
                                {
                                    AppSettings.SetVersion(visualUpdate.Url, updRes.Version);
                                    AppSettings.SaveSettings();
                                    sbResult.Append(string.Format("{0}: {1}{2}", Localization.GetString("OK"), updRes.ResultMessage, Environment.NewLine));
                                }
                                else
                                {
                                    sbResult.Append(string.Format("{0}: {1}{2}", Localization.GetString("ERROR"), Localization.GetString("No vienen datos actualizados en el resultado."), Environment.NewLine));
                                    bResult = false;
                                }
                            }
                            else if (updRes.ResultCode == 1)
                            {
                                sbResult.Append(string.Format("{0}: {1}{2}", Localization.GetString("OK"), updRes.ResultMessage, Environment.NewLine));
                            }
                            else
                            {
                                sbResult.Append(string.Format("{0}: {1}{2}", Localization.GetString("ERROR"), updRes.ResultMessage, Environment.NewLine));
                                bResult = false;
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // A failure here is recorded against this URL only, and the loop goes on
                        // to the next URL.
                        sbResult.Append(string.Format("{0}: {1}{2}", Localization.GetString("ERROR"), ex.ToString(), Environment.NewLine));
                        bResult = false;
                    }
                    sbResult.Append(string.Format("{0}{1}{1}", "---------------------------------------------", Environment.NewLine));
                }
            }
            catch (Exception ex)
            {
                // This catches failures outside the per-URL handling, such as seeding the list or
                // iterating it; the report then ends at that point.
                sbResult.Append("ERROR:" + ex.ToString());
                bResult = false;
            }
            finally
            {
                // Assigns the out parameter on every path, including after an exception.
                result = sbResult.ToString();
            }
            return bResult;
        }

        /// <summary>
        /// Same flow as RunLicensedUpdates, plus cancellation. Once cancelled, it returns a fixed
        /// message and drops the partial report. Versions already saved for earlier URLs stay
        /// saved, and the remaining URLs are not checked.
        /// </summary>
        internal static async Task<UpdateOutcome> RunLicensedUpdatesAsync(CancellationToken ct)
        {
            StringBuilder sbResult = new StringBuilder();
            bool bResult = true;
            try
            {
                foreach (string licUrl in LicensingTools.GetLicencedUrls())
                {
                    VisualUpdate visUpd = new VisualUpdate() { Url = licUrl, Version = string.Empty };
                    if (!AppSettings.GetVisualUpdates().Exists(address => address.Url == licUrl))
                        AppSettings.GetVisualUpdates().Add(visUpd);
                }
                bool updateAll = AppSettings.LoadVisualizations() == null ||
                                AppSettings.LoadVisualizations().Count == 0;

                foreach (VisualUpdate visualUpdate in AppSettings.GetVisualUpdates())
                {
                    sbResult.Append(string.Format("[{0}]{1}", visualUpdate.Url, Environment.NewLine));

                    if (!LicensingTools.CheckLicense(visualUpdate.Url))
                    {
                        sbResult.Append(string.Format("{0}: {1}{2}", Localization.GetString("ERROR"), Localization.GetString("No dispone de licencia para comprobar actualizaciones en la URL"), Environment.NewLine));
                        bResult = false;
                        continue;
                    }

                    try
                    {
                        using (UpdaterClient premiumWS = new UpdaterClient(visualUpdate.Url))
                        {
                            // Checked before the proxy lookup and again before the service call.
                            // Passing ct to Task.Run only prevents a start that has not yet begun.
                            ct.ThrowIfCancellationRequested();
                            if (NetworkSettings.Proxy != null)
                            {
                                NetworkSettings.RequestCredentials = new NetworkSettings.RequestCredentialsDelegate(new CredentialsRequestor(WindowHelper.window).RequestCredentials);
                                // Resolves the proxy on the thread pool and awaits it.
                                premiumWS.Proxy = await Task.Run(() => NetworkSettings.Proxy.GetWebProxyInstance(visualUpdate.Url), ct);
                            }

                            ct.ThrowIfCancellationRequested();
                            string updateVersion = updateAll ? string.Empty : visualUpdate.Version;
                            UpdateResult updRes = await UpdateVisualizationsAsync(premiumWS, updateVersion, ct);
                            // A result may arrive just as cancellation is requested; this check
                            // keeps such a result from being imported.
                            if (ct.IsCancellationRequested) return new UpdateOutcome { Cancelled = true, Success = false, Message = "Operación cancelada por el usuario" };
                            if (updRes.ResultCode == 0)
                            {
                                if (Package.ImportPackage(updRes.VisualizationsZipB64))
                                {
                                    AppSettings.SetVersion(visualUpdate.Url, updRes.Version);
                                    AppSettings.SaveSettings();
                                    sbResult.Append(string.Format("{0}: {1}{2}", Localization.GetString("OK"), updRes.ResultMessage, Environment.NewLine));
                                }
                                else
                                {
                                    sbResult.Append(string.Format("{0}: {1}{2}", Localization.GetString("ERROR"), Localization.GetString("No vienen datos actualizados en el resultado."), Environment.NewLine));
                                    bResult = false;
                                }
                            }
                            else if (updRes.ResultCode == 1)
                            {
                                sbResult.Append(string.Format("{0}: {1}{2}", Localization.GetString("OK"), updRes.ResultMessage, Environment.NewLine));
                            }
                            else
                            {
                                sbResult.Append(string.Format("{0}: {1}{2}", Localization.GetString("ERROR"), updRes.ResultMessage, Environment.NewLine));
                                bResult = false;
                            }
                        }

                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation during any await ends the whole method at once, not just
                        // this URL.
                        return new UpdateOutcome { Cancelled = true, Success = false, Message = "Operación cancelada por el usuario" };
                    }
                    catch (Exception ex)
                    {
                        sbResult.Append(string.Format("{0}: {1}{2}", Localization.GetString("ERROR"), ex.ToString(), Environment.NewLine));
                        bResult = false;
                    }
                    sbResult.Append(string.Format("{0}{1}{1}", "---------------------------------------------", Environment.NewLine));
                }
            }
            catch (Exception ex)
            {
                sbResult.Append("ERROR:" + ex.ToString());
                bResult = false;
            }
            // The normal end: Cancelled is false and Message holds the full report.
            return new UpdateOutcome { Cancelled = false, Success = bResult, Message = sbResult.ToString() };
        }

        /// <summary>
        /// Turns the client's event-based call into a Task. The completion handler sets the result,
        /// and the token registration cancels the task. Whichever happens first wins, because both
        /// use TrySet. The handler is attached before the call starts so the completion cannot be
        /// missed, and obj is passed as the call's state object.
        /// </summary>
        private static Task<UpdateResult> UpdateVisualizationsAsync(UpdaterClient svc, string version, CancellationToken ct)
        {
            var tcs = new TaskCompletionSource<UpdateResult>();
            object obj = new object();
            svc.AddUpdateVisualizationsCompleted((s, e) => tcs.TrySetResult(e.GetResult()));
            ct.Register(() => tcs.TrySetCanceled());
            svc.UpdateVisualizationsAsyncWithState(version, obj);
            return tcs.Task;
        }

        /// <summary>
        /// Runs on every load, setting the button, column headers and title from Localization.
        /// </summary>
        private void TranslateUI()
        {
            // Botones
            UpdateButton.Content = Localization.GetString("Comprobar actualizaciones");
            // Headers Visualizaciones
            FirstDataColumn.Header = Localization.GetString("Origen");
            SecondDataColumn.Header = Localization.GetString("Nombre");
            ThirdDataColumn.Header = Localization.GetString("Título");
            TitleBlock.Text = Localization.GetString("Visualizaciones Descargadas");
            FourthDataColumn.Header = Localization.GetString("Versión");
            FifthDataColumn.Header = Localization.GetString("Actualización");
        }

        /// <summary>
        /// The result of RunLicensedUpdatesAsync. When Cancelled is true, Success is false and
        /// Message is a fixed text. Otherwise Message is the per-URL report and Success is false if
        /// any URL failed.
        /// </summary>
        internal sealed class UpdateOutcome
        {
            private bool cancelled;
            private bool success;
            private string message;

            public bool Cancelled
            {
                get { return cancelled; }
                set { cancelled = value; }
            }

            public bool Success
            {
                get { return success; }
                set { success = value; }
            }

            public string Message
            {
                get { return message; }
                set { message = value; }
            }
        }
    }
}
