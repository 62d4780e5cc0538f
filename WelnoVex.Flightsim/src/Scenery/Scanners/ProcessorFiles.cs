/*
 * Holds two helpers for scanning scenery folders. FileData captures a file's path, size, last
 * write time and stock flag, round-trips them through one pipe-separated line, and IsDifferent
 * compares two snapshots of the same path. FilterStockFiles decides from a simulator version and
 * three include flags whether a scenery file should be scanned. It works from the file's extension
 * and the first three characters of its name.
 */
namespace WelnoVex.Flightsim.Scenery.Scanners
{
    using System.IO;

    using Enumerations;

    public class FileData
    {
        public FileData(FileInfo fileInfo, bool isStock)
        {
            this.FullName = fileInfo.FullName;
            this.Length = fileInfo.Length;
            // LastUpdate is the whole number of seconds between the UTC write time and the fixed
            // reference date; the cast drops any fraction.
            this.LastUpdate = (long)(fileInfo.LastWriteTimeUtc - new System.DateTime(2000, 1, 1)).TotalSeconds;
            this.IsStock = isStock;
        }

        public FileData(string data)
        {
            // Expects the layout Serialize writes, name then time then length then flag; a fourth
            // field other than "T" reads as false, and fewer than four fields or a non-numeric
            // time or length throw.
            var parts = data.Split('|');
            this.FullName = parts[0];
            this.LastUpdate = long.Parse(parts[1]);
            this.Length = long.Parse(parts[2]);
            this.IsStock = parts[3] == "T";
        }

        public string FullName { get; set; }

        public long LastUpdate { get; set; }

        public bool IsStock { get; set; }

        public long Length { get; set; }

        /// <summary>
        /// For example, a stock file a.bgl with LastUpdate 720 and Length 2048 gives
        /// "a.bgl|720|2048|T"; the time comes before the length.
        /// </summary>
        public string Serialize()
        {
            var parts = new string[4];
            parts[0] = this.FullName;
            parts[1] = this.LastUpdate.ToString();
            parts[2] = this.Length.ToString();
            if (this.IsStock)
            {
                parts[3] = "T";
            }
            else
            {
                parts[3] = "F";
            }
            return string.Join("|", parts);
        }

        public bool IsDifferent(FileData test)
        {
            // Snapshots of different paths are never reported as different; for the same path, a
            // change in either time or size counts.
            if (test.FullName != this.FullName)
            {
                return false;
            }
            if (test.LastUpdate != this.LastUpdate || test.Length != this.Length)
            {
                return true;
            }
            return false;
        }
    }

    public class FilterStockFiles
    {
        /// <summary>
        /// Leaves the version at its enum default and all three include flags false.
        /// </summary>
        public FilterStockFiles()
        {
        }

        public FilterStockFiles(
            FSVersion pVersion,
            bool pIncludeAirportFiles,
            bool pIncludeNavaidFiles,
            bool pIncludeObjectFiles)
        {
            this.version = pVersion;
            this.includeAirportFiles = pIncludeAirportFiles;
            this.includeNavaidFiles = pIncludeNavaidFiles;
            this.includeObjectFiles = pIncludeObjectFiles;
        }

        public bool IncludeThisFile(string fullFilePath)
        {
            // Null or empty paths are never included.
            if (string.IsNullOrEmpty(fullFilePath))
            {
                return false;
            }

            var fileInfo = new FileInfo(fullFilePath);
            string extension = fileInfo.Extension.ToLower();
            // Extensions are compared lower-cased, so .BGL and .ADEDIS pass too; any other file is
            // excluded whatever its prefix.
            if (extension != ".bgl" && extension != ".adedis")
            {
                return false;
            }

            // Test the prefix again the include list for the go ahead.
            string test = GetTestPrefix(fileInfo);

            // Otherwise filter based on the prefix.
            switch (this.version)
            {
                case FSVersion.FS9:
                    return FilterFs9File(test);
                case FSVersion.FSX:
                    return FilterFsxFile(test);
                case FSVersion.P32:
                    return FilterP32File(test);
                case FSVersion.P33:
                    return FilterP33File(test);
                case FSVersion.P34:
                    return FilterP34File(test);
                case FSVersion.P35:
                    return FilterP35File(test);
            }

            // A version outside the six listed cases excludes every file.
            return false;
        }

        private string GetTestPrefix(FileInfo fileInfo)
        {
            // The prefix is the first three characters, upper-cased, plus a dot; for example
            // apx12345.bgl gives "APX.". The extension check has already passed, so the name is at
            // least four characters long.
            string fileName = fileInfo.Name;
            // Pick up the first three characters and test those.
            return fileName.Substring(0, 3).ToUpper() + ".";
        }

        private bool FilterP3DFile(string test)
        {
            // These files are excluded in P3D
            if (fsxP3dFilePrefixFailsList.Contains(test))
            {
                return false;
            }
            
            return this.FilterFsxP3DIncludes(test);
        }

        private bool FilterP32File(string test)
        {
            // These files are excluded in P32
            if (fsxP3dFilePrefixFailsList.Contains(test))
            {
                return false;
            }

            return this.FilterFsxP3DIncludes(test);
        }

        private bool FilterP33File(string test)
        {
            // These files are excluded in P33
            if (fsxP3dFilePrefixFailsList.Contains(test))
            {
                return false;
            }

            return this.FilterFsxP3DIncludes(test);
        }

        private bool FilterP34File(string test)
        {
            // These files are excluded in P34
            if (fsxP3dFilePrefixFailsList.Contains(test))
            {
                return false;
            }

            return this.FilterFsxP3DIncludes(test);
        }

        private bool FilterP35File(string test)
        {
            // These files are excluded in P35
            if (fsxP3dFilePrefixFailsList.Contains(test))
            {
                return false;
            }

            return this.FilterFsxP3DIncludes(test);
        }

        private bool FilterFsxFile(string test)
        {
            // These files are excluded in FSX
            if (fsxP3dFilePrefixFailsList.Contains(test))
            {
                return false;
            }

            return this.FilterFsxP3DIncludes(test);
        }

        /// <summary>
        /// APX, NVX and OBX files follow their include flags, and any other prefix that got past
        /// the exclusion list is included; for example apx12345.bgl under FSX with
        /// includeAirportFiles false is rejected here.
        /// </summary>
        private bool FilterFsxP3DIncludes(string test)
        {
            if (test == "APX.")
            {
                return this.includeAirportFiles;
            }
            if (test == "NVX.")
            {
                return this.includeNavaidFiles;
            }
            if (test == "OBX.")
            {
                return this.includeObjectFiles;
            }
            return true;
        }

        /// <summary>
        /// Same scheme as the FSX path, with the FS9 exclusion list and the prefixes AP9, NV9 and
        /// OB9.
        /// </summary>
        private bool FilterFs9File(string test)
        {
            // These files are excluded in FS9
            if (fs9FilePrefixFailsList.Contains(test))
            {
                return false;
            }

            // Otherwise return true if test file is to be included.
            if (test == "AP9.")
            {
                return this.includeAirportFiles;
            }
            if (test == "NV9.")
            {
                return this.includeNavaidFiles;
            }
            if (test == "OB9.")
            {
                return this.includeObjectFiles;
            }
            return true;
        }

        #region Constants

        /// <summary>
        /// Each entry is three characters plus a dot, so a Contains test with a four-character
        /// prefix ending in a dot can only match a whole entry.
        /// </summary>
        const string fs9FilePrefixFailsList = "AB9.AT9.BR9.HL9.HP9.RD9.RR9.ST9.UT9.";

        /// <summary>
        /// Shared by FSX and all four P3D versions; entries are three characters because only a
        /// name's first three are tested, so for example any file whose name starts with IMA is
        /// excluded.
        /// </summary>
        const string fsxP3dFilePrefixFailsList = "BNX.ATX.CVX.DEM.BRX.IMA.POP.AER.TRA.";

        #endregion

        #region Properties

        private readonly FSVersion version;

        public FSVersion Version
        {
            get { return this.version; }
        }

        private readonly bool includeAirportFiles;

        public bool IncludeAirportFiles
        {
            get { return this.includeAirportFiles; }
        }

        private readonly bool includeObjectFiles;

        public bool IncludeObjectFiles
        {
            get { return this.includeObjectFiles; }
        }

        private readonly bool includeNavaidFiles;

        public bool IncludeNavaidFiles
        {
            get { return this.includeNavaidFiles; }
        }

        #endregion
    }
}
