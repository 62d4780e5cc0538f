/*
 * NDB kinds with fixed codes 0 to 3, COMPASS_POINT first.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum NDBType
    {
        COMPASS_POINT = 0,
        MH = 1,
        H = 2,
        HH = 3
    }
}
