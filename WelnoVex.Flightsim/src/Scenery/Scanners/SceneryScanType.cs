/*
 * Scan targets: airports, scenery, or both in one or two passes.
 */
namespace WelnoVex.Flightsim.Scenery.Scanners
{
    public enum SceneryScanType
    {
        Airports,
        Scenery,
        BothOnePass,
        BothTwoPass
    }
}
