/*
 * Lists helipad kinds with explicit values, where NONE at 0 is the default.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum HelipadType
    {
        NONE = 0,
        H = 1,
        SQUARE = 2,
        CIRCLE = 3,
        MEDICAL = 4,
    }
}
