using System;
using System.ComponentModel;
using System.Globalization;

namespace WelnoVex.Flightsim.TypeConverters
{
    /// <summary>
    /// Shows a heading in degrees with three whole digits and at most two decimals, for example
    /// 090 or 271.5.
    /// </summary>
    public class HeadingDisplayTypeConverter : DoubleConverter
    {
        /// <summary>
        /// The heading text for a double; other values as the base converter shows them.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is double)
            {
                return ((double)value).ToString("000.##", culture);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
