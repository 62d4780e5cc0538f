/*
 * Sorts an airport's child scenery items by their Type into typed lists, collections and index
 * tables, so callers can reach runways, navaids, taxi points, parkings and paths directly. The
 * constructor records the airport in FSUtil.CurrentAirport and builds every container through
 * initialize. It then walks Airport.Items once, handing items that need unpacking or indexing to
 * private helpers. Only after that walk does sortTaxiPoints order the gathered taxi points by
 * latitude, and processPaths hang each taxi path under its start and end point or parking. Because
 * of this order, a path collection that comes before its points in Airport.Items still links.
 */
using System;
using System.Collections.Generic;
using WelnoVex.Flightsim.Scenery;
using WelnoVex.Flightsim.Helpers;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{    
    public class AirportProperties
    {
        public Airport Airport { get; set; }
        /// <summary>
        /// Each of these collection fields starts as the empty instance made in initialize and is
        /// replaced by the airport's own object when a matching item is met. TaxiPointCollection is
        /// the exception: it keeps its fresh instance and receives the points in latitude order
        /// from sortTaxiPoints.
        /// </summary>
        public ApronEdgeLightCollection ApronEdgeLightCollection;
        public TaxiNameCollection TaxiNameCollection;
        public TaxiParkingCollection TaxiParkingCollection;
        public TaxiPathCollection TaxiPathCollection;
        public TaxiPointCollection TaxiPointCollection;
        public TaxiSignCollection TaxiSignCollection;
        /// <summary>
        /// Lookup by each point's or parking's Index; processPaths resolves PathStart and PathEnd
        /// through these, so they must be filled before it runs.
        /// </summary>
        public Dictionary<int, TaxiwayPoint> TaxiPointIndex;
        public Dictionary<int, TaxiwayParking> TaxiParkingIndex;
        /// <summary>
        /// Pairs of a point's latitude in decimal degrees and the point, used only to build the
        /// ordered TaxiPointCollection.
        /// </summary>
        public List<KeyValuePair<Double, TaxiwayPoint>> TaxipointSortedList;

        public List<Jetway> Jetways;
        public List<Fence> Fences;
        public List<Runway> Runways;
        public List<Start> Starts;
        public List<Helipad> Helipads;
        public List<Com> Comms;
        public List<Approach> Approaches;
        public List<TaxiwayName> TaxiNames;
        public List<TaxiwaySign> TaxiSigns;
        public List<Apron> Aprons;
        public List<EdgeLights> ApronEdgeLights;
        /// <summary>
        /// Non-stock NDB, VOR and waypoint items, plus every ILS child of a runway whether stock or
        /// not; stock NDBs, VORs and waypoints appear only in their typed lists.
        /// </summary>
        public List<SceneryBase> Navaids;
        public List<Waypoint> Waypoints;
        public List<SceneryBase> AirportOther;

        public List<Vor> VorIls;
        public List<Ndb> Ndbs;

        TracerX.Logger logger = TracerX.Logger.GetLogger("SDELib.AirportProperties");
        /// <summary>
        /// Each cast below assumes the item's class matches its Type; a mismatch throws
        /// InvalidCastException out of the constructor.
        /// </summary>
        public AirportProperties(Airport pAirport)
        {
            this.Airport = pAirport;
            FSUtil.CurrentAirport = Airport;
            // initialize must run before the loop, because the cases and helpers Add straight into
            // the lists and dictionaries it creates.
            initialize();

            foreach (SceneryBase item in Airport.Items)
            {
                switch (item.Type)
                {
                    case Enumerations.SceneryObjectType.Jetway:
                        Jetways.Add((Jetway)item);
                        break;
                    case Enumerations.SceneryObjectType.BlastFence:
                        Fences.Add((Fence)item);
                        break;
                    case Enumerations.SceneryObjectType.BoundaryFence:
                        Fences.Add((Fence)item);
                        break;
                    case Enumerations.SceneryObjectType.Runway:
                        runwayProperties(item);
                        break;
                    case Enumerations.SceneryObjectType.Start:
                        Starts.Add((Start)item);
                        break;
                    case Enumerations.SceneryObjectType.Helipad:
                        Helipads.Add((Helipad)item);
                        break;
                    case Enumerations.SceneryObjectType.Com:
                        Comms.Add((Com)item);
                        break;
                    case Enumerations.SceneryObjectType.Approach:
                        Approaches.Add((Approach)item);
                        break;
                    case Enumerations.SceneryObjectType.TaxiwayNames:
                        taxiNameProperties(item);
                        break;
                    case Enumerations.SceneryObjectType.TaxiwayParkings:
                        taxiParkingProperties(item);
                        break;
                    case Enumerations.SceneryObjectType.TaxiwayPaths:
                        // This is an assignment, not a merge: if Airport.Items holds more than one
                        // path collection, only the last is linked by processPaths.
                        TaxiPathCollection = (TaxiPathCollection)item;
                        break;
                    case Enumerations.SceneryObjectType.TaxiwayPoints:
                        taxiPointProperties(item);
                        break;
                    case Enumerations.SceneryObjectType.TaxiwaySigns:
                        TaxiSignCollection = (TaxiSignCollection)item;
                        foreach (SceneryBase lTaxiSign in TaxiSignCollection.Items)
                            TaxiSigns.Add((TaxiwaySign)lTaxiSign);
                        break;
                    case Enumerations.SceneryObjectType.Apron:
                        Aprons.Add((Apron)item);
                        break;
                    case Enumerations.SceneryObjectType.ApronEdgeLights:
                        ApronEdgeLightCollection = (ApronEdgeLightCollection)item;
                        foreach (SceneryBase lApronEdgeLight in ApronEdgeLightCollection.Items)
                            ApronEdgeLights.Add((EdgeLights)lApronEdgeLight);
                        break;
                    case Enumerations.SceneryObjectType.Ndb:
                        if (!item.IsStock)
                            Navaids.Add(item);
                        Ndbs.Add((Ndb)item);
                        break;
                    case Enumerations.SceneryObjectType.Vor:
                        if (!item.IsStock)
                            Navaids.Add(item);
                        VorIls.Add((Vor)item);
                        break;
                    case Enumerations.SceneryObjectType.Waypoint:
                        if (!item.IsStock)
                            Navaids.Add(item);
                        Waypoints.Add((Waypoint)item);
                        break;
                    default:
                        AirportOther.Add(item);
                        break;
                }
            }
            // sortTaxiPoints must come first, because processPaths clears the children of the
            // points in TaxiPointCollection, which stays empty until sortTaxiPoints fills it.
            sortTaxiPoints();
            processPaths();
        }

        /// <summary>
        /// Orders the gathered pairs by latitude and appends their points to TaxiPointCollection;
        /// for latitudes 47.5, 47.2 and 47.9 the points land in the order 47.2, 47.5, 47.9.
        /// List.Sort is not stable, so points with equal latitude may come out in any order.
        /// </summary>
        private void sortTaxiPoints()
        {
            TaxipointSortedList.Sort(taxiPointSortedListCompare);
            foreach (KeyValuePair<Double, TaxiwayPoint> item in TaxipointSortedList)
                TaxiPointCollection.Items.Add(item.Value);
        }

        /// <summary>
        /// Casts every child of a TaxiwayPoints item to TaxiwayPoint and records it in both the
        /// index and the sorted list. Several point collections merge into the same tables, and a
        /// repeated Index throws ArgumentException from Dictionary.Add.
        /// </summary>
        private void taxiPointProperties(SceneryBase item)
        {
            TaxiPointCollection taxiPoints = (TaxiPointCollection)item;
            foreach (SceneryBase taxiPointItem in taxiPoints.Items)
            {
                TaxiwayPoint taxiPoint = (TaxiwayPoint)taxiPointItem;
                TaxiPointIndex.Add(taxiPoint.Index, taxiPoint);
                TaxipointSortedList.Add(new KeyValuePair<Double, TaxiwayPoint>(taxiPoint.Position.Latitude.Decimal, taxiPoint));
            }
        }

        /// <summary>
        /// Keeps the airport's parking collection itself and indexes each parking by Index; a
        /// repeated Index throws ArgumentException.
        /// </summary>
        private void taxiParkingProperties(SceneryBase item)
        {
            TaxiParkingCollection = (TaxiParkingCollection)item;
            foreach (SceneryBase taxiLotItem in TaxiParkingCollection.Items)
            {
                TaxiwayParking taxiParking = (TaxiwayParking)taxiLotItem;
                TaxiParkingIndex.Add(taxiParking.Index, taxiParking);
            }
        }

        private void taxiNameProperties(SceneryBase item)
        {
            TaxiNameCollection = (TaxiNameCollection)item;
            foreach (SceneryBase txi in TaxiNameCollection.Items)
                TaxiNames.Add((TaxiwayName)txi);
        }

        /// <summary>
        /// Adds the runway and also lists each child of Type Ils in both Navaids and VorIls, so ILS
        /// entries sit beside VORs while remaining children of their runway.
        /// </summary>
        private void runwayProperties(SceneryBase item)
        {
            Runways.Add((Runway)item);
            foreach (SceneryBase child in item.Items)
            {
                if (child.Type == Enumerations.SceneryObjectType.Ils)
                {
                    Navaids.Add(child);
                    VorIls.Add((Vor)child);
                }
            }
        }

        /// <summary>
        /// Ascending by latitude key, using Double.CompareTo, which sorts NaN before every number.
        /// </summary>
        private int taxiPointSortedListCompare(KeyValuePair<Double, TaxiwayPoint> a, KeyValuePair<Double, TaxiwayPoint> b)
        {
            return a.Key.CompareTo(b.Key);
        }

        private void initialize()
        {
            ApronEdgeLightCollection = new ApronEdgeLightCollection();
            TaxiNameCollection = new TaxiNameCollection();
            TaxiParkingCollection = new TaxiParkingCollection();
            TaxiPathCollection = new TaxiPathCollection();
            TaxiPointCollection = new TaxiPointCollection();
            TaxiSignCollection = new TaxiSignCollection();

            TaxiPointIndex = new Dictionary<int, TaxiwayPoint>();
            TaxiParkingIndex = new Dictionary<int, TaxiwayParking>();
            TaxipointSortedList = new List<KeyValuePair<Double, TaxiwayPoint>>();

            AirportOther = new List<SceneryBase>();
            Jetways = new List<Jetway>();
            Fences = new List<Fence>();
            Runways = new List<Runway>();
            Starts = new List<Start>();
            Helipads = new List<Helipad>();
            Comms = new List<Com>();
            Approaches = new List<Approach>();
            ApronEdgeLights = new List<EdgeLights>();
            Aprons = new List<Apron>();
            Navaids = new List<SceneryBase>();
            Waypoints = new List<Waypoint>();
            TaxiNames = new List<TaxiwayName>();
            TaxiSigns = new List<TaxiwaySign>();
            VorIls = new List<Vor>();
            Ndbs = new List<Ndb>();

        }

        /// <summary>
        /// Rebuilds the point and parking tree: each path becomes a child of the point at
        /// PathStart, and of the point at PathEnd, or the parking there for PARKING paths. Old
        /// children are cleared first, so a repeated call does not leave duplicate entries.
        /// </summary>
        private void processPaths()
        {
            // Any exception other than a missing key, such as a failed cast of a path item,
            // reaches the outer handler and ends linking without logging, so later paths stay
            // unattached.
            try
            {
                foreach (SceneryBase item in TaxiParkingCollection.Items)
                    item.Items.Clear();
                foreach (SceneryBase item in TaxiPointCollection.Items)
                    item.Items.Clear();
                //--- insert all taxiway paths into the tree
                foreach (TaxiwayPath item in TaxiPathCollection.Items)
                {
                    try
                    {
                        // Example: a PARKING path from 3 to 7 is added to TaxiPointIndex[3] and
                        // TaxiParkingIndex[7]; any other type with the same ends goes to points 3
                        // and 7.
                        TaxiPointIndex[item.PathStart].Items.Add(item);
                        if (item.PathType == Enumerations.TaxiPathType.PARKING)
                            TaxiParkingIndex[item.PathEnd].Items.Add(item);
                        else
                            TaxiPointIndex[item.PathEnd].Items.Add(item);
                    }
                    catch (KeyNotFoundException e)
                    {
                        // A missing end key after a found start leaves the path attached to its
                        // start only; the loop then moves on to the next path.
                        logger.Warn("Taxi path ", item.PathStart, " -> ", item.PathEnd, " refers to a missing point: ", e.Message);
                    }
                }
            }
            catch (Exception)
            {
            }

        }


    }
}
