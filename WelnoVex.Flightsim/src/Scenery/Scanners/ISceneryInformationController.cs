using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.General.Messaging;

namespace WelnoVex.Flightsim.Scenery.Scanners
{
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
    ///    For AirportScanType.ActiveScenery, all XML files present in FS(x)/MyDocuments/Flight Simulator/scenery (P3D Pilots Documents\scenery).cfg
    ///    Each area entry are searched for any bgl files declared under the layers [##] section of
    ///    the configuration file.  Not all layer entries have corresponding bgl files.  In the latter case,
    ///    the bgl files for the subordinate areas containing the same country name is checked in the hope of 
    ///    finding a match.  The search terminates when there are no more bgl files to process or when all 
    ///    search candidates have proved unsuccessful.
    /// </para>
    /// </remarks>
    public interface ISceneryInformationController
    {
        #region Methods

        /// <summary>
        /// Scans the scenery configuration found at the given path.
        /// </summary>
        MessageService Scan(string pathToSceneryCfgFile);

        /// <summary>
        /// Returns the scenery file that holds the airport with this ident.
        /// </summary>
        SceneryFile.SceneryFile FindAirportByIdent(string ident);

        #endregion
    }
}
