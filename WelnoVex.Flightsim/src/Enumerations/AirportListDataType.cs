/*
 * Lists four levels of airport list data, from Country to Airport.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum AirportListDataType
    {
        Country,
        State,
        City,
        Airport
    }
}
