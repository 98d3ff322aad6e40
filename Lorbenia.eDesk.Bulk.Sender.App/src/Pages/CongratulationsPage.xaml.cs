/*
 * Code-behind for the congratulations page. The constructor only loads its XAML and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lorbenia.eDesk.Bulk.Sender.App.Pages
{
    /// <summary>
    /// Interaction logic for CongratulationsPage.xaml
    /// </summary>
    public partial class CongratulationsPage : UserControl
    {
        public CongratulationsPage()
        {
            InitializeComponent();
        }
    }
}
