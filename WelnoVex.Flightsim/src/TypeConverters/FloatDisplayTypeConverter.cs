using System;
using System.ComponentModel;
using System.Globalization;

namespace WelnoVex.Flightsim.TypeConverters
{
    /// <summary>
    /// Shows a float with at most three decimals, for example 2.5.
    /// </summary>
    public class FloatDisplayTypeConverter : SingleConverter
    {
        /// <summary>
        /// Text with at most three decimals for a float; other values as the base converter shows them.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is float)
            {
                return ((float)value).ToString("0.###", culture);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
