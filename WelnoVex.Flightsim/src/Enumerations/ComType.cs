/*
 * Values are explicit, so ASOS keeps 13 and AWOS keeps 12 despite their declaration order. UNKNOWN
 * at 0 is the default value.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum ComType
    {
        UNKNOWN = 0,
        ATIS = 1,
        MULTICOM = 2,
        UNICOM = 3,
        CTAF = 4,
        GROUND = 5,
        TOWER = 6,
        CLEARANCE = 7,
        APPROACH = 8,
        DEPARTURE = 9,
        CENTER = 10,
        FSS = 11,
        ASOS = 13,
        AWOS = 12,
        CLEARANCE_PRE_TAXI = 14,
        REMOTE_CLEARANCE_DELIVERY = 15
    }
}
