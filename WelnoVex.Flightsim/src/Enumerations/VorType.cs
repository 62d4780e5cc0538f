/*
 * VOR kinds with fixed codes 0 to 5, UNKNOWN first.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum VorType
    {
        UNKNOWN = 0,
        TERMINAL = 1,
        LOW = 2,
        HIGH = 3,
        ILS = 4,
        VOT = 5
    }
}
