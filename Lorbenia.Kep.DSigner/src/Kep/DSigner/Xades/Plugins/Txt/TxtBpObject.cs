using Lorbenia.Kep.DSigner.Utils;
using System;

namespace Lorbenia.Kep.DSigner.Xades.Plugins.Txt
{
  /// <summary>
  /// Immutable holder for a container text object, passed to the plugin through SetData.
  /// </summary>
  internal class TxtBpObject : MarshalByRefObject
  {
    private String objectId = "";
    private String objectDescription = "";
    private String sourceTxt = "";
    private String objectFormatIdentifier = "";

    /// <summary>
    /// TxtBpObject constructor
    /// </summary>
    /// <param name="objectId">file name of Txt object (like Txt_1.txt), must be unique</param>
    /// <param name="objectDescription">object description (shown in signtool)</param>
    /// <param name="sourceTxt">source Txt of the object</param>
    /// <param name="objectFormatIdentifier">can be null or empty, XAdES optional element</param>
    public TxtBpObject(String objectId, String objectDescription, String sourceTxt, String objectFormatIdentifier)
    {
      this.objectId = objectId;
      this.objectDescription = objectDescription;
      this.sourceTxt = sourceTxt;
      this.objectFormatIdentifier = objectFormatIdentifier;
    }

    public String ObjectId
    {
      get { return objectId; }
    }

    public String ObjectDescription
    {
      get { return objectDescription; }
    }

    public String SourceTxt
    {
      get { return sourceTxt;}
    }

    public String ObjectFormatIdentifier
    {
      get { return objectFormatIdentifier;}
    }

    /// <summary>
    /// Each of the first three values gets a line break after it, so the four fields print on
    /// separate lines.
    /// </summary>
    public override String ToString()
    {
      String eol = System.Environment.NewLine;
      return String.Format("objectId={0}objectDescription={1}sourceTxt={2}objectFormatIdentifier={3}",objectId+eol, objectDescription+eol, sourceTxt+eol, objectFormatIdentifier);
    }
  }
}
