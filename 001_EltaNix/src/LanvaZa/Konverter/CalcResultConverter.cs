/*
 * Formats a decimal for a multi-binding, using the first bound value as the number of decimal
 * places.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace LanvaZa.Konverter
{
    public class CalcResultConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Exactly two values are required, and a null in either one gives null. An unset value
            // becomes 2 decimals for the first and 0 for the second.
            if (values.Length != 2) return null;
            if (values[0] == null || values[1] == null)
                return null;
            if (values[0] == null)
                values[0] = 2;
            if (values[0] == DependencyProperty.UnsetValue)
                values[0] = 2;
            if (values[1] == DependencyProperty.UnsetValue)
                values[1] = 0M;
            if (values[1] == null)
                values[1] = 0M;
            // Both values are parsed from their ToString text, so non-numeric input throws
            // FormatException. The "n" formats use the thread's current culture, not the culture
            // argument: {3, 1234.5} gives "1,234.500" under en-US.
            int num2 = int.Parse(values[0].ToString());
            decimal num1 = decimal.Parse(values[1].ToString());
            if (num2 == 0)
                return num1.ToString("n0");

            if (num2 == 1)
                return num1.ToString("n1");

            if (num2 == 2)
                return num1.ToString("n2");

            if (num2 == 3)
                return num1.ToString("n3");

            if (num2 == 4)
                return num1.ToString("n4");

            if (num2 == 5)
                return num1.ToString("n5");

            if (num2 == 6)
                return num1.ToString("n6");

            // A place count outside 0–6 falls back to plain ToString with no grouping; for example
            // 7 with 1234.5 gives "1234.5".
            return num1.ToString();
        }



        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
