/*
 * A COM-visible factory that validates caller input and builds TxtBpObject instances. CreateObject
 * runs three checks in order: it normalizes the object id as a path, round-trips the text through
 * XML, and parses the format identifier as a URI when it is not blank. The first failure sets
 * ErrorMessage and returns null; on success ErrorMessage is cleared and a new object with a fresh
 * reference id is returned. ErrorMessage therefore describes only the latest call. The static
 * functions add or remove a registry subkey during COM registration, and the
 * IInterfaceSafetyOptions members report both INTERFACESAFE flags as supported and enabled.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Xml;
using Microsoft.Win32;
using static Lorbenia.Beldebex.DSigner.Core;

namespace Lorbenia.Beldebex.DSigXades.Plugins {
  /// <summary>COM wrapper for TxtBpPlugin</summary>
  [Guid( "E151DA6E-3262-4873-ABC8-793D8095A83D" )]
  [ClassInterface( ClassInterfaceType.AutoDual )]
  [System.Runtime.InteropServices.ComVisible( true )]
  [ProgId( "DSig.TxtBpPlugin" )]
  public class TxtBpPlugin : IInterfaceSafetyOptions, ITxtBpPlugin {
    #region .ctor

    public TxtBpPlugin() {
      this.m_ErrorMessage = string.Empty;
    }

    #endregion

    //---------------------------------------------------------------------------------------------
    #region Component Object Model
    [ComRegisterFunction]
    public static void RegisterClass( string key ) {
      StringBuilder sb = new StringBuilder( key );
      // The key arrives as a full path such as "HKEY_CLASSES_ROOT\CLSID\{...}"; stripping the hive
      // prefix makes it relative to ClassesRoot.
      sb.Replace( @"HKEY_CLASSES_ROOT\", string.Empty );
      RegistryKey rkey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey( sb.ToString(), true );
      // The created key is closed at once and reopened for writing on the next line.
      rkey.CreateSubKey( SUBKEY ).Close();
      RegistryKey ikey = rkey.OpenSubKey( SUBKEY, true );
      // Sets the subkey's default (unnamed) value to the assembly's CodeBase, the URI of its
      // location.
      ikey.SetValue( "", Assembly.GetExecutingAssembly().CodeBase );
      ikey.Close();
      rkey.Close();
    } // RegisterClass

    [ComUnregisterFunction]
    public static void UnregisterClass( string key ) {
      StringBuilder sb = new StringBuilder( key );
      sb.Replace( @"HKEY_CLASSES_ROOT\", string.Empty );
      RegistryKey rkey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey( sb.ToString(), true );
      // With false, unregistering does not throw when the subkey is already absent.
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
      // Both flags are reported for every interface, whatever riid is.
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

    #region ITxtBpPlugin Members

    /// <summary>
    /// ITxtBpPlugin.CreateObject
    /// </summary>
    /// <param name="objectId"></param>
    /// <param name="objectDescription"></param>
    /// <param name="sourceTxt"></param>
    /// <param name="objectFormatIdentifier"></param>
    /// <returns></returns>
    public object CreateObject( string objectId, string objectDescription, string sourceTxt, string objectFormatIdentifier ) {
      // Normalize path Uri
      try {
        // The id is replaced by its normalized form; only ArgumentException is caught here, so
        // other exceptions reach the caller.
        objectId = Lorbenia.Beldebex.DSigner.Core.NormalizeAndValidatePath( objectId );
      } catch( ArgumentException ex ) {
        this.m_ErrorMessage = "Ошибка в ObjectId: " + ex.Message;
        return null;
      }

      try {
        // Wraps the text in a SourceTxt element and parses it again. The document is discarded;
        // the step exists only to throw on text that XML cannot carry.
        StringWriter sw = new StringWriter();
        XmlTextWriter writer = new XmlTextWriter( sw );

        writer.WriteStartElement( "SourceTxt" );
        writer.WriteString( sourceTxt );
        writer.WriteEndElement();

        writer.Close();

        XmlTextReader reader = new XmlTextReader( sw.ToString(), XmlNodeType.Element, null );
        // With Normalization on, the reader checks character ranges, so characters that XML does
        // not allow make Load throw.
        reader.Normalization = true;

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.PreserveWhitespace = true;
        xmlDoc.Load( reader );
      } catch( System.Exception ex ) {
        // ex.ToString() includes the exception type and stack trace, not only the message.
        m_ErrorMessage = "Ошибка входящи данни: " + ex.ToString();
        return null;
      }

      // test ObjectFormatIdentifier
      string source = "ObjectFormatIdentifier";
      try {
        // A null or blank identifier skips the check; otherwise it must be an absolute URI, so
        // "urn:oid:1.2" passes and "text/plain" throws UriFormatException.
        if( !string.IsNullOrWhiteSpace( objectFormatIdentifier ) )
          new Uri( objectFormatIdentifier );
      } catch( System.Exception ex ) {
        // The parameter name and the exception text are joined with no separator.
        this.m_ErrorMessage = "Ошибка валидация на параметъра: " + source + ex.ToString();
        return null;
      }

      // ReferenceId->Id
      string referenceId = string.Format( "Reference-Id-{0}", Guid.NewGuid().ToString() );

      // Reached only after every check has passed.
      this.m_ErrorMessage = string.Empty;

      // The reference id built above is new for each call, so the same input gives two objects
      // with different reference ids.
      return new TxtBpObject( objectId, objectDescription, sourceTxt, objectFormatIdentifier, referenceId );
    } // CreateObject

    /// <summary>
    /// ITxtBpPlugin.ErrorMessage
    /// </summary>
    public string ErrorMessage {
      get { return this.m_ErrorMessage; }
    }
    #endregion // ITxtBpPlugin Members

    private string m_ErrorMessage = string.Empty;
  }
}
