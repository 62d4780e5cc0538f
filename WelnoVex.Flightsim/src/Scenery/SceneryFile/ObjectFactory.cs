/*
 * Turns a record type name plus its raw bytes into the matching scenery object. The enum overload
 * converts its type to a string and hands off to the string overload. That overload swaps an empty
 * name for the type name, then picks one constructor per type name, passing the byte array, start
 * offset and parent along unchanged. Several type names share one class and differ only by the
 * SceneryObjectType they pass in, such as Vor and Ils or the three runway extensions. Runway and
 * TaxiwayPaths also read the global FSEnvironment.TargetVersion at call time, so that setting must
 * be in place before those records are built. A type name with no case, other than Unknown, raises
 * an exception rather than returning null.
 */
using System;
using System.Linq;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryElement;
using WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord;

namespace WelnoVex.Flightsim.Scenery.SceneryFile
{
    /// <summary>
    /// Provides the methods needed to produce SceneryObjects from a BgL file
    /// </summary>
    public static class ObjectFactory
    {
        /// <summary>
        /// Creates a new SceneryObject that is a copy of the name, type and data provided.
        /// </summary>
        /// <param name="newType"></param>
        /// <param name="newName"></param>
        /// <param name="rawData"></param>
        /// <param name="offset"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static SceneryBase New(SceneryObjectType newType, string newName, byte[] rawData, int offset, 
            SceneryBase parent)
        {
            // Enum.ToString yields the member name, so SceneryObjectType.Vor becomes "Vor" and
            // reaches the Vor case below; a value with no defined enum name would format as
            // digits, match no case and throw.
            return New(newType.ToString(), newName, rawData, offset, parent);
        }

        /// <summary>
        /// Creates a new SceneryObject that is a copy of the type and data provided.
        /// </summary>
        /// <param name="newType"></param>
        /// <param name="rawData"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static SceneryBase New(string newType, string newName, byte[] rawData, int offset, SceneryBase parent)
        {
            // If the new object has no assigned name, give it the type
            if (newName.Length == 0) newName = newType;

            // We use a different SOB class for each object type
            switch (newType)
            {
                // Scenery objects
                case "Airport":
                    // Matching is exact and case-sensitive, so "airport" would fall through to the
                    // default branch and throw. newName is non-empty by this point: an empty name
                    // became the type string, and a null name would already have thrown at the
                    // Length check.
                    return new Airport(newName, rawData, offset, parent);
                case "Vor":
                    // Vor and Ils share the Vor class; the second argument is what tells them
                    // apart, and the Ils case further down passes SceneryObjectType.Ils instead.
                    return new Vor(newName, SceneryObjectType.Vor, rawData, offset, parent);
                case "Ndb":
                    return new Ndb(newName, rawData, offset, parent);
                case "Tacan":
                    return new Tacan(newName, rawData, offset, parent);
                case "Marker":
                    return new Marker(newName, rawData, offset, parent);
                case "Boundary":
                    return new Boundary(newName, rawData, offset, parent);
                case "Waypoint":
                    return new Waypoint(newName, rawData, offset, parent);
                case "Geopol":
                    return new Geopol(newName, rawData, offset, parent);
                case "ExclusionRectangle":
                    return new ExclusionRectangle(newName, rawData, offset, parent);
                case "ModelData":
                    // ModelData is the one scenery type here whose name differs from the class it
                    // builds, Model.
                    return new Model(newName, rawData, offset, parent);
                case "SceneryObject":
                    // Inside this namespace a bare SceneryObject would resolve to the imported
                    // sibling namespace, so the class is qualified to reach the type within it.
                    return new SceneryObject.SceneryObject(newName, rawData, offset, parent);
                case "BiasXYZ":
                    return new BiasXYZ(newName, rawData, offset, parent);
                case "Beacon":
                    return new Beacon(newName, rawData, offset, parent);
                case "Effect":
                    return new Effect(newName, rawData, offset, parent);
                case "ExtrusionBridge":
                    return new ExtrusionBridge(newName, rawData, offset, parent);
                case "FlatRoofBuilding":
                    return new FlatRoofBuilding(newName, rawData, offset, parent);
                case "RidgeRoofBuilding":
                    return new RidgeRoofBuilding(newName, rawData, offset, parent);
                case "PeakedRoofBuilding":
                    return new PeakedRoofBuilding(newName, rawData, offset, parent);
                case "SlantRoofBuilding":
                    return new SlantRoofBuilding(newName, rawData, offset, parent);
                case "PyramidalBuilding":
                    return new PyramidalBuilding(newName, rawData, offset, parent);
                case "MultiSidedBuilding":
                    return new MultiSidedBuilding(newName, rawData, offset, parent);

                case "LibraryObject":
                    return new LibraryObject(newName, rawData, offset, parent);
                case "Trigger":
                    return new Trigger(newName, rawData, offset, parent);
                case "FuelTrigger":
                    return new FuelTrigger(newName, rawData, offset, parent);
                case "WeatherTrigger":
                    return new WeatherTrigger(newName, rawData, offset, parent);
                case "AttachedObject":
                    return new AttachedObject(newName, rawData, offset, parent);

                case "Windsock":
                    return new Windsock(newName, rawData, offset, parent);

                // Airport records
                case "Runway":
                    // Runway records get a different element ID when the global target version is
                    // P34; the choice is made per call, so changing TargetVersion between calls
                    // changes which ID later runways receive.
                    AirportElementID runwayID = AirportElementID.Runway;
                    if (WelnoVex.Flightsim.Helpers.FSEnvironment.TargetVersion == FSVersion.P34)
                    {
                        runwayID = AirportElementID.P34Runway;
                    }
                    return new Runway(newName, rawData, offset, parent, runwayID);
                case "Helipad":
                    return new Helipad(newName, rawData, offset, parent);
                case "Start":
                    return new Start(newName, rawData, offset, parent);
                case "Com":
                    return new Com(newName, rawData, offset, parent);
                case "Jetway":
                    return new Jetway(newName, rawData, offset, parent);
                case "BlastFence":
                    // Both fence kinds build the same Fence class; only the SceneryObjectType
                    // passed in differs.
                    return new Fence(newName, SceneryObjectType.BlastFence, rawData, offset, parent);
                case "BoundaryFence":
                    return new Fence(newName, SceneryObjectType.BoundaryFence, rawData, offset, parent);
                case "DeleteAirport":
                    // AirportDelete takes an extra string argument ahead of the offset, unlike its
                    // neighbours, and this factory passes the same literal for it on every call.
                    return new AirportDelete(newName, rawData, "FSX", offset, parent);
                case "DeleteRunway":
                    return new DeleteRunway(newName, rawData, offset, parent);
                case "DeleteStart":
                    return new DeleteStart(newName, rawData, offset, parent);
                case "DeleteFrequency":
                    return new DeleteFrequency(newName, rawData, offset, parent);
                case "Tower":
                    return new Tower(newName, rawData, offset, parent);
                case "TowerObject":
                    // TowerObject has no class of its own and is built exactly like the
                    // SceneryObject case; nothing in this call marks it as belonging to a tower.
                    return new SceneryObject.SceneryObject(newName, rawData, offset, parent);
                case "Services":
                    return new Services(newName, rawData, offset, parent);

                // Airport record elements
                case "OffsetThreshold":
                    // OffsetThreshold, BlastPad and Overrun all become RunwayExtension objects,
                    // told apart only by the type passed in.
                    return new RunwayExtension(newName, SceneryObjectType.OffsetThreshold, rawData, offset, parent);
                case "BlastPad":
                    return new RunwayExtension(newName, SceneryObjectType.BlastPad, rawData, offset, parent);
                case "Overrun":
                    return new RunwayExtension(newName, SceneryObjectType.Overrun, rawData, offset, parent);
                case "ApproachLights":
                    return new ApproachLight(newName, rawData, offset, parent);
                case "Vasi":
                    return new Vasi(newName, rawData, offset, parent);
                case "Ils":
                    return new Vor(newName, SceneryObjectType.Ils, rawData, offset, parent);

                case "GlideSlope":
                    return new GlideSlope(newName, rawData, offset, parent);
                case "DME":
                    return new DME(newName, rawData, offset, parent);
                case "VisualModel":
                    return new VisualModel(newName, rawData, offset, parent);

                // Lighting patterns
                case "RunwayMarkings":
                    // Runway markings and lights are built from the name and parent only; rawData
                    // and offset are not passed, so whatever bytes the caller supplies for these
                    // two types are not read here.
                    return new RunwayMarkings(newName, parent);
                case "RunwayLights":
                    return new RunwayLights(newName, parent);
                
                // RNAV records
                case "Approach":
                    return new Approach(newName, rawData, offset, parent);
                case "ApproachLeg":
                    // The three leg kinds share the Leg class, distinguished by the
                    // SceneryObjectType passed in.
                    return new Leg(newName, SceneryObjectType.ApproachLeg, rawData, offset, parent);
                case "MissedApproachLeg":
                    return new Leg(newName, SceneryObjectType.MissedApproachLeg, rawData, offset, parent);
                case "Transition":
                    return new Transition(newName, rawData, offset, parent);
                case "TransitionLeg":
                    return new Leg(newName, SceneryObjectType.TransitionLeg, rawData, offset, parent);
                case "DmeArc":
                    return new DMEArc(newName, rawData, offset, parent);

                // Taxipath records
                case "TaxiwayPoints":
                    // Collections and their single items are separate type names, so the caller
                    // decides which one is built by the string it passes; the factory does not
                    // inspect the bytes to choose.
                    return new TaxiPointCollection(newName, rawData, offset, parent);
                case "TaxiwayPoint":
                    // Single taxiway point, parking and name records get a fixed 0 as their second
                    // constructor argument, while their collection counterparts take no such
                    // argument.
                    return new TaxiwayPoint(newName, 0, rawData, offset, parent);
                case "TaxiwayParkings":
                    return new TaxiParkingCollection(newName, rawData, offset, parent);
                case "TaxiwayParking":
                    return new TaxiwayParking(newName, 0, rawData, offset, parent);
                case "TaxiwayNames":
                    return new TaxiNameCollection(newName, rawData, offset, parent);
                case "TaxiwayName":
                    return new TaxiwayName(newName, 0, rawData, offset, parent);
                case "TaxiwayPaths":
                    // Same version switch as for runways: with TargetVersion P34 the collection is
                    // given the P34 taxipath element ID instead.
                    AirportElementID taxipathID = AirportElementID.Taxipath;
                    if (WelnoVex.Flightsim.Helpers.FSEnvironment.TargetVersion == FSVersion.P34)
                    {
                        taxipathID = AirportElementID.P34Taxipath;
                    }
                    return new TaxiPathCollection(newName, rawData, offset, parent, taxipathID);
                case "TaxiwayPath":
                    // A single TaxiwayPath gets no element ID argument, so the version check above
                    // only affects the collection.
                    return new TaxiwayPath(newName, rawData, offset, parent);
                case "TaxiwaySigns":
                    return new TaxiSignCollection(newName, rawData, offset, parent);
                case "TaxiwaySign":
                    return new TaxiwaySign(newName, rawData, offset, parent);
                case "Apron":
                    return new Apron(newName, rawData, offset, parent);
                case "Vertex":
                    return new Vertex(newName, rawData, offset, parent);
                case "BiasVertex":
                    return new BiasVertex(newName, rawData, offset, parent);
                case "ApronEdgeLights":
                    return new ApronEdgeLightCollection(newName, rawData, offset, parent);
                case "EdgeLights":
                    return new EdgeLights(newName, rawData, offset, parent);

                // Polylines
                case "Route":
                    // Polyline and boundary geometry records each map one-to-one onto a class of
                    // the same name with the standard argument list.
                    return new Route(newName, rawData, offset, parent);
                case "AltitudeSampleLocation":
                    return new AltitudeSampleLocation(newName, rawData, offset, parent);
                case "PolylineObjectPlacement":
                    return new PolylineObjectPlacement(newName, rawData, offset, parent);
                case "PolylinePoint":
                    return new PolylinePoint(newName, rawData, offset, parent);
                case "BoundaryStart":
                    return new BoundaryStart(newName, rawData, offset, parent);
                case "Arc":
                    return new Arc(newName, rawData, offset, parent);
                case "Line":
                    return new Line(newName, rawData, offset, parent);
                case "Circle":
                    return new Circle(newName, rawData, offset, parent);
                case "Origin":
                    return new Origin(newName, rawData, offset, parent);
                default:
                    // Unknown is matched inside the default branch rather than by its own case,
                    // which behaves the same; it yields an UnknownObject given the raw bytes
                    // instead of failing.
                    if (newType == "Unknown")
                    {
                        return new UnknownObject(newName, rawData, offset, parent);
                    }
                    // Any other name, including an empty or differently cased one, ends here with
                    // a plain Exception carrying the type name, which propagates to the caller
                    // unless caught.
                    throw new Exception("Object type " + newType + " not recognized.  It may not be implemented in this build.");
            }
        }
    }
}
