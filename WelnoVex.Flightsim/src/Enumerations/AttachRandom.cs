/*
 * Lists three AttachRandom options, with ALWAYS_DISPLAY at 0 as the default.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum AttachRandom
    {
        ALWAYS_DISPLAY,
        PURE_RANDOM,
        LOCATION_RANDOM,
    }
}
