/*
 * Turn codes with fixed values: L 0, R 1, E 2, NOT_SET 3.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum TurnDirection
    {
        L = 0,
        R = 1,
        E = 2,
        NOT_SET = 3
    }
}
