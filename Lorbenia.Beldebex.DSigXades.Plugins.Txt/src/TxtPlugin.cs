/*
 * A COM factory that validates caller input and builds TxtObject instances. CreateObject checks,
 * in order, that the description is non-empty, that the id matches an identifier pattern, that the
 * text survives an XML round-trip, and that the format identifier parses as an absolute URI. The
 * first failure sets ErrorMessage and returns null; success clears ErrorMessage. The static
 * functions add or remove a registry subkey holding the assembly location during COM registration,
 * and the IInterfaceSafetyOptions members report both INTERFACESAFE flags as supported and
 * enabled.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Microsoft.Win32;
using static Lorbenia.Beldebex.DSigner.Core;

namespace Lorbenia.Beldebex.DSigXades.Plugins {
  /// <summary>COM wrapper for TxtPlugin</summary>
  [Guid( "E7401535-A60A-4285-8040-998F9A59A765" )]
  [ClassInterface( ClassInterfaceType.AutoDual )]
  [ProgId( "DSig.TxtPlugin" )]
  public class TxtPlugin : IInterfaceSafetyOptions, ITxtPlugin {
    #region .ctor
    public TxtPlugin() {
      this.m_ErrorMessage = string.Empty;
    } // constructor
    #endregion

    #region Component Object Model
    [ComRegisterFunction]
    public static void RegisterClass( string key ) {
      StringBuilder sb = new StringBuilder( key );
      // Strips the hive prefix from the full key path so that it can be opened under ClassesRoot.
      sb.Replace( @"HKEY_CLASSES_ROOT\", string.Empty );
      RegistryKey rkey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey( sb.ToString(), true );
      // The new subkey is closed and then reopened for writing to set its default value to the
      // assembly's CodeBase.
      rkey.CreateSubKey( SUBKEY ).Close();
      RegistryKey ikey = rkey.OpenSubKey( SUBKEY, true );
      ikey.SetValue( "", Assembly.GetExecutingAssembly().CodeBase );
      ikey.Close();
      rkey.Close();
    } // RegisterClass

    [ComUnregisterFunction]
    public static void UnregisterClass( string key ) {
      StringBuilder sb = new StringBuilder( key );
      sb.Replace( @"HKEY_CLASSES_ROOT\", string.Empty );
      RegistryKey rkey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey( sb.ToString(), true );
      // With false, no exception is thrown when the subkey is already gone.
      rkey.DeleteSubKey( SUBKEY, false );
      RegistryKey ikey = rkey.OpenSubKey( SUBKEY, true );
      // After the deletion OpenSubKey normally returns null, so the check keeps Close from
      // failing.
      if ( ikey != null ) ikey.Close();
      rkey.Close();
    } // UnregisterClass

    /// <summary>
    /// IInterfaceSafetyOptions.GetInterfaceSafetyOptions
    /// </summary>
    /// <param name="riid"></param>
    /// <param name="pdwSupportedOptions"></param>
    /// <param name="pdwEnabledOptions"></param>
    /// <returns></returns>
    public int GetInterfaceSafetyOptions( ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions ) {
      // Both flags are reported regardless of riid.
      pdwSupportedOptions = INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA;
      pdwEnabledOptions = INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA;
      return S_OK;
    }

    /// <summary>
    /// IInterfaceSafetyOptions.SetInterfaceSafetyOptions
    /// </summary>
    /// <param name="riid"></param>
    /// <param name="dwOptionSetMask"></param>
    /// <param name="dwEnabledOptions"></param>
    /// <returns></returns>
    public int SetInterfaceSafetyOptions( ref Guid riid, int dwOptionSetMask, int dwEnabledOptions ) {
      // Accepts any requested options without storing them.
      return S_OK;
    }
    #endregion // Component Object Model

    #region ITxtPlugin Members

    /// <summary>
    /// ITxtPlugin.CreateObject
    /// </summary>
    /// <param name="objectId"></param>
    /// <param name="objectDescription"></param>
    /// <param name="sourceTxt"></param>
    /// <param name="objectFormatIdentifier"></param>
    /// <returns></returns>
    public object CreateObject( string objectId, string objectDescription, string sourceTxt, string objectFormatIdentifier ) {
      // Null and empty descriptions are rejected; a whitespace-only description passes.
      if( string.IsNullOrEmpty( objectDescription ) ) {
        this.m_ErrorMessage = "Невалиден ObjectDescription: " + objectDescription + "!";
        return null;
      }

      // The id must start with an ASCII letter, followed by word characters, '-' or '.'. So
      // "obj-1.txt" passes, while "1obj" and "a b" fail.
      Regex regexObjectId = new Regex( @"^[a-zA-Z][\w-\.]*$" );

      // The null check must come first, because IsMatch throws ArgumentNullException on null.
      if ( string.IsNullOrEmpty( objectId ) || !regexObjectId.IsMatch( objectId ) ) {
        this.m_ErrorMessage = "Невалиден ObjectId: " + objectId + "!";
        return null;
      }

      try {
        // Writes the text into a SourceTxt element and parses it again; only the exception
        // matters, and the document is discarded.
        StringWriter sw = new StringWriter();
        XmlTextWriter writer = new XmlTextWriter( sw );

        writer.WriteStartElement( "SourceTxt" );
        writer.WriteString( sourceTxt );
        writer.WriteEndElement();

        writer.Close();

        XmlTextReader reader = new XmlTextReader( sw.ToString(), XmlNodeType.Element, null );
        // With Normalization on, character ranges are checked, so text containing characters XML
        // disallows makes Load throw.
        reader.Normalization = true;

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.PreserveWhitespace = true;
        xmlDoc.Load( reader );
      } catch ( System.Exception ex ) {
        this.m_ErrorMessage = "Ошибка входящи данни: " + ex.ToString();
        return null;
      }

      // test ObjectFormatIdentifier
      string source = "ObjectFormatIdentifier";
      try {
        // Always checked here: a null identifier throws ArgumentNullException, and a relative one
        // such as "text/plain" throws UriFormatException; both are caught below.
        new Uri( objectFormatIdentifier );
      } catch ( System.Exception ex ) {
        this.m_ErrorMessage = "Ошибка валидация на параметъра: " + source + ex.ToString();
        return null;
      }

      // Reached only after every check has passed.
      this.m_ErrorMessage = string.Empty;

      // Unlike TxtBpObject, this object carries no reference id.
      return new TxtObject( objectId, objectDescription, sourceTxt, objectFormatIdentifier );
    } // CreateObject

    /// <summary>
    /// ITxtPlugin.ErrorMessage
    /// </summary>
    public string ErrorMessage {
      // Describes only the latest CreateObject call.
      get { return this.m_ErrorMessage; }
    }
    #endregion

    private string m_ErrorMessage = string.Empty;
  }
}
