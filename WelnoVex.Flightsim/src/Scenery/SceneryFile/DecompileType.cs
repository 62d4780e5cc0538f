/*
 * Section scope for SceneryFile reads: Full takes every section, the others one group.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryFile
{
    public enum DecompileType
    {
        Full,
        AirportScan,
        Models,
        SceneryObjects
    }
}
