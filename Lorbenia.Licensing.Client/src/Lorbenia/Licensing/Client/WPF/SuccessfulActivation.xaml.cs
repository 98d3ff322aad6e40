using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Lorbenia.Commons;
using Lorbenia.Licensing.Client.Helpers;

namespace Lorbenia.Licensing.Client.WPF
{
    /// <summary>
    /// Interaction logic for SuccessfulActivation.xaml
    /// </summary>
    public partial class SuccessfulActivationForm : Window
    {
        private DateTime expiryDate;

        /// <summary>
        /// Initializes a new instance of the <see cref="SuccessfulActivationForm" /> class.
        /// </summary>
        public SuccessfulActivationForm()
        {
            this.InitializeComponent();
            Lorbenia.Commons.UI.Theme.SetTheme(this, ConfigurationHelper.Theme);

            // The gradient keeps its stop objects in order EndStop (offset 0.1) then StartStop
            // (offset 1); offset decides how they are drawn.
            GradientStop StartStop = new GradientStop(((System.Windows.Media.SolidColorBrush)this.FindResource("TitleBarPanelColorDark")).Color, 1);
            GradientStop EndStop = new GradientStop(((System.Windows.Media.SolidColorBrush)this.FindResource("TitleBarPanelColor")).Color, 0.1);

            ((System.Windows.Media.LinearGradientBrush)this.FindResource("Color")).GradientStops = new GradientStopCollection { EndStop, StartStop };
            // Texts are loaded in the constructor, while the expiry line waits for Loaded, so
            // ExpiryDate set after construction is still shown.
            this.LoadText();
        }
        public DateTime ExpiryDate
        {
            get { return expiryDate; }
            set { this.expiryDate = value; }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // DateTime.MaxValue means no expiry. The default DateTime.MinValue would be shown as
            // the date 1.1.0001.
            if (this.ExpiryDate == DateTime.MaxValue)
                this.ExpiryTextBlock.Text = Localizer.Translate("Neobmedzená platnosť");
            else
                this.ExpiryTextBlock.Text = Localizer.Translate("Platnosť licencie:") + " " + this.ExpiryDate.ToString("d.M.yyyy");
        }

        ///// <summary>
        ///// Finds a Child of a given item in the visual tree. 
        ///// </summary>
        ///// <param name="parent">A direct parent of the queried item.</param>
        ///// <typeparam name="T">The type of the queried item.</typeparam>
        ///// <param name="childName">x:Name or Name of child. </param>
        ///// <returns>The first child item that matches the submitted type parameter. 
        ///// If not matching item can be found, null is being returned.</returns>
        internal static T FindChild<T>(DependencyObject parent, string childName)
           where T : DependencyObject
        {
            // Confirm parent and childName are valid. 
            if (parent == null) return null;

            // Depth-first search that returns the first match found. A child of the wrong type is
            // searched recursively, but a child of the right type whose name does not match is
            // not.
            T foundChild = null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                // If the child is not of the request child type child
                T childType = child as T;
                // Children that are not of type T are descended into; matching children are
                // checked by name, or accepted at once when childName is empty.
                if (childType == null)
                {
                    // recursively drill down the tree
                    foundChild = FindChild<T>(child, childName);

                    // If the child is found, break so we do not overwrite the found child. 
                    if (foundChild != null) break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = child as FrameworkElement;
                    // If the child's name is set for search
                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        // if the child's name is of the request name
                        foundChild = (T)child;
                        break;
                    }
                }
                else
                {
                    // child element found.
                    foundChild = (T)child;
                    break;
                }
            }

            return foundChild;
        }


        private void LoadText()
        {
            this.MessageTextBlock.Text = Localizer.Translate("Úspešne ste dokončili aktiváciu licencie produktu Licenčný manažér LORBENIA. Kliknutím na tlačidlo „Zatvoriť“ pokračujte v práci s programom Licenčný manažér LORBENIA.");
            this.CloseButton.Content = Localizer.Translate("Zatvoriť");
            this.Title = Localizer.Translate("Aktivácia produktu");
        }
    }
}
