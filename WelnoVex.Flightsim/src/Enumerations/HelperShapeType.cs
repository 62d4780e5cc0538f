/*
 * Lists helper shape kinds, implicitly numbered 0 to 7.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum HelperShapeType
    {
        Rectangle,
        Square,
        Ellipse,
        Circle,
        Triangle,
        Polygon,
        Arc,
        EllipticArc
    }
}
