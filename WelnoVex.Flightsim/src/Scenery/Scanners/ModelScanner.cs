using System;
using System.IO;
using System.Windows.Forms;

using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace WelnoVex.Flightsim.Scenery.Scanners
{
    public class ModelScanner
    {
        public ModelScanner()
        {
            // The StreamWriter replaces any existing modelList.dat and stays open until Scan
            // closes it.
            this.modelWriter = new StreamWriter(string.Format("{0}\\modelList.dat", FSEnvironment.VersionFolder));
        }

        #region Properties

        private string fsStartFolder;

        public string FSStartFolder
        {
            get { return this.fsStartFolder; }
            set { this.fsStartFolder = value; }
        }

        private string name;

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        private string log;

        public string Log
        {
            get { return this.log; }
            set { this.log = value; }
        }

        #endregion

        #region Implementation

        private readonly StreamWriter modelWriter;

        //changed for reading FSX models.
        private SceneryFile.SceneryFile sceneryFile = new SceneryFile.SceneryFile();

        /// <summary>
        /// Holds the file currently being processed; both folder routines share it and replace it
        /// for each file.
        /// </summary>
        private FileInfo fileInfo;

        #endregion

        public event LogEventHandler LogEntry;

        private void OnSceneryFile_LogEntry(object sender, LogEventArgs e)
        {
            // Lets pending window messages be processed between log entries while the scan runs.
            Application.DoEvents();

            // Each level indents by three spaces, so a level 2 message gets six; the forwarded
            // event always uses level 0.
            this.log = this.log + new string(' ', e.Level*3) + e.Message + Environment.NewLine;
            this.OnLogEntry(0, e.Message);
        }

        public event ProgressHandler Progress;

        public event ProgressHandler ProgressCompleted;

        public void Scan(string fsPath, ScanType type)
        {
            // The log is cleared at the start of each scan.
            this.log = string.Empty;

            this.ScanStock(fsPath);

            this.modelWriter.Flush();
            this.modelWriter.Close();

            this.OnProgressCompleted();
        }

        private void ScanStock(string fsPath)
        {
            // A trailing backslash is added so the folder format below joins cleanly; for example
            // C:\Sim becomes C:\Sim\.
            if (!fsPath.EndsWith("\\"))
            {
                fsPath += "\\";
            }
            string[] stockFolderNames = File.ReadAllLines(FSEnvironment.VersionFolder + "\\stockFolders.dat");
            foreach (string s in stockFolderNames)
            {
                // Lines beginning with a semicolon are skipped as comments.
                if (s.StartsWith(";"))
                {
                    continue;
                }
                // For fsPath C:\Sim\ and a line Name, the folder is C:\Sim\Scenery\Name\scenery\.
                string folderPath = string.Format("{0}Scenery\\{1}\\scenery\\", fsPath, s);
                {
                    if (FSEnvironment.FsxBased)
                    {
                        this.ProcessFsxFolder(folderPath);
                    }
                    else
                    {
                        this.ProcessFs9Folder(folderPath);
                    }
                }
            }
        }

        private void ProcessFs9Folder(string folderPath)
        {
            try
            {
                // Only .bgl files directly inside the folder are read.
                string[] filesList = Directory.GetFiles(folderPath, "*.bgl", SearchOption.TopDirectoryOnly);
                int filesLength = filesList.Length;
                for (int fileCounter = 0; fileCounter < filesLength; fileCounter++)
                {
                    this.fileInfo = new FileInfo(filesList[fileCounter]);
                    // Names are upper-cased before the prefix test, so these exclusions ignore
                    // case.
                    if (this.fileInfo.Name.ToUpper().StartsWith("AB9") ||
                        this.fileInfo.Name.ToUpper().StartsWith("BR9") ||
                        this.fileInfo.Name.ToUpper().StartsWith("FL9") ||
                        this.fileInfo.Name.ToUpper().StartsWith("HL9") ||
                        this.fileInfo.Name.ToUpper().StartsWith("HP9") ||
                        this.fileInfo.Name.ToUpper().StartsWith("RD9") ||
                        this.fileInfo.Name.ToUpper().StartsWith("RR9") ||
                        this.fileInfo.Name.ToUpper().StartsWith("ST9") ||
                        this.fileInfo.Name.ToUpper().StartsWith("UT9"))
                    {
                        continue;
                    }

                    // fileCounter also counts skipped files and starts at zero, so the last file
                    // reports filesLength - 1 of filesLength.
                    this.OnProgressEvent(0, filesLength, fileCounter,
                                         string.Format("{0} {1}/{2}", this.fileInfo.Name, fileCounter, filesLength));

                    this.sceneryFile = new SceneryFile.SceneryFile(this.fileInfo.FullName, FileType.BGL);
                    this.sceneryFile.SkipPostProcess();
                    this.sceneryFile.Decompile(DecompileType.Full);
                    this.ExtractFs9Data(this.sceneryFile, this.fileInfo);
                    this.sceneryFile.Dispose();
                    this.sceneryFile = null;
                }
            }
            catch (Exception ex)
            {
                // An exception shows a message box and abandons the remaining files of this
                // folder; the scan then goes on with the next stock folder.
                MessageBox.Show(ex.Message);
            }
        }

        private void ProcessFsxFolder(string folderPath)
        {
            try
            {
                string[] filesList = Directory.GetFiles(folderPath, "*.bgl", SearchOption.TopDirectoryOnly);
                int filesLength = filesList.Length;
                for (int fileCounter = 0; fileCounter < filesLength; fileCounter++)
                {
                    this.fileInfo = new FileInfo(filesList[fileCounter]);
                    // FSX names are tested both by prefix and by text anywhere in the name,
                    // ignoring case.
                    if (this.fileInfo.Name.ToUpper().StartsWith("CVX") ||
                        this.fileInfo.Name.ToUpper().StartsWith("DEM") ||
                        this.fileInfo.Name.ToUpper().StartsWith("BNX") ||
                        this.fileInfo.Name.ToUpper().StartsWith("BRX") ||
                        this.fileInfo.Name.ToUpper().Contains("IMAGE") ||
                        this.fileInfo.Name.ToUpper().Contains("POPULATION") ||
                        this.fileInfo.Name.ToUpper().Contains("AERIAL") ||
                        this.fileInfo.Name.ToUpper().Contains("TRAFFIC") ||
                        this.fileInfo.Name.ToUpper().Contains("_FS_PROPS"))
                    {
                        continue;
                    }
                    // This test looks at the full path, so a file is skipped when any folder or
                    // file name on its path contains BASE in any case.
                    if (this.fileInfo.FullName.ToUpper().Contains("BASE")) {continue;}

                    this.OnProgressEvent(0, filesLength, fileCounter,
                                         string.Format("{0} {1}/{2}", this.fileInfo.Name, fileCounter, filesLength));
                    this.sceneryFile = new SceneryFile.SceneryFile(this.fileInfo.FullName, FileType.BGL);
                    this.sceneryFile.SkipPostProcess();
                    this.sceneryFile.Decompile(DecompileType.Full);
                    this.ExtractFsxData(this.sceneryFile, this.fileInfo);
                    this.sceneryFile.Dispose();
                    this.sceneryFile = null;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void ExtractFs9Data(SceneryObject.SceneryBase localSceneryFile, FileInfo localFileInfo)
        {
            foreach (SceneryObject.SceneryBase obj in localSceneryFile.Items)
            {
                //We have to do this here as we're now looking for direct results.
                obj.Parent = null;
                // Parent is cleared on every item, models or not, before the type test.
                if (obj.Type != SceneryObjectType.ModelData)
                {
                    continue;
                }

                var localMdl = (SceneryObject.Model) obj;
                // Only models reporting version FS9 are written; the others are still disposed
                // below.
                if (localMdl.ModelVersion == "FS9")
                {
                    // Each model becomes one line, built by the model's own Serialize from the
                    // file info.
                    this.modelWriter.WriteLine(localMdl.Serialize(localFileInfo));
                }
                localMdl.Dispose();
            }
        }

        private void ExtractFsxData(SceneryObject.SceneryBase localSceneryFile, FileInfo localFileInfo)
        {
            foreach (SceneryObject.SceneryBase obj in localSceneryFile.Items)
            {
                //We have to do this here as we're now looking for direct results.
                obj.Parent = null;
                if (obj.Type != SceneryObjectType.ModelData)
                {
                    continue;
                }

                var localMdl = (SceneryObject.Model) obj;
                {
                    // Unlike the FS9 routine, every model is written whatever its version.
                    this.modelWriter.WriteLine(localMdl.Serialize(localFileInfo));
                }
                localMdl.Dispose();
            }
        }

        private void OnLogEntry(int level, string message)
        {
            var e = new LogEventArgs {Level = level, Message = message};
            if (this.LogEntry != null)
            {
                this.LogEntry(this, e);
            }
        }

        private void OnProgressEvent(int minimum, int maximum, int value, string status)
        {
            // The value is clamped to the range before the event args are built.
            if (value < minimum)
            {
                // For example, with minimum 0 and maximum 10, a value of -1 becomes 0 and 12
                // becomes 10.
                value = minimum;
            }
            if (value > maximum)
            {
                value = maximum;
            }
            // Title is always "Progress"; Status carries the file name and counter text built by
            // the caller.
            var pe = new ProgressEventArgs {Title = "Progress", Minimum = minimum, Maximum = maximum, Value = value};
            pe.Status = status;
            if (this.Progress != null)
            {
                this.Progress(this, pe);
            }
        }

        private void OnProgressCompleted()
        {
            // The completion event carries default-constructed args with no range or status set.
            var pe = new ProgressEventArgs();
            if (this.ProgressCompleted != null)
            {
                this.ProgressCompleted(this, pe);
            }
        }
    }
}
