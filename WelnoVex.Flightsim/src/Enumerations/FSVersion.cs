/*
 * Lists version members with explicit, non-consecutive values, where ANY at 61 sits just above
 * P35.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum FSVersion
    {
        UNKNOWN = 0,
        FS9 = 9,
        FSX = 10,
        P32 = 30,
        P33 = 40,
        P34 = 50,
        P35 = 60,
        ANY = 61
    }
}
