/*
 * Adapts a text object to the IPlugin host interface. SetData must run first: it resets the error,
 * applies the UI language, creates a TxtVisualizer and has it process the TxtObject with the
 * digest algorithm and the envelope namespace. The visualizer then supplies the ds objects,
 * manifests, data object formats and references that the list getters return. Before SetData those
 * getters return empty lists and GetVisualizer returns null. The id, description and format
 * getters read the passed object directly.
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

  [PluginDescription( "D.Signer/XAdES BELDEBEX Txt plugin." )]
  public class TxtMain : IPlugin {

    #region IPlugin Members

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
    /// IPlugin.SetData
    /// </summary>
    /// <param name="data"></param>
    /// <param name="envelopeNS"></param>
    /// <param name="digestAlg"></param>
    /// <param name="langCode"></param>
    /// <returns></returns>
    public bool SetData( object data, DigestAlgs digestAlg, string envelopeNS, string langCode ) {
      // Cleared first so that a successful call leaves no error from an earlier call.
      m_ErrorMessage = string.Empty;

      Localizer.SupportedLanguages lang;
      // The return value of CheckLanguage is ignored; whatever it writes to lang is applied.
      Localizer.CheckLanguage( langCode, out lang );
      Localizer.SetLanguage( lang );

      // Each call replaces the visualizer, so results from an earlier call are dropped.
      m_FormPlaceHolder = new TxtVisualizer();

      // The data must be a TxtObject, or the cast throws; envelopeNS is passed through unchanged.
      if ( m_FormPlaceHolder.ProcessData( (TxtObject)data, digestAlg, envelopeNS ) == false ) {
        m_ErrorMessage = m_FormPlaceHolder.ErrorMessage;
        return false;
      }

      return true;
    }

    /// <summary>
    /// Empty list instead of null before SetData, as for the other list getters.
    /// </summary>
    public List<string> GetDSObjects() {
      if ( m_FormPlaceHolder != null )
        return m_FormPlaceHolder.DSObjects;
      return new List<string>();
    }

    public List<string> GetDSManifests() {
      if ( m_FormPlaceHolder != null )
        return m_FormPlaceHolder.DSManifests;
      return new List<string>();
    }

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
      // Full name of TxtObject, which is the only type this class's casts accept.
      get { return typeof( TxtObject ).FullName; }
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
      // Throws InvalidCastException if data is not a TxtObject.
      return ( (TxtObject)data ).ObjectId;
    }

    /// <summary>
    /// IPlugin.GetObjectDescription
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public string GetObjectDescription( object data ) {
      return ( (TxtObject)data ).ObjectDescription;
    }

    /// <summary>
    /// IPlugin.GetObjectFormatIdentifier
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public string GetObjectFormatIdentifier( object data ) {
      return ( (TxtObject)data ).ObjectFormatIdentifier;
    }

    /// <summary>
    /// IPlugin.CleanUp
    /// </summary>
    public void CleanUp() {

    }

    #endregion

    #region Private member variables

    /// <summary>
    /// Set only by SetData and read by every getter that depends on processed data.
    /// </summary>
    private TxtVisualizer m_FormPlaceHolder = null;
    private string m_ErrorMessage = string.Empty;

    #endregion
  }

}
