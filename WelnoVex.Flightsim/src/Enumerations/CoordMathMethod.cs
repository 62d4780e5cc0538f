/*
 * Lists calculation method options, implicitly numbered 0 to 3.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum CoordMathMethod
    {
        ApproxSpherical,
        Geodesy,
        GeoFramework,
		FS9,
    }
}
