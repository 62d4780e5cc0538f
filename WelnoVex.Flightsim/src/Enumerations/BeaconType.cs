/*
 * Distinguishes CIVILIAN and MILITARY beacons, numbered 0 and 1.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum BeaconType
    {
        CIVILIAN,
        MILITARY
    }
}
