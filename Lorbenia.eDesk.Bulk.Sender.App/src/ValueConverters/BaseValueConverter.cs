using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Lorbenia.eDesk.Bulk.Sender.App.ValueConverters
{
    /// <summary>
    /// Base of the value converters; as a markup extension a converter is written in XAML as
    /// {converters:Name} and one instance is shared.
    /// </summary>
    public abstract class BaseValueConverter<T> : MarkupExtension, IValueConverter
        where T : class, new()
    {
        private static T converter;

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return converter ?? (converter = new T());
        }

        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public abstract object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}
