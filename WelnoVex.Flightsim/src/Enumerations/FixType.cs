/*
 * NOT_SET gets 0 implicitly and is the default. The explicit values skip 1, 7 and 10, and
 * declaration order differs from numeric order.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum FixType
    {
        NOT_SET,
        //Fix codes
        VOR = 2,
        NDB = 3,
        TERMINAL_NDB = 4,
        WAYPOINT = 5,
        TERMINAL_WAYPOINT = 6,
        LOCALIZER = 8,
        RUNWAY = 9,

        COURSE_TO_DIST = 13,
        COURSE_TO_ALT = 12,
        HEADING_TO_ALT = 14,
        MANUAL_TERMINATION = 11
    }
}
