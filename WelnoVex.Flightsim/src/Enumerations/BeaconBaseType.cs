/*
 * Lists three beacon base kinds, implicitly numbered 0 to 2.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum BeaconBaseType
    {
        AIRPORT, SEA_BASE, HELIPORT
    }
}
