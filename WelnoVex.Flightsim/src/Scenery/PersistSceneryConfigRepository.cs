/*
 * Reads a simulator scenery configuration file into a list of SceneryAreaRecord objects, one per
 * area section. LoadRepository checks that the file exists, then ProcessTheFile filters the lines,
 * resolves the simulator root folder and walks the remaining lines. It builds each area from its
 * key/value lines and hands the finished area to SaveAreaData when the next header or the end of
 * the file is reached. The fields itemList, localPath, remotePath and fsPath are shared between
 * these steps, so one load must finish before another starts. BackUp copies the current file to a
 * .bak file next to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.Scanners;
using WelnoVex.General.Exceptions;
using WelnoVex.General.Interfaces;
using WelnoVex.General.IO;
using WelnoVex.General.Messaging;
using WelnoVex.General.Progress;
using SystemWrapper.IO;
using WelnoVex.Flightsim.Common;

namespace WelnoVex.Flightsim.Scenery
{
    public class PersistSceneryConfigRepository : IDatRepositoryPersist<SceneryAreaRecord>
    {
        private readonly IFileWrap fileManager;
        private readonly IDirectoryWrap directoryManager;
        private readonly IBackupFile backupManager;

        /// <summary>
        /// Uses the real file and directory wrappers; the other constructor lets callers inject
        /// them. Both build the backup helper over the chosen file wrapper.
        /// </summary>
        public PersistSceneryConfigRepository()
        {
            fileManager = new FileWrap();
            directoryManager = new DirectoryWrap();
            backupManager = new BackupFile(fileManager);
        }

        public PersistSceneryConfigRepository(IFileWrap pFileManager, IDirectoryWrap pDirectoryManager)
        {
            fileManager = pFileManager;
            directoryManager = pDirectoryManager;
            backupManager = new BackupFile(fileManager);
        }

        private List<SceneryAreaRecord> itemList;
        private string fileName;

        /// <summary>
        /// FileName must be set first. A missing file raises FileNotFoundException outside the try,
        /// so it reaches the caller unwrapped. Any other failure, including the not-a-scenery-file
        /// error, is rewrapped as OperationFailedException carrying the full exception text.
        /// </summary>
        public List<SceneryAreaRecord> LoadRepository()
        {
            if (fileManager.Exists(fileName) == false)
            {
                throw new FileNotFoundException(fileName + " cannot be found");
            }

            try
            {
                return ProcessTheFile(fileManager, fileName);
            }
            catch (Exception e)
            {
                throw new OperationFailedException(e.ToString());
            }
        }

        private List<SceneryAreaRecord> ProcessTheFile(IFileWrap pFileManager, string pFileName)
        {
            // itemList is replaced on every load, so records from an earlier load are not kept.
            itemList = new List<SceneryAreaRecord>();
            SceneryAreaRecord currentArea = new SceneryAreaRecord();

            var fileContents = pFileManager.ReadAllLines(pFileName, Encoding.Default).ToList();
            // Only lines that are exactly empty are dropped; lines holding only spaces stay and
            // fall through the switch as unknown names.
            fileContents = fileContents.Where(line => line != string.Empty).ToList();
            fileContents = fileContents.Where(line => !line.StartsWith("//")).ToList();

            var fileLines = fileContents.Count;

            if (fileLines == 0)
            {
                Message.NewMessage( new MessageArgs { Status = MessageType.Appinfo, Message = pFileName + " does not contain any scenery information" } );
                return itemList;
            }

            // fsPath must be set before the loop, because AbsolutePath prefixes relative entries
            // with it.
            GetFsPath();
            ProgressController.Start(fileLines, 5);

            // The first remaining line is only used for this check. The comparison is
            // case-insensitive, and the loop below starts at index 1.
            if (!fileContents[0].ToUpper().Contains("[GENERAL]"))
            {
                if (!fileContents[0].ToUpper().Contains("WORLD SCENERY"))
                {
                    Message.NewMessage(new MessageArgs { Status = MessageType.Appinfo, Message = pFileName + " is not a scenery.cfg file"});
                    throw new OperationFailedException("File is not a scenery.cfg file");
                }
            }

                for (int idx = 1; idx < fileLines; idx ++)
                {
                    ProgressController.Update();

                    string line = fileContents[idx];

                    //New Area?

                    if (line.ToLower().StartsWith("[area"))
                    {
                        // The lines before the first header belong to [General] and start no area.
                        // After that, each new header saves the area before it.
                        if (currentArea.AreaID != string.Empty)
                        {
                            // Only added before we find a new entry, or we get to the end of the file
                            SaveAreaData(currentArea);
                        }

                        // localPath and remotePath are reset only after the previous area has been
                        // saved, because SaveAreaData reads them.
                        currentArea = new SceneryAreaRecord {AreaID = line, Key = line, AreaIsValid = true};
                        localPath = string.Empty;
                        remotePath = string.Empty;
                        continue;
                    }

                    //Not a new entry, set value for current area
                    string name = WelnoVex.General.Common.NthField(fileContents[idx], "=", 0) ?? string.Empty;
                    // The name and value on either side of "=" are trimmed, and a null field
                    // becomes an empty string. Unknown names, such as a line with no "=", match no
                    // case and are ignored.
                    string value = WelnoVex.General.Common.NthField(fileContents[idx], "=", 999) ?? string.Empty;
                    name = name.Trim();
                    value = value.Trim();
                    int intval;

                    switch (name.ToLower())
                    {
                        case "title":
                            currentArea.Title = value;
                            break;

                        case "local":
                            localPath = AbsolutePath(value);
                            // This test is case-sensitive, so "scenery\..." does not mark the area
                            // as stock.
                            if (value.StartsWith(@"Scenery\"))
                            {
                                currentArea.IsStockArea = true;
                            }
                            break;

                        case "layer":
                            // A non-numeric layer is stored as -1, and the area is flagged invalid
                            // but still kept.
                            if (int.TryParse(value, out intval))
                            {
                                currentArea.Layer = intval;
                            }
                            else
                            {
                                currentArea.Layer = -1;
                                currentArea.AreaIsValid = false;
                                Message.NewMessage(new MessageArgs {Status = MessageType.Warning, Message = "The layer for area " + currentArea.AreaID + " is not valid"});
                            }
                            break;

                        case "active":
                            bool blnVal;
                            // bool.TryParse accepts "True" or "false" in any case, but not "1" or
                            // "yes". Those values mark the area inactive and invalid.
                            if (bool.TryParse(value, out blnVal))
                            {
                                currentArea.Active = blnVal;
                            }
                            else
                            {
                                currentArea.Active = false;
                                currentArea.AreaIsValid = false;
                                Message.NewMessage(new MessageArgs { Status = MessageType.Warning, Message = "The Active setting for area " + currentArea.AreaID + " is not valid" });
                            }

                            break;

                        case "required":
                            bool blnReqVal;
                            if (bool.TryParse(value, out blnReqVal))
                            {
                                currentArea.Required = blnReqVal;
                            }
                            else
                            {
                                currentArea.Required = false;
                                currentArea.AreaIsValid = false;
                                Message.NewMessage(new MessageArgs { Status = MessageType.Warning, Message = "The Required setting for area " + currentArea.AreaID + " is not valid" });
                            }
                            break;

                        case "remote":
                            remotePath = AbsolutePath(value);
                            break;

                        // The texture entry is recognised but deliberately not stored.
                        case "texture_id":
                            break;

                    }
                }

                // Saves the last area, which has no following header to trigger it.
                if (currentArea.AreaID != string.Empty)
                {
                    SaveAreaData(currentArea);
                }

                ProgressController.End();

            

            return itemList;
        }

        public void SaveRepository(IFileWrap fileManager, string fileName, List<SceneryAreaRecord> repository)
        {
        }

        /// <summary>
        /// Builds the backup name from the folder and base name of FileName. For example,
        /// C:\FS\scenery.cfg gives C:\FS\scenery.bak.
        /// </summary>
        public MessageArgs BackUp()
        {
            FileInfoWrap fi = new FileInfoWrap(fileName);
            string folderName = fi.DirectoryName;
            string fileNameBase = Path.GetFileNameWithoutExtension(fi.Name);
            string extension = "bak";

            string backupFileName = Path.Combine(folderName, fileNameBase + "." + extension);
            return backupManager.FileBackup(FileName, backupFileName);
        }

        /// <summary>
        /// Prefers the local path, then the remote one. UNC paths get a network availability check,
        /// and other paths must exist as directories. The area is added to itemList even when it is
        /// flagged invalid, so callers see every section.
        /// </summary>
        private void SaveAreaData(SceneryAreaRecord area)
        {
            if (string.IsNullOrEmpty(localPath) == false)
            {
                area.Path = localPath;
            }
            else if (string.IsNullOrEmpty(localPath) && string.IsNullOrEmpty(remotePath) == false)
            {
                area.Path = remotePath;
            }
            else
            {
                area.Path = string.Empty;
            }

            if (area.Path == string.Empty)
            {
                Message.NewMessage(new MessageArgs { Status = MessageType.Warning, Message = "Path for " + area.AreaID + " is empty" });
                area.AreaIsValid = false;
            }
            else if (area.Path.StartsWith(@"\\"))
            {
                if (CheckFileIO.NetworkPathIsAvailable(area.Path) == false)
                {
                    Message.NewMessage(new MessageArgs { Status = MessageType.Warning, Message = "Network Path " + area.Path + " does not seem to be available " });
                    area.AreaIsValid = false;
                }
            }
            else if (directoryManager.Exists(area.Path) == false)
            {
                Message.NewMessage(new MessageArgs { Status = MessageType.Warning, Message = area.Path + " cannot be found" });
                area.AreaIsValid = false;
            }

            itemList.Add(area);
        }

        string fsPath;

        /// <summary>
        /// Chooses the root folder for the targeted simulator version. It adds a trailing backslash
        /// so that AbsolutePath can concatenate a relative entry directly.
        /// </summary>
        private void GetFsPath()
        {
            switch (FSEnvironment.TargetVersion)
                {
                case (Enumerations.FSVersion.FS9):
                    fsPath = FSEnvironment.Fs9RegistryPath;
                    break;
                case Enumerations.FSVersion.FSX:
                    fsPath = FSEnvironment.FsxRegistryPath;
                    break;
                case Enumerations.FSVersion.P32:
                    fsPath = FSEnvironment.P32RegistryPath;
                    break;
                case (Enumerations.FSVersion.P33):
                    fsPath = FSEnvironment.P33RegistryPath;
                    break;
                case Enumerations.FSVersion.P34:
                    fsPath = FSEnvironment.P34RegistryPath;
                    break;
                case Enumerations.FSVersion.P35:
                    fsPath = FSEnvironment.P35RegistryPath;
                    break;
            }

            if (fsPath.EndsWith(@"\") == false)
            {
                fsPath += @"\";
            }
        }

        /// <summary>
        /// Turns a configuration path into an absolute folder ending in \scenery\. With fsPath
        /// C:\FS\, "Scenery\World\scenery" is trimmed to "Scenery\World" and returns
        /// C:\FS\Scenery\World\scenery\. The value "..\Addons\X" returns C:\Addons\X\scenery\.
        /// </summary>
        private string AbsolutePath(string path)
        {
            if (path == string.Empty)
            {
                return string.Empty;
            }

            // Delete the \scenery portion if it exists
            if (path.EndsWith(@"\scenery"))
            {
                int pos = path.LastIndexOf(@"\scenery");
                path = path.Substring(0, pos);
            }

            // Relative Paths
            if (path.StartsWith(".."))
            {
                return Path.GetFullPath(Path.Combine(fsPath, path)) + @"\scenery\";
            }

            // A colon in the second character marks a drive path such as D:\Add, which is used as
            // is.
            if (path.Substring(1, 1) == ":")
            {
                return string.Format(@"{0}\scenery\", path);
            }

            if (path.StartsWith(@"\\"))
            {
                // UNC Path
                return string.Format(@"{0}\scenery\", path);
            }

            // Local Path (relative to FSPath)
            return string.Format(@"{0}{1}\scenery\", fsPath, path);
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        string localPath;
        string remotePath;
    }
}
