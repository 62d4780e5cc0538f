/*
 * Decides from the first three letters of a scenery file name whether a stock file is scanned,
 * whether it can hold stock scenery objects and whether it holds stock airports. Each call picks
 * the FSX/P3D or the FS9 rules from FSEnvironment.FsxBased. The prefix is upper-cased and given a
 * trailing dot, then searched for in a dot-separated list, so "obx01234.bgl" becomes "OBX." and
 * matches. The second constructor copies the scan settings from a SceneryScanArgs.
 */
using System;
using System.Linq;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;

namespace WelnoVex.Flightsim.Scenery.Scanners
{
    public class ScanFileFilter
    {
        /// <summary>
        /// Prefixes that FileIsValidStockFile rejects; every entry ends in a dot, so a search for
        /// "AP9." matches one whole entry.
        /// </summary>
        private const string fs9FilePrefixFailsList = "AB9.AP9.AT9.BR9.HL9.HP9.NV9.OB9.RD9.RR9.ST9.UT9.";
        private const string fsxP3dFilePrefixFailsList = "BNX.APX.NVX.OBX.ATX.CVX.DEM.BRX.IMA.POP.AER.TRA.";

        /// <summary>
        /// Prefixes that FileIsValidForStockSceneryObjects accepts, in the same dotted form as the
        /// fail lists.
        /// </summary>
        private const string fs9FileGoodForStockSceneryObjectsList = "NV9.OB9.";
        private const string fsxP3dFileGoodForStockSceneryObjectsList = "NVX.OBX.";

        public ScanFileFilter(){
            ReferencePoint = new FSPoint();
        }

        public ScanFileFilter(SceneryScanArgs args)
        {
            this.Version = args.Version;
            this.ScanIdent = args.ScanIdent;
            this.ScanType = args.ScanType;
            this.IncludePreLoadFiles = args.IncludePreLoadFiles;
            this.IncludeInActiveSceneryAreas = args.IncludeInActiveSceneryAreas;
            this.IncludeStockFolders = args.IncludeStockFolders;
            ReferencePoint = new FSPoint();
        }

        public bool FileIsValidStockFile(string filename)
        {
            // The name must be at least three characters long or Substring throws; for example
            // "ap9xxxx.bgl" gives "AP9.", which is in the FS9 fail list, so the file is rejected.
            string filePrefix = filename.Substring(0,3).ToUpper() + ".";
            if (FSEnvironment.FsxBased)
                return !fsxP3dFilePrefixFailsList.Contains(filePrefix);
            else
                return !fs9FilePrefixFailsList.Contains(filePrefix);
        }

        public bool FileIsValidForStockSceneryObjects(string filename)
        {
            string filePrefix = filename.Substring(0, 3).ToUpper() + ".";
            if (FSEnvironment.FsxBased)
                return fsxP3dFileGoodForStockSceneryObjectsList.Contains(filePrefix);
            else
                return fs9FileGoodForStockSceneryObjectsList.Contains(filePrefix);
        }


        /// <summary>
        /// Unlike the two list checks, this one does not upper-case the name and is case-sensitive:
        /// under FSX/P3D only names starting "APX" count, while under FS9 any name starting "AP"
        /// does.
        /// </summary>
        public bool FileContainsStockAirports(string name)
        {
            if (FSEnvironment.FsxBased)
            {
                if (name.StartsWith("APX"))
                    return true;
            }
            else
            {
                if (name.StartsWith ("AP"))
                    return true;
            }

            return false;
        }


        public FSVersion Version { get; set; }
        public SceneryScanType ScanType { get; set; }
        public string ScanIdent { get; set; }
        public FSPoint ReferencePoint { get; set; }

        public bool IncludePreLoadFiles { get; set; }
        public bool IncludeInActiveSceneryAreas { get; set; }
        public bool IncludeStockFolders { get; set; }



        /// <summary>
        /// False only for an Airports scan; every other SceneryScanType includes scenery objects.
        /// </summary>
        private bool IncludeSceneryObjects
        {
            get
            {
                if (ScanType == SceneryScanType.Airports)
                    return false;
                else
                    return true;
            }
        }
    }
}
