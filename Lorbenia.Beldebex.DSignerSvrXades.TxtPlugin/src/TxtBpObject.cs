/*
 * Holds the four input strings of one detached text object, as created by TxtBpPlugin.CreateObject
 * and read by TxtBpMain. The values are fixed in the constructor, and the class has only getters.
 * Deriving from MarshalByRefObject lets instances cross application domain boundaries by
 * reference.
 */
namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
  using System;

  internal class TxtBpObject : System.MarshalByRefObject
  {
    private string objectId                 = "";
    private string objectDescription        = "";
    private string sourceTxt                = "";
    private string objectFormatIdentifier   = "";

    /// <summary>
    /// Stores the arguments as given; null arguments replace the "" defaults, and no checks are
    /// made here.
    /// </summary>
    public TxtBpObject(
        string objectId, 
        string objectDescription, 
        string sourceTxt, 
        string objectFormatIdentifier)
    {
      this.objectId                       = objectId;
      this.objectDescription              = objectDescription;
      this.sourceTxt                      = sourceTxt;
      this.objectFormatIdentifier         = objectFormatIdentifier;
    }

    public string ObjectId
    {
      get{return this.objectId;}
    }

    public string ObjectDescription
    {
      get{return this.objectDescription;}
    }

    public string SourceTxt
    {
      get{return this.sourceTxt;}
    }

    public string ObjectFormatIdentifier
    {
      get{return this.objectFormatIdentifier;}
    }


    /// <summary>
    /// Each of the first three values is followed by a newline, so ("a","b","c","d") gives four
    /// lines, objectId=a through objectFormatIdentifier=d, with no trailing newline.
    /// </summary>
    public override string ToString()
    {
      string nl = Environment.NewLine;
      string output    = 
        String.Format( "objectId={0}"+
                      "objectDescription={1}"+
                      "sourceTxt={2}"+
                      "objectFormatIdentifier={3}",
        this.objectId+nl,
        this.objectDescription+nl,
        this.sourceTxt+nl,
        this.objectFormatIdentifier);

      return output;
    }
  }
}
