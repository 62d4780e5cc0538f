/*
 * Builds the stock-file baseline that StockFileComparer later reads back. The constructor does all
 * the work. It lists the area folders under the simulator's Scenery folder and computes an MD5
 * checksum for each .bgl file in each area's scenery subfolder that passes a version-specific name
 * filter. It then writes the records with protobuf-net to baselineChecksumList.dat in
 * FSEnvironment.VersionFolder. The filter comes from FSEnvironment.TargetVersion, not from the
 * path given. Records store the full directory path, so a later comparison only matches files at
 * the same install location.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using  ProtoBuf;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.General;

namespace WelnoVex.Flightsim.Scenery.Scanners
{
    /// <summary>
    /// This is used to create a baseline MD5 checksum for each stock file.
    /// </summary>
    public class StockBaselineChecksumScanner
    {
        /// <summary>
        /// Reused for each file in turn; it only ever holds the file being read.
        /// </summary>
        private System.IO.FileInfo fileInfo;
        /// <summary>
        /// Filled by ChecksumStock and serialized once all folders are done.
        /// </summary>
        private List<FSStockFileChecksumRecord> checksumList;

        public StockBaselineChecksumScanner(string fsPath)
        {
            checksumList = new List<FSStockFileChecksumRecord>();
            ChecksumStock(fsPath);

            //output to file
            string outputFileName = Path.Combine(FSEnvironment.VersionFolder, "baselineChecksumList.dat");
            // File.Create replaces any existing baseline, so running this constructor again
            // discards the earlier one.
            using (FileStream file = File.Create(outputFileName))
            {
                ProtoBuf.Serializer.Serialize(file, checksumList);
            }
        }

        private void ChecksumStock(string fsPath)
        {
            // An exception here, such as a missing Scenery folder, is not caught and leaves the
            // constructor before anything is written.
            List<string> folderList = GetStockFolderList(fsPath);            
            // GetStockFolderList pads only its own copy of the path, so the trailing separator is
            // ensured again here for building folder paths.
            if (!fsPath.EndsWith(@"\"))
            {
                fsPath += @"\";
            }
            foreach (string shortFolder in folderList)
            {
                // Any folder name beginning with a semicolon is skipped.
                if (!shortFolder.StartsWith(";"))
                {
                    // The file list is always taken from a nested "scenery" subfolder under each
                    // area, e.g. fsPath "C:\FS" and area "Europe" give
                    // "C:\FS\Scenery\Europe\scenery\".
                    string folder = string.Format("{0}Scenery\\{1}\\scenery\\", fsPath, shortFolder);

                    // FSX and P32 to P35 share the FSX filter; every other version goes through
                    // the FS9 filter.
                    if (FSEnvironment.TargetVersion == FSVersion.FSX || FSEnvironment.TargetVersion == FSVersion.P32 ||
                        FSEnvironment.TargetVersion == FSVersion.P33 || FSEnvironment.TargetVersion == FSVersion.P34 ||
                        FSEnvironment.TargetVersion == FSVersion.P35)
                    {
                        ChecksumFsxFolder(folder, shortFolder);
                    }
                    else
                    {
                        ChecksumFs9Folder(folder, shortFolder);
                    }
                }
            }
        }

        private void ChecksumFs9Folder(string folderPath, string shortFolder)
        {
            try
            {
                // Only top-level .bgl files are read. A missing scenery subfolder throws here and
                // is reported by the catch below, after which the next area is processed.
                string[] fileList = System.IO.Directory.GetFiles(folderPath, @"*.bgl",
                    System.IO.SearchOption.TopDirectoryOnly);
                int totalFiles = fileList.Length;

                for (int c = 0; c < totalFiles; c++)
                {
                    fileInfo = new System.IO.FileInfo(fileList[c]);

                    // Names are upper-cased first, so the prefix test ignores case; for example
                    // ab9xyz.bgl is skipped.
                    if (fileInfo.Name.ToUpper().StartsWith("AB9") == true ||
                        fileInfo.Name.ToUpper().StartsWith("BR9") == true ||
                        fileInfo.Name.ToUpper().StartsWith("FL9") == true ||
                        fileInfo.Name.ToUpper().StartsWith("HL9") == true ||
                        fileInfo.Name.ToUpper().StartsWith("HP9") == true ||
                        fileInfo.Name.ToUpper().StartsWith("RD9") == true ||
                        fileInfo.Name.ToUpper().StartsWith("RR9") == true ||
                        fileInfo.Name.ToUpper().StartsWith("ST9") == true ||
                        fileInfo.Name.ToUpper().StartsWith("UT9") == true)
                    {
                        continue;
                    }

                    // FS9 records also store the creation time in UTC, which the FSX path leaves
                    // unset.
                    FSStockFileChecksumRecord record = new FSStockFileChecksumRecord()
                    {
                        Checksum = Common.Common.CalculateMD5(fileList[c]),
                        Folder = fileInfo.DirectoryName,
                        ShortFolder = shortFolder,
                        Length = fileInfo.Length,
                        Name = fileInfo.Name,
                        CreationDate = fileInfo.CreationTimeUtc
                    };
                    checksumList.Add(record);
                }
            }
            catch (Exception e)
            {
                // One failure ends the whole folder, and files not yet read are left out of the
                // baseline.
                MessageBox.Show(e.Message + System.Environment.NewLine + folderPath);
            }
        }

        private void ChecksumFsxFolder(string folderPath, string shortFolder)
        {
            try
            {
                string[] fileList = System.IO.Directory.GetFiles(folderPath, @"*.bgl",
                    System.IO.SearchOption.TopDirectoryOnly);
                int totalFiles = fileList.Length;

                for (int c = 0; c < totalFiles; c++)
                {
                    fileInfo = new System.IO.FileInfo(fileList[c]);

                    // Prefix tests look at the start of the name and Contains tests at any
                    // position; for example MyImageSet.bgl is skipped because it contains IMAGE.
                    if (fileInfo.Name.ToUpper().StartsWith("CVX") == true ||
                        fileInfo.Name.ToUpper().StartsWith("DEM") == true ||
                        fileInfo.Name.ToUpper().StartsWith("BNX") == true ||
                        fileInfo.Name.ToUpper().StartsWith("BRX") == true ||
                        fileInfo.Name.ToUpper().Contains("IMAGE") == true ||
                        fileInfo.Name.ToUpper().Contains("POPULATION") == true ||
                        fileInfo.Name.ToUpper().Contains("AERIAL") == true ||
                        fileInfo.Name.ToUpper().Contains("TRAFFIC") == true ||
                        fileInfo.Name.ToUpper().Contains("_FS_PROPS") == true
                        )
                    {
                        continue;
                    }

                    // This test uses the full path, so BASE anywhere in a folder or file name, in
                    // any case, skips the file.
                    if (fileInfo.FullName.ToUpper().Contains("BASE") == true)
                    {
                        continue;
                    }

                    FSStockFileChecksumRecord record = new FSStockFileChecksumRecord()
                    {
                        Checksum = Common.Common.CalculateMD5(fileList[c]),
                        Folder = fileInfo.DirectoryName,
                        ShortFolder = shortFolder,
                        Length = fileInfo.Length,
                        Name = fileInfo.Name
                    };

                    checksumList.Add(record);
                }
            }
            catch (Exception e)
            {
                // As in the FS9 path, the first failure stops this folder and its remaining files
                // are not recorded.
                MessageBox.Show(e.Message + System.Environment.NewLine + folderPath);
            }
        }

        /// <summary>
        /// This code is replicated in StockFileComparer. Changes may need to be
        /// made in that class also.
        /// </summary>
        /// <param name="fsPath"></param>
        /// <returns></returns>
        private static List<string> GetStockFolderList(string fsPath)        
        {
            if (fsPath.EndsWith(@"\") == false)
            {
                fsPath += @"\";
            }

            // Plain concatenation works because the separator was just ensured, e.g. C:\FS becomes
            // C:\FS\Scenery.
            DirectoryInfo baseInfo = new DirectoryInfo(fsPath + @"Scenery");
            // The search covers all depths, so deeper folders are also listed, by their path
            // below Scenery.
            DirectoryInfo[] folders = baseInfo.GetDirectories("*.*", System.IO.SearchOption.AllDirectories);
            List<string> nameList = new List<string>();

            foreach (DirectoryInfo folder in folders)
            {
                // Folders are skipped by their own name only, compared without case. Their
                // subfolders are still visited: Europe\texture is skipped, but a folder under it
                // is not.
                if (folder.Name.ToLower() == "world" || folder.Name.ToLower() == "base" ||
                    folder.Name.ToLower() == "scenery" || folder.Name.ToLower() == "texture" ||
                    folder.Name.ToLower() == "cities" || folder.Name.ToLower() == "props")
                {
                    continue;
                }

                // The parent test is case-sensitive; C:\FS\Scenery\Europe yields Europe, while
                // C:\FS\Scenery\Europe\Alps yields Europe\Alps.
                if (folder.Parent.Name == "Scenery")
                {
                    nameList.Add(folder.Name);
                }
                else
                {
                    // The whole path below Scenery, so deeper folders keep every level.
                    nameList.Add(folder.FullName.Substring(baseInfo.FullName.Length + 1));
                }
            }

            return nameList;
        }
    }
}
