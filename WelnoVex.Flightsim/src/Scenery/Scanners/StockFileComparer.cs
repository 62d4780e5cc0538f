/*
 * Compares the current stock scenery with the baseline written by StockBaselineChecksumScanner and
 * sorts the differences into new, missing, size-changed and content-changed files. The constructor
 * loads baselineChecksumList.dat into a dictionary keyed by full path. Scan then walks the same
 * area folders with the same version-specific filters, and ProcessFile looks up each file and sets
 * Matched on the baseline record it finds. After the walk, baseline records never matched are
 * reported as missing, and the Output property turns the four lists into a text report. Progress
 * is raised for each compared file, and ProgressCompleted once Scan finishes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using ProtoBuf;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Types;
using WelnoVex.General;
using WelnoVex.Flightsim.Helpers;

namespace WelnoVex.Flightsim.Scenery.Scanners
{
    /// <summary>
    /// This takes the file MD5 checksums of a current simulator stock folder
    /// and compare with the stock file checksums than originate from when a
    /// user installed the simulator. For any differences, information is output
    /// by this class.
    /// </summary>
    public class StockFileComparer
    {
        /// <summary>
        /// Passed to GC.GetTotalMemory; when true, each memory reading forces a full collection
        /// first.
        /// </summary>
        private bool minimizeMemory = false; //default false. changes during testing of effect on cpu load
        /// <summary>
        /// Indented text built from forwarded log entries; Scan resets it.
        /// </summary>
        private string log;
        private System.IO.FileInfo fileInfo;
        private List<FSStockFileChecksumRecord> baseList;
        /// <summary>
        /// Keyed by the lower-cased full path of each baseline file; ProcessFile looks files up by
        /// their lower-cased FullName.
        /// </summary>
        private Dictionary<string, FSStockFileChecksumRecord> baseDictionary;
        private List<string> output;
        /// <summary>
        /// Each entry in these four lists is a folder and a file name joined by two spaces; Output
        /// reads them.
        /// </summary>
        private List<string> newFiles;
        private List<string> missingFiles;
        private List<string> sizeChangedFiles;
        private List<string> contentChangedFiles;

        public event SceneryFile.LogEventHandler LogEntry;
        public event SceneryFile.ProgressHandler Progress;
        public event SceneryFile.ProgressHandler ProgressCompleted;

        /// <summary>
        /// Adds the entry to log, indented three spaces per level (level 2 gives six spaces), then
        /// raises LogEntry again at level 0. Application.DoEvents first lets the Windows Forms
        /// message loop run, so the interface can update during a long scan.
        /// </summary>
        private void OnSceneryFileLogEntry(
            object sender,
            SceneryFile.LogEventArgs e)
        {
            Application.DoEvents();
            log += new String(' ', e.Level * 3) +
               e.Message + System.Environment.NewLine;
            OnLogEntry(0, e.Message);
        }


        public StockFileComparer(bool pMinimizeMemory)
        {
            baseList = new List<FSStockFileChecksumRecord>();
            baseDictionary = new Dictionary<string, FSStockFileChecksumRecord>();

            output = new List<string>();
            newFiles = new List<string>();
            missingFiles = new List<string>();
            sizeChangedFiles = new List<string>();
            contentChangedFiles = new List<string>();

            // Throws if the baseline file is absent, so StockBaselineChecksumScanner must already
            // have run for the current version folder.
            using (FileStream file = File.OpenRead(Path.Combine(FSEnvironment.VersionFolder, "baselineChecksumList.dat")))
            {
                this.baseList = Serializer.Deserialize<List<FSStockFileChecksumRecord>>(file);
            }

            foreach (FSStockFileChecksumRecord file in baseList)
            {
                // Keyed by the lower-cased full path, so the same name in different folders gives
                // different entries.
                this.baseDictionary.Add(Path.Combine(file.Folder, file.Name).ToLower(), file);
            }

            minimizeMemory = pMinimizeMemory;
        }

        /// <summary>
        /// Only log is reset; the four result lists and the Matched flags are not, so a second Scan
        /// on the same instance adds to what the first one left.
        /// </summary>
        public void Scan(string fsPath)
        {
            log = string.Empty;
            ScanStock(fsPath);
            // Raised after the walk, even when some folders failed and were reported by message
            // box.
            OnProgressCompleted();                        
        }

        private void ScanStock(string fsPath)
        {
            List<string> folderList = GetStockFolderList(fsPath);
            if (!fsPath.EndsWith(@"\"))
            {
                fsPath += @"\";
            }
            foreach (string shortFolder in folderList)
            {
                // Folder names starting with a semicolon are skipped, as in the baseline scan.
                if (!shortFolder.StartsWith(";"))
                {
                    // Builds the same path as StockBaselineChecksumScanner.
                    string folder = string.Format("{0}Scenery\\{1}\\scenery\\", fsPath, shortFolder);

                    
                    // This version test must match the baseline scanner's, or files filtered out
                    // there would show up here as new.
                    if (FSEnvironment.TargetVersion == FSVersion.FSX || FSEnvironment.TargetVersion == FSVersion.P32 ||
                        FSEnvironment.TargetVersion == FSVersion.P33 || FSEnvironment.TargetVersion == FSVersion.P34 ||
                        FSEnvironment.TargetVersion == FSVersion.P35)
                    {
                        ProcessFsxFolder(folder);
                    }
                    else
                    {
                        ProcessFs9Folder(folder);
                    }
                }
            }

            // Runs after every folder is processed. A baseline record left unmatched means no
            // current file had its path, such as a deleted or renamed file.
            foreach (KeyValuePair<string, FSStockFileChecksumRecord> entry in baseDictionary)
            {
                if (entry.Value.Matched == false)
                {
                    // Missing entries use the short area folder, while new entries use the full
                    // directory.
                    missingFiles.Add(entry.Value.ShortFolder + "  " + entry.Value.Name);
                }
            }
        }

        private void ProcessFs9Folder(string folderPath)
        {
            try
            {
                string[] fileList = System.IO.Directory.GetFiles(folderPath, @"*.bgl",
                    System.IO.SearchOption.TopDirectoryOnly);
                int totalFiles = fileList.Length;

                // Skipped files still count in totalFiles and c, so progress can jump. Because c
                // starts at 0, the last file reports one less than the total.
                for (int c = 0; c < totalFiles; c++)
                {
                    fileInfo = new System.IO.FileInfo(fileList[c]);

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

                    // Progress is raised before the file is compared, with c as the value; for the
                    // fourth of 40 files the status reads the name, then 3/40, then the memory
                    // figure.
                    OnProgressEvent(0, totalFiles, c, string.Format("{0} {1}/{2},  Mem: {3} ", fileInfo.Name, c, totalFiles, this.ApproximateUsedMemory));
                    ProcessFile(fileInfo);                   
                }
            }
            catch (Exception e)
            {
                // A failure stops the rest of this folder; any of its remaining files that are in
                // the baseline stay unmatched and so are listed as missing.
                MessageBox.Show(e.Message + System.Environment.NewLine + folderPath);
            }
        }

        private void ProcessFsxFolder(string folderPath)
        {
            try
            {
                string[] fileList = System.IO.Directory.GetFiles(folderPath, @"*.bgl",
                    System.IO.SearchOption.TopDirectoryOnly);
                int totalFiles = fileList.Length;

                for (int c = 0; c < totalFiles; c++)
                {
                    fileInfo = new System.IO.FileInfo(fileList[c]);

                    // Same exclusions as the FSX baseline scan; a file excluded there has no
                    // baseline record and would otherwise be listed as new.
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

                    // Full-path test, case-insensitive, as in the baseline scanner.
                    if (fileInfo.FullName.ToUpper().Contains("BASE") == true)
                    {
                        continue;
                    }                                                            

                    OnProgressEvent(0, totalFiles, c, string.Format("{0} {1}/{2},  Mem: {3}", fileInfo.Name, c, totalFiles, this.ApproximateUsedMemory));
                    ProcessFile(fileInfo); 
                   
                }
            }
            catch (Exception e)
            {
                // As in the FS9 path, baseline files after the failure are left unmatched and
                // reported as missing.
                MessageBox.Show(e.Message + System.Environment.NewLine + folderPath);
            }
        }


        /// <summary>
        /// Sorts one file into exactly one outcome: new if its path is not in the baseline, size
        /// changed if the lengths differ, content changed if the MD5 differs, otherwise unchanged.
        /// Every outcome except new sets Matched, so the record is not reported as missing.
        /// </summary>
        private void ProcessFile(System.IO.FileInfo fileInfo)
        {
            //does the file exist in the baseline list?
            FSStockFileChecksumRecord baselineRecord;
            // baselineRecord stays null for an unknown name; the ContainsKey check below returns before baselineRecord is
            // used.
            this.baseDictionary.TryGetValue(fileInfo.FullName.ToLower(), out baselineRecord);

            if (this.baseDictionary.ContainsKey(fileInfo.FullName.ToLower()) == false)
            {
                newFiles.Add(fileInfo.DirectoryName + "  " + fileInfo.Name);
                return;
            }

            //is the file size different
            if (fileInfo.Length != baselineRecord.Length)
            {
                baselineRecord.Matched = true; //to prevent from showing as a missing file test
                sizeChangedFiles.Add(baselineRecord.ShortFolder + "  " + baselineRecord.Name);           
                return; 
            }

            //test the md5 checksum as it could be a complete rewrite that is smaller than the file we are scanning
            //this is the most common problem with developers writing over the top of files they shouldn't with editing tools.
            string fileChecksum = Common.Common.CalculateMD5(fileInfo.FullName);
            if (fileChecksum != baselineRecord.Checksum)
            {
                baselineRecord.Matched = true; //to prevent from showing as a missing file
                contentChangedFiles.Add(baselineRecord.ShortFolder + "  " + baselineRecord.Name);                
            }
            else baselineRecord.Matched = true;              
        }

        /// <summary>
        /// Push the onLogEntry event to any subscribers.
        /// </summary>
        /// <param name="level"></param>
        /// <param name="message"></param>
        private void OnLogEntry(int level, string message)
        {
            SceneryFile.LogEventArgs e = new SceneryFile.LogEventArgs();
            e.Level = level;
            e.Message = message;
            if (LogEntry != null)
            {
                LogEntry(this, e);
            }
        }

        /// <summary>
        ///  This is for debugging only to measure effect of GC.Collect calls on performance
        /// </summary>
        private string ApproximateUsedMemory
        {
            // GetTotalMemory returns bytes, and integer division by 1,000,000 drops the remainder,
            // so 2,750,000 bytes shows as 2Mb.
            get { return (System.GC.GetTotalMemory(minimizeMemory)/1000000).ToString()  + "Mb"; }
        }

        /// <summary>
        /// Push the onProgress event to any subscribers. This is for
        /// the user interface to show a progress bar telling the user
        /// how long a particular process will take that is underway.
        /// </summary>
        /// <param name="minimum"></param>
        /// <param name="maximum"></param>
        /// <param name="value"></param>
        /// <param name="status"></param>
        private void OnProgressEvent(int minimum, int maximum, int value, string status)
        {            
            // Title is always Progress; the caller supplies the range and the status.
            SceneryFile.ProgressEventArgs e = new SceneryFile.ProgressEventArgs();
            e.Title = "Progress";
            e.Minimum = minimum;
            e.Maximum = maximum;

            // The value is clamped to the range before subscribers receive it.
            if (value < minimum)
            {
                value = minimum;
            }

            // For example, minimum 0, maximum 40 and value 45 send 40.
            if (value > maximum)
            {
                value = maximum;
            }

            e.Value = value;

            e.Status = status;
            
            if (Progress != null)
            {
                Progress(this, e);
            }
        }

        /// <summary>
        /// Push the onProgressCompleted event to any subscribers.
        /// </summary>
        private void OnProgressCompleted()
        {
            // Sent with a new empty argument object, so subscribers get no counts from it.
            SceneryFile.ProgressEventArgs e = new SceneryFile.ProgressEventArgs();
            if (ProgressCompleted != null)
            {
                ProgressCompleted(this, e);
            }
        }

        /// <summary>
        /// This code is replicated in StockBaselineChecksumScanner. Changes may need to be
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

            // Path.Combine gives the same result as the baseline scanner's concatenation, since
            // the separator was just ensured.
            DirectoryInfo baseInfo = new DirectoryInfo(Path.Combine(fsPath, "Scenery"));
            DirectoryInfo[] folders = baseInfo.GetDirectories("*.*", System.IO.SearchOption.AllDirectories);
            List<string> nameList = new List<string>();

            foreach (DirectoryInfo folder in folders)
            {
                // The same names are excluded as in the baseline scanner, compared without case;
                // subfolders of an excluded folder are still listed.
                if (folder.Name.ToLower() == "world" || folder.Name.ToLower() == "base" ||
                    folder.Name.ToLower() == "scenery" || folder.Name.ToLower() == "texture" ||
                    folder.Name.ToLower() == "cities" || folder.Name.ToLower() == "props")
                {
                    continue;
                }

                // Case-sensitive parent test; Scenery\Europe gives Europe and Scenery\Europe\Alps
                // gives Europe\Alps.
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

        /// <summary>
        /// Sorts the four lists in place on each read. Then, for each list that has entries, it
        /// appends a heading and one line per entry, in the order new, missing, size changed,
        /// content changed.
        /// </summary>
        public string Output
        {
            get
            {
                string s = string.Empty;                
                this.newFiles.Sort();
                this.missingFiles.Sort();
                this.sizeChangedFiles.Sort();
                this.contentChangedFiles.Sort();

                if (this.newFiles.Count > 0)
                {
                    // New is the first section, so it starts the string with =, while later
                    // sections append with += after a leading blank line.
                    s = "NEW: Files not in as shipped stock files" + System.Environment.NewLine;
                    foreach (string file in this.newFiles)
                    {
                        s += file + System.Environment.NewLine;
                    }
                }

                if (this.missingFiles.Count > 0)
                {
                    s += System.Environment.NewLine + "MISSING: Files in as shipped stock files not currently present" + System.Environment.NewLine + System.Environment.NewLine;
                    foreach (string file in this.missingFiles)
                    {
                        s += file + System.Environment.NewLine;
                    }
                }

                if (this.sizeChangedFiles.Count > 0)
                {
                    s += System.Environment.NewLine + "SIZE CHANGED: Files with different size to as shipped stock files" + System.Environment.NewLine + System.Environment.NewLine;
                    foreach (string file in this.sizeChangedFiles)
                    {
                        s += file + System.Environment.NewLine;
                    }
                }

                if (this.contentChangedFiles.Count > 0)
                {
                    s += System.Environment.NewLine + "CONTENT CHANGED: Files with different content to the as shipped stock files" + System.Environment.NewLine + System.Environment.NewLine;
                    foreach (string file in this.contentChangedFiles)
                    {
                        s += file + System.Environment.NewLine;
                    }
                }

                // Only when all four lists are empty does the report read No changes found.
                if (s == string.Empty)
                {
                    return "No changes found";
                }
                else
                    return s;
            }
        }
    }
}
