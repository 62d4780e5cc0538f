/*
 * Lists boundary altitude kinds, with UNKNOWN at 0 as the default.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum BoundaryAltitudeType
    {
        UNKNOWN,
        AGL,
        MSL,
        UNLIMITED
    }
}
