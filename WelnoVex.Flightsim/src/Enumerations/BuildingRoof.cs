/*
 * Values are explicit and skip 1 to 3 and 5, so UNKNOWN at 0 is the default.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum BuildingRoof
    {
        UNKNOWN = 0,
        FLAT = 4,
        RIDGE = 6,
        PEAKED = 7,
        SLANT = 8
    }
}
