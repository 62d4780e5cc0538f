/*
 * Values rise from NONE at 0 to HIGH at 3, so numeric order follows level order.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum EdgeLightValue
    {
        NONE = 0,
        LOW = 1,
        MEDIUM = 2,
        HIGH = 3
    }
}
