/*
 * Separator codes. Dat is 124, and the other members fill every code from 0xfede to 0xfefc exactly
 * once, so no two members share a value.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum Separator
    {
        Dat = 124,
        Property = 0xfefa,
        BaseSeparator = 0xfefc,
        FSPoint = 0xfefb,
        FSBoundingBox=0xfef9,
        FSStockStatusRecord=0xfef8,
        AirportDeleteRecord=0xfef7,
        AirportServices=0xfef6,
        SceneryBase=0xfef5,
        Airport=0xfef4,
        SceneryObject=0xfef3,
        Beacon=0xfef2,
        Effect=0xfef1,
        GenericBuilding=0xfef0,
        LibraryObject=0xfeef,
        FuelTrigger=0xfeee,
        Windsock=0xfeed,
        Runway=0xfeec,
        RunwayMarkings=0xfeeb,
        RunwayLighting=0xfeea,
        RunwayExtension=0xfee9,
        RunwayApproachLights=0xfee8,
        RunwayVasi=0xfee7,
        HelperShape=0xfee6,
        PositionMarker=0xfee5,
        Guide=0xfee4,
        Helipad=0xfee3,
        Parking=0xfee2,
        ExclusionRectangle=0xfee1,
        Start=0xfee0,
        /// <summary>
        /// Apron and Vertex hold the two lowest codes, so the hex range has no free code left.
        /// </summary>
        Apron = 0xfedf,
        Vertex = 0xfede
    }
}
