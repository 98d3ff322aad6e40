using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

// The invoker started as the launcher starts it; the jobs reached over JSON-RPC from the served page.
// The signer components (DSig.XadesSig, DSig.XadesBpSig) hold WPF windows and don't load under Mono;
// the plug-ins and the data container do.
public class InvokerTests : IClassFixture<Invoker>
{
    readonly Invoker invoker;

    public InvokerTests(Invoker invoker) => this.invoker = invoker;

    [Fact]
    public void Handshake_reports_to_the_launcher_and_the_program_exits_when_the_page_closes()
    {
        // This test gets its own Invoker instead of the shared fixture because it closes the page
        // and waits for the process to exit. The shared instance has to stay alive for the other
        // tests.
        using (var own = new Invoker())
        {
            // The launcher must see exactly these three states, in this order.
            Assert.Equal(new[] { "starting", "listening", "connected" },
                own.Statuses.Select(s => (string)((Dictionary<string, object>)s["params"])["state"]));
            Assert.All(own.Statuses, s => Assert.Equal("dlauncher.launchStatus", s["method"]));
            // Only the second status, "listening", carries the page address: wss on localhost, a
            // port, and a 36-character GUID path.
            Assert.Matches("^wss://localhost:[0-9]+/[0-9a-f-]{36}$", (string)((Dictionary<string, object>)own.Statuses[1]["params"])["url"]);
            own.Browser.Close();
            // The program's output becomes the failure message, so a process that never exits
            // shows what it printed within the 20 s limit.
            Assert.True(own.Process.WaitForExit(20000), own.Output);
        }
    }

    [Fact]
    public void Xml_data_container_is_read_after_the_bp_signer_was_used()
    {
        // Under Mono this initialize ends in -110 (see the theory below). The data container must
        // still answer after that failed signer call.
        invoker.Call("dsignerBp.initialize");
        const string xdc = "<XmlDataContainer xmlns=\"http://www.datove-schranky.info/xmldsig/xdc\">"
            + "<XmlData Identifier=\"form-1\" version=\"1.0\" ContentType=\"Xml\"><form xmlns=\"urn:f\">a</form></XmlData><XmlDataIdentifiers>"
            + "<XdcXsdReferenceUri DigestMethod=\"urn:oid:2.16.840.1.101.3.4.2.1\" DigestValue=\"AAAA\">http://example.test/form.xsd</XdcXsdReferenceUri>"
            + "<XdcXsltReferenceUri DigestMethod=\"urn:oid:2.16.840.1.101.3.4.2.1\" DigestValue=\"AAAA\" ContentType=\"Xslt\" MediaType=\"TXT\">http://example.test/form.xsl</XdcXsltReferenceUri>"
            + "</XmlDataIdentifiers></XmlDataContainer>";

        // initialize2 takes the container as Base64 of its UTF-8 text. 0 means it was accepted.
        Assert.Equal(0, invoker.Result("dsignerBp.xdc.initialize2", Convert.ToBase64String(Encoding.UTF8.GetBytes(xdc))));
        Assert.Equal("<form xmlns=\"urn:f\">a</form>", invoker.Result("dsignerBp.xdc.getxdcxmldata"));
        Assert.Equal("form-1", invoker.Result("dsignerBp.xdc.getxdcidentifier"));
        Assert.Equal(true, invoker.Result("dsignerBp.xdc.getxdcincluderefs"));
        Assert.Equal("http://example.test/form.xsl", invoker.Result("dsignerBp.xdc.getxslreferenceuri"));

        // Plain initialize with a root other than XmlDataContainer is refused with error code -3.
        var refused = invoker.Call("dsignerBp.xdc.initialize", "<other/>");
        Assert.Equal(-3, ((Dictionary<string, object>)refused["error"])["code"]);
    }

    [Fact]
    public void Pdf_plugin_converts_to_pdfa_and_checks_the_result()
    {
        // A one-page PDF from PdfSharp, sent as Base64. It is not PDF/A, so it is the negative
        // case for the compliance check.
        var doc = new PdfSharp.Pdf.PdfDocument();
        doc.AddPage();
        var ms = new MemoryStream();
        doc.Save(ms, false);
        string pdf = Convert.ToBase64String(ms.ToArray());

        // The trailing 1 is the page's PDF/A level number, which the invoker hands on as the
        // plug-in's enum.
        Assert.Equal(0, invoker.Result("dsigner.converttopdfa", pdf, "", 1));
        string pdfa = (string)invoker.Result("dsigner.getconvertedpdfa");
        Assert.Equal(0, invoker.Result("dsigner.checkpdfacompliance", pdfa, "", 1));
        // The unconverted source fails the compliance check with -4.
        var notPdfa = invoker.Call("dsigner.checkpdfacompliance", pdf, "", 1);
        Assert.Equal(-4, ((Dictionary<string, object>)notPdfa["error"])["code"]);
    }

    [Theory]
    [InlineData("dsigner.initialize", -110)]      // a component is missing: the signer doesn't load
    [InlineData("dsigner.addtxtobject", -111)]    // the plug-in makes the object; no signer instance takes it
    [InlineData("dsignerBp.initialize", -110)]
    [InlineData("dsignerBp.addtxtobject", -111)]
    public void Signer_calls_end_in_their_error_answer_under_Mono(string method, int code)
    {
        var reply = invoker.Call(method, "a.txt", "text", "hello", "http://www.lorbenia.sk/format");
        // -110 means the signer component did not load. -111 means the call had no signer instance
        // to go to.
        Assert.Equal(code, ((Dictionary<string, object>)reply["error"])["code"]);
    }
}
