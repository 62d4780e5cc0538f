/*
 * Each non-zero member is a distinct single bit: 32, 64 or 128.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum ApproachLightsPosition
    {
        NONE = 0,
        ENDLIGHT = 32,
        REIL = 64,
        TOUCHDOWN = 128
    }
}
