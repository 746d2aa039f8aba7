/*
 * Turns a bool binding value into the localized on or off text from StringLibrary. It returns one
 * fixed fallback text when the value is null or is not a bool. It converts one way only.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using EzCompass.Languages;

namespace EzCompass
{
    public class BoolToStringConventer : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not a bool makes the cast throw. The catch turns that into the same
            // fallback text as null, so the binding never receives an exception from this
            // converter.
            try
            {
                if (value != null)
                {
                    if ((bool)value == true)
                    {
                        return  StringLibrary.txt_On;
                    }
                    else
                    {
                        return StringLibrary.txt_Off;
                    }
                }
                else
                {
                    return "未知状态";
                }
            }
            catch
            {
                return "未知状态";
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
