/*
 * Holds a text object's id, description, text, format identifier and reference id for the BP flow.
 * The constructor sets the values once, and only the read-only properties expose them afterwards.
 * TxtBpPlugin.CreateObject validates the inputs before it builds one. ToString returns a labelled
 * summary that leaves out the reference id and shortens long text.
 */
using System;

namespace Lorbenia.Beldebex.DSigXades.Plugins {
  public class TxtBpObject {

    /// <summary>
    /// Stores the values exactly as passed; no checks are made here.
    /// </summary>
    public TxtBpObject( string objectId, string objectDescription, string sourceTxt, string objectFormatIdentifier, string referenceId ) {
      this.m_ObjectId = objectId;
      this.m_ObjectDescription = objectDescription;
      this.m_SourceTxt = sourceTxt;
      this.m_ObjectFormatIdentifier = objectFormatIdentifier;
      this.m_ReferenceId = referenceId;
    } // constructor

    #region Properties

    public string ObjectId {
      get { return m_ObjectId; }
    }

    public string ObjectDescription {
      get { return m_ObjectDescription; }
    }

    public string SourceTxt {
      get { return m_SourceTxt; }
    }

    public string ObjectFormatIdentifier {
      get { return m_ObjectFormatIdentifier; }
    }

    public string ReferenceId {
      get { return m_ReferenceId; }
    }

    #endregion // Properties

    /// <summary>ToString</summary>
    /// <returns></returns>
    public override string ToString() {
      string cr_lf = System.Environment.NewLine;

      // A line break is appended to each of the first three values so that every label starts on a
      // new line. Text longer than 1000 characters is cut to its first 1000 followed by "...", so
      // 1500 characters show as 1000 plus "...".
      return string.Format(
        "Идентификатор: {0}" +
          "Описание: {1}" +
          "Текст: {2}" +
          "Формат: {3}",
        ( m_ObjectId + cr_lf ),
        ( m_ObjectDescription + cr_lf ),
        ( m_SourceTxt.Length > 1000 ? ( m_SourceTxt.Substring( 0, 1000 ) + "..." + cr_lf ) : ( m_SourceTxt + cr_lf ) ),
        m_ObjectFormatIdentifier );
    } // ToString

    #region Private members

    /// <summary>
    /// These defaults are always overwritten by the constructor.
    /// </summary>
    private string m_ObjectId = string.Empty;
    private string m_ObjectDescription = string.Empty;
    private string m_SourceTxt = string.Empty;
    private string m_ObjectFormatIdentifier = string.Empty;
    private string m_ReferenceId = string.Empty;

    #endregion // Private members
  } // TxtBpObject

} // namespace Lorbenia.Beldebex.DSigXades.Plugins
