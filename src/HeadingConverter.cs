/*
 * Formats a heading in degrees as a number with one decimal place followed by a compass point. The
 * point is picked from eight 45-degree sectors centred on the cardinal and intercardinal
 * directions. It is a one-way binding converter with fixed two-part labels.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace EzCompass
{
    public class HeadingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // The value must be a boxed double; any other type, including null, makes this cast
            // throw.
            double heading = (double)value;


            string headingString = "";





            // The branches are tested from the top down, each boundary about 22.5 degrees from a
            // point. For example, 300 fails the test for more than 338 but passes the one for more
            // than 293, giving NW. Anything 23 or below, including negatives, falls through to N,
            // as does anything above 338.
            if (heading > 338)
            {
                headingString = "N-北";
            }
            else if (heading > 293)
            {
                headingString = "NW-西北";

            }
            else if (heading > 248)
            {
                headingString = "W-西";

            }
            else if (heading > 203)
            {
                headingString = "SW-西南";
            }
            else if (heading > 158)
            {
                headingString = "S-南";
            }
            else if (heading > 113)
            {
                headingString = "SE-东南";
            }
            else if (heading > 68)
            {
                headingString = "E-东";

            }
            else if (heading > 23)
            {
                headingString = "NE-东北";
            }
            else
            {
                headingString = "N-北";
            }

            return heading.ToString("0.0") + "° " + headingString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
