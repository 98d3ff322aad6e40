/*
 * Connects XML data objects to the plugin host: SetData casts the incoming object to XmlObject,
 * switches the label culture and builds either a text or an HTML visualizer according to its
 * TransformType. The two visualizer fields are shared state; each successful branch sets one and
 * nulls the other, and GetVisualizer and the list getters read whichever is set. CleanUp clears
 * both, so SetData must run again before the visualizer or lists are used.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Controls;
using Lorbenia.Beldebex.DSigner;
using Lorbenia.Beldebex.DSigXades.Plugin;
using Lorbenia.Beldebex.DSigXades.Plugins.FormsWPF;

#endregion

namespace Lorbenia.Beldebex.DSigXades.Plugins;

/// <summary>
/// Description of XmlMain.
/// </summary>
[PluginDescriptionAttribute("D.Signer/XAdES Xml plugin.")]
public class XmlMain : IPlugin
{
  /// <summary>
  /// At most one of these is non-null after SetData picks a branch.
  /// </summary>
  private XmlTxtVisualizer xmlTxtVisualizer;
  private XmlHtmlVisualizer xmlHtmlVisualizer;
  private string errorMessage = String.Empty;

  public XmlMain()
  {
  }

  /// <summary>
  /// Prefers the text visualizer and throws before any SetData or after CleanUp.
  /// </summary>
  public UserControl GetVisualizer()
  {
    if (xmlTxtVisualizer != null)
    {
      return xmlTxtVisualizer;
    }
    else if (xmlHtmlVisualizer != null)
    {
      return xmlHtmlVisualizer;
    }
    else
    {
      throw new Exception("Visualization has not been initialized.");
    }
  }

  public String ErrorMessage
  {
    get { return errorMessage; }
  }

  public Boolean SetData(object data, Core.DigestAlgs digestAlg, String envelopeNS, String langCode)
  {
    errorMessage = String.Empty;

    LabelFormatter.SupportedLanguages lang;
    LabelFormatter.GetSupportedLanguage(langCode, out lang);
    LabelFormatter.SwitchCulture(lang);

    // A direct cast: any other type throws instead of returning false.
    XmlObject xmlObject = (XmlObject)data;

    // Upper-casing lets "txt" or "Html" match; "XHTML" has no case here and falls to default.
    switch (xmlObject.TransformType.ToUpper())
    {
      case XmlBpPlugin.MEDIA_DESTINATION_TYPE_DESC_TXT:
        xmlTxtVisualizer = new XmlTxtVisualizer();
        xmlHtmlVisualizer = null;
        // The new visualizer stays assigned even when ProcessData fails.
        if (xmlTxtVisualizer.ProcessData((XmlObject)data, digestAlg, envelopeNS))
        {
          return true;
        }
        else
        {
          errorMessage = xmlTxtVisualizer.ErrorMessage;
          return false;
        }
      case XmlBpPlugin.MEDIA_DESTINATION_TYPE_DESC_HTML:
        xmlTxtVisualizer = null;
        xmlHtmlVisualizer = new XmlHtmlVisualizer();
        if (xmlHtmlVisualizer.ProcessData((XmlObject)data, digestAlg, envelopeNS))
        {
          return true;
        }
        else
        {
          errorMessage = xmlHtmlVisualizer.ErrorMessage;
          return false;
        }
      // Leaves both visualizer fields as an earlier call set them.
      default:
        {
          errorMessage = "Unknown XML object transfrom type: " + xmlObject.TransformType.ToUpper() + "." ;
          return false;
        }
    }
  }

  /// <summary>
  /// Returns the active visualizer's list, or a fresh empty list when none is set.
  /// </summary>
  public List<String> GetDSObjects()
  {
    if(xmlTxtVisualizer != null)
    {
      return xmlTxtVisualizer.DSObjects;
    }
    else if(xmlHtmlVisualizer !=  null)
    {
      return xmlHtmlVisualizer.DSObjects;
    }

    return new List<String>();
  }

  public List<String> GetDSManifests()
  {
    if(xmlTxtVisualizer != null)
    {
      return xmlTxtVisualizer.DSManifests;
    }
    else if(xmlHtmlVisualizer !=  null)
    {
      return xmlHtmlVisualizer.DSManifests;
    }

    return new List<String>();
  }

  public List<String> GetXadesDataObjectFormats()
  {
    if (xmlTxtVisualizer != null)
    {
      return xmlTxtVisualizer.XadesDataObjectFormats;
    }
    else if (xmlHtmlVisualizer != null)
    {
      return xmlHtmlVisualizer.XadesDataObjectFormats;
    }

    return new List<String>();
  }

  public List<String> GetDSReferences()
  {
    if (xmlTxtVisualizer != null)
    {
      return xmlTxtVisualizer.DSReferences;
    }
    else if (xmlHtmlVisualizer != null)
    {
      return xmlHtmlVisualizer.DSReferences;
    }

    return new List<String>();
  }

  /// <summary>
  /// Full name of XmlObject, the only type the casting members accept.
  /// </summary>
  public String TypeName
  {
    get { return typeof(XmlObject).FullName; }
  }

  public String PluginVersion
  {
    get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
  }

  public String GetObjectId(object data)
  {
    return ((XmlObject)data).ObjectId;
  }

  public String GetObjectDescription(object data)
  {
    return ((XmlObject)data).ObjectDescription;
  }

  /// <summary>
  /// Uses XsdReference as the format identifier.
  /// </summary>
  public String GetObjectFormatIdentifier(object data)
  {
    return ((XmlObject)data).XsdReference;
  }

  /// <summary>
  /// Afterwards GetVisualizer throws and the list getters return empty lists.
  /// </summary>
  public void CleanUp()
  {
    if(xmlTxtVisualizer != null)
    {
      xmlTxtVisualizer = null;
    }
    if(xmlHtmlVisualizer !=  null)
    {
      xmlHtmlVisualizer = null;
    }
  }
}
