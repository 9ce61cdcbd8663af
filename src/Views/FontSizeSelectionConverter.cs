using System;
using System.Windows.Data;

namespace Telririx.SmoothNooz.Views
{
    public class FontSizeSelectionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureinfo)
        {
            // The value must be a boxed int; any other type throws an InvalidCastException.
            // Sizes are assumed to start at MinFontSize and step by one, so size 12 maps to index 5.
            return (int)value - Preferences.MinFontSize;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureinfo)
        {
            return Preferences.MinFontSize;
        }
    }
}
