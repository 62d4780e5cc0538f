/*
 * Shape polygon kinds with fixed codes 0 to 10, named in lower camel case.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum ShapePolyType
    {
        exclusion = 0,
        airportBounds = 1,
        waterPoly = 2,
        landclassPoly = 3,
        gpsPoly = 4,
        stream = 5,
        shoreline = 6,
        road = 7,
        freeway = 8,
        railway = 9,
        utility = 10
    }
}
