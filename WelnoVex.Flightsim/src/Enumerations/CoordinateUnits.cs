/*
 * Each member carries a Description attribute whose text matches its name.
 */
using System.ComponentModel;

namespace WelnoVex.Flightsim.Enumerations
{
    public enum CoordinateUnits
    {
        [DescriptionAttribute("Decimal")]
        Decimal,

        [DescriptionAttribute("DDM")]
        DDM
    }
}
