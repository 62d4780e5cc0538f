/*
 * Scan scopes numbered 0 to 2: full, stock, add-on.
 */
namespace WelnoVex.Flightsim.Scenery.Scanners
{
    public enum ScanType
    {
        Full,
        Stock,
        Addon
    }
}
