/*
 * Weight units, each with a Description attribute holding its display text; Pounds is 0 and
 * therefore the default.
 */
using System.ComponentModel;

namespace WelnoVex.Flightsim.Enumerations
{
    public enum WeightUnits
    {
        /// <summary>
        /// Pounds
        /// </summary>
        [Description("Pounds")]
        Pounds,

        /// <summary>
        /// Kilos
        /// </summary>
        [Description("Kilos")]
        Kilos
    }
}
