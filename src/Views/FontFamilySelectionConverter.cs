/*
 * Maps a bound font family name to its index in Preferences.fontFamilies by exact, case-sensitive
 * string comparison.
 */
using System;
using System.Windows.Data;
using System.Diagnostics;

namespace Telririx.SmoothNooz.Views
{
    public class FontFamilySelectionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureinfo)
        {
            int idx = 0;
            foreach (string fontfamily in Preferences.fontFamilies)
            {
                if (value.ToString() == fontfamily)
                    return idx;
                idx++;
            }
            // An unlisted name trips the debug assert and selects index 0. ConvertBack always
            // returns an empty string.
            Debug.Assert(false);
            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureinfo)
        {
            return "";
        }
    }
}
