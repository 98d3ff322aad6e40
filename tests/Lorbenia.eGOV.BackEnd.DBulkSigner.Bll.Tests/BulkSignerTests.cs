/*
 * Runs the bulk signer end to end as a separate Mono process for each job. The Machine fixture,
 * shared by the class, provides a SoftHSM token and the test policies. It also rewrites the
 * program's configuration file so the licence endpoint points at a local server. Each test takes a
 * fresh work folder from Work, seeds inputs, calls Run with a Jobs name and arguments, then checks
 * the exit code and the files left behind. Other tests call library types directly:
 * visible-signature position storage, configuration package import, the input file list and an EKR
 * service call against the loopback HttpServer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using LicenseServer;
using Lorbenia.Beldebex.AsicFactory;
using Lorbenia.Commerce.SignatureDetail.Forms;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.EkrCisService;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.eForm;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;
using Lorbenia.Kep.DSigner.Pades;
using Lorbenia.Tests;
using pdftron.PDF;
using pdftron.PDF.Annots;
using PdfSharp.Pdf;
using Xunit;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Tests
{
    // One SoftHSM token, the licence-server stand-in in the program's configuration file and the test policies
    // entered beside the program as the set-up does; each job gets a work folder whose "user" folder holds the
    // token's signer properties (013's signerproperties.xml).
    public sealed class Machine : IDisposable
    {
        /// <summary>
        /// A new folder for each fixture instance; the token, work folders and test folders all
        /// live under it, and Dispose deletes it recursively.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "dbulksigner-" + Guid.NewGuid().ToString("N"));
        public readonly SoftHsmToken Token;
        private readonly RefusingLicenseServer licenceServer = new RefusingLicenseServer();

        public Machine()
        {
            // Placed under Root, so the token is removed with everything else.
            Token = new SoftHsmToken(Path.Combine(Root, "hsm"));
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Named after the assembly holding Jobs plus ".exe.config", the configuration file of
            // the same exe that Run starts.
            string exeConfig = Path.Combine(dir, typeof(Jobs).Assembly.GetName().Name + ".exe.config");
            XDocument config = File.Exists(exeConfig) ? XDocument.Load(exeConfig) : new XDocument(new XElement("configuration"));
            // Any existing system.serviceModel is removed first, so only one remains. Its
            // QlmServiceSoap endpoint points at the address licenceServer.Start returns, with
            // basicHttpBinding.
            config.Root.Elements("system.serviceModel").Remove();
            config.Root.Add(new XElement("system.serviceModel", new XElement("client", new XElement("endpoint", new XAttribute("name", "QlmServiceSoap"),
                new XAttribute("address", licenceServer.Start()), new XAttribute("binding", "basicHttpBinding"), new XAttribute("contract", "QlmServiceReference.QlmServiceSoap")))));
            // Saved in the constructor, before any Run, so every child process reads the rewritten
            // file when it starts.
            config.Save(exeConfig);
            DeploymentPolicy.Enter(dir, Jobs.Policy, Jobs.PadesPolicy);
        }

        public string Work()
        {
            string work = Path.Combine(Root, Guid.NewGuid().ToString("N"));
            string settings = Directory.CreateDirectory(Path.Combine(work, "user", "Lorbenia", "D.Bulk Signer")).FullName;
            // SlotId is written as serial_label, the same form CertificateChosenOnTheTokenIsStored
            // expects back.
            new XElement("SignerProperties", new XElement("SigningCertificate", Convert.ToBase64String(Token.Certificate.RawData)),
                new XElement("Pkcs11ProviderName", "SoftHSM"), new XElement("Pkcs11ProviderLibPath", Token.ModulePath),
                new XElement("SlotId", Token.SerialNumber + "_" + Token.Label)).Save(Path.Combine(settings, "signerproperties.xml"));
            return work;
        }

        // "mono Tests.exe Job work arg..." with LocalApplicationData (XDG_DATA_HOME under Mono) = work/user.
        public void Run(string work, string job, params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, typeof(Jobs).Assembly.GetName().Name + ".exe");
            // Every argument is wrapped in double quotes so paths with spaces stay single
            // arguments.
            var psi = new ProcessStartInfo("mono", string.Join(" ", new[] { exe, job, work }.Concat(args).Select(a => "\"" + a + "\"")))
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            psi.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(work, "user");
            // MONO_IOMAP=all lets Mono resolve paths regardless of case and separator style.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(psi))
            {
                // Standard output is read asynchronously while standard error is read to the end,
                // so neither pipe can fill and stall the child; both go into the failure message.
                string output = p.StandardOutput.ReadToEndAsync().Result + p.StandardError.ReadToEnd();
                // Two minutes at most per job; a nonzero exit code fails with the combined output.
                Assert.True(p.WaitForExit(120000), job + " timed out");
                Assert.True(p.ExitCode == 0, job + ": " + output);
            }
        }

        public void Dispose()
        {
            licenceServer.Stop();
            Directory.Delete(Root, true);
        }
    }

    public class BulkSignerTests : IClassFixture<Machine>
    {
        private const string FormUri = "http://forms.example/form/Ziadost/1.0";
        private readonly Machine machine;

        public BulkSignerTests(Machine machine) => this.machine = machine;

        /// <summary>
        /// The Gate job gets only the PIN; success is the job's exit code 0.
        /// </summary>
        [Fact]
        public void WithoutLicenceTheRunStopsBeforeAnyFile() => machine.Run(machine.Work(), nameof(Jobs.Gate), machine.Token.Pin);

        [Theory]
        [InlineData("XADES11", "form.xml", "PonechatSuborVPriecinku", false)]
        [InlineData("XADES20", "note.txt", "PresunutSuborPoPodpisani", true)]
        [InlineData("ASIC", "image.png", "VymazatSuborPoPodpisani", false)]
        [InlineData("pades", "doc.pdf", "PonechatSuborVPriecinku", false)]
        public void PickedFileIsSignedAndTheInputKeptMovedOrDeleted(string profile, string fileName, string afterSign, bool dataSignatures)
        {
            string work = machine.Work();
            string input = Path.Combine(Directory.CreateDirectory(Path.Combine(work, "in")).FullName, fileName);
            File.WriteAllBytes(input, Content(fileName));
            // A second file in the same folder must survive untouched, showing only the named file
            // is taken.
            File.WriteAllText(Path.Combine(work, "in", "other.txt"), "not picked");
            int answer = 0;
            // The form's schema and XSLT are registered under work/forms before the run, so the
            // XML input's namespace FormUri finds them; Proccess must report true.
            Assert.True(new eFormMetaDataFromModel(new eFormMetada { Identifier = FormUri, XSD = B64(Xsd(FormUri)), UriXSD = FormUri + "/form.xsd", XSLT = B64(Xslt), UriXSL = FormUri + "/form.xslt", PopisFormulara = "Žiadosť" },
                Path.Combine(work, "forms")).Proccess(null, out _, ref answer));

            // The flag is passed as bool.ToString text, "True" or "False".
            machine.Run(work, nameof(Jobs.Sign), profile, fileName, afterSign, dataSignatures.ToString(), machine.Token.Pin);

            // Exactly one file must land in out; Single throws on none or several.
            string output = Directory.GetFiles(Path.Combine(work, "out")).Single();
            if (profile == "ASIC")
            {
                var asic = new AsicFactory();
                asic.Initialize("test", Convert.ToBase64String(File.ReadAllBytes(output)));
                Assert.Equal(AsicType.ASIC_E_XADES, asic.GetType());
            }
            else if (profile == "pades")
            {
                var pades = new PadesSignature();
                pades.Initialize();
                pades.LoadPdf(File.ReadAllBytes(output), null);
                Assert.Equal(1, pades.GetSignatureCount());
            }
            else
            {
                // For the XML profiles the root is DataSignatures when the flag is set, otherwise
                // DataEnvelope.
                Assert.Equal(dataSignatures ? "DataSignatures" : "DataEnvelope", XDocument.Load(output).Root.Name.LocalName);
                Assert.Contains("SignatureValue", File.ReadAllText(output));
            }
            // Keeping leaves the input in place, moving puts it in archive, and deleting makes
            // both checks false.
            Assert.Equal(afterSign == "PonechatSuborVPriecinku", File.Exists(input));
            Assert.Equal(afterSign == "PresunutSuborPoPodpisani", File.Exists(Path.Combine(work, "archive", fileName)));
            Assert.True(File.Exists(Path.Combine(work, "in", "other.txt")));
        }

        [Fact]
        public void EkrFilesSignedTogetherGetOneDataSignatures() => machine.Run(machine.Work(), nameof(Jobs.SignTogetherEkr), machine.Token.Pin);

        [Fact]
        public void CopiesOfASignedFileAreSignedAgainInOneRun() => machine.Run(machine.Work(), nameof(Jobs.SignSignedCopies), machine.Token.Pin);

        [Fact]
        public void CertificateChosenOnTheTokenIsStored()
        {
            string work = machine.Work();
            // The slot id is passed as text; the job must store the token's serial_label and
            // certificate.
            machine.Run(work, nameof(Jobs.ChooseCertificate), machine.Token.SlotId.ToString(), machine.Token.Pin);
            XElement stored = XElement.Load(Path.Combine(work, "user", "Lorbenia", "D.Bulk Signer", "signerproperties.xml"));
            Assert.Equal(machine.Token.SerialNumber + "_" + machine.Token.Label, (string)stored.Element("SlotId"));
            Assert.Equal(Convert.ToBase64String(machine.Token.Certificate.RawData), (string)stored.Element("SigningCertificate"));
        }

        [Fact]
        public void SettingsAreSavedForTheUserAndLoadedBack() => machine.Run(machine.Work(), nameof(Jobs.SaveSettings));

        [Fact]
        public void TimeStampServerSettingsAreStoredWithTheirPolicy() => machine.Run(machine.Work(), nameof(Jobs.TsaSettings), "http://127.0.0.1:1/tsa");

        [Fact]
        public void TimeStampPasswordSavedTwiceIsReadBack() => machine.Run(machine.Work(), nameof(Jobs.TsaSavedTwice));

        [Fact]
        public void FormCardsAreImportedOrDownloadedAndFoundBySigning()
        {
            string work = machine.Work();
            // The local package covers FormUri, while the third argument is a URI the job must
            // download from the loopback server.
            string package = Path.Combine(work, "Formular1.zip");
            File.WriteAllBytes(package, Package(FormUri));
            // The GET handler builds a package for whatever URL is asked, whose schema namespace
            // is that URL without a trailing slash.
            using (var server = new HttpServer(url => Package(url)))
            {
                machine.Run(work, nameof(Jobs.FormCards), package, FormUri, server.Url + "form/Ine/2.1");
                // The downloaded package's stored file is removed after the run.
                File.Delete(UPVSForms.GetFormPackagePath(server.Url + "form/Ine/2.1"));
            }
        }

        [Fact]
        public void EkrCodeListsComeFromTheService()
        {
            string request = null;
            // GET is never expected here; the POST handler records the SOAP body and answers with
            // a fixed envelope.
            using (var server = new HttpServer(url => null, body =>
            {
                request = body;
                return "<s:Envelope xmlns:s='http://schemas.xmlsoap.org/soap/envelope/'><s:Body><DialsGetResponse xmlns='http://ekr.colnasprava.sk/'>" +
                    "<DialsGetResult>H4sIAAAAAAAA</DialsGetResult></DialsGetResponse></s:Body></s:Envelope>";
            }))
            {
                // DialsGet must return the DialsGetResult text unchanged.
                Assert.Equal("H4sIAAAAAAAA", new PortalService { Url = server.Url + "PortalService.asmx" }.DialsGet("hash=="));
            }
            // The outgoing request must carry the given value as the single digestValue element in
            // the service namespace.
            Assert.Equal("hash==", (string)XDocument.Parse(request).Descendants(XName.Get("digestValue", "http://ekr.colnasprava.sk/")).Single());
        }

        [Fact]
        public void StoredVisibleSignaturePositionIsUsedForPagesOfThatSize()
        {
            // No stored position sets yet, page "1", and empty text settings.
            var config = new ConfigurationDBulkSigner { Visualization = new VisualisationSettingsModel {
                AppearancePositionSets = new AppearancePositionSetsModel { PageNumber = "1", PositionSets = new List<PositionSetModel>() },
                AppearanceContent = new AppearanceContentModel { Text = new TextModel() } } };
            PadesVisualisation box = DoSignUp.GetConfigVisualisationData(Convert.ToBase64String(Pdf(595, 842)), config);
            // With nothing stored, a 595 by 842 page yields the default box from (319.95, 59.5) to
            // (572.55, 143.7), which is 252.6 wide and 84.2 high after rounding to two decimals.
            Assert.Equal(new[] { 319.95, 59.5, 572.55, 143.7 }, new[] { box.TopLeftX, box.TopLeftY, box.BottomRightX, box.BottomRightY }.Select(d => Math.Round(d, 2)));

            byte[] pdf = Pdf(595, 842);
            var doc = new PDFDoc(pdf, pdf.Length);
            // A square from (100, 200) to (300, 250) on page 1; storing it must create one
            // position set named "Pozicia_1".
            doc.GetPage(1).AnnotPushBack(Square.Create(doc.GetSDFDoc(), new Rect(100, 200, 300, 250)));
            DoSignUp.SetConfigVisualisationData(doc, config);
            Assert.Equal("Pozicia_1", config.Visualization.AppearancePositionSets.PositionSets.Single().Name);

            // On a 600 by 850 page the stored square comes back exactly.
            box = DoSignUp.GetConfigVisualisationData(Convert.ToBase64String(Pdf(600, 850)), config);
            Assert.Equal(new[] { 100.0, 200, 300, 250 }, new[] { box.TopLeftX, box.TopLeftY, box.BottomRightX, box.BottomRightY });
        }

        // A configuration package is stored under the user's LOCALAPPDATA, and the form schema of its namespace is then found.
        [Fact]
        public void ConfigurationPackageIsImportedAndItsSchemaFound()
        {
            string folder = Directory.CreateDirectory(Path.Combine(machine.Root, Guid.NewGuid().ToString("N"))).FullName;
            string zip = Path.Combine(folder, "package.zip");
            using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                // The package holds the form XSD as config/signature-raw.xml, plus a form list
                // with a version and an XHTML title.
                using (var w = new StreamWriter(archive.CreateEntry("config/signature-raw.xml").Open())) w.Write(Xsd(FormUri));
                using (var w = new StreamWriter(archive.CreateEntry("form/form.xml").Open()))
                    w.Write("<Forms xmlns='http://ekr.gov.sk/commons/form' xmlns:cbc='urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2'>" +
                        "<Form><cbc:VersionID>1.0</cbc:VersionID></Form><title xmlns='http://www.w3.org/1999/xhtml'>Žiadosť</title></Forms>");
            }
            File.WriteAllText(Path.Combine(folder, "form.xsd"), Xsd(FormUri));
            string localAppData = Environment.GetEnvironmentVariable("LOCALAPPDATA");
            // LOCALAPPDATA is redirected into the test folder, and the finally block restores it
            // even when an assert fails.
            Environment.SetEnvironmentVariable("LOCALAPPDATA", Path.Combine(folder, "user"));
            try
            {
                var packages = new BRKonfPackages();
                packages.UnzipAndSetParametersPackage(zip);
                // The package's title is read from the form list and keyed by the schema's
                // namespace.
                Assert.Equal("Žiadosť", packages.KonfigParamList.Single(p => p.SchemaNamespace == FormUri).Title);
                // The names of any missing parameters are joined into the failure message.
                Assert.True(packages.ExistKonfParameters(folder, out List<string> missing), string.Join(", ", missing));
                // Exactly one KonfParams.json must appear anywhere below the test folder,
                // including the redirected user folder.
                Assert.Single(Directory.GetFiles(folder, "KonfParams.json", SearchOption.AllDirectories));
            }
            finally
            {
                Environment.SetEnvironmentVariable("LOCALAPPDATA", localAppData);
            }
        }

        [Fact]
        public void InputFolderListsFilesAndSubfolders()
        {
            string folder = Directory.CreateDirectory(Path.Combine(machine.Root, Guid.NewGuid().ToString("N"))).FullName;
            File.WriteAllText(Path.Combine(folder, "a.txt"), "a");
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            var list = new FilesToSignUp();
            // The folder listing yields a.txt and the folder sub; the explicit list then names
            // a.txt again and b.txt, which exists nowhere on disk.
            list.PrepareData(folder, true);
            list.PrepareData(new List<string> { Path.Combine(folder, "a.txt"), Path.Combine(folder, "b.txt") });
            // Three entries in this order: a.txt once and unselected, sub marked as a subfolder,
            // b.txt appended and selected.
            Assert.Equal(new[] { "a.txt:False:False", "sub:False:True", "b.txt:True:False" },
                list.Files.Select(f => f.FileName + ":" + f.IsSelected + ":" + f.IsSubFolder));
        }

        private static byte[] Content(string fileName)
        {
            // Input chosen by extension: an XML form in FormUri's namespace, a 595 by 842 PDF, a 2
            // by 2 PNG, or short text.
            switch (Path.GetExtension(fileName))
            {
                case ".xml": return Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?><Ziadost xmlns=\"" + FormUri + "\"><Meno>Ján</Meno></Ziadost>");
                case ".pdf": return Pdf(595, 842);
                case ".png":
                    using (var image = new Bitmap(2, 2))
                    using (var data = new MemoryStream())
                    {
                        image.Save(data, ImageFormat.Png);
                        return data.ToArray();
                    }
                default: return Encoding.UTF8.GetBytes("Text na podpis.");
            }
        }

        private static byte[] Pdf(double width, double height)
        {
            using (var document = new PdfDocument())
            using (var data = new MemoryStream())
            {
                PdfPage page = document.AddPage();
                // Sizes are in points; the tests use 595 by 842 as their standard page.
                page.Width = PdfSharp.Drawing.XUnit.FromPoint(width);
                page.Height = PdfSharp.Drawing.XUnit.FromPoint(height);
                document.Save(data);
                return data.ToArray();
            }
        }

        /// <summary>
        /// The target namespace is the given URI, so a Ziadost root with one Meno string in that
        /// namespace validates.
        /// </summary>
        private static string Xsd(string uri) => "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' targetNamespace='" + uri + "' elementFormDefault='qualified'>" +
            "<xs:element name='Ziadost'><xs:complexType><xs:sequence><xs:element name='Meno' type='xs:string'/></xs:sequence></xs:complexType></xs:element></xs:schema>";

        /// <summary>
        /// Writes all the document's text into an HTML body.
        /// </summary>
        private const string Xslt = "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:template match='/'><html><body><xsl:value-of select='.'/></body></html></xsl:template></xsl:stylesheet>";

        private static string B64(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text));

        // A form package: the schema whose namespace is the form's URI and its HTML transformation.
        private static byte[] Package(string uri)
        {
            using (var data = new MemoryStream())
            {
                // The ZipArchive is disposed before ToArray, so its central directory is already
                // written to the stream.
                using (var zip = new ZipArchive(data, ZipArchiveMode.Create))
                {
                    using (var w = new StreamWriter(zip.CreateEntry("schema.xsd").Open())) w.Write(Xsd(uri));
                    using (var w = new StreamWriter(zip.CreateEntry("form.html.xslt").Open())) w.Write(Xslt);
                }
                return data.ToArray();
            }
        }

        // A loopback HTTP server: GET answers with get(url), POST with post(body) as text/xml.
        private sealed class HttpServer : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            public readonly string Url;

            public HttpServer(Func<string, byte[]> get, Func<string, string> post = null)
            {
                // Port 0 lets the system pick a free loopback port; the probe is stopped and that
                // port reused for the listener's prefix.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
                probe.Stop();
                listener.Prefixes.Add(Url);
                listener.Start();
                // A background thread, so it never keeps the process alive; the loop ends when
                // GetContext throws after Dispose closes the listener.
                new Thread(() =>
                {
                    while (listener.IsListening)
                    {
                        HttpListenerContext context;
                        try { context = listener.GetContext(); } catch (Exception) { return; }
                        byte[] answer;
                        // POST bodies go to post and get a text/xml reply; every other method goes
                        // to get with the trailing slash trimmed from the URL.
                        if (context.Request.HttpMethod == "POST")
                        {
                            using (var reader = new StreamReader(context.Request.InputStream))
                                answer = Encoding.UTF8.GetBytes(post(reader.ReadToEnd()));
                            context.Response.ContentType = "text/xml; charset=utf-8";
                        }
                        else
                            answer = get(context.Request.Url.AbsoluteUri.TrimEnd('/'));
                        context.Response.OutputStream.Write(answer, 0, answer.Length);
                        // Closing the response sends it and ends the request before the next
                        // GetContext.
                        context.Response.Close();
                    }
                }) { IsBackground = true }.Start();
            }

            public void Dispose() => listener.Close();
        }
    }
}
