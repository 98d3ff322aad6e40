/*
 * Validates the inputs for a text object embedded in the signature and, when all checks pass,
 * wraps them in a TxtObject. If any check fails, it returns null and sets errorMessage. The checks
 * are stricter than TxtBpPlugin's: the description and format identifier are both required, and
 * objectId must be a plain XML-style name. The lock on the instance serializes concurrent calls.
 */
namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
  using System;
  using System.IO;
  using System.Xml;
  using System.Text.RegularExpressions;

  public class TxtPlugin : System.MarshalByRefObject, ITxtPlugin
  {
    public TxtPlugin()
    {
    }

    /// <summary>
    /// Treats null, empty and whitespace-only strings all as empty.
    /// </summary>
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
        errorMessage                  = "";
        // VALIDATIONS
        if(this.isStringNullOrEmpty(objectDescription))
        {
          errorMessage              = "TxtPlugin.CreateObject 1: objectDescription="+objectDescription+" is empty.";
          return null;
        }

        // The id must start with a letter or '_' and may then hold letters, digits, '.', '-' and
        // '_'. "doc_1.txt" passes; "1doc" and "a b" fail. TxtMain uses the id unescaped in Id
        // attributes and URI fragments.
        Regex r = new Regex(@"^([a-zA-Z_][a-zA-Z0-9.\-_]*)$");
        if(this.isStringNullOrEmpty(objectId) || !r.IsMatch(objectId))
        {
          errorMessage              = @"TxtPlugin.CreateObject 2: objectId="+objectId+@" has some invalid characters. Allowed regex characters are ^([a-zA-Z_][a-zA-Z0-9.\-_]*)$";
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
          errorMessage            = "TxtPlugin.CreateObject 3: sourceTxt contains invalid characters. Error="+e.ToString();
          return null;
        }

        string input = "objectFormatIdentifier";

        // typy musia byt platne URI
        try
        {
          // The identifier is required here; null throws ArgumentNullException, and relative or
          // malformed values throw UriFormatException. Both are reported as code 4.
          new System.Uri(objectFormatIdentifier);
        }
        catch(Exception e)
        {
          errorMessage            = "TxtPlugin.CreateObject 4: "+input+" is incorrect Uri. Error="+e.ToString();
          return null;
        }

        errorMessage                    = "";
        return new TxtObject(objectId, objectDescription, sourceTxt, objectFormatIdentifier);
      } 
    }
  }
}
