/*
 * Turns one data object from the authorization layer into a bindable item for a viewer tab. The
 * internal constructor takes its id, header, name-and-type text, MIME type, thumbprint and content
 * bytes, and formats the byte count as a size string. Setting Header keeps a shortened HeaderShort
 * in step. Signatures, tab content and visualization results are attached afterwards through
 * setters, and only some setters raise PropertyChanged.
 */
using Lorbenia.Beldebex.AuthorizationInfo;
using static Lorbenia.Beldebex.DViewerCore.WPF.Visualizers.Tools;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using IDataObject = Lorbenia.Beldebex.AuthorizationInfo.IDataObject;

namespace Lorbenia.Beldebex.DViewerCore.WPF.Models
{
  public class SignedObjectItem : System.ComponentModel.INotifyPropertyChanged
  {
    private string header;
    private string headerShort;
    private string nameAndType;
    private string description;
    private string fileSize;
    private List<SignatureItem> signatures;
    private UserControl tabItemContent;
    private byte[] data;
    private List<VisualizationResult> visualizers;
    private string mimeType;
    private string objectId;
    private string thumbprint;

    public SignedObjectItem()
    {
    }

    internal SignedObjectItem(IDataObject dataObject)
    {
      objectId = dataObject.GetObjectId();
      objectId = Tools.RemoveInvalidPathChars(objectId);
      Tools.ResolveDataObjectDetails(dataObject, out header, out nameAndType, out mimeType);
      // A header longer than 20 characters is cut to its first 17 plus "...", giving exactly 20; a
      // 30-character header becomes 17 characters and the ellipsis. header must be non-null here
      // because its Length is read directly.
      headerShort = header;
      if (header.Length > 20)
      {
        headerShort = header.Substring(0, 17) + "...";
      }

      thumbprint = dataObject.GetThumbprint();

      // For the three XML-like categories, text is preferred: the XDC text of an AuthorizedObject
      // or UnauthorizedObject if non-blank, otherwise the result of DetectDataFormat, each encoded
      // as UTF-8. A blank result leaves data null.
      MimeCategory beldebexDataType = MimeClassifier.GetBeldebexDataType(mimeType);
      if ((MimeCategory.beldebexXML == beldebexDataType)
        || (MimeCategory.almostBeldebexXML == beldebexDataType)
        || (MimeCategory.beldebexXdcChunk == beldebexDataType))
      {
        if ((dataObject is AuthorizedObject) && !string.IsNullOrWhiteSpace((dataObject as AuthorizedObject).GetXdcData()))
        {
          data = Encoding.UTF8.GetBytes((dataObject as AuthorizedObject).GetXdcData());
        }
        else if ((dataObject is UnauthorizedObject) && !string.IsNullOrWhiteSpace((dataObject as UnauthorizedObject).GetXdcData()))
        {
          data = Encoding.UTF8.GetBytes((dataObject as UnauthorizedObject).GetXdcData());
        }
        else
        {
          string dataString = Tools.DetectDataFormat(dataObject);
          if (!string.IsNullOrWhiteSpace(dataString))
          {
            data = Encoding.UTF8.GetBytes(dataString);
          }
        }
      }

      // Fallback for other categories, or when no text was found: the object's raw bytes if
      // present, else its string data as UTF-8. After this step data is set, so the size line can
      // read its Length.
      if (null == data)
      {
        if (null != dataObject.GetByteData())
        {
          data = dataObject.GetByteData();
        }
        else
        {
          data = Encoding.UTF8.GetBytes(dataObject.GetStringData());
        }
      }

      fileSize = SizeFormatter.ConvertToByteFileSize(data.Length);
    }

    public string Header
    {
      get
      {
        return header;
      }
      // Sets both headers; a null, empty or short value is copied unchanged into HeaderShort, and
      // one over 20 characters is cut to 17 plus "...". Neither change raises PropertyChanged.
      set
      {
        headerShort = value;
        header = value;
        if (!string.IsNullOrEmpty(value))
        {
          if (value.Length > 20)
          {
            headerShort = value.Substring(0, 17) + "...";
          }
        }
      }
    }

    public string HeaderShort
    {
      get
      {
        return headerShort;
      }
      // A value set here is not derived from Header and is replaced by the next Header assignment.
      set
      {
        headerShort = value;
      }
    }

    public string NameAndType
    {
      get
      {
        return nameAndType;
      }
      set
      {
        nameAndType = value;
        NotifyPropertyChanged("NameAndType");
      }
    }

    public string Description
    {
      get
      {
        return description;
      }
      set
      {
        description = value;
        NotifyPropertyChanged("Description");
      }
    }

    public Visibility DescriptionVisibility
    {
      // Visible only when Description has non-whitespace text; recomputed on each read.
      get
      {
        if (!string.IsNullOrWhiteSpace(description))
        {
          return Visibility.Visible;
        }
        return Visibility.Collapsed;
      }
    }

    public string FileSize
    {
      get
      {
        return fileSize;
      }
      set
      {
        fileSize = value;
        NotifyPropertyChanged("FileSize");
      }
    }

    public List<SignatureItem> Signatures
    {
      get
      {
        return signatures;
      }
      set
      {
        signatures = value;
      }
    }

    public UserControl TabItemContent
    {
      get
      {
        return tabItemContent;
      }
      set
      {
        tabItemContent = value;
        NotifyPropertyChanged("TabItemContent");
      }
    }

    public byte[] Data
    {
      get { return data; }
      set { data = value; }
    }

    public string MimeType
    {
      get { return mimeType; }
      set { mimeType = value; }
    }

    public string ObjectId
    {
      get { return objectId; }
      set { objectId = value; }
    }

    internal List<VisualizationResult> GetVisualizers()
    {
      return visualizers;
    }

    internal void SetVisualizers(List<VisualizationResult> value)
    {
      visualizers = value;
    }

    /// <summary>
    /// Read-only; only the data-object constructor sets it, so items built with the parameterless
    /// constructor have a null thumbprint.
    /// </summary>
    public string Thumbprint
    {
      get { return thumbprint; }
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    private void NotifyPropertyChanged(String info)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(info));
      }
    }
  }
}
