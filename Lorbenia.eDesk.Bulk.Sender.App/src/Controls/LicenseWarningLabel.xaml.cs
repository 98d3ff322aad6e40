/*
 * User control that shows a warning text through its LabelText dependency property, with no logic
 * beyond loading its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lorbenia.eDesk.Bulk.Sender.App.Controls
{
    /// <summary>
    /// Interaction logic for LicenseWarningLabel.xaml
    /// </summary>
    public partial class LicenseWarningLabel : UserControl
    {
        public string LabelText
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        /// <summary>
        /// The property is registered under the name LabelText, not the field's name. It defaults
        /// to an empty string rather than null.
        /// </summary>
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("LabelText", typeof(string), typeof(LicenseWarningLabel), new PropertyMetadata(""));


        public LicenseWarningLabel()
        {
            InitializeComponent();
        }
    }
}
