using System.Windows;
using System.Windows.Controls;

namespace Lorbenia.eDesk.Bulk.Sender.App.Pages
{
    /// <summary>
    /// Interaction logic for HomePage.xaml
    /// </summary>
    public partial class HomePage : UserControl
    {
        /// <summary>
        /// The code-behind only runs InitializeComponent; the layout and bindings live in
        /// HomePage.xaml.
        /// </summary>
        public HomePage()
        {
            InitializeComponent();
        }
    }
}
