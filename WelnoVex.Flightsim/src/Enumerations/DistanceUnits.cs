/*
 * Lists distance units with explicit values: Meters 0, Feet 1, NM 2.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum DistanceUnits
    {
        Meters = 0,
        Feet = 1,
        NM = 2
    }
}
