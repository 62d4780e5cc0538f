/*
 * Lists compile output locations, with WithProject at 0 as the default.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum CompileLocation
    {
        WithProject = 0,
        AddonScenery,
        ToCustomFolder
    }
}
