/*
 * A read-only holder for a text object's id, description, text and format identifier, filled once
 * by the constructor. TxtPlugin.CreateObject validates the values before it builds one, and
 * TxtMain casts the host's object back to this type to read them.
 */
namespace Lorbenia.Beldebex.DSigXades.Plugins {
  public class TxtObject {

    /// <summary>
    /// Stores the values as passed; no checks are made here.
    /// </summary>
    public TxtObject( string objectId, string objectDescription, string sourceTxt, string objectFormatIdentifier ) {
      this.m_ObjectId = objectId;
      this.m_ObjectDescription = objectDescription;
      this.m_SourceTxt = sourceTxt;
      this.m_ObjectFormatIdentifier = objectFormatIdentifier;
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

    #endregion // Properties

    #region Private members

    /// <summary>
    /// These defaults are always overwritten by the constructor.
    /// </summary>
    private string m_ObjectId = string.Empty;
    private string m_ObjectDescription = string.Empty;
    private string m_SourceTxt = string.Empty;
    private string m_ObjectFormatIdentifier = string.Empty;

    #endregion // Private members
  }
}
