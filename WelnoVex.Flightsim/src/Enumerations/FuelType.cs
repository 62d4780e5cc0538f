/*
 * Values run 0 to 13 with UNKNOWN last, so the default value is AV73, not UNKNOWN.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum FuelType
    {
        AV73 = 0,
        AV87 = 1,
        AV100 = 2,
        AV130 = 3,
        AV145 = 4,
        MOGAS = 5,
        JET = 6,
        JETA = 7,
        JETA1 = 8,
        JETAP = 9,
        JETB = 10,
        JET4 = 11,
        JET5 = 12,
        UNKNOWN = 13

    }
}
