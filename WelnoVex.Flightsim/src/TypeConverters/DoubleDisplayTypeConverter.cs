using System;
using System.ComponentModel;
using System.Globalization;

namespace WelnoVex.Flightsim.TypeConverters
{
    /// <summary>
    /// Shows a double with at most three decimals, for example 118.025 or 1.5.
    /// </summary>
    public class DoubleDisplayTypeConverter : DoubleConverter
    {
        /// <summary>
        /// Text with at most three decimals for a double; other values as the base converter shows them.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is double)
            {
                return ((double)value).ToString("0.###", culture);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
