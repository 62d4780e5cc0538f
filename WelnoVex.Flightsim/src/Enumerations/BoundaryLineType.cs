/*
 * Lists boundary segment kinds, with UNKNOWN at 0 as the default.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum BoundaryLineType
    {
        UNKNOWN,
        START,
        LINE,
        ORIGIN,
        ARC_CLOCKWISE,
        ARC_COUNTER_CLOCKWISE,
        CIRCLE
    }
}
