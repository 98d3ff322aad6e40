/*
 * Validates the inputs for a detached text object and, when all checks pass, wraps them in a
 * TxtBpObject. If any check fails, it returns null and sets errorMessage. objectId must be a
 * relative file path without META-INF. sourceTxt must survive an XML write and re-read. A
 * non-empty objectFormatIdentifier must parse as an absolute URI. The lock on the instance
 * serializes concurrent calls.
 */
namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
  using System;
  using System.IO;
  using System.Xml;

  public class TxtBpPlugin : System.MarshalByRefObject, ITxtBpPlugin
  {
    public TxtBpPlugin()
    {
    }

    private bool isStringNullOrEmpty(string str)
    {
      if(str == null)
        return true;

      if(str.Trim().Length == 0)
        return true;

      return false;
    }

    public object CreateObject(string objectId, string objectDescription, string sourceTxt, string objectFormatIdentifier, out string errorMessage)
    {
      lock(this)
      {
        // objectId must not be null, because the path checks below dereference it outside any try
        // block.
        errorMessage                  = "";
        // VALIDATIONS
        if(System.IO.Path.GetFileName(objectId).IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) > -1
          || System.IO.Path.GetDirectoryName(objectId) != null && System.IO.Path.GetDirectoryName(objectId).IndexOfAny(System.IO.Path.GetInvalidPathChars()) > -1
          || objectId.ToUpper().Contains("META-INF"))
        {
          // The file-name part is checked against invalid file-name characters and the directory
          // part against invalid path characters. META-INF is rejected in any letter case, because
          // ToUpper is applied first; for example, "docs/meta-inf.txt" fails.
          errorMessage              = "TxtBpPlugin.CreateObject 2: objectId="+objectId+" has some invalid characters not allowed for filename or path.";
          return null;
        }
        // Rejects absolute forms such as "/a.txt" or "C:\a.txt"; "docs/a.txt" passes.
        if(System.IO.Path.IsPathRooted(objectId))
        {
          errorMessage              = "TxtBpPlugin.CreateObject 3: objectId="+objectId+" contains a root.";
          return null;
        }

        // Validacia sourceTxt na van znaky
        try
        {
          // The text is written as element content, which escapes markup, and then re-read with
          // Normalization on. Characters that XML does not allow, such as most control characters,
          // make Load throw. A null sourceTxt writes nothing and passes.
          System.IO.StringWriter sw   = new System.IO.StringWriter();
          XmlTextWriter xmlWriter     = new XmlTextWriter(sw);
          xmlWriter.WriteStartElement("test");
          xmlWriter.WriteString(sourceTxt);
          xmlWriter.WriteEndElement();
          xmlWriter.Close();
          XmlTextReader xmlreader     = new XmlTextReader(sw.ToString(), System.Xml.XmlNodeType.Element, null);
          xmlreader.Normalization     = true;
          XmlDocument xmldoc          = new XmlDocument();
          xmldoc.PreserveWhitespace   = true;
          xmldoc.Load(xmlreader);
        }
        catch(Exception e)
        {
          errorMessage            = "TxtBpPlugin.CreateObject 4: sourceTxt contains invalid characters. Error="+e.ToString();
          return null;
        }

        try
        {
          // The identifier is optional here; new Uri(string) throws on relative or malformed
          // values, so a given identifier must be an absolute URI.
          if(!String.IsNullOrEmpty(objectFormatIdentifier))
            new System.Uri(objectFormatIdentifier);
        }
        catch(Exception e)
        {
          errorMessage            = "TxtBpPlugin.CreateObject 4: objectFormatIdentifier is incorrect Uri. Error="+e.ToString();
          return null;
        }

        errorMessage                    = "";
        return new TxtBpObject(objectId, objectDescription, sourceTxt, objectFormatIdentifier);
      } 
    }
  }
}
