using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DSigXadesExtender_withUninstall.Tests
{
    // Runs the launcher's Main in a folder of its own (under Xvfb) and answers its message boxes.
    public class LauncherTests
    {
        /// <summary>
        /// Switches the current directory, since the tests place the setup file (or none) in that
        /// folder; it is restored even if Main throws.
        /// </summary>
        static List<string> Run(string folder, DialogResult answer)
        {
            var captions = new List<string>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
                    if (box.Visible && box.DialogResult == DialogResult.None)
                    {
                        captions.Add(box.Text);
                        box.DialogResult = answer;
                    }
            };
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = folder;
            timer.Start();
            // Invoked with no arguments, so the entry point must take none.
            try { Assembly.Load("DSigXadesExtender_withUninstall").EntryPoint.Invoke(null, null); }
            finally { timer.Dispose(); Environment.CurrentDirectory = cwd; }
            return captions;
        }

        static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void MissingSetupIsReported()
        {
            Assert.Equal(new[] { "D.Signer/XAdES Extender" }, Run(NewFolder(), DialogResult.OK));
        }

        [Theory]
        [InlineData(DialogResult.Yes, true)]
        [InlineData(DialogResult.No, false)]
        public void SetupStartsOnlyAfterConfirmation(DialogResult answer, bool started)
        {
            string folder = NewFolder();
            string setup = Path.Combine(folder, "DSigXadesExtenderSetup.exe");
            // A shell script stands in for the setup; it marks a run by writing setup-ran.txt in
            // the current directory.
            File.WriteAllText(setup, "#!/bin/sh\necho ran > setup-ran.txt\n");
            // It must be executable for the launcher to start it.
            Process.Start("chmod", "+x " + setup).WaitForExit();

            Assert.Equal(new[] { "D.Signer/XAdES Extender Setup" }, Run(folder, answer));
            // Only the Yes answer starts the setup.
            Assert.Equal(started, File.Exists(Path.Combine(folder, "setup-ran.txt")));
        }
    }
}
