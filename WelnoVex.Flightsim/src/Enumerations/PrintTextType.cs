/*
 * Text output formats, numbered 0 to 4 in declared order.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum PrintTextType
    {
        XML,
        Raw,
        Bgl,
        SDE,
        String
    }
}
