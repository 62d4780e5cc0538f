/*
 * Parking kinds with fixed codes. The ramps use 1 to 7, while gates, dock, fuel and vehicle use
 * the negative codes -8 to -3.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum ParkingType
    {
        NONE = 0,
        RAMP_GA = 1,
        RAMP_GA_SMALL = 2,
        RAMP_GA_MEDIUM = 3,
        RAMP_GA_LARGE = 4,
        RAMP_CARGO = 5,
        RAMP_MIL_CARGO = 6,
        RAMP_MIL_COMBAT = 7,
        GATE_SMALL = -8,
        GATE_MEDIUM = -7,
        GATE_HEAVY = -6,
        DOCK_GA = -5,
        FUEL = -4,
        VEHICLE = -3
    }
}
