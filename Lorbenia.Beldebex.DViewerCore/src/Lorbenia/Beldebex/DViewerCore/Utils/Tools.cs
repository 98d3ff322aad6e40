using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// Pomocne metody WinForms prehliadaca (UIControls): spravy, docasne subory, ukladanie a zobrazenie
    /// objektov. The WPF viewer has its own in DViewerCore.Tools; this half touches no WPF type,
    /// so it also loads where WPF is missing.
    /// </summary>
    public class Tools
    {
        protected Tools()
        {
        }

        #region Messages

        public static void ShowMessage(IWin32Window parent, string messageDescription, MessageType mt)
        {
            ShowMessage(parent, messageDescription, null, mt);
        }

        /// <summary>
        /// Zobrazi spravu; detail (napr. text vynimky) sa zobrazi pod popisom.
        /// </summary>
        public static void ShowMessage(IWin32Window parent, string messageDescription, string messageDetail, MessageType mt)
        {
            MessageBoxIcon icon = mt == MessageType.Error ? MessageBoxIcon.Error : mt == MessageType.Warning ? MessageBoxIcon.Warning : MessageBoxIcon.Information;
            string caption = mt == MessageType.Error ? Properties.Resources.Error : Properties.Resources.Information;
            string text = string.IsNullOrEmpty(messageDetail) ? messageDescription : messageDescription + Environment.NewLine + Environment.NewLine + messageDetail;
            MessageBox.Show(parent, text, caption, MessageBoxButtons.OK, icon);
        }

        /// <summary>
        /// Cakaci kurzor pocas dlhsej operacie (CloseSplash ho vrati).
        /// </summary>
        public static void ShowSplash()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        public static void CloseSplash()
        {
            Cursor.Current = Cursors.Default;
        }

        #endregion

        #region Temporary files

        public static string GetTempPath()
        {
            return Path.GetTempPath();
        }

        /// <summary>
        /// Ulozi text v UTF-8 do noveho docasneho suboru s danou priponou a vrati jeho cestu.
        /// </summary>
        public static string SaveTmpFileUtf8(IWin32Window parent, string data, string extension)
        {
            string path = newTmpFileName(extension);
            File.WriteAllText(path, data, new UTF8Encoding(false));
            return path;
        }

        public static string SaveTmpFileBinary(IWin32Window parent, byte[] data, string extension)
        {
            string path = newTmpFileName(extension);
            File.WriteAllBytes(path, data);
            return path;
        }

        /// <summary>
        /// A file still open in another program stays; it is left to the system's temp cleanup.
        /// </summary>
        public static void DeleteTmpFile(string path)
        {
            try
            {
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        private static string newTmpFileName(string extension)
        {
            return Path.Combine(GetTempPath(), Guid.NewGuid().ToString("N") + "." + extension.TrimStart('.'));
        }

        #endregion

        #region Save

        /// <summary>
        /// Ulozi bajty, alebo ak su null, text v UTF-8. False with an empty message means the user
        /// cancelled the dialog; otherwise the message says why the file was not written.
        /// </summary>
        public static bool SaveObject(byte[] data, string text, string fileName, out string message)
        {
            string ext = Path.GetExtension(fileName ?? "").TrimStart('.');
            return saveWithDialog(data ?? Encoding.UTF8.GetBytes(text ?? ""), fileName, (ext == "" ? "" : "*." + ext + "|*." + ext + "|") + "*.*|*.*", out message);
        }

        public static bool SaveXml(string xml, string fileName, out string message)
        {
            return saveWithDialog(Encoding.UTF8.GetBytes(xml), withExtension(fileName, "xml"), "XML (*.xml)|*.xml|*.*|*.*", out message);
        }

        public static bool SaveFO(string fo, string fileName, out string message)
        {
            return saveWithDialog(Encoding.UTF8.GetBytes(fo), withExtension(fileName, "fo"), "FO (*.fo)|*.fo|*.*|*.*", out message);
        }

        public static bool SavePdf(byte[] pdf, string fileName, out string message)
        {
            return saveWithDialog(pdf, withExtension(fileName, "pdf"), "PDF (*.pdf)|*.pdf|*.*|*.*", out message);
        }

        public static bool SaveCertificate(byte[] certificate, out string message)
        {
            return saveWithDialog(certificate, "certificate.cer", "X.509 (*.cer)|*.cer|*.*|*.*", out message);
        }

        public static bool SaveCrl(byte[] crl, out string message)
        {
            return saveWithDialog(crl, "crl.crl", "CRL (*.crl)|*.crl|*.*|*.*", out message);
        }

        public static bool SaveOcspr(byte[] ocspResponse, out string message)
        {
            return saveWithDialog(ocspResponse, "ocsp.ors", "OCSP (*.ors)|*.ors|*.*|*.*", out message);
        }

        private static string withExtension(string fileName, string extension)
        {
            fileName = string.IsNullOrWhiteSpace(fileName) ? "document" : fileName;
            return Path.HasExtension(fileName) ? fileName : fileName + "." + extension;
        }

        private static bool saveWithDialog(byte[] data, string fileName, string filter, out string message)
        {
            message = "";
            try
            {
                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    sfd.Filter = filter;
                    sfd.FileName = Path.GetFileName(fileName ?? "");
                    if (sfd.ShowDialog() != DialogResult.OK)
                    {
                        return false;
                    }
                    File.WriteAllBytes(sfd.FileName, data);
                    return true;
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return false;
            }
        }

        #endregion

        #region Show

        /// <summary>
        /// Otvori certifikat v programe, ktory system priradil k pripone .cer.
        /// </summary>
        public static void ShowCertificateDetail(byte[] certificate)
        {
            Process.Start(SaveTmpFileBinary(null, certificate, "cer"));
        }

        public static void ShowCrlDetail(byte[] crl)
        {
            Process.Start(SaveTmpFileBinary(null, crl, "crl"));
        }

        #endregion

        #region Paths and text

        public static string NormalizeUri(string uri)
        {
            return NormalizeUri(uri, false);
        }

        /// <summary>
        /// Backslashes become slashes; unless isPath, %-escapes are decoded.
        /// </summary>
        public static string NormalizeUri(string uri, bool isPath)
        {
            uri = uri.Replace('\\', '/');
            if (uri.IndexOfAny(Path.GetInvalidPathChars()) != -1)
            {
                throw new Exception("NormalizeUri_Error");
            }
            return isPath ? uri : Uri.UnescapeDataString(uri);
        }

        /// <summary>
        /// Leading slashes are ignored and the comparison ignores case, so "/META-INF/x" equals
        /// "meta-inf/X".
        /// </summary>
        public static bool ComparePaths(string path1, string path2)
        {
            return string.Compare(NormalizeUri(path1).TrimStart('/'), NormalizeUri(path2).TrimStart('/'), StringComparison.OrdinalIgnoreCase) == 0;
        }

        public static string RemoveBOM(string text)
        {
            return text.TrimStart('\uFEFF');
        }

        #endregion
    }
}
