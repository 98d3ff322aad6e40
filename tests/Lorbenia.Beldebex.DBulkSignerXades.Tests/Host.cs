using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Lorbenia.Beldebex.DBulkSignerXades.Tests
{
    // The child process: "mono Tests.exe Job arg..." runs the static method Jobs.Job(arg...) with this
    // folder as Application.StartupPath; an exception is printed and ends it with exit code 1.
    public static class Host
    {
        /// <summary>
        /// WinForms dialogs and their timer need the main thread in a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            try
            {
                // Only public methods are found, and every argument is a string, so each job takes
                // string parameters only.
                typeof(Jobs).GetMethod(args[0]).Invoke(null, args.Skip(1).ToArray());
                return 0;
            }
            catch (Exception e)
            {
                // Invoke wraps the job's exception in a TargetInvocationException, so the inner
                // one is printed.
                Console.Error.WriteLine((e.InnerException ?? e).ToString());
                return 1;
            }
        }

        public static void Run(string userFolder, string job, params string[] args)
        {
            // Each argument is quoted, so one containing spaces, like "text/plain; charset=UTF-8",
            // stays a single argument.
            var psi = new ProcessStartInfo("mono", string.Join(" ", new[] { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, typeof(Host).Assembly.GetName().Name + ".exe"), job }.Concat(args).Select(a => "\"" + a + "\"")))
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            // The child's per-user data then lives under userFolder rather than the real profile.
            psi.EnvironmentVariables["XDG_DATA_HOME"] = userFolder;
            using (Process p = Process.Start(psi))
            {
                // Stdout is read asynchronously while stderr drains, so neither pipe can fill and
                // block the child. Both go into the failure message.
                string output = p.StandardOutput.ReadToEndAsync().Result + p.StandardError.ReadToEnd();
                Assert.True(p.WaitForExit(120000), job + " timed out");
                Assert.True(p.ExitCode == 0, job + ": " + output);
            }
        }

        // Runs action while a WinForms timer answers each modal dialog as it opens: frmUserPIN gets the PIN,
        // frmEnumCerts is walked through slot, loading and the first certificate.
        public static T Answering<T>(Func<T> action, string pin, string slotId = null)
        {
            // answered keeps a PIN box from being filled again on later ticks, and frmEnumCerts
            // from loading its slot twice.
            var answered = new HashSet<Form>();
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    // ToList takes a snapshot, so OpenForms isn't enumerated while forms open or
                    // close.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        if (f.GetType().Name == "frmUserPIN" && answered.Add(f))
                        {
                            f.Controls.OfType<TextBox>().Single().Text = pin;
                            // BeginInvoke runs the click after the tick handler returns, since the
                            // accept button closes the modal dialog.
                            f.BeginInvoke((Action)f.AcceptButton.PerformClick);
                        }
                        else if (f.GetType().Name == "frmEnumCerts")
                        {
                            var certs = (ListBox)f.Controls["lstCerts"];
                            var slots = (ComboBox)f.Controls["cmbSlot"];
                            // Certificates are listed only after the slot has been loaded. The
                            // first one is chosen on every tick until the dialog closes.
                            if (certs.Items.Count > 0)
                            {
                                certs.SelectedIndex = 0;
                                f.BeginInvoke((Action)f.AcceptButton.PerformClick);
                            }
                            else if (answered.Add(f))
                            {
                                // The item text must start with "#" + slotId + ":", and Single
                                // throws if none or several match.
                                slots.SelectedItem = slots.Items.Cast<object>().Single(i => i.ToString().StartsWith("#" + slotId + ":"));
                                f.BeginInvoke((Action)((Button)f.Controls["btnLoad"]).PerformClick);
                            }
                        }
                    }
                };
                timer.Start();
                // The timer only ticks while a message loop runs on this thread, such as the modal
                // dialogs opened inside action.
                return action();
            }
        }
    }
}
