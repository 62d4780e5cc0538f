using System;
using System.ComponentModel;
using System.Globalization;

namespace WelnoVex.Flightsim.TypeConverters
{
    /// <summary>
    /// Shows a bool as "Yes" or "No" and reads those words back.
    /// </summary>
    public class YesNoConverter : BooleanConverter
    {
        /// <summary>
        /// "Yes" for true and "No" for false; other values as the base converter shows them.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is bool)
            {
                return (bool)value ? "Yes" : "No";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// "Yes" and "No" in any case give true and false; other text goes to the base converter.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                if (string.Equals(text.Trim(), "Yes", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                if (string.Equals(text.Trim(), "No", StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
