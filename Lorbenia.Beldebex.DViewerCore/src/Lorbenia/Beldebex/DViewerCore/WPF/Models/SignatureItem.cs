/*
 * Bindable model for one signature shown in the viewer: a signer's common name, a description,
 * timestamp text and the Authorization object behind it. Every setter stores the value and then
 * raises PropertyChanged with that property's name, so bound WPF controls refresh after each
 * assignment.
 */
namespace Lorbenia.Beldebex.DViewerCore.WPF.Models
{
  using System;
  using Lorbenia.Beldebex.AuthorizationInfo;

  public class SignatureItem : System.ComponentModel.INotifyPropertyChanged
  {
    private string commonName;
    private string description;
    private string timestampInfo;
    private Authorization authorization;

    public SignatureItem()
    {

    }

    public string CommonName
    {
      get { return commonName; }
      set
      {
        commonName = value;
        NotifyPropertyChanged("CommonName");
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

    public string TimestampInfo
    {
      get
      {
        return timestampInfo;
      }
      set
      {
        timestampInfo = value;
        NotifyPropertyChanged("TimestampInfo");
      }
    }

    public Authorization Authorization
    {
      get { return authorization; }
      set 
      { 
        authorization = value; 
        NotifyPropertyChanged("Authorization");
      }
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Does nothing when no handler is subscribed; the name passed must match the property for
    /// bindings to pick up the change.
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
