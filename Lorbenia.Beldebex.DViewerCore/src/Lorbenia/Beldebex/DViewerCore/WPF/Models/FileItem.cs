/*
 * Holds one opened file for a WPF view: its name, type and path, its raw Data text, the signed
 * objects found in it, tab menu items and an AuthorizationInfo instance. Only Name, FileType and
 * FilePath raise PropertyChanged when set, so bindings to the other properties see a new value
 * only when they read it again. Equality and hashing rest on Data, so hashed collections treat two
 * items with the same Data text as one file.
 */
using Lorbenia.Beldebex.AuthorizationInfo;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Lorbenia.Beldebex.DViewerCore.WPF.Models
{
  public class FileItem : System.ComponentModel.INotifyPropertyChanged
  {
    private string name;
    private string fileType;
    private string filePath;
    private string data;
    private bool hasDataFromLocalDrive;
    private List<SignedObjectItem> signedObjects;
    private List<MenuItem> tabControlMenuItems;  //not in MVVM style
    private AuthorizationInfo.AuthorizationInfo authInfoInstance;

    public FileItem()
    {

    }

    public string Name
    {
      get
      {
        return name;
      }
      set
      {
        name = value;
        NotifyPropertyChanged("Name");
      }
    }

    public string FileType
    {
      get
      {
        return fileType;
      }
      set
      {
        fileType = value;
        NotifyPropertyChanged("FileType");
      }
    }

    public string FilePath
    {
      get
      {
        return filePath;
      }
      set
      {
        filePath = value;
        NotifyPropertyChanged("FilePath");
      }
    }

    public List<SignedObjectItem> SignedObjects
    {
      get { return signedObjects; }
      set { signedObjects = value; }
    }

    public List<MenuItem> TabControlMenuItems
    {
      get { return tabControlMenuItems; }
      set { tabControlMenuItems = value; }
    }

    public String Data
    {
      get { return data; }
      set { data = value; }
    }

    public AuthorizationInfo.AuthorizationInfo AuthInfoInstance
    {
      get { return authInfoInstance; }
      set { authInfoInstance = value; }
    }

    public Boolean HasDataFromLocalDrive
    {
      get { return hasDataFromLocalDrive; }
      set { hasDataFromLocalDrive = value; }
    }

    /// <summary>
    /// Two items are equal when their Data strings match by value, including when both are null;
    /// otherwise it falls back to object reference equality.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (null == obj)
      {
        return false;
      }

      if (!(obj is FileItem))
      {
        return false;
      }

      FileItem fileItem = obj as FileItem;

      if (data == fileItem.Data)
      {
        return true;
      }

      return base.Equals(obj);
    }

    /// <summary>
    /// The hash is the Data length, or 0 for null, so items that Equals matches by Data share a
    /// hash; for example two items whose Data is "abc" both hash to 3.
    /// </summary>
    public override int GetHashCode()
    {
      return data == null ? 0 : data.Length;
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises PropertyChanged with the given property name only when at least one handler is
    /// attached.
    /// </summary>
    private void NotifyPropertyChanged(String info)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(info));
      }
    }
  }
}
