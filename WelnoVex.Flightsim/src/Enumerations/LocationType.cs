/*
 * Four location kinds, numbered 0 to 3: none, coordinates with altitude, coordinates alone, then
 * with heading.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum LocationType
    {
        None,
        CoordAlt,
        Coord,
        CoordAltHeading
    }
}
