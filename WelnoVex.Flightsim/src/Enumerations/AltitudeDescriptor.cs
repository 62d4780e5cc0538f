/*
 * Lists altitude descriptor codes, with NOT_SET at 0 as the default.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum AltitudeDescriptor
    {
        NOT_SET, A, PLUS, MINUS, B, C, G, H, I, J, V, SPACE
    }
}
