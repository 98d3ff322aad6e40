// The 049 plug-in inside the real DBridge2 server (038, DL2_PATH at 049's output folder), called through DBridgeClient;
// and the PNG/any-object factories (035) called the way 049's invokers call them.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using Lorbenia.Beldebex.DSigXades.Plugins;
using Lorbenia.Tests;
using Xunit;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXades.Tests
{
    /// <summary>
    /// Passes the test assembly's name and the plug-in assembly's name to BridgeServerFixture;
    /// IClassFixture gives all tests in DSigXadesTests one instance and its Client.
    /// </summary>
    public sealed class ServerFixture : BridgeServerFixture
    {
        public ServerFixture() : base("Lorbenia.Beldebex.DBridge2Net.DSigXades.Tests", "Lorbenia.Beldebex.DBridge2Net.DSigXades") { }
    }

    public class DSigXadesTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// The application names build on each other: XadesBp appends "bp" to Xades, and Xdc
        /// appends ".xdc" to XadesBp.
        /// </summary>
        const string Xades = "sk.lorbenia.ep.products.dsigner", XadesBp = Xades + "bp", Xdc = XadesBp + ".xdc", Pades = "sk.lorbenia.ep.products.dsignerpades";
        /// <summary>
        /// Fmt is the format identifier given to the PNG factory; Sha256 is the digest URI passed
        /// to the signer jobs.
        /// </summary>
        const string Fmt = "http://www.lorbenia.sk/format", Sha256 = "http://www.w3.org/2001/04/xmlenc#sha256";
        /// <summary>
        /// A valid base64 PNG source for the factories; the invalid rows use other text.
        /// </summary>
        const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==";
        const string Form = "<form xmlns=\"urn:test:form\"><name>Jan</name></form>";
        readonly DBridgeClient client;

        public DSigXadesTests(ServerFixture fixture) => client = fixture.Client;

        /// <summary>
        /// Invoke returns a task; .Result blocks and wraps any failure in an AggregateException,
        /// which Failure unwraps.
        /// </summary>
        object Call(string app, string method, params object[] args) => client.Invoke<object>(app, method, new List<object>(args)).Result;

        /// <summary>
        /// Builds a fresh one-page PDF 1.4 in memory on each call, so no test shares bytes with
        /// another.
        /// </summary>
        static byte[] Pdf()
        {
            var doc = new PdfSharp.Pdf.PdfDocument { Version = 14 };
            doc.AddPage();
            var ms = new MemoryStream();
            doc.Save(ms, false);
            return ms.ToArray();
        }

        [Fact]
        public void Xdc_ContainerIsReadBackWithItsSchemaAndStylesheetOrTheirReferences()
        {
            string xsd = "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" targetNamespace=\"urn:test:form\" />";
            // A null return means initialize succeeded. This container holds the schema and
            // stylesheet inline, so getxdcincluderefs reports false.
            Assert.Null(Call(Xdc, "initialize", "<XmlDataContainer xmlns=\"http://www.datove-schranky.info/xmldsig/xdc\"><XmlData Identifier=\"form-1\" version=\"1.0\" ContentType=\"Xml\">"
                + Form + "</XmlData><XmlDataReference><XsdReference>" + xsd + "</XsdReference><XslReference ContentType=\"Xslt\" MediaType=\"TXT\">"
                + "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\" /></XslReference></XmlDataReference></XmlDataContainer>"));
            Assert.Equal(Form, Call(Xdc, "getxdcxmldata"));
            Assert.Equal(xsd, Call(Xdc, "getxdcusedxsd"));
            // The identifier and version come from XmlData's attributes and "TXT" from
            // XslReference's MediaType attribute.
            Assert.Equal(new object[] { "form-1", "1.0", "TXT", false }, new[] { Call(Xdc, "getxdcidentifier"), Call(Xdc, "getxdcversion"), Call(Xdc, "getxslmediadestinationtypedescription"), Call(Xdc, "getxdcincluderefs") });

            // initialize2 takes base64 of UTF-8 XML. This xdc1.1 container names the schema and
            // stylesheet by URI, so the getters below return those URIs and includerefs turns
            // true.
            Assert.Null(Call(Xdc, "initialize2", Convert.ToBase64String(Encoding.UTF8.GetBytes("<XmlDataContainer xmlns=\"http://www.datove-schranky.info/xmldsig/xdc1.1\">"
                + "<XmlData ContentType=\"Xml\">" + Form + "</XmlData><XmlDataIdentifiers>"
                + "<XdcXsdReferenceUri Transformation=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" DigestMethod=\"urn:oid:2.16.840.1.101.3.4.2.1\" DigestValue=\"AAAA\">http://example.test/form.xsd</XdcXsdReferenceUri>"
                + "<XdcXsltReferenceUri DigestMethod=\"urn:oid:2.16.840.1.101.3.4.2.1\" DigestValue=\"AAAA\" ContentType=\"Xslt\" MediaType=\"HTML\">http://example.test/form.xsl</XdcXsltReferenceUri>"
                + "</XmlDataIdentifiers></XmlDataContainer>"))));
            Assert.Equal(new object[] { true, "http://example.test/form.xsd", "http://example.test/form.xsl", "http://www.datove-schranky.info/xmldsig/xdc1.1" },
                new[] { Call(Xdc, "getxdcincluderefs"), Call(Xdc, "getxsdreferenceuri"), Call(Xdc, "getxslreferenceuri"), Call(Xdc, "getxdcnamespaceuri") });
        }

        [Fact]
        public void Pades_LoadsThePdfPlacesTheAppearanceAndConvertsToPdfA()
        {
            byte[] pdf = Pdf();
            // initialize must come before loadpdf; setlanguage echoes the language in upper case,
            // "en" giving "EN".
            Assert.Null(Call(Pades, "initialize"));
            Assert.Equal("EN", Call(Pades, "setlanguage", "en"));
            Assert.Matches(@"^\d+\.\d+\.\d+\.\d+$", (string)Call(Pades, "getversion"));
            Assert.Null(Call(Pades, "loadpdf", pdf, ""));
            // A freshly made PDF has no signatures, so the count is 0 and the frame list is empty.
            Assert.Equal(0, Call(Pades, "getsignaturecount"));
            Assert.Empty((List<object>)Call(Pades, "getsignatureframes"));
            Assert.Null(Call(Pades, "setsignatureappearanceposition", 1.0, 10.0, 10.0, 150.0, 60.0));   // numbers from a page arrive as double
            Assert.Null(Call(Pades, "setsignatureappearancetext", "Podpísal Ján", 1.0));

            // The conversion result is fetched by a separate call, getconvertedpdfa, after
            // converttopdfa.
            Assert.Null(Call(Pades, "converttopdfa", pdf, "", 1.0));   // 1: PDF/A-1b
            byte[] converted = (byte[])Call(Pades, "getconvertedpdfa");
            // The converted output passes the check, whereas the plain PDF in
            // Failures_ReachTheClientWithTheirCode gives code 203.
            Assert.Null(Call(Pades, "checkpdfacompliance", converted, "", 1.0));
        }

        [Fact]
        public void PngAndAnyObjectFactories_CreateTheObjectsTheSignersTake()
        {
            // Calls CreateObject by reflection on a new plug-in, so each overload is chosen at run
            // time from the arguments' count and types.
            object Create<T>(params object[] args) where T : new() => typeof(T).InvokeMember("CreateObject", BindingFlags.InvokeMethod, null, new T(), args);

            var png = Assert.IsType<PngObject>(Create<PngPlugin>("img1", "Obrázok", Png, Fmt));
            Assert.Equal(new[] { "img1", "Obrázok", Png, Fmt }, new[] { png.ObjectId, png.ObjectDescription, png.SourcePngBase64, png.ObjectFormatIdentifier });
            var pngBp = Assert.IsType<PngBpObject>(Create<PngBpPlugin>(@"\obr\a.png", "Obrázok", Png, null));
            // Backslashes become slashes and the leading one is dropped: "\obr\a.png" gives
            // "obr/a.png".
            Assert.Equal("obr/a.png", pngBp.ObjectId);
            // The reference id is "Reference-Id-" followed by 36 hex digits and dashes, the length
            // of a GUID in its dashed form.
            Assert.Matches("^Reference-Id-[0-9a-f-]{36}$", pngBp.ReferenceId);
            var any = Assert.IsType<AnyObjectBpObject>(Create<AnyObjectBpPlugin>("data/a.bin", "Súbor", "AAEC", "", "application/octet-stream"));
            Assert.Equal(new[] { "data/a.bin", "AAEC", "application/octet-stream" }, new[] { any.ObjectId, any.SourceBase64, any.MimeType });
        }

        /// <summary>
        /// Every row must fail: CreateObject returns null and the plug-in's ErrorMessage is not
        /// empty.
        /// </summary>
        [Theory]
        [InlineData("png", "1img", Png, Fmt, null)]             // not an XML Id
        [InlineData("png", "img", Png, "no uri", null)]
        [InlineData("png", "img", "aGVsbG8=", Fmt, null)]       // not a PNG
        [InlineData("pngBp", "META-INF/a.png", Png, "", null)]
        [InlineData("pngBp", "a.png", "aGVsbG8=", "", null)]
        [InlineData("any", "a.bin", "AAEC", "", "")]            // no MIME type
        [InlineData("any", "a.bin", "not base64", "", "text/plain")]
        public void Factories_RefuseInvalidArguments(string kind, string id, string source, string format, string mimeType)
        {
            object obj;
            string error;
            switch (kind)
            {
                // Each plug-in is its own class with its own ErrorMessage, and only AnyObjectBp
                // takes a MIME type, hence one case per kind.
                case "png": var p = new PngPlugin(); obj = p.CreateObject(id, "Popis", source, format); error = p.ErrorMessage; break;
                case "pngBp": var pb = new PngBpPlugin(); obj = pb.CreateObject(id, "Popis", source, format); error = pb.ErrorMessage; break;
                default: var a = new AnyObjectBpPlugin(); obj = a.CreateObject(id, "Popis", source, format, mimeType); error = a.ErrorMessage; break;
            }
            Assert.Null(obj);
            Assert.NotEmpty(error);
        }

        // Under Mono, XadesSig/XadesBpSig don't load (a WPF-typed field), and every job of those two sets starts by creating
        // them: the invoker reports that with its own error. PAdES signing stops at the WPF certificate dialog.
        [Theory]
        [InlineData(Xades, "addtxtobject", "DB200: DSignerXadesInvoker.methodInitialize: Required component is not available.")]
        [InlineData(Xades, "getversion", "DB200: DSignerXadesInvoker.methodInitialize: Required component is not available.")]
        [InlineData(XadesBp, "addanyobject", "DB200: DSignerXadesBpInvoker.methodInitializeBP: Required component is not available.")]
        [InlineData(XadesBp, "getindividualdataobjectstimestamprequestbase64", "DB200: DSignerXadesBpInvoker.methodInitializeBP: Required component is not available.")]
        [InlineData(Pades, "sign", ": Could not load")]
        public void SignerJobs_StopWhereMonoHasNoWpf(string app, string method, string expected)
        {
            // On any runtime other than Mono the test returns with no assertions.
            if (Type.GetType("Mono.Runtime") == null)
                return;
            // PAdES signing needs an initialized signer with a loaded PDF before sign can reach
            // the certificate dialog.
            if (app == Pades)
            {
                Call(Pades, "initialize");
                Call(Pades, "loadpdf", Pdf(), "");
            }
            // Every row sends the same argument list, since the expected error comes before those
            // arguments are used.
            Assert.Contains(expected, Failure(app, method, Sha256, "", 1.0, false, 2.0));
        }

        /// <summary>
        /// The DB210 text names the application, the method and the argument types, e.g. one int
        /// gives "(System.Int32)".
        /// </summary>
        [Theory]
        [InlineData(Xdc, "nosuchmethod", new object[] { 1 }, "DB210: Unknown method " + Xdc + ": nosuchmethod(System.Int32)")]
        [InlineData(Pades, "nosuchmethod", new object[0], "DB210:")]
        [InlineData(Xdc, "initialize", new object[] { "<XmlDataContainer xmlns=\"urn:other\"/>" }, "-200: Neznámý jmenný prostor: 'urn:other'")]   // the container's own code and text
        [InlineData(Xdc, "initialize2", new object[] { "not base64" }, "-200: Chyba parsování XDC(")]
        [InlineData(Pades, "checkpdfacompliance", new object[] { null, "", 1.0 }, "203: ")]          // a plain PDF is no PDF/A-1b (filled in below)
        [InlineData(Pades, "setsignatureappearanceposition", new object[] { 9.0, 1.0, 1.0, 2.0, 2.0 }, "206: ")]   // no page 9
        [InlineData(Pades, "createpadessignaturewithtimestamp", new object[] { new byte[] { 1 }, new byte[0] }, "300: ")]   // nothing signed yet
        public void Failures_ReachTheClientWithTheirCode(string app, string method, object[] args, string expected)
        {
            if (app == Pades)
            {
                Call(Pades, "initialize");
                Call(Pades, "loadpdf", Pdf(), "");
                // Attribute arguments must be constants, so the row carries null and a fresh PDF
                // is put in its place here.
                if (args.Length > 0 && args[0] == null && method == "checkpdfacompliance")
                    args[0] = Pdf();
            }
            // StartsWith is used because several rows give only the code and the start of the
            // text.
            Assert.StartsWith(expected, Failure(app, method, args));
        }

        string Failure(string app, string method, params object[] args)
        {
            // The call must throw an AggregateException whose inner exception is a
            // GenericException. The code comes from AppException.GetCode, or else from
            // DBridgeException.GetCode. The result reads, for example, "203: " followed by the
            // message.
            var ex = Assert.IsAssignableFrom<GenericException>(Assert.Throws<AggregateException>(() => Call(app, method, args)).InnerException);
            object code = ex is AppException app2 ? app2.GetCode() : ((DBridgeException)ex).GetCode();
            return code + ": " + ex.Message;
        }
    }
}
