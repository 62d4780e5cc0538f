/*
 * Weather trigger kinds with fixed codes 0 to 4; UNKNOWN, being 0, is the default value.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    /// <summary>
    /// Weather trigger type
    /// </summary>
    public enum WeatherTriggerType
    {
        UNKNOWN = 0, 
        RIDGE_LIFT = 1, 
        NONDIRECTIONAL_TURBULENCE = 2, 
        DIRECTIONAL_TURBULENCE = 3,
        THERMAL = 4
    }
}
