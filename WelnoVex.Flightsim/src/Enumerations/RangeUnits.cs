using System.ComponentModel;

namespace WelnoVex.Flightsim.Enumerations
{
    /// <summary>
    /// The Description text is the display label. Miles is 0 and is the default.
    /// </summary>
    public enum RangeUnits
    {
        /// <summary>
        /// Miles
        /// </summary>
        [Description("Miles")]
        Miles,

        /// <summary>
        /// Kilometers
        /// </summary>
        [Description("Kilometers")]
        Kilometers,

        /// <summary>
        /// Nautical Miles
        /// </summary>
        [Description("Nautical Miles")]
        NauticalMiles
    }
}
