/*
 * Internal object kinds numbered 0 to 17 in declared order; inserting a member renumbers all those
 * after it.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    internal enum ObjectType
    {
        Beacon,
        Effect,
        GenericBuilding,
        LibraryObject,
        Trigger,
        Windsock,
        ModelData,
        ExclusionRectangle,
        TimeZone,
        ExtrusionBridge,
        Airport,
        Vor,
        Ndb,
        Marker,
        Waypoint,
        Geopol,
        Boundary,
        NameList
    }
}
