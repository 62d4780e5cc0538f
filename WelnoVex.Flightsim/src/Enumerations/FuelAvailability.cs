/*
 * Lists fuel availability states with explicit values, where NO at 0 is the default and YES is 3.
 */
#region Using Directives

using WelnoVex.Flightsim.Common;
using WelnoVex.General;

#endregion

namespace WelnoVex.Flightsim.Enumerations
{
    public enum FuelAvailability
    {
        NO = 0,
        UNKNOWN = 1,
        PRIOR_REQUEST = 2,
        YES = 3
    }
}
