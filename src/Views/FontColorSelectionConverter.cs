/*
 * Maps a bound color value to the index of the equal entry in Preferences.fontcolors, so a
 * selection list can show the current choice.
 */
using System;
using System.Windows.Data;
using System.Diagnostics;
using System.Windows;

namespace Telririx.SmoothNooz.Views
{
    public class FontColorSelectionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureinfo)
        {
            int idx = 0;
            foreach (uint fontcolor in Preferences.fontcolors)
            {
                string svalue = value.ToString();
                // TrimStart drops every leading '#', so "#FF8000" parses as hex FF8000 before it
                // is compared with each entry.
                svalue = svalue.TrimStart(new char[] {'#'});
                uint candidate;
                if (uint.TryParse(svalue, System.Globalization.NumberStyles.HexNumber, null, out candidate))
                {
                    if (fontcolor == candidate)
                        return idx;
                }
                idx++;
            }
            // If nothing matches or the value is not hex, the debug assert fires and index 0 is
            // returned.
            Debug.Assert(false);
            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureinfo)
        {
            return 0;
        }
    }
}
