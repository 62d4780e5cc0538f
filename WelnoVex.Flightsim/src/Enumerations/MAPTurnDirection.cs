/*
 * Turn directions with fixed codes: left 0, right 1, NOT_SET 2.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum MAPTurnDirection
    {
        LEFT = 0,

        RIGHT = 1,
        
        NOT_SET = 2
    }
}
