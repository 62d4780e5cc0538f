namespace WelnoVex.Flightsim.Scenery.Scanners
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using General.Messaging;
    using General.Progress;
    using General.Repositories;

    using Types;

    using SystemWrapper.IO;

    using Flightsim.Enumerations;
    using Flightsim.Helpers;
    using Flightsim.Scenery.SceneryFile;

    public class AirportsInformationRepository
    {
        public AirportsInformationRepository()
        {
            this.directoryManager = new DirectoryWrap();
        }

        public AirportsInformationRepository(IDirectoryWrap pDirectoryManager)
        {
            this.directoryManager = pDirectoryManager;
        }

        #region Properties

        /// <summary>
        /// Returns null until Load has run, and afterwards the repository's own list rather than a
        /// copy, so changes made through it change the repository.
        /// </summary>
        public List<FSAirportInformationRecord> AirportRecords
        {
            get
            {
                return this.records;
            }
        }

        #endregion

        #region Methods

        public MessageArgs Load(DatRepository<SceneryAreaRecord> sceneryConfig, FilterStockFiles pFilter)
        {
            // The list is reset first, so a version error leaves it empty and a failing area
            // leaves only the records gathered before it.
            this.records = new List<FSAirportInformationRecord>();

            this.filter = pFilter;
            // Only FS9, FSX and the four P3D versions are accepted; any other version is reported
            // through Message.NewMessage and returned as an error before any area is read.
            if (this.filter.Version != FSVersion.FS9 
                && this.filter.Version != FSVersion.FSX 
                && this.filter.Version != FSVersion.P32
                && this.filter.Version != FSVersion.P33
                && this.filter.Version != FSVersion.P34
                && this.filter.Version != FSVersion.P35)
            {
                var message = new MessageArgs
                                  {
                                      Status = MessageType.Error,
                                      Message = "FS version type" + this.filter.Version + " not valid. Should be FS9, FSX or P3D"
                                  };
                Message.NewMessage(message);
                return message;
            }

            ProgressController.Start(sceneryConfig.ItemList.Count, 5);
            foreach (SceneryAreaRecord area in sceneryConfig.ItemList)
            {
                // Progress advances once for every area in the config, including invalid ones that
                // are skipped below.
                ProgressController.Update();
                if (!area.AreaIsValid)
                {
                    continue;
                }

                MessageArgs message = this.ProcessArea(area);
                // The first area that fails stops the load; ProgressController.End is called on
                // this path as well as after the loop.
                if (message.Status == MessageType.Error)
                {
                    ProgressController.End();
                    return message;
                }
            }

            ProgressController.End();
            return new MessageArgs(MessageType.OK, "Load Competed OK", string.Empty);
        }
        
        private MessageArgs ProcessArea(SceneryAreaRecord area)
        {
            try
            {
                // Only the area folder itself is listed, without subfolders, and every file is
                // passed to the filter, which keeps only .bgl and .adedis files.
                string[] files = Directory.GetFiles(area.Path);
                foreach (string file in files)
                {
                    if (!this.filter.IncludeThisFile(file))
                    {
                        continue;
                    }

                    var fileInfo = new FileInfo(file);
                    string name = fileInfo.Name;
                    var isStock = false;
                    // Stock files are recognised by name prefix, "APX" for FSX-based simulators
                    // and "AP" otherwise; StartsWith is case-sensitive here, so a lower-case "apx"
                    // name is not marked as stock.
                    if (FSEnvironment.FsxBased)
                    {
                        if (name.StartsWith("APX"))
                        {
                            isStock = true;
                        }
                    }
                    else
                    {
                        if (name.StartsWith("AP"))
                        {
                            isStock = true;
                        }
                    }
                    var sceneryFile = new SceneryFile(file, FileType.BGL);
                    List<FSNameRecord> result = sceneryFile.DecompileAirportsList(file);
                    foreach (FSNameRecord nameRecord in result)
                    {
                        var record = new FSAirportInformationRecord { NameRecord = nameRecord, SceneryArea = area, IsStock = isStock };
                        // Records from .adedis files are kept but marked disabled; only a .bgl
                        // extension, in any case, sets Enabled.
                        record.Enabled = fileInfo.Extension.ToLower() == ".bgl"; 
                        this.records.Add(record);
                    }
                }
            }
            catch (Exception x)
            {
                var message = new MessageArgs { Status = MessageType.Error, Message = x.Message + area.AreaID };
                Message.NewMessage(message);
                return message;
            }
            return new MessageArgs { Status = MessageType.OK, Message = "Area Processed OK" };
        }

        #endregion
        #region Implementation

        private readonly IDirectoryWrap directoryManager;

        private List<FSAirportInformationRecord> records;

        private FilterStockFiles filter;

        #endregion

    }
}
