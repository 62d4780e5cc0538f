/*
 * Distinguishes Addon and Stock airports, implicitly numbered 0 and 1.
 */
using System.Resources;

namespace WelnoVex.Flightsim.Enumerations
{
    public enum AirportType
    {
        Addon,
        Stock
    }
}
