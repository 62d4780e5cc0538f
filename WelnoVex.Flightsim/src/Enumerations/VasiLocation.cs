/*
 * VASI positions with codes 11 to 14, primary before secondary and left before right.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum VasiLocation
    {
        UNKNOWN = 0,
        PRIMARY_LEFT = 11,
        PRIMARY_RIGHT = 12,
        SECONDARY_LEFT = 13,
        SECONDARY_RIGHT = 14
    }
}
