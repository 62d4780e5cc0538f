/*
 * Section type codes, taken from the first dword of each BGL section pointer and cast to this type
 * by SceneryFile. Codes without a decoder there, including values not listed here, are logged as
 * not decoded.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryFile
{
    public enum SceneryElementID
    {
        Airport = 0x0003,
        VorIls = 0x0013,
        Ndb = 0x0017,
        Marker = 0x0018,
        Boundary = 0x0020,
        Waypoint = 0x0022,
        Geopol = 0x0023,
        /// <summary>
        /// Records in this section are split by their word id into scenery objects, taxiway signs,
        /// bridges and unknown kinds.
        /// </summary>
        SceneryObject = 0x0025,
        NameList = 0x0027,
        VorIcaoIndex = 0x0028,
        NdbIcaoIndex = 0x0029,
        WaypointIcaoIndex = 0x002A,
        ModelData = 0x002B,
        AirportSummary = 0x002C,
        Exclusion = 0x002e,
        Timezone = 0x002f,
        CVX=0x0065,
        DEM=0x0067,
        Landclass=0x0068,
        Waterclass=0x0069,
        Regions=0x006A,
        Population=0x006C,
        Seasons=0x0078,
        LCLookup=0x006f,
        AirportSummaryP35 = 0x00AA,

        Tacan=0x00A0
    }
}
