using Lorbenia.Beldebex.DSigXadesExtender;
using Xunit;

public class MessageContainerTests
{
    [Fact]
    public void MessageContainer_IsBuiltAndReadBack()
    {
        var mc = new MessageContainer();
        mc.Initialize("m1", "sender", "recipient", "type", "subject", "", "rref");
        // isSigned 1 reads back as true and -1 reads back as null.
        Assert.Equal(0, mc.AddXMLObject("x1", "form", "", "FORM", 1, "application/xml", "<form xmlns=\"urn:f\">a</form>"));
        Assert.Equal(0, mc.AddBase64Object("b1", "", "attachment", "ATTACHMENT", -1, "text/plain", "aGVsbG8="));

        var read = new MessageContainer();
        read.Initialize(mc.GetMessageContainer());
        Assert.True(read.IsInitialized(), read.ErrorMessage);
        MessageContainerInfo info = read.GetMessageContainerInfo();
        // Empty strings passed to Initialize read back as null, not "".
        Assert.Equal(("m1", "subject", null, "rref"), (info.MessageId, info.MessageSubject, info.SenderBusinessReference, info.RecipientBusinessReference));
        Assert.Equal(2, read.GetObjectCount());
        ObjectInfo x = read.GetObjectInfo(0), b = read.GetObjectInfo(1);
        Assert.Equal(("x1", "form", null, "FORM", (bool?)true, "XML"), (x.Id, x.Name, x.Description, x.ClassAttr, x.IsSigned, x.Encoding));
        Assert.Equal(("b1", null, "attachment", (bool?)null, "Base64"), (b.Id, b.Name, b.Description, b.IsSigned, b.Encoding));
        Assert.Equal("<form xmlns=\"urn:f\">a</form>", read.GetObjectData(0));
        Assert.Equal("aGVsbG8=", read.GetObjectData(1));
        Assert.Contains("<MessageId>m1</MessageId>", read.GetMessageContainerInfo(0));
        // JSON output writes a missing IsSigned as a literal null.
        Assert.Contains("\"IsSigned\":null", read.GetObjectInfo(1, 1));
    }

    [Fact]
    public void ObjectInfo_Json_EscapesQuotesAndBackslashes()
    {
        var mc = new MessageContainer();
        mc.Initialize("m1", "sender", "recipient", "type", "subject", "", "");
        Assert.Equal(0, mc.AddBase64Object("b1", "say \"hi\"", "C:\\docs", "ATTACHMENT", -1, "text/plain", "aGVsbG8="));
        var read = new MessageContainer();
        read.Initialize(mc.GetMessageContainer());
        string json = read.GetObjectInfo(0, 1);
        // In the JSON, the quotes in Name and the backslash in Description must come out escaped.
        Assert.Contains("\"Name\":\"say \\\"hi\\\"\",\"Description\":\"C:\\\\docs\",", json);
    }

    [Fact]
    public void MessageContainer_RejectsBadInput()
    {
        var mc = new MessageContainer();
        // Adding an object before any Initialize gives -20.
        Assert.Equal(-20, mc.AddBase64Object("b1", "", "", "C", 0, "text/plain", "aGVsbG8="));
        // A string that is not a container leaves the instance uninitialized.
        mc.Initialize("<notAContainer/>");
        Assert.False(mc.IsInitialized());
        mc.Initialize("m1", "s", "r", "t", "", "", "");
        // With an empty subject and no objects added, the container serializes to an empty string.
        Assert.Equal("", mc.GetMessageContainer());
        // Whitespace-only XML gives -15, while malformed XML or invalid base64 gives -99.
        Assert.Equal(-15, mc.AddXMLObject("x1", "", "", "C", 0, "application/xml", " "));
        Assert.Equal(-99, mc.AddXMLObject("x1", "", "", "C", 0, "application/xml", "<unclosed>"));
        Assert.Equal(-99, mc.AddBase64Object("b1", "", "", "C", 0, "text/plain", "not base64!"));
    }
}
