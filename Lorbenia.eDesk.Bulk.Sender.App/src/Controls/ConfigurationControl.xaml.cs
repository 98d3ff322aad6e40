/*
 * Hosts one configuration item in a reusable WPF user control. The ConfigurationItem dependency
 * property carries a ConfigurationItemViewModel from the parent, and the XAML loaded by the
 * constructor can bind to it.
 */
using Lorbenia.eDesk.Bulk.Sender.Core.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace Lorbenia.eDesk.Bulk.Sender.App.Controls
{
    /// <summary>
    /// Interaction logic for ConfigurationControl.xaml
    /// </summary>
    public partial class ConfigurationControl : UserControl
    {
        public ConfigurationItemViewModel ConfigurationItem
        {
            get { return (ConfigurationItemViewModel)GetValue(ConfigurationItemProperty); }
            set { SetValue(ConfigurationItemProperty, value); }
        }

        /// <summary>
        /// The default metadata leaves the property null until a value is set or bound.
        /// </summary>
        public static readonly DependencyProperty ConfigurationItemProperty = DependencyProperty.Register("ConfigurationItem", typeof(ConfigurationItemViewModel), typeof(ConfigurationControl), new PropertyMetadata());

        public ConfigurationControl()
        {
            InitializeComponent();
        }
    }
}
