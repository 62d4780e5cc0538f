/*
 * Parking names numbered 0 to 37 in declared order: NONE, plain and compass-point parking, GATE
 * and DOCK, then gates A to Z. No member sets its own value, so inserting one renumbers every
 * member after it.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum ParkingName
    {
        NONE,
        PARKING,
        N_PARKING,
        NE_PARKING,
        E_PARKING,
        SE_PARKING,
        S_PARKING,
        SW_PARKING,
        W_PARKING,
        NW_PARKING,
        GATE,
        DOCK,
        GATE_A,
        GATE_B,
        GATE_C,
        GATE_D,
        GATE_E,
        GATE_F,
        GATE_G,
        GATE_H,
        GATE_I,
        GATE_J,
        GATE_K,
        GATE_L,
        GATE_M,
        GATE_N,
        GATE_O,
        GATE_P,
        GATE_Q,
        GATE_R,
        GATE_S,
        GATE_T,
        GATE_U,
        GATE_V,
        GATE_W,
        GATE_X,
        GATE_Y,
        GATE_Z
    }
}
