/*
 * Pushback codes: RIGHT is -2 and BOTH is -1.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum ParkingPushback
    {
        NONE = 0,
        LEFT = 1,
        RIGHT = -2,
        BOTH = -1
    }
}
