/*
 * Displays a single status string, replacing the label's content on each SetStatus call.
 */
using System.Windows;
using System.Windows.Controls;

namespace ViewerControls
{
    /// <summary>
    /// Interaction logic for StatusLabelControl.xaml
    /// </summary>
    internal sealed partial class StatusLabelControl : System.Windows.Controls.UserControl
    {
        public StatusLabelControl()
        {
            InitializeComponent();
        }

        public void SetStatus(string val)
        {
            StatusLabel.Content = val;
        }
    }
}
