/*
 * Approach leg groups numbered 0 to 2: approach, missed approach, transition.
 */
namespace WelnoVex.Flightsim.Types
{
    public enum FSApproachLegType
    {
        Approach,
        MissedApproach,
        Transition
    }
}
