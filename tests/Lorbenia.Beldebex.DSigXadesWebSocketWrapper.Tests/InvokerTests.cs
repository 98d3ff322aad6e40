using System;
using System.IO;
using System.Reflection;
using System.Text;
using Xunit;

// The WPF window doesn't load under Mono, and neither does the program's JSON layer (the serializer reads the
// assembly's attributes, among them a WPF one). These hand a parsed page request to the invoker that
// MainWindow.processMessage picks, with the components found beside the program by their ProgIDs. The classes
// are internal and reached by reflection (Mono can't read the program's friend list for the same reason).
public class InvokerTests
{
    static readonly Assembly Program = Assembly.Load("Lorbenia.Beldebex.DSigXadesWebSocketWrapper");
    const string Ns = "Lorbenia.Beldebex.DSigXadesWebSocketWrapper.";

    static object Invoker(string name) => Activator.CreateInstance(Program.GetType(Ns + "Invokers." + name), true);

    // returns the reply's result, or its error code
    static object Call(object invoker, string method, params object[] args)
    {
        Type rpcType = Program.GetType(Ns + "Utils.RpcObject");
        object request = Activator.CreateInstance(rpcType, true);
        rpcType.GetField("Method").SetValue(request, method);
        rpcType.GetField("Params").SetValue(request, args);
        rpcType.GetField("Id").SetValue(request, 7);
        object reply = invoker.GetType().GetMethod("InvokeMethod").Invoke(invoker, new[] { request });
        Assert.Equal(7, rpcType.GetField("Id").GetValue(reply));
        object error = rpcType.GetField("Error").GetValue(reply);
        return error == null ? rpcType.GetField("Result").GetValue(reply) : error.GetType().GetField("Code").GetValue(error);
    }

    [Fact]
    public void Xml_data_container_is_read()
    {
        const string xdc = "<XmlDataContainer xmlns=\"http://www.datove-schranky.info/xmldsig/xdc\">"
            + "<XmlData Identifier=\"form-1\" version=\"1.0\" ContentType=\"Xml\"><form xmlns=\"urn:f\">a</form></XmlData><XmlDataIdentifiers>"
            + "<XdcXsdReferenceUri DigestMethod=\"urn:oid:2.16.840.1.101.3.4.2.1\" DigestValue=\"AAAA\">http://example.test/form.xsd</XdcXsdReferenceUri>"
            + "<XdcXsltReferenceUri DigestMethod=\"urn:oid:2.16.840.1.101.3.4.2.1\" DigestValue=\"AAAA\" ContentType=\"Xslt\" MediaType=\"TXT\">http://example.test/form.xsl</XdcXsltReferenceUri>"
            + "</XmlDataIdentifiers></XmlDataContainer>";
        object invoker = Invoker("XmlDataContainerInvoker");

        Assert.Equal(0, Call(invoker, "dsignerBp.xdc.initialize2", Convert.ToBase64String(Encoding.UTF8.GetBytes(xdc))));
        Assert.Equal("form-1", Call(invoker, "dsignerBp.xdc.getXdcIdentifier"));
        Assert.Equal(true, Call(invoker, "dsignerBp.xdc.getxdcincluderefs"));
        Assert.Equal("http://example.test/form.xsd", Call(invoker, "dsignerBp.xdc.getxsdreferenceuri"));
        Assert.Equal(-111, Call(invoker, "dsignerBp.xdc.nosuchmethod"));
    }

    // the page's PDF/A level number is handed to the plug-in as its own enum
    [Theory]
    [InlineData("DSignerXadesInvoker", "dsigner.")]
    [InlineData("DSignerXadesBpInvoker", "dsignerBp.")]
    public void Pdf_is_converted_to_pdfa_and_checked(string invokerName, string prefix)
    {
        var doc = new PdfSharp.Pdf.PdfDocument();
        doc.AddPage();
        var ms = new MemoryStream();
        doc.Save(ms, false);
        string pdf = Convert.ToBase64String(ms.ToArray());
        object invoker = Invoker(invokerName);

        Assert.Equal(0, Call(invoker, prefix + "converttopdfa", pdf, "", 1));
        object pdfa = Call(invoker, prefix + "getconvertedpdfa");
        Assert.Equal(0, Call(invoker, prefix + "checkpdfacompliance", pdfa, "", 1));
        Assert.NotEqual(0, Call(invoker, prefix + "checkpdfacompliance", pdf, "", 1));
    }
}
