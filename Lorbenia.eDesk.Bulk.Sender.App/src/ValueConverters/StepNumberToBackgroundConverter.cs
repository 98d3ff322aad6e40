/*
 * Binding converter that picks a background brush for a wizard step marker by comparing the step
 * number, given as a string parameter, with the bound integer.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Lorbenia.eDesk.Bulk.Sender.App.ValueConverters
{
    public class StepNumberToBackgroundConverter : BaseValueConverter<StepNumberToBackgroundConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Example: parameter "3" with value 2 gives the medium brush, while values 3 and up
            // give the green one. Steps numbered at or below the bound value therefore turn green.
            if (int.Parse((string)parameter) > (int)value)
            {
                return Application.Current.MainWindow.FindResource("BackgroundMediumBrush");
            }

            return Application.Current.MainWindow.FindResource("BackgroundGreenBrush"); ;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
