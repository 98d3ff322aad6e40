/*
 * Displays an info, warning or error message with an icon, a description and optional technical
 * details that fold open. The caller sets MessageDescription and MessageDetail before the window
 * loads. window_Loaded copies them into the controls and then folds the details shut. The
 * expandState flag carries the fold position between Expand calls.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Lorbenia.Licensing.Client.Helpers;

namespace Lorbenia.Licensing.Client.WPF
{
  /// <summary>
  /// Interaction logic for Message.xaml
  /// </summary>
  public partial class Message: Window
  {
    #region Private Constants

    /// <summary>
    /// Resource keys looked up with FindResource. A missing key or a resource that is not an
    /// ImageSource leaves the icon source null.
    /// </summary>
    private const string constInfoImage = "InfoTriangleIcon_img";
    private const string constWarningImage = "WarningIcon_img";
    private const string constErrorImage = "ErrorIcon_img";

    #endregion

    private string messageDescription;
    private string messageDetail;

    /// <summary>
    /// True means the next Expand call will collapse the details; false means it will show them.
    /// </summary>
    private bool expandState = true;

    public enum MessageType
    { Info = 0, Warning = 1, Error = 2 };

    #region Constructores e inicializadores

    public Message(MessageType mt)
    {
      InitializeComponent();

      // Translations run before the switch so that the warning and error titles override the
      // generic title, while Info keeps it.
      SetTranslations();

      switch (mt)
      {
        case MessageType.Info:
          Icon.Source = this.FindResource(constInfoImage) as ImageSource;
          break;
        case MessageType.Warning:
          Icon.Source = this.FindResource(constWarningImage) as ImageSource;
          Title = Localizer.Translate("windowMessageWarningTitle");
          break;
        case MessageType.Error:
          Icon.Source = this.FindResource(constErrorImage) as ImageSource;
          Title = Localizer.Translate("windowMessageErrorTitle");
          break;
      }

      expandState = true;
    }

    private void window_Loaded(object sender, RoutedEventArgs e)
    {
      // With no detail text, the whole details link panel is hidden and DetailsBox stays unset.
      if (messageDetail == null || messageDetail == string.Empty)
        DetailsLinkPanel.Visibility = Visibility.Collapsed;
      else
        DetailsBox.Text = messageDetail;

      DescriptionBlock.Text = messageDescription;

      // expandState is true here, so this call collapses the details and sets the flag to false.
      // The first link click then opens them.
      Expand();
    }

    private void hlTechnicalDetails_Click(object sender, RoutedEventArgs e)
    {
      Expand();
    }

    private void Expand()
    {
      if (expandState)
      {
        // Turns the arrow 180 degrees about the point (6, 3.5) while collapsed and back to 0 when
        // open.
        ExpanderArrow.RenderTransform = new RotateTransform(180, 6, 3.5);
        DetailsPanel.Visibility = Visibility.Collapsed;
      }
      else
      {
        ExpanderArrow.RenderTransform = new RotateTransform(0, 6, 3.5);
        DetailsPanel.Visibility = Visibility.Visible;
      }

      expandState = !expandState;
    }

    #endregion

    /// <summary>
    /// Only the field is stored; the text reaches the screen in window_Loaded, so changes made
    /// after loading are not shown.
    /// </summary>
    public string MessageDescription
    {
      get { return messageDescription; }
      set { messageDescription = value; }
    }
    public string MessageDetail
    {
      get { return messageDetail; }
      set { messageDetail = value; }
    }

    private void SetTranslations()
    {
      CloseButton.Content = Localizer.Translate("windowMessageBtnClose");
      CloseButton.ToolTip = Localizer.Translate("windowMessageBtnClose");
      ExpanderLabel.Text = Localizer.Translate("windowMessageLblTechnicalDetails");
      ExpanderLabel.ToolTip = Localizer.Translate("windowMessageLblTechnicalDetails");
      Title = Localizer.Translate("windowMessageTitle");
    }
  }
}
