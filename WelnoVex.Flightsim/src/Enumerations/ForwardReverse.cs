/*
 * Distinguishes FORWARD and REVERSE, numbered 0 and 1.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum ForwardReverse
    {
        FORWARD = 0,
        REVERSE = 1
    }
}
