/*
 * Code-behind for a configuration page user control. The constructor only loads its XAML, and the
 * page adds no logic of its own.
 */
using System.IdentityModel.Tokens;
using System.ServiceModel;
using System.ServiceModel.Administration;
using System.ServiceModel.Description;
using System.Windows;
using System.Windows.Controls;

namespace Lorbenia.eDesk.Bulk.Sender.App.Pages
{
    /// <summary>
    /// Interaction logic for ConfigPage1.xaml
    /// </summary>
    public partial class ConfigPage1 : UserControl
    {
        public ConfigPage1()
        {
            InitializeComponent();
        }
    }
}
