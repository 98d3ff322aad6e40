/*
 * Defines two attached string properties, LeftIcon and RightIcon. XAML can set them on any
 * DependencyObject, and styles or templates can read them back through the static Get and Set
 * pairs.
 */
using System.Windows;

namespace Lorbenia.eDesk.Bulk.Sender.App.Helpers
{
    public class AttachedProperties : DependencyObject
    {
        /// <summary>
        /// The default is an empty string, so GetLeftIcon and GetRightIcon return an empty string,
        /// not null, on elements that never set a value. The Set/Get method names follow the
        /// pattern XAML needs in order to resolve attached properties.
        /// </summary>
        public static readonly DependencyProperty LeftIconProperty =
            DependencyProperty.RegisterAttached("LeftIcon", typeof(string), typeof(AttachedProperties), new PropertyMetadata(""));

        public static void SetLeftIcon(DependencyObject target, string value)
        {
            target.SetValue(LeftIconProperty, value);
        }

        public static string GetLeftIcon(DependencyObject target)
        {
            return (string)target.GetValue(LeftIconProperty);
        }

        public static readonly DependencyProperty RightIconProperty =
            DependencyProperty.RegisterAttached("RightIcon", typeof(string), typeof(AttachedProperties), new PropertyMetadata(""));

        public static void SetRightIcon(DependencyObject target, string value)
        {
            target.SetValue(RightIconProperty, value);
        }

        public static string GetRightIcon(DependencyObject target)
        {
            return (string)target.GetValue(RightIconProperty);
        }

    }
}
