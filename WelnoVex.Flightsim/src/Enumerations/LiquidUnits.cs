using System.ComponentModel;

namespace WelnoVex.Flightsim.Enumerations
{
    /// <summary>
    /// The Description text is the display label and can change freely. The implicit values 0 to 2
    /// cannot change without altering stored settings.
    /// </summary>
    public enum LiquidUnits
    {
        /// <summary>
        /// US Gallons
        /// </summary>
        [Description("US Gallons")]
        USGallons,

        /// <summary>
        /// Imperial Gallons
        /// </summary>
        [Description("Imperial Gallons")]
        ImperialGallons,

        /// <summary>
        /// Litres
        /// </summary>
        [Description("Litres")]
        Liters
    }
}
