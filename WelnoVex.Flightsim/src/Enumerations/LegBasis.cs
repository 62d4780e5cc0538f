/*
 * Selects distance (0) or time (1) as a leg's basis.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum LegBasis
    {
        DISTANCE = 0,
        TIME = 1,
    }
}
