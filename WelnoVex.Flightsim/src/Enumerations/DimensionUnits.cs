/*
 * Each member carries a Description attribute whose text matches its name.
 */
using System.ComponentModel;

namespace WelnoVex.Flightsim.Enumerations
{
    public enum DimensionUnits
    {
        [DescriptionAttribute("Meters")] Meters, [DescriptionAttribute("Feet")] Feet
    }
}
