/*
 * Lists line kinds with explicit values, where DASHED_BOUNDARY sits one above BOUNDARY.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum GeopolType
    {
        UNKNOWN = 0x00,
        COASTLINE = 0x40,
        BOUNDARY = 0x80,
        DASHED_BOUNDARY = 0x81
    }
}
