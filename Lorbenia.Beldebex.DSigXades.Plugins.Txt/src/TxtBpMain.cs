/*
 * Adapts a text object to the IPluginBp host interface for the BP signing flow. SetData must run
 * first: it resets the error, applies the UI language, builds a new TxtBpVisualizer and has it
 * process the TxtBpObject with the chosen digest algorithm. The visualizer then holds the results,
 * and the getters pass them through. Before SetData, GetObjectData returns null and the list
 * getters return empty lists. GetDataOctetStream and the id and description getters read the
 * passed object directly and do not depend on SetData.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Serialization;
using static Lorbenia.Beldebex.DSigner.Core;
using Lorbenia.Beldebex.DSigXades.Plugin;
using Lorbenia.Beldebex.DSigXades.Plugins.FormsWPF;

namespace Lorbenia.Beldebex.DSigXades.Plugins {

  [PluginDescription( "D.Signer/XAdES BP Txt plugin." )]
  public class TxtBpMain : IPluginBp {

    #region IPluginBp Members

    /// <summary>
    /// IPlugin.GetVisualizer
    /// </summary>
    /// <returns></returns>
    public UserControl GetVisualizer() {
      // Null until SetData has created the visualizer.
      return (UserControl)m_FormPlaceHolder;
    }

    /// <summary>
    /// IPlugin.ErrorMessage
    /// </summary>
    public string ErrorMessage {
      get { return m_ErrorMessage; }
    }

    /// <summary>
    /// IPluginBp.SetData
    /// </summary>
    /// <param name="data"></param>
    /// <param name="digestAlg"></param>
    /// <param name="langCode"></param>
    /// <returns></returns>
    public bool SetData( object data, DigestAlgs digestAlg, string langCode ) {
      // Cleared first so that a successful call leaves no error from an earlier call.
      m_ErrorMessage = string.Empty;

      Localizer.SupportedLanguages lang;
      // The return value of CheckLanguage is ignored; whatever it writes to lang is applied on the
      // next line.
      Localizer.CheckLanguage( langCode, out lang );
      Localizer.SetLanguage( lang );

      // Each call replaces the visualizer, so results from an earlier SetData are dropped.
      m_FormPlaceHolder = new TxtBpVisualizer();

      // The data must be a TxtBpObject; any other type makes the cast throw InvalidCastException
      // instead of returning false.
      if ( m_FormPlaceHolder.ProcessData( (TxtBpObject)data, digestAlg ) == false ) {
        // Copies the visualizer's error so callers read it through this class's ErrorMessage.
        m_ErrorMessage = m_FormPlaceHolder.ErrorMessage;
        return false;
      }

      return true;
    } // SetData

    /// <summary>
    /// The digest algorithm is not used here; the bytes are the UTF-8 encoding of the text, so "Ж"
    /// gives the two bytes D0 96.
    /// </summary>
    public byte[] GetDataOctetStream( object data, DigestAlgs digestAlg ) {
      TxtBpObject _data = (TxtBpObject)data;

      return System.Text.Encoding.UTF8.GetBytes( _data.SourceTxt );
    }

    public byte[] GetObjectData() {
      if ( m_FormPlaceHolder != null )
        return m_FormPlaceHolder.ObjectData;
      return null;
    }

		/// <summary>
		/// Returns an empty list rather than null before SetData, so callers can iterate without a
		/// null check.
		/// </summary>
		public List<string> GetXadesDataObjectFormats() {
      if ( m_FormPlaceHolder != null )
        return m_FormPlaceHolder.XadesDataObjectFormats;
      return new List<string>();
    }

    public List<string> GetDSReferences() {
      if ( m_FormPlaceHolder != null )
        return m_FormPlaceHolder.DSReferences;
      return new List<string>();
    }

    /// <summary>
    /// IPlugin.TypeName
    /// </summary>
    public string TypeName {
      // Full name of TxtBpObject, which is the only type the casts in this class accept.
      get { return typeof( TxtBpObject ).FullName; }
    }

    /// <summary>
    /// IPlugin.PluginVersion
    /// </summary>
    public string PluginVersion {
      get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
    }

    /// <summary>
    /// IPlugin.GetObjectId
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public string GetObjectId( object data ) {
      return ( (TxtBpObject)data ).ObjectId;
    }

    /// <summary>
    /// IPlugin.GetObjectDescription
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public string GetObjectDescription( object data ) {
      return ( (TxtBpObject)data ).ObjectDescription;
    }

    public string GetMimeType() {
      return m_FormPlaceHolder.MimeType;
    }

    /// <summary>
    /// IPlugin.GetObjectFormatIdentifier
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public string GetObjectFormatIdentifier( object data ) {
      return ( (TxtBpObject)data ).ObjectFormatIdentifier;
    }

    /// <summary>
    /// IPlugin.CleanUp
    /// </summary>
    public void CleanUp() {

    }

    /// <summary>
    /// The id was built by TxtBpPlugin.CreateObject as "Reference-Id-" followed by a new GUID.
    /// </summary>
    public string GetReferenceId( object data ) {
      return ( (TxtBpObject)data ).ReferenceId;
    }

    /// <summary>
    /// Accepts every combination of digest algorithms, whatever the arguments.
    /// </summary>
    public bool ValidateIdotsDigestAlg( object data, DigestAlgs signDigestAlg, DigestAlgs idotsDigestAlg ) {
      return true;
    }
    #endregion

    #region Private member variables

    /// <summary>
    /// Set only by SetData and read by every getter that depends on processed data.
    /// </summary>
    private TxtBpVisualizer m_FormPlaceHolder = null;
    private string m_ErrorMessage = string.Empty;

    #endregion
  }

}
