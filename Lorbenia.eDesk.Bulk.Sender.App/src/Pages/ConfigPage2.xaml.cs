/*
 * Code-behind for a configuration page. The constructor only loads its XAML, with no other logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lorbenia.eDesk.Bulk.Sender.App.Pages
{
    /// <summary>
    /// Interaction logic for ConfigPage2.xaml
    /// </summary>
    public partial class ConfigPage2 : UserControl
    {
        public ConfigPage2()
        {
            InitializeComponent();
        }
    }
}
