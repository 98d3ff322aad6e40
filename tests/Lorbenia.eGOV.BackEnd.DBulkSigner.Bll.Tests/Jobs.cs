/*
 * Entry points for a child process that drives the bulk signer's business layer. Main picks a
 * public static method by the name in its first argument and passes the remaining string arguments
 * to it, so every method takes only strings and parses its own options. Most methods first call
 * Settings, which loads the configuration, points its folders into subfolders of work, selects one
 * signature profile and saves it; they then build a DoSignUp over the input folder's files.
 * Private DoSignUp methods are reached through Call, and each signing run goes through Answering,
 * whose timer fills in the PIN and certificate dialogs that would otherwise block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using System.Xml.Linq;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.eForm;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Licence;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.Output;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SignUp;
using Xunit;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Tests
{
    // The child process: "mono Tests.exe Job work arg..." runs Jobs.Job(work, arg...) as the program would,
    // with this folder as the program's folder and work/user as LocalApplicationData.
    public static class Jobs
    {
        public const string Policy = "urn:test:policy:dbulksigner", PadesPolicy = "1.2.3.4.5.6";

        /// <summary>
        /// The WinForms dialogs and the Timer in Answering need a single-threaded apartment on the
        /// main thread.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            try
            {
                // GetMethod finds the public method by name, and the string array is passed as the
                // object[] of arguments, so the argument count must match exactly. For example,
                // "Gate dir 1234" calls Gate(work: "dir", pin: "1234"). An unknown name makes
                // GetMethod return null, and the resulting exception is caught below like any
                // failure.
                typeof(Jobs).GetMethod(args[0]).Invoke(null, args.Skip(1).ToArray());
                return 0;
            }
            catch (Exception e)
            {
                // Invoke wraps the called method's exception in a TargetInvocationException, so
                // the inner one is printed to show the real assertion failure. Exceptions raised
                // before the call has no inner exception, so the exception itself is printed.
                Console.Error.WriteLine((e.InnerException ?? e).ToString());
                return 1;
            }
        }

        // The licence gate: no licence here, so a run stops before the first file and leaves an empty report.
        public static void Gate(string work, string pin)
        {
            ConfigurationDBulkSigner config = Settings(work, "XADES11");
            VseobecneNastaveniaModel folders = config.VseobecneNastavenia;
            string input = Path.Combine(folders.VstupnyAdresar, "note.txt");
            File.WriteAllText(input, "text");
            // With no licence present, the licence type lookup yields the pair (false, null) and
            // validation fails.
            Assert.Equal((false, (LicenseType?)null), LicenseTools.GetLicenseType());
            Assert.False(LicenseTools.ValidateLicense());

            var list = new FilesToSignUp();
            list.PrepareData(folders.VstupnyAdresar, true);
            var job = new DoSignUp(list.Files, folders.VstupnyAdresar, folders.VystupnyAdresar, false, false, false, true, false,
                DoSignUp.inFilesAfterSign.VymazatSuborPoPodpisani, null, config, new List<PositionSetModel>());
            List<string> errors = null;
            // Process runs inside Answering because the run may open the PIN dialog before it
            // stops at the licence check. The error list comes back through the out parameter.
            Answering(() => Assert.False(job.Process(null, null, out errors, out _, out _)), pin);

            // Exactly one error is expected, and only its start is compared.
            Assert.StartsWith("Licencia nie je aktualizovaná", errors.Single());
            // The input survives even though VymazatSuborPoPodpisani was requested, because the
            // run stopped before the first file.
            Assert.True(File.Exists(input));
            Assert.Empty(Directory.GetFiles(folders.VystupnyAdresar));
            // Single requires exactly one report in the log folder, and an empty report has no
            // Item elements.
            string report = Directory.GetFiles(folders.AdresarLogovania, "DBulkSignerReport.*.xml").Single();
            Assert.Empty(XDocument.Load(report).Descendants("Item"));
        }

        // Behind the gate: what Process does with each picked file once the licence is valid (sign, write the
        // output, keep, move or delete the input).
        public static void Sign(string work, string profile, string fileName, string afterSign, string dataSignatures, string pin)
        {
            ConfigurationDBulkSigner config = Settings(work, profile);
            // bool.Parse accepts "true" or "false" in any letter case; any other text throws,
            // which makes the process exit with 1.
            config.ParameterePodpisu.IsDataSignature = bool.Parse(dataSignatures);
            VseobecneNastaveniaModel folders = config.VseobecneNastavenia;
            var list = new FilesToSignUp();
            list.PrepareData(folders.VstupnyAdresar, true);
            // Only inputs whose FileName equals the argument are kept. If none match, picked[0]
            // below throws.
            List<DocumentToSignUpModel> picked = list.Files.Where(f => f.FileName == fileName).ToList();
            bool pades = profile == "pades";
            // afterSign must be an inFilesAfterSign member name such as "PonechatSuborVPriecinku";
            // Enum.Parse is case-sensitive here.
            var job = new DoSignUp(picked, folders.VstupnyAdresar, folders.VystupnyAdresar, false, false, pades, !pades, pades,
                (DoSignUp.inFilesAfterSign)Enum.Parse(typeof(DoSignUp.inFilesAfterSign), afterSign), folders.AdresarSuborovPoPodpisani, config, new List<PositionSetModel>());
            Answering(() =>
            {
                // the run sets up the signer on the token, then the gate stops it
                Assert.False(job.Process(null, null, out _, out _, out _));
                var file = (Object64Filename)Call(job, "TSSubRuleForExistingXadesSignatures", picked[0]);
                // The arguments go in an array because Invoke writes out and ref results back into
                // it. That is how args[1] is read as the error list after SignDocument returns.
                object[] args = { file, null, null, null, null };
                string signed = (string)Call(job, "SignDocument", args);
                Assert.Empty((List<string>)args[1]);
                // Pades output uses "BinaryOutputWriter", ASIC uses the ZIP writer's full name,
                // and every other profile uses "TextOutputWriter". The type is resolved by name in
                // DoSignUp's assembly and created with nonPublic set to true, which also allows a
                // non-public constructor.
                string writer = pades ? "BinaryOutputWriter" : profile == "ASIC" ? typeof(DBulkSignerOutputWriterZIP).FullName : "TextOutputWriter";
                var output = (IDBulkSignerOutputWriter)Activator.CreateInstance(typeof(DoSignUp).Assembly.GetType(writer), true);
                // The output name comes from the output folder, the input's name, the writer's Ext
                // and the current time.
                output.WriteOutPut(DoSignUpHelper.BuildSuccessFileName(folders.VystupnyAdresar, file.FileName, output.Ext, DateTime.Now, folders), signed);
                // The afterSign choice is applied to the picked inputs only after the output has
                // been written.
                Call(job, "OperationsOnFilesAfterSign", picked);
            }, pin);
        }

        // EKR mode with the picked files under one signature: the new DataSignatures takes the configured ID.
        public static void SignTogetherEkr(string work, string pin)
        {
            ConfigurationDBulkSigner config = Settings(work, "XADES11");
            // EkrRezim is set on the loaded configuration object before the job is built. It is
            // not saved again after Settings.
            config.VseobecneNastavenia.EkrRezim = true;
            VseobecneNastaveniaModel folders = config.VseobecneNastavenia;
            File.WriteAllText(Path.Combine(folders.VstupnyAdresar, "a.txt"), "a");
            File.WriteAllText(Path.Combine(folders.VstupnyAdresar, "b.txt"), "b");
            var list = new FilesToSignUp();
            list.PrepareData(folders.VstupnyAdresar, true);
            var job = new DoSignUp(list.Files, folders.VstupnyAdresar, folders.VystupnyAdresar, false, true, false, true, false,
                DoSignUp.inFilesAfterSign.PonechatSuborVPriecinku, null, config, new List<PositionSetModel>());
            Answering(() =>
            {
                Assert.False(job.Process(null, null, out _, out _, out _));
                // The inputs are loaded with Load64FilesToSign, and the result is passed as the
                // first of the four arguments of GetSignUpTogetherPart. Its error list comes back
                // in args[1].
                object[] args = { Call(job, "Load64FilesToSign", list.Files), null, null, null };
                string signed = (string)Call(job, "GetSignUpTogetherPart", args);
                Assert.Empty((List<string>)args[1]);
                // The root's Id attribute must equal DataSignaturesID. A missing attribute casts
                // to null and fails the comparison.
                Assert.Equal(config.ParameterePodpisu.DataSignaturesID, (string)XDocument.Parse(signed).Root.Attribute("Id"));
            }, pin);
        }

        // Two copies of one signed XAdES file in a run: each is signed again, though both hold the same objects.
        public static void SignSignedCopies(string work, string pin)
        {
            ConfigurationDBulkSigner config = Settings(work, "XADES11");
            VseobecneNastaveniaModel folders = config.VseobecneNastavenia;
            File.WriteAllText(Path.Combine(folders.VstupnyAdresar, "a.txt"), "a");
            var list = new FilesToSignUp();
            list.PrepareData(folders.VstupnyAdresar, true);
            var job = new DoSignUp(list.Files.ToList(), folders.VstupnyAdresar, folders.VystupnyAdresar, false, false, false, true, false,
                DoSignUp.inFilesAfterSign.PonechatSuborVPriecinku, null, config, new List<PositionSetModel>());
            Answering(() =>
            {
                Assert.False(job.Process(null, null, out _, out _, out _));
                // These arguments are passed inline, so SignDocument's out values are discarded;
                // only the returned text is kept.
                string signed = (string)Call(job, "SignDocument", Call(job, "TSSubRuleForExistingXadesSignatures", list.Files[0]), null, null, null, null);
                // RefreshSignatureObject is called after every signing in this method, before the
                // next document is signed.
                Call(job, "RefreshSignatureObject");
                var copies = new List<string> { Path.Combine(work, "x1.cep"), Path.Combine(work, "x2.cep") };
                // Both copies get an XML declaration followed by the same signed text, so they are
                // byte-for-byte identical.
                copies.ForEach(c => File.WriteAllText(c, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + signed));
                // This PrepareData overload takes explicit paths and returns the models that are
                // enumerated here.
                foreach (DocumentToSignUpModel copy in list.PrepareData(copies, true))
                {
                    object[] args = { Call(job, "TSSubRuleForExistingXadesSignatures", copy), null, null, null, null };
                    string again = (string)Call(job, "SignDocument", args);
                    Assert.Empty((List<string>)args[1]);
                    // Each copy must come back with a SignatureValue and an empty error list.
                    Assert.Contains("SignatureValue", again);
                    Call(job, "RefreshSignatureObject");
                }
            }, pin);
        }

        // Certificate choice: with no signer chosen yet, the token, slot and certificate picked in 013's dialog are stored.
        public static void ChooseCertificate(string work, string slotId, string pin)
        {
            // Deleting signerproperties.xml from the user folder (work/user stands in for
            // LocalApplicationData) leaves no signer chosen.
            File.Delete(Path.Combine(work, "user", "Lorbenia", "D.Bulk Signer", "signerproperties.xml"));
            // The slotId is handed to Answering so the certificate dialog selects that slot before
            // loading.
            Answering(() => new SignUpConfig(null).ConfigCertificate(), pin, slotId);
        }

        // Settings: the defaults beside the program, edited through the section providers and saved for the user.
        public static void SaveSettings(string work)
        {
            // Load reports failures through its out string, which becomes the assertion message.
            Assert.True(ConfigurationDBulkSignerProvider.Load(out string error), error);
            // The default IdObalky must be "id-envelope" before any edit.
            Assert.Equal("id-envelope", ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.ParameterePodpisu.IdObalky);
            var general = new VseobecneNastaveniaProvider();
            Assert.True(general.ReadProperties());
            general.Value.VstupnyAdresar = work;
            general.Value.VymazatSuborPoPodpisani = true;
            Assert.True(general.WriteProperties());
            var signature = new ParameterePodpisuProvider();
            Assert.True(signature.ReadProperties());
            // An empty IdObalky fails validation. WriteProperties returns false and records the
            // reason in LastValidationErrors. The check after reloading shows the old value was
            // kept.
            signature.Value.IdObalky = "";
            Assert.False(signature.WriteProperties());
            Assert.NotEmpty(signature.LastValidationErrors);
            Assert.True(ConfigurationDBulkSignerProvider.Save(out error), error);

            Assert.True(ConfigurationDBulkSignerProvider.Load(out error), error);
            // After Save, Load reads from the copy under work/user rather than the defaults beside
            // the program.
            Assert.StartsWith(Path.Combine(work, "user"), ConfigurationDBulkSignerProvider.readXmlConfigFrom);
            Assert.Equal(work, ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.VstupnyAdresar);
            Assert.True(ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia.VymazatSuborPoPodpisani);
            Assert.Equal("id-envelope", ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.ParameterePodpisu.IdObalky);
        }

        // Time-stamp server settings: stored with the password encrypted, and the TSA policy written where the
        // signers (021) read it.
        public static void TsaSettings(string work, string url)
        {
            Assert.True(ConfigurationDBulkSignerProvider.Load(out string error), error);
            var tsa = new CasovaPecatkaServerProvider();
            Assert.True(tsa.ReadProperties());
            // Single picks the server named by ActiveTimeServer and throws if there is no such
            // server or more than one.
            CasovaPecatkaServerItem server = tsa.Value.Servers.Single(s => s.Nazov == tsa.Value.ActiveTimeServer);
            server.AdresaServera = url;
            server.IdentifikatotTSAPolitiky = "1.2.3.4.5";
            server.TypeAuthentifikacnyCertifikat = AuthentifikacnyCertifikat.PFS;
            server.Heslo = "secret";
            Assert.True(tsa.WriteProperties());
            Assert.True(ConfigurationDBulkSignerProvider.Save(out error), error);

            XNamespace tp = "http://www.lorbenia.sk/ep/products/dsigner/configuration/tsapolicies/v1.0";
            // The TSA policy file is read from the user folder, where Save wrote it, and its
            // TSAPolicyID must match the value just set.
            XElement policy = XElement.Load(Path.Combine(work, "user", "Lorbenia", "D.Bulk Signer", "tsapolicies.xml")).Element(tp + "TSAPolicy");
            Assert.Equal("1.2.3.4.5", (string)policy.Element(tp + "TSAPolicyID"));
            Assert.NotEmpty(policy.Element(tp + "MessageImprintAlgorithmConstraints").Elements());

            Assert.True(ConfigurationDBulkSignerProvider.Load(out error), error);
            ITsaServer saved = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.CasovaPecatkaServer;
            Assert.Equal(url, saved.Uri);
            // The loaded configuration holds the password in stored form, which differs from the
            // plain text.
            Assert.NotEqual("secret", saved.TsaPfxPassword);
            tsa = new CasovaPecatkaServerProvider();
            Assert.True(tsa.ReadProperties());
            // Reading through a new provider turns the stored password back into "secret".
            Assert.Equal("secret", tsa.Value.Servers.Single(s => s.Nazov == tsa.Value.ActiveTimeServer).Heslo);
        }

        // Saving the time-stamp settings twice (a retry after a failed save) stores the password encrypted once.
        public static void TsaSavedTwice(string work)
        {
            Assert.True(ConfigurationDBulkSignerProvider.Load(out string error), error);
            var tsa = new CasovaPecatkaServerProvider();
            Assert.True(tsa.ReadProperties());
            CasovaPecatkaServerItem server = tsa.Value.Servers.Single(s => s.Nazov == tsa.Value.ActiveTimeServer);
            server.TypeAuthentifikacnyCertifikat = AuthentifikacnyCertifikat.PFS;
            server.Heslo = "secret";
            // WriteProperties is called twice on the same values before one Save.
            Assert.True(tsa.WriteProperties());
            Assert.True(tsa.WriteProperties());
            Assert.True(ConfigurationDBulkSignerProvider.Save(out error), error);

            Assert.True(ConfigurationDBulkSignerProvider.Load(out error), error);
            tsa = new CasovaPecatkaServerProvider();
            Assert.True(tsa.ReadProperties());
            // Reading back still gives "secret", so the second write did not encrypt the stored
            // value again.
            Assert.Equal("secret", tsa.Value.Servers.Single(s => s.Nazov == tsa.Value.ActiveTimeServer).Heslo);
        }

        // Form cards: import from a package (asking before one is replaced), found by the XML's namespace when
        // signing; a form without a card has its package downloaded from the form's URI.
        public static void FormCards(string work, string package, string formUri, string downloadUri)
        {
            ConfigurationDBulkSigner config = Settings(work, "XADES11");
            string forms = config.VseobecneNastavenia.AdresarFormularov;
            // answer is passed by ref to both imports and carries over from the first to the
            // second.
            int answer = 0;
            // The first import has no card to replace, so the callback must not run; it throws if
            // it is asked.
            Assert.True(new eFormMetaDataFromZip(package, forms).Proccess(p => throw new InvalidOperationException(p), out _, ref answer));
            string asked = null;
            // The second import finds the card already present and asks with its path. Returning
            // Keep lets the import finish, and asked must be the single .cep file.
            Assert.True(new eFormMetaDataFromZip(package, forms).Proccess(p => { asked = p; return eFormMetaDataFromModel.Keep; }, out _, ref answer));
            Assert.Equal(Directory.GetFiles(forms, "*.cep").Single(), asked);

            // The card is looked up by the XML's namespace, which is returned in ns; its sourceXsd
            // is Base64 text decoded here.
            DoSignUp.ParseXmlToGetParameters("<Ziadost xmlns='" + formUri + "'/>", out IEFormMetada card, out string ns, "a.xml", config);
            Assert.Equal(formUri, ns);
            Assert.Contains("targetNamespace", ContentTo64Base.Memo64BaseToString(card.sourceXsd));

            // A namespace without a card makes ParseXmlToGetParameters download its package. The
            // new card's XSD mentions downloadUri, and the folder now holds two .cep files.
            DoSignUp.ParseXmlToGetParameters("<Ine xmlns='" + downloadUri + "'/>", out card, out ns, "b.xml", config);
            Assert.Contains(downloadUri, ContentTo64Base.Memo64BaseToString(card.sourceXsd));
            Assert.Equal(2, Directory.GetFiles(forms, "*.cep").Length);

            File.WriteAllText(Path.Combine(work, "empty.zip"), "");
            // An empty file is not a valid package. Process (distinct from Proccess above) returns
            // false and lists errors.
            Assert.False(new eFormMetaDataFromZip(Path.Combine(work, "empty.zip"), forms).Process(out List<string> errors));
            Assert.NotEmpty(errors);
        }

        // The settings window's part: folders under work and the profile selected (the formats' policies are the set-up's).
        static ConfigurationDBulkSigner Settings(string work, string profile)
        {
            Assert.True(ConfigurationDBulkSignerProvider.Load(out string error), error);
            ConfigurationDBulkSigner config = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml;
            VseobecneNastaveniaModel folders = config.VseobecneNastavenia;
            // CreateDirectory also succeeds when the folder already exists and returns its full
            // path.
            folders.VstupnyAdresar = Directory.CreateDirectory(Path.Combine(work, "in")).FullName;
            folders.VystupnyAdresar = Directory.CreateDirectory(Path.Combine(work, "out")).FullName;
            folders.AdresarLogovania = Directory.CreateDirectory(Path.Combine(work, "logs")).FullName;
            folders.AdresarFormularov = Directory.CreateDirectory(Path.Combine(work, "forms")).FullName;
            folders.AdresarSuborovPoPodpisani = Directory.CreateDirectory(Path.Combine(work, "archive")).FullName;
            // Only the format whose Kod equals profile is selected. An unknown profile leaves none
            // selected.
            foreach (FormatPodpisu format in config.ParameterePodpisu.FormatyPodpisu)
                format.Selected = format.Kod == profile;
            // The configuration is saved so that later Load calls in the same run see these
            // folders and this profile.
            Assert.True(ConfigurationDBulkSignerProvider.Save(out error), error);
            return config;
        }

        /// <summary>
        /// Finds a private instance method by name and argument count. Single throws if no overload
        /// has that count or if two do.
        /// </summary>
        static object Call(object target, string name, params object[] args)
        {
            try
            {
                return target.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance)
                    .Single(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // The inner exception is rethrown with its original stack trace, so callers see
                // the real failure instead of TargetInvocationException.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                // This line is never reached, since Throw does not return; it only ends the catch
                // block without a return value.
                throw;
            }
        }

        // A WinForms timer answers 013's dialogs: the PIN is typed into frmUserPIN; frmEnumCerts is walked
        // through the slot, loading and the first certificate.
        static void Answering(Action action, string pin, string slotId = null)
        {
            // A WinForms Timer ticks on this thread's message loop, which keeps running while a
            // modal dialog is shown, so the handler runs even though action blocks.
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    // The open modal forms are copied to a list first, because clicking a button
                    // can close forms while the loop runs.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        // Tag marks a PIN form as already answered so later ticks do not type
                        // again. BeginInvoke delays the click until this handler has returned.
                        if (f.GetType().Name == "frmUserPIN" && f.Tag == null)
                        {
                            f.Tag = pin;
                            f.Controls.OfType<TextBox>().Single().Text = pin;
                            f.BeginInvoke((Action)f.AcceptButton.PerformClick);
                        }
                        else if (f.GetType().Name == "frmEnumCerts" && ((ListBox)f.Controls["lstCerts"]).Items.Count > 0)
                        {
                            ((ListBox)f.Controls["lstCerts"]).SelectedIndex = 0;
                            f.BeginInvoke((Action)f.AcceptButton.PerformClick);
                        }
                        else if (f.GetType().Name == "frmEnumCerts" && f.Tag == null)
                        {
                            // On the dialog's first visit, the slot whose text starts with "#" +
                            // slotId + ":" is chosen; for slotId "1" that matches "#1:...". Then
                            // Load is clicked to fill the certificate list.
                            f.Tag = slotId;
                            var slots = (ComboBox)f.Controls["cmbSlot"];
                            slots.SelectedItem = slots.Items.Cast<object>().Single(i => i.ToString().StartsWith("#" + slotId + ":"));
                            f.BeginInvoke((Action)((Button)f.Controls["btnLoad"]).PerformClick);
                        }
                    }
                };
                timer.Start();
                // action runs synchronously inside the using block, so the timer is disposed only
                // after it returns or throws.
                action();
            }
        }
    }
}
