/*
 * Holds the options for one scenery scan: target version, scan identifier and type, and three
 * switches for what the scan includes.
 */
using WelnoVex.Flightsim.Enumerations;

namespace WelnoVex.Flightsim.Scenery.Scanners
{
    public class SceneryScanArgs
    {
        public FSVersion Version { get; set; }
        public string ScanIdent { get; set; }
        public SceneryScanType ScanType { get; set; }
        public bool IncludePreLoadFiles { get; set; }
        public bool IncludeInActiveSceneryAreas { get; set; }
        public bool IncludeStockFolders { get; set; }
    }
}
