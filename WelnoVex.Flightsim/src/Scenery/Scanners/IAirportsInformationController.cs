using System.Collections.Generic;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Types;
using WelnoVex.General.Messaging;

namespace WelnoVex.Flightsim.Scenery.Scanners
{
    /// <summary>
    /// Receives a message when a folder is not found.
    /// </summary>
    public delegate void FolderNotFoundDelegate(string message);

    /// <summary>
    /// Provides scanning and searching services for the following Section IDs:
    /// CVX, DEM, LANDCLASS, WATERCLASS, REGIONS, POPULATION, SCN_AIRPORT_SUMMARY.
    /// Prefix these with "45_". 
    /// </summary>
    /// <remarks>
    /// <para>
    ///    For AirportScanType.ActiveLayout, all data necessary is found in {FS}\Official\scenery.cfg.
    /// </para>
    /// <para>
    ///    For AirportScanType.ActiveScenery, all XML files present in FS(x)/MyDocuments/Flight Simulator/scenery.cfg
    ///    Each area entry are searched for any bgl files declared under the layers [##] section of
    ///    the configuration file.  Not all layer entries have corresponding bgl files.  In the latter case,
    ///    the bgl files for the subordinate areas containing the same country name is checked in the hope of 
    ///    finding a match.  The search terminates when there are no more bgl files to process or when all 
    ///    search candidates have proved unsuccessful.
    /// </para>
    /// </remarks>
    public interface IAirportsInformationController
    {
        #region Methods

        /// <summary>
        /// Both Scan overloads return a MessageService carrying the scan outcome.
        /// </summary>
        MessageService Scan(string pathToSceneryCfgFile);

        /// <summary>
        /// The two flags narrow the search to active areas and can exclude pre-load files.
        /// </summary>
        List<FSAirportInformationRecord> FindFilesContainingIdent(string ident, bool showOnlyActiveAreas, bool ignorePreLoadFiles);

        /// <summary>
        /// The flags restrict the list to duplicated idents, to active areas, or to non-pre-load
        /// files.
        /// </summary>
        List<string> ListOfIdents(bool returnOnlyIdentsWithDuplicates, bool returnOnlyIdentsInActiveSceneryAreas, bool ignorePreLoadFiles);

        MessageService Scan(object p);

        #endregion
    }
}
