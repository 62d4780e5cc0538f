/*
 * Surface query choices with fixed codes: default 0, none 1, elevation and type 2.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum PathSurfaceQueryType
    {
        DEFAULT = 0,
        NONE = 1,
        ELEVATION_AND_TYPE = 2
    }
}
