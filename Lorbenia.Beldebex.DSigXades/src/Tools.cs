/*
 * Static helpers for the signing UI: modal message dialogs, temporary and user-chosen file writes,
 * a splash screen on its own thread, BOM stripping, plugin discovery and the signing-certificate
 * revocation check. CheckCertificateRevocationStatus connects CacheManager and the revocation and
 * question forms. It serves a cached status while that status is still current and reports results
 * through ShowMessage. Plugin loading reads a directory from the registry and keeps only
 * assemblies signed with the executing assembly's public key token, then creates the attributed
 * plugin types found in them. ShowSplash, doSplash and CloseSplash share the static splash form
 * and thread fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Lorbenia.Beldebex.DSigXades.Forms;
using Lorbenia.Beldebex.DSigXades.Plugin;
using Lorbenia.Beldebex.DSigXades.Cache;
using Lorbenia.Beldebex.DSigXades.Cache.Models;
using Lorbenia.Beldebex.DSigXades.Core;
using Microsoft.Win32;

using System.Security.Cryptography.X509Certificates;

using System.Reflection;

namespace Lorbenia.Beldebex.DSigXades
{
    internal static class Tools
    {
        private static readonly ILogger LOG = LoggerFactory.GetLogger(typeof(Tools).FullName);
        
        /// <summary>
        /// Shared by ShowSplash, doSplash and CloseSplash; they are set by ShowSplash and never
        /// reset, so CloseSplash still acts after the splash has closed once.
        /// </summary>
        private static Thread thSplash = null;
        private static Forms.frmSplash sp = null;

        /// <summary>
        /// Passed unchanged to the frmMessage constructor by every ShowMessage overload.
        /// </summary>
        internal enum MessageType
        {
            Info,
            Warning,
            Error
        }

        internal static void ShowMessage(Form parent, String messageDesciption, MessageType mt)
        {
            ShowMessage(parent, messageDesciption, null, mt);
        }

        internal static void ShowMessage(Form parent, String messageDescription, String messageException, MessageType mt)
        {
            ShowMessage(parent, messageDescription, messageException, null, mt);
        }

        /// <summary>
        /// All ShowMessage overloads end here; the dialog is always TopMost and modal, so the
        /// caller blocks until it is closed.
        /// </summary>
        internal static void ShowMessage(Form parent, String messageDescription, String messageException, String messageUrl, MessageType mt)
        {
            frmMessage frm = new frmMessage(mt);
            frm.TopMost = true;
            // Without exception text only the description is shown and any URL is ignored; a URL
            // is appended to the description only when exception text is also present.
            if (String.IsNullOrEmpty(messageException))
            {
                frm.MessageDescription = String.Format("{0}", messageDescription);
            }
            else
            {
                if (String.IsNullOrEmpty(messageUrl))
                {
                    frm.MessageDescription = String.Format("{0}", messageDescription);
                }
                else
                {
                    frm.MessageDescription = String.Format("{0}\nZdroj: {1}", messageDescription, messageUrl);
                }
                frm.MessageDetail = messageException;
            }
            // A null parent shows the dialog without an owner window.
            if (parent != null) frm.ShowDialog(parent);
            else frm.ShowDialog();
        }

        /// <summary>
        /// Writes the bytes to a new file named by a GUID in the TEMP (or TMP) directory and
        /// returns its full path, or null after showing an error dialog if anything throws.
        /// </summary>
        internal static String SaveTmpFile(byte[] content)
        {
            try
            {
                string TEMPfolder = Environment.GetEnvironmentVariable("TEMP");
                if (String.IsNullOrEmpty(TEMPfolder))
                {
                    TEMPfolder = Environment.GetEnvironmentVariable("TMP");
                }
                if (String.IsNullOrEmpty(TEMPfolder))
                {
                    TEMPfolder = String.Empty;
                }
                // For example, TEMP set to C:\Temp gives a path such as C:\Temp\ followed by a
                // fresh GUID in its default hyphenated form, with no extension.
                TEMPfolder = String.Format("{0}\\{1}", TEMPfolder, Guid.NewGuid());


                // FileMode.Create would overwrite an existing file, but the GUID name makes a
                // clash unlikely.
                FileStream fileStream = new FileStream(TEMPfolder, FileMode.Create);
                fileStream.Write(content, 0, content.Length);
                fileStream.Close();

                return TEMPfolder;
            }
            catch (Exception ex)
            {
                ShowMessage(null, "Nemáte dostatočné oprávnenia pre zápis na disk.", ex.ToString(), MessageType.Error);
                return null;
            }
        }

        /// <summary>
        /// Opens the Windows certificate viewer on a temporary copy of the DER or PEM bytes through
        /// rundll32 and the cryptext.dll export.
        /// </summary>
        internal static void ShowCertificateDetail(byte[] bCertificate) 
        {
            String tmpFile = SaveTmpFile(bCertificate);

            // SaveTmpFile has already shown the error dialog, so nothing more is reported here.
            if (tmpFile == null) return;

            Process process = new Process();

            process.StartInfo.FileName = "rundll32.exe";
            process.StartInfo.Arguments = "cryptext.dll,CryptExtOpenCER " + tmpFile;
            process.Start();
            // Gives the started process one second before the temporary file is deleted; a failed
            // delete is ignored.
            System.Threading.Thread.Sleep(1000);

            try
            {
                if (File.Exists(tmpFile))
                {
                    File.Delete(tmpFile);
                }
            }
            catch { }
        }

        /// <summary>
        /// Starts the Windows Date and Time control panel applet without waiting for it.
        /// </summary>
        internal static void ShowDatetime() 
        {
            Process process = new Process();
            process.StartInfo.FileName = "rundll32.exe";
            process.StartInfo.Arguments = "shell32.dll,Control_RunDLL Timedate.cpl";
            process.Start();
        }

        /// <summary>
        /// Returns true when the certificate may be used for signing. Reference time is udst, or
        /// the current time when udst is null. A cached GOOD result is used until its NextUpdate
        /// passes that time; otherwise frmProcessRevocationInfo refreshes the status via OCSP
        /// and/or CRL and the cache is updated. REVOKED returns false after an error dialog, while
        /// UNKNOWN or any exception lets the user choose whether to continue.
        /// </summary>
        internal static bool CheckCertificateRevocationStatus(Form parent, byte[] bCertificate, DateTime? udst, bool ocspCheck, bool crlCheck, DigestAlgs ocspCertIDhashAlgorithm) 
        {
            DateTime dtStart = DateTime.Now;
            int showResultTime = 0;
            try
            {
                if (!ocspCheck && !crlCheck)
                {
                    // ak nemam ani OCSP ani CRL check
                    return true;
                }

                X509Certificate2 x509Cert = new X509Certificate2(bCertificate);
                // Cache cleanup uses udst only when it lies in the past, so a future udst never
                // removes entries before the present time; both cases are converted to UTC.
                CacheManager.CleanCache((udst.HasValue && udst.Value < DateTime.Now ? udst.Value : DateTime.Now).ToUniversalTime());
                Cache.Models.SigningCertificate sc = new Cache.Models.SigningCertificate(x509Cert);
                // Certificates are keyed by issuer and serial number; a first sighting is
                // inserted, and the inserted record then feeds the staleness test below.
                Cache.Models.SigningCertificate dbSc = CacheManager.GetSigningCertificate(sc.Issuer, sc.SerialNumber);
                if (dbSc == null)
                {
                    sc = CacheManager.InsertSigningCertificate(sc);
                }
                else
                {
                    sc = dbSc;
                }

                String errorMessage = String.Empty;
                // Example: with udst null, a cached NextUpdate of 10:00 UTC and a current time of
                // 11:00 UTC, the entry is stale and a new check runs; an UNKNOWN status always
                // forces a new check.
                if (sc.NextUpdate < (udst.HasValue ? udst.Value : DateTime.Now).ToUniversalTime() || sc.CertStatus == (long)CertStatus.UNKNOWN) 
                {
                    LOG.Info("Signing certificate revocation check started...");
                    // Status is reset before the dialog runs, so a check that yields nothing
                    // leaves UNKNOWN rather than the stale value.
                    sc.CertStatus = (long)CertStatus.UNKNOWN;
                    frmProcessRevocationInfo frmProcessRevocationInfo = new frmProcessRevocationInfo(udst, x509Cert, sc, ocspCheck, crlCheck, ocspCertIDhashAlgorithm);
                    // Stays 0 on a cache hit; otherwise the time the form spends displaying its
                    // result is subtracted from the logged durations for GOOD and REVOKED.
                    showResultTime = frmProcessRevocationInfo.SHOW_RESULT_TIME;
                    if (frmProcessRevocationInfo.ShowDialog() == DialogResult.OK)
                    {
                        sc = frmProcessRevocationInfo.OutputSc;
                        if (sc.CertStatus == (long)CertStatus.UNKNOWN)
                        {
                            errorMessage = frmProcessRevocationInfo.ErrorMessage;
                        }
                        CacheManager.UpdateSigningCertificate(sc);
                    }
                    else
                    {
                        LOG.Info("Signing certificate revocation check aborted by user.");
                        // Aborting the check dialog stops the signature: without a revocation
                        // result the certificate is not accepted and nothing is written to the cache.
                        return false;
                    }
                }

                // Any status value outside the three known members reaches the default branch and
                // is accepted.
                switch ((Cache.Models.CertStatus)sc.CertStatus)
                {
                    case Cache.Models.CertStatus.GOOD:
                        LOG.Info(String.Format("Signing certificate revocation check ended with status 'good'. Duration={0} ms", (DateTime.Now - dtStart).TotalMilliseconds - showResultTime));
                        return true;
                    case Cache.Models.CertStatus.REVOKED:
                        LOG.Warn(String.Format("Signing certificate revocation check ended with status 'revoked' (revocationDate={0}). Duration={1} ms", sc.RevocationDate, (DateTime.Now - dtStart).TotalMilliseconds - showResultTime));
                        // Spaces in the revocation date are replaced with U+2007 figure spaces, so
                        // the date text in the dialog does not split across lines.
                        ShowMessage(parent, String.Format(LanguageReader.GetString("Tools.Code.CheckCertificateRevocationStatus.Revoked"), sc.RevocationDate.ToString().Replace(" ", "\u2007")), MessageType.Error);
                        return false;
                    case Cache.Models.CertStatus.UNKNOWN:
                        // This duration does not subtract showResultTime, unlike the GOOD and
                        // REVOKED branches.
                        LOG.Warn(String.Format("Signing certificate revocation check ended with status 'unknown'. Duration={0} ms", (DateTime.Now - dtStart).TotalMilliseconds));
                        frmMessageQuestion frmQuestion = new frmMessageQuestion(LanguageReader.GetString("Tools.Code.CheckCertificateRevocationStatus.UnknownTitle"),
                            LanguageReader.GetString("Tools.Code.CheckCertificateRevocationStatus.UnknownText"),
                            LanguageReader.GetString("Tools.Code.CheckCertificateRevocationStatus.UnknownDescription"),
                            LanguageReader.GetString("Tools.Code.CheckCertificateRevocationStatus.UnknownYes"),
                            LanguageReader.GetString("Tools.Code.CheckCertificateRevocationStatus.UnknownNo"),
                            errorMessage);
                        frmQuestion.Owner = parent;
                        if (frmQuestion.ShowDialog() == DialogResult.Yes)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    default:
                        return true;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including an unparsable certificate or a cache error, is logged,
                // shown, then offered to the user as continue-or-stop with the exception text as
                // detail.
                LOG.Error(String.Format("Signing certificate revocation check ended with exception. Duration={0} ms", (DateTime.Now - dtStart).TotalMilliseconds), ex);
                ShowMessage(parent, LanguageReader.GetString("Tools.Code.CheckCertificateRevocationStatus.Unknown"), ex.ToString(), MessageType.Error);
                frmMessageQuestion frmQuestion = new frmMessageQuestion(LanguageReader.GetString("Tools.Code.CheckCertificateRevocationStatus.UnknownTitle"), 
                    LanguageReader.GetString("Tools.Code.CheckCertificateRevocationStatus.UnknownText"), 
                    LanguageReader.GetString("Tools.Code.CheckCertificateRevocationStatus.UnknownDescription"), 
                    LanguageReader.GetString("Tools.Code.CheckCertificateRevocationStatus.UnknownYes"), 
                    LanguageReader.GetString("Tools.Code.CheckCertificateRevocationStatus.UnknownNo"),
                    ex.ToString());
                frmQuestion.Owner = parent;
                if (frmQuestion.ShowDialog() == DialogResult.Yes)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Each call rescans the plugin directory and creates new plugin instances; LoadBpPlugins
        /// repeats the scan for the other interface.
        /// </summary>
        internal static List<PluginHost> LoadPlugins()
        {
            List<PluginHost> pluginsHosts = new List<PluginHost>();
            List<Assembly> plugins = loadPluginAssemblies();
            List<IPlugin> realPlugins = getPlugins(plugins);
            foreach (IPlugin dp in realPlugins)
            {
                pluginsHosts.Add(new PluginHost(dp));
            }

            return pluginsHosts;
        }

        internal static List<PluginHostBp> LoadBpPlugins()
        {
            List<PluginHostBp> bpPluginsHosts = new List<PluginHostBp>();
            List<Assembly> plugins = loadPluginAssemblies();
            List<IPluginBp> realBpPlugins = getBpPlugins(plugins);
            foreach (IPluginBp dp in realBpPlugins)
            {
                bpPluginsHosts.Add(new PluginHostBp(dp));
            }

            return bpPluginsHosts;
        }

        /// <summary>
        /// Returns the DLLs in the registry CodeBase directory whose public key token equals this
        /// assembly's. A missing registry key returns an empty list rather than scanning the
        /// current directory.
        /// </summary>
        private static List<Assembly> loadPluginAssemblies()
        {
            List<Assembly> plugins = new List<Assembly>();

            string codebase = ".";
            // Read from HKEY_LOCAL_MACHINE; a key present without a CodeBase value falls back to
            // the current directory ".".
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Lorbenia\\" + "DSigXades");
            if (regKey != null)
            {
                codebase = regKey.GetValue("CodeBase", ".").ToString();
                regKey.Close();
            }
            else
            {
                return plugins;
            }

            DirectoryInfo dir = new DirectoryInfo(codebase);
            FileInfo[] dlls = dir.GetFiles("*.dll");
            // Snapshot taken once before the loop, so assemblies loaded during the loop are not
            // among those matched by full name.
            Assembly[] loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();

            if (dlls != null)
            {
                foreach (FileInfo dll in dlls)
                {
                    //obtain a reference to the assembly by its file name using the GetAssemblyName() from the AssemblyName class
                    try
                    {
                        // Reading the assembly name throws for files that are not .NET assemblies;
                        // the empty catch skips each such file and keeps scanning.
                        AssemblyName asmNam = AssemblyName.GetAssemblyName(dll.FullName);
                        //load the assembly into the curren app domain
                        Assembly plugin = Assembly.Load(asmNam);

                        //loop foreach assembly in the current app domain to check if this is already loaded
                        foreach (Assembly el in loadedAssemblies)
                        {
                            //if the full name is the same, get a reference to this assembly so we don't have to work with
                            //two seperate copies of the same binary
                            if (plugin.FullName == el.FullName)
                            {
                                // Reuses the instance already in the AppDomain when the full names
                                // match, so type identity agrees with types the application
                                // already uses.
                                plugin = el;
                                break;
                            }
                        }
                        //add the assembly to the collection
                        if (checkToken(plugin, Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken()))
                            plugins.Add(plugin);
                    }
                    catch { }
                }
            }

            return plugins;
        }

        /// <summary>
        /// An assembly whose GetTypes throws contributes no types at all, while the others are
        /// still scanned.
        /// </summary>
        private static List<IPlugin> getPlugins(List<Assembly> assemblies)
        {
            List<Type> plugins = new List<Type>();
            foreach (Assembly assembly in assemblies)
            {
                try
                {
                    plugins.AddRange(assembly.GetTypes());
                }
                catch { }
            }
            plugins.Remove(null);

            try
            {
                // A type qualifies only with a PluginDescriptionAttribute (inherited ones count),
                // IPlugin among its interfaces, a non-abstract declaration and a public
                // parameterless constructor.
                plugins = plugins.FindAll(delegate(Type t)
                {
                    var interfaces = new List<Type>(t.GetInterfaces());
                    var attrs = t.GetCustomAttributes(typeof(PluginDescriptionAttribute), true);
                    return attrs != null && attrs.Length > 0 && interfaces.Contains(typeof(IPlugin)) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null;
                });

                // Only types that can be created are left, so one abstract type or one without a
                // public parameterless constructor no longer empties the list.
                return plugins.ConvertAll(delegate(Type t) { return Activator.CreateInstance(t) as IPlugin; });
            }
            catch
            {
                // A failure in any one filter test or constructor drops every plugin, not only the
                // failing type.
                return new List<IPlugin>();
            }
        }

        /// <summary>
        /// Same discovery as getPlugins, but selects types implementing IPluginBp; the same
        /// attribute and constructor rules and the same all-or-nothing failure apply.
        /// </summary>
        private static List<IPluginBp> getBpPlugins(List<Assembly> assemblies)
        {
            List<Type> bpPlugins = new List<Type>();
            foreach (Assembly assembly in assemblies)
            {
                try
                {
                    bpPlugins.AddRange(assembly.GetTypes());
                }
                catch { }
            }
            bpPlugins.Remove(null);

            try
            {
                bpPlugins = bpPlugins.FindAll(delegate(Type t)
                {
                    var interfaces = new List<Type>(t.GetInterfaces());
                    var attrs = t.GetCustomAttributes(typeof(PluginDescriptionAttribute), true);
                    return attrs != null && attrs.Length > 0 && interfaces.Contains(typeof(IPluginBp)) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null;
                });

                return bpPlugins.ConvertAll(delegate(Type t) { return Activator.CreateInstance(t) as IPluginBp; });
            }
            catch
            {
                return new List<IPluginBp>();
            }
        }

        /// <summary>
        /// Returns true only when both tokens are non-null, of equal length and equal byte by byte;
        /// any exception counts as a mismatch.
        /// </summary>
        private static bool checkToken(Assembly assembly, byte[] expectedToken)
        {
            if (assembly == null || expectedToken == null)
                return false;

            try
            {
                byte[] currentToken = assembly.GetName().GetPublicKeyToken();

                if (currentToken.Length != expectedToken.Length)
                    return false;

                for (int i = 0, length = currentToken.Length; i < length; ++i)
                {
                    if (currentToken[i] != expectedToken[i])
                        return false;
                }
                return true;
            }
            catch (System.IO.FileNotFoundException)
            {
                return false;
            }
            catch (System.BadImageFormatException)
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Asks for a target path and writes the text there; cancelling the dialog also returns
        /// true with an empty errorMessage, so true does not mean a file was written.
        /// </summary>
        internal static Boolean SaveFile(String dataToSave, out String errorMessage)
        {
            errorMessage = "";
            try
            {
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.CheckPathExists = true;
                saveFileDialog1.OverwritePrompt = true;
                saveFileDialog1.Title = LanguageReader.GetString("Tools.Code.SaveFileDialog.Title");
                saveFileDialog1.Filter = LanguageReader.GetString("Tools.Code.SaveFileDialog.FilterXml");
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // File.CreateText writes UTF-8 and replaces an existing file; OverwritePrompt
                    // has already asked the user before it is replaced.
                    StreamWriter sw = File.CreateText(saveFileDialog1.FileName);
                    sw.Write(dataToSave);
                    sw.Close();
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Byte counterpart of the text overload with the ASiC filter; the same cancel-returns-true
        /// rule holds.
        /// </summary>
        internal static Boolean SaveFile(Byte[] dataToSave, out String errorMessage)
        {
            errorMessage = "";
            try
            {
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.CheckPathExists = true;
                saveFileDialog1.OverwritePrompt = true;
                saveFileDialog1.Title = LanguageReader.GetString("Tools.Code.SaveFileDialog.Title");
                saveFileDialog1.Filter = LanguageReader.GetString("Tools.Code.SaveFileDialog.FilterAsic");
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    File.WriteAllBytes(saveFileDialog1.FileName, dataToSave);
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates the form on the calling thread and shows it from a new thread; the 150 ms pause
        /// gives that thread time to start before the caller continues.
        /// </summary>
        public static void ShowSplash()
        {
            sp = new Forms.frmSplash();
            thSplash = new Thread(doSplash);
            thSplash.Start();
            System.Threading.Thread.Sleep(150);

        }

        /// <summary>
        /// When called from a thread other than the one owning the splash form, this posts itself
        /// to the owning thread and returns at once; the caller therefore does not wait for the
        /// close. All exceptions are swallowed.
        /// </summary>
        public static void CloseSplash()
        {
            if (thSplash != null)
            {
                try
                {
                    if (sp.InvokeRequired)
                    {
                        MethodInvoker d = new MethodInvoker(CloseSplash);
                        sp.BeginInvoke(d);
                        return;
                    }
                    // Hides the form before closing it; the pauses after each step let the hide
                    // and the close take effect before control returns.
                    sp.Visible = false;
                    System.Threading.Thread.Sleep(50);
                    sp.Close();
                    System.Threading.Thread.Sleep(300);
                }
                catch { }
            }
        }

        /// <summary>
        /// Runs on the splash thread; ShowDialog there runs that thread's message loop until
        /// CloseSplash closes the form.
        /// </summary>
        private static void doSplash()
        {
            try
            {
                // The form is created on the caller's thread, so once its handle exists the dialog
                // is posted back to that thread instead of being shown here.
                if (sp.InvokeRequired)
                {
                    MethodInvoker d = new MethodInvoker(doSplash);
                    sp.BeginInvoke(d);
                    return;
                }
                sp.ShowDialog();
            }
            catch { }
        }

        internal static string RemoveBOM(String input) 
        {
            int index = input.IndexOf('<');
            if (index > 0) 
            {
                input = input.Substring(index, input.Length - index);
            }
            return input;
        }

        /// <summary>
        /// Encoding.UTF8.GetString keeps a leading EF BB BF as the character U+FEFF, so bytes EF BB
        /// BF 3C decode to index 1 and the result starts with 3C.
        /// </summary>
        internal static byte[] RemoveBOM(Byte[] inputData)
        {
            String strData = System.Text.Encoding.UTF8.GetString(inputData);
            int index = strData.IndexOf('<');
            if (index > 0)
            {
                strData = strData.Substring(index, strData.Length - index);
            }
            // GetBytes emits no preamble, so no BOM is added back; bytes that are not valid UTF-8
            // come out changed after the round trip.
            return System.Text.Encoding.UTF8.GetBytes(strData);
        }
    }
}
