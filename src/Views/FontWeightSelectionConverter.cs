/*
 * Maps a bound font weight to its index in Preferences.fontweights by comparing string forms, so a
 * value of any type that prints the same name matches.
 */
using System;
using System.Windows.Data;
using System.Diagnostics;
using System.Windows;

namespace Telririx.SmoothNooz.Views
{
    public class FontWeightSelectionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureinfo)
        {
            int idx = 0;
            foreach (FontWeight fontweight in Preferences.fontweights)
            {
                if (value.ToString() == fontweight.ToString())
                    return idx;
                idx++;
            }
            Debug.Assert(false);
            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureinfo)
        {
            // ConvertBack ignores the selection and always returns an empty string.
            return "";
        }
    }
}
