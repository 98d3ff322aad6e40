using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;
using Lorbenia.Sysfra.FrontEnd.Notification;
using Xunit;

namespace DBulkSignerClient.Tests
{
    // The child process: "mono Tests.exe Job work arg..." runs Jobs.Job(work, arg...) as the program would,
    // with this folder as the program's folder and work/user as LocalApplicationData. A WinForms timer
    // answers the dialogs the forms open: it notes each message and closes it, and picks the option given
    // for a question.
    public static class Jobs
    {
        static readonly List<string> messages = new List<string>();
        static string choice, pin;

        [STAThread]
        public static int Main(string[] args)
        {
            try
            {
                using (var timer = new Timer { Interval = 200 })
                {
                    timer.Tick += (s, e) => Answer();
                    timer.Start();
                    typeof(Jobs).GetMethod(args[0]).Invoke(null, args.Skip(1).ToArray());
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine((e.InnerException ?? e).ToString());
                return 1;
            }
        }

        // Sign the picked files in a batch: the progress window runs the signing, which sets up the signer on
        // the token and then stops at the licence gate; the errors are shown and nothing is signed.
        public static void SignBatch(string work, string tokenPin)
        {
            pin = tokenPin;
            VseobecneNastaveniaModel folders = Settings(work);
            string input = Path.Combine(folders.VstupnyAdresar, "note.txt");
            File.WriteAllText(input, "text");
            var list = new FilesToSignUp();
            list.PrepareData(folders.VstupnyAdresar, true);
            var job = new DoSignUp(list.Files, folders.VstupnyAdresar, folders.VystupnyAdresar, false, false, false, true, false,
                DoSignUp.inFilesAfterSign.VymazatSuborPoPodpisani, null, ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml, new List<PositionSetModel>());

            using (var progress = new SignUpProgressForm(job))
                Assert.Equal(DialogResult.Cancel, progress.ShowDialog());

            Assert.StartsWith("Error|Licencia nie je aktualizovaná", messages.Single());
            Assert.True(File.Exists(input));
            Assert.Empty(Directory.GetFiles(folders.VystupnyAdresar));
            Assert.Single(Directory.GetFiles(folders.AdresarLogovania, "DBulkSignerReport.*.xml"));
        }

        // Time-stamp server settings: the authentication picked with its radio button is stored under the
        // signing logic's name for it, with the server's address and policy.
        public static void TimeStampServer(string work, string radio, string expected)
        {
            Settings(work);
            using (var form = new TimestampSettingsForm())
            {
                form.Show();
                Field<RadioButton>(form, radio).Checked = true;
                Field<TextBox>(form, "serverAddressTextBox").Text = "http://127.0.0.1:1/tsa";
                Field<TextBox>(form, "tsaPolicyTextBox").Text = "1.2.3.4.5";
                Field<Button>(form, "saveButton").PerformClick();
            }
            Assert.Equal("Nastavenia boli uložené|", messages.Single());
            Assert.True(ConfigurationDBulkSignerProvider.Load(out string error), error);
            ITsaServer saved = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.CasovaPecatkaServer;
            Assert.Equal(expected, saved.TsaCertLocation.ToString());
            Assert.Equal("http://127.0.0.1:1/tsa", saved.Uri);
        }

        // The certificate file's password is stored protected the same way as the basic-auth password.
        public static void TimeStampCertificatePassword(string work)
        {
            Settings(work);
            using (var form = new TimestampSettingsForm())
            {
                form.Show();
                Field<RadioButton>(form, "certificateRadioButton").Checked = true;
                Field<TextBox>(form, "certificatePasswordTextBox").Text = "secret";
                Field<Button>(form, "saveButton").PerformClick();
            }
            Assert.Equal("Nastavenia boli uložené|", messages.Single());
            Assert.True(ConfigurationDBulkSignerProvider.Load(out string error), error);
            ITsaServer saved = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.CasovaPecatkaServer;
            Assert.Equal("secret", PasswordProtectionHelper.Decrypt(saved.TsaPfxPassword));
        }

        // Form cards: a card imported from a form package is listed; importing it again asks, and the answer
        // "keep" leaves the card as it was. The EKR code lists come from the service the program's
        // configuration names.
        public static void FormCards(string work, string package)
        {
            VseobecneNastaveniaModel folders = Settings(work);
            using (var form = new EFormSettingsForm())
            {
                form.Show();
                Field<RadioButton>(form, "radioButtonEKRzipFiles").Checked = true;
                Field<Button>(form, "buttonCreate").PerformClick();
                while (!Field<Button>(form, "buttonCreate").Enabled)
                    Application.DoEvents();
                Assert.Equal("<ciselniky/>", File.ReadAllText(Path.Combine(folders.AdresarFormularovEKR, "zoznamCISForm.xml")));

                Field<RadioButton>(form, "radioButtonLocalFile").Checked = true;
                while (!Field<Button>(form, "buttonCreate").Enabled)
                    Application.DoEvents();
                Field<TextBox>(form, "textBoxLocalFile").Text = package;
                Field<Button>(form, "buttonCreate").PerformClick();
                string card = Directory.GetFiles(folders.AdresarFormularov, "*.cep").Single();
                File.SetLastWriteTime(card, new DateTime(2001, 1, 1));
                choice = "thirdOptionButton";
                Field<Button>(form, "buttonCreate").PerformClick();
                Assert.Equal(new DateTime(2001, 1, 1), File.GetLastWriteTime(card));
            }
            Assert.Equal("Karta formulara bola úspešne importovaná.|", messages.Last());
            Assert.Null(choice);
            using (var list = new FormularSelectionForm())
                Assert.Equal(1, Field<DataGridView>(list, "eFormulareView").RowCount);
        }

        // The settings window's part: the folders under work.
        static VseobecneNastaveniaModel Settings(string work)
        {
            Assert.True(ConfigurationDBulkSignerProvider.Load(out string error), error);
            VseobecneNastaveniaModel folders = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia;
            folders.VstupnyAdresar = Directory.CreateDirectory(Path.Combine(work, "in")).FullName;
            folders.VystupnyAdresar = Directory.CreateDirectory(Path.Combine(work, "out")).FullName;
            folders.AdresarLogovania = Directory.CreateDirectory(Path.Combine(work, "logs")).FullName;
            folders.AdresarFormularov = Directory.CreateDirectory(Path.Combine(work, "forms")).FullName;
            folders.AdresarFormularovEKR = Path.Combine(work, "ekr");
            Assert.True(ConfigurationDBulkSignerProvider.Save(out error), error);
            return folders;
        }

        static T Field<T>(object form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        static void Answer()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Tag == null).ToList())
            {
                f.Tag = f;
                if (f is MessageForm message)
                {
                    messages.Add(message.MessageDescription + "|" + message.MessageDetail);
                    f.BeginInvoke((Action)f.Close);
                }
                else if (f is ChoiceDialog)
                {
                    f.BeginInvoke((Action)Field<Button>(f, choice).PerformClick);
                    choice = null;
                }
                else if (f.GetType().Name == "frmUserPIN")
                {
                    f.Controls.OfType<TextBox>().Single().Text = pin;
                    f.BeginInvoke((Action)f.AcceptButton.PerformClick);
                }
            }
        }
    }
}
