using System;
using System.Collections.Generic;
using System.Linq;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Helpers
{
    public static class FSGlobal
    {
      static Dictionary<Guid, FSLibraryObjectRecord> stockObjectList;
      public static Dictionary<string, FSNameRecord> StockAirportList;      
      public static List<FSComRecord> StockComList;
      /// <summary>
      /// Fix entries are kept as raw byte arrays, while the other stock lists hold typed records.
      /// </summary>
      public static List<byte[]> StockFixList;
      public static Dictionary<string, FSNavRecord> StockNavaidList;
      public static Dictionary<string, FSWaypointRecord> StockWaypointList;

      static FSGlobal()
      {
        stockObjectList = new Dictionary<Guid, FSLibraryObjectRecord>();
        StockAirportList = new Dictionary<string, FSNameRecord>();
        StockComList = new List<FSComRecord>();
        StockFixList = new List<byte[]>();
        StockNavaidList = new Dictionary<string, FSNavRecord>();
        StockWaypointList = new Dictionary<string, FSWaypointRecord>();
        // Set to false explicitly; the other value-typed settings keep their default of zero or
        // false.
        SkipRoutesDecompile = false;
      }

      public static SceneryBase[] CurrentSceneryFileSceneryObjectsList ()
      {
        List<SceneryBase> objects = new List<SceneryBase> ();
        
        // Walks FSEnvironment.SceneryFile.Items and keeps only airports and markers, in their
        // original order; each call returns a new array, so changing it leaves the scenery file
        // untouched.
        foreach (SceneryBase entry in FSEnvironment.SceneryFile.Items)
        {
          switch (entry.Type)
          {
            case Enumerations.SceneryObjectType.Airport:
            case Enumerations.SceneryObjectType.Marker:
            {
              objects.Add (entry);
            }
              break;
          }
        }

        return objects.ToArray ();
      }

      public static Dictionary<Guid, FSLibraryObjectRecord> StockObjectList
      {
        get { return stockObjectList; }
        set { stockObjectList = value; }
      }

      public static int MakeApronSteps { get; set; }
      public static bool DrawDetailedFootprints { get; set; }
      public static bool SkipRoutesDecompile { get; set; }
      public static SceneryFile SceneryFile { get; set; }

      /// <summary>
      /// Not created in the static constructor, so it stays null until assigned.
      /// </summary>
      public static Dictionary<string, double> ParkingRadiusDictionary { get; set; }
      public static double CoLocatedOffsetAllowed { get; set; }
    }
}
