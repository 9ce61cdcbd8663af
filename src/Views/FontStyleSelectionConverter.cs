/*
 * Maps a bound font style to its index in Preferences.fontstyles by comparing the ToString text of
 * the value with that of each listed FontStyle.
 */
using System;
using System.Windows.Data;
using System.Diagnostics;
using System.Windows;

namespace Telririx.SmoothNooz.Views
{
    public class FontStyleSelectionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureinfo)
        {
            int idx = 0;
            foreach (FontStyle fontstyle in Preferences.fontstyles)
            {
                if (value.ToString() == fontstyle.ToString())
                    return idx;
                idx++;
            }
            // With no match the debug assert fires and index 0 is returned. A null value throws on
            // ToString before this point.
            Debug.Assert(false);
            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureinfo)
        {
            return "";
        }
    }
}
