/*
 * Static helpers for the desktop UI and file handling. They show and close a splash form on its
 * own thread, save bytes to a uniquely named temp file, and open a certificate in the Windows
 * viewer through such a temp file. They also start the date and time control panel and cut any
 * leading characters before the first '<' of XML text or bytes. The splash state lives in two
 * static fields shared by ShowSplash, doSplash and CloseSplash, so ShowSplash must run before
 * CloseSplash has any effect.
 */
using System;
using System.Threading;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Text;
using Lorbenia.Beldebex.DSignerSvrXades.Plugin;

namespace Lorbenia.Beldebex.DBulkSignerXades
{
    /// <summary>
    /// Trieda s pomocnymi funkciami
    /// </summary>
    class Tools
    {
        static Thread thSplash;
        static Forms.frmSplash sp;

        public static void ShowSplash()
        {
            // The form is created on the calling thread, but its window does not exist yet, so
            // doSplash's ShowDialog creates it on the splash thread.
            sp = new Forms.frmSplash();

            thSplash = new Thread(new ThreadStart(doSplash));
            thSplash.Start();
            // Gives the splash thread a short head start before the caller continues.
            Thread.Sleep(150);
        }

        public static void CloseSplash()
        {
            // Does nothing if ShowSplash was never called.
            if (thSplash != null)
            {
                try
                {
                    // Need to use invoke, as we're on a different thread
                    if (sp.InvokeRequired)
                    {
                        // Posts this same method to the splash thread and returns without waiting.
                        // Closing the form there ends ShowDialog and lets that thread finish.
                        MethodInvoker mi = new MethodInvoker(CloseSplash);
                        sp.BeginInvoke(mi);
                    }
                    else
                    {
                        sp.Visible = false;
                        Thread.Sleep(50);
                        sp.Close();
                        Thread.Sleep(300);
                    }
                }
                catch
                {
                }
            }
        }

        private static void doSplash()
        {
            try
            {
                // Need to use invoke, as we're on a different thread
                if (sp.InvokeRequired)
                {
                    MethodInvoker mi = new MethodInvoker(doSplash);
                    sp.BeginInvoke(mi);
                }
                else
                {
                    // ShowDialog blocks this thread until CloseSplash closes the form.
                    sp.ShowDialog();
                }
            }
            catch { }
        }

        internal static string SaveTmpFile(byte[] content)
        {
            try
            {
                // TEMP is used first and TMP only when TEMP is missing or empty. If both are
                // missing, the path becomes a backslash followed by the GUID.
                string tempDir = System.Environment.GetEnvironmentVariable("TEMP");
                if (tempDir == null || tempDir == "")
                {
                    tempDir = System.Environment.GetEnvironmentVariable("TMP");
                }
                if (tempDir == null) { tempDir = ""; }
                // A new GUID as the file name makes collisions between calls practically
                // impossible.
                string filepath = tempDir + "\\" + Guid.NewGuid().ToString();
                FileStream fs = new FileStream(filepath, FileMode.Create);
                fs.Write(content, 0, content.Length);
                fs.Close();
                return filepath;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Nemáte dostatočné oprávnenia pre zápis na disk." + Environment.NewLine + Environment.NewLine + ex.ToString(), "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // After showing the error dialog, null is returned, and callers must check for it
                // as ShowCertificateDetail does.
                return null;
            }
        }


        internal static void ShowCertificateDetail(byte[] bCertificate)
        {
            string filepath = SaveTmpFile(bCertificate);
            if (filepath == null) { return; }

            // externe spustenie certificate viewu..
            Process.Start("rundll32.exe", "cryptext.dll,CryptExtOpenCER " + filepath);
            // Waits so the started viewer can open the file before it is deleted. A failed delete
            // is ignored.
            System.Threading.Thread.Sleep(1000);
            try
            {
                if (File.Exists(filepath)) { File.Delete(filepath); }
            }
            catch { }
        }

        internal static void ShowDatetime()
        {
            Process.Start("rundll32.exe", "shell32.dll,Control_RunDLL Timedate.cpl");
        }


        internal static string RemoveBOM(string input)
        {
            // Everything before the first '<' is dropped. If '<' is at position 0 or absent (index
            // -1), the input is returned unchanged.
            int index = input.IndexOf('<');
            if (index > 0)
            {
                input = input.Substring(index, input.Length - index);
            }
            return input;
        }

        internal static byte[] RemoveBOM(byte[] inputData)
        {
            // The UTF-8 decoder keeps a leading byte-order mark as the character U+FEFF. For bytes
            // EF BB BF followed by '<', the index is 1, the mark is cut and the rest is re-encoded
            // without it.
            string input = System.Text.Encoding.UTF8.GetString(inputData);
            int index = input.IndexOf('<');
            if (index > 0)
            {
                input = input.Substring(index, input.Length - index);
            }
            return System.Text.Encoding.UTF8.GetBytes(input);
        }
    }
}
