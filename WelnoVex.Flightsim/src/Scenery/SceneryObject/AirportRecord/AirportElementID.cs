/*
 * Ids of the records inside an airport record, all with fixed codes. The P34 and P35 members take
 * codes above the older ones, from 0x3e up to 0xB0, and each id is distinct.
 */
using System;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
    [Serializable]
    public enum AirportElementID
    {
        Null=0,
        ObjectP35=0x0003,
        Runway=0x0004,
        Start=0x0011,
        Com=0x0012,
        Name=0x0019,
        Taxipoint=0x001A,
        Parking=0x001B,
        Taxipath=0x001C,
        Taxiname=0x001D,
        Waypoint=0x0022,
        Waypoint2=0x002A,
        Approach=0x0024,
        Helipad=0x0026,
        Apron2=0x0030,
        ApronLights=0x0031,
        AirportDelete=0x0033,
        Apron=0x0037,
        BlastFence=0x0038,
        BoundaryFence=0x0039,
        Jetway=0x003a,
        Background=0x003B,
        ParkingX=0x003d,
        TowerObject = 0x0066,
        /// <summary>
        /// The only negative code, -0x01d0 (-464), so it cannot equal any other id here.
        /// </summary>
        NewAFX= -0X01d0,

        P34Runway = 0x003e,
        P34Taxipath = 0x0040,
        Temp = 0x0041,
        P35Taxipoint = 0x00AC,
        P35Parking = 0x00AD,
        P35Taxipath = 0x00AE,
        P35Apron = 0x00AF,
        P35Apron2 = 0x00B0
    }
}
