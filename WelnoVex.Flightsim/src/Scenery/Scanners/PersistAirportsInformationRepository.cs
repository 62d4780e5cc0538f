namespace WelnoVex.Flightsim.Scenery.Scanners
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using General.Interfaces;
    using General.IO;
    using General.Messaging;

    using Enumerations;

    using Flightsim.Interface;

    using SystemWrapper.IO;

    using Types;

    public class PersistAirportsInformationRepository : IDatRepositoryPersist<FSAirportInformationRecord>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PersistAirportsInformationRepository"/> class.
        /// </summary>
        public PersistAirportsInformationRepository(
            IDatRepository<SceneryAreaRecord> pSceneryConfig,
            FilterStockFiles pFilter,
            IAirportsListDecompiler pListDecompiler)
        {
            this.directoryManager = new DirectoryWrap();
            // Validation runs here, so an invalid argument fails at construction rather than when
            // loading.
            this.Initialize(pSceneryConfig, pFilter, pListDecompiler);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PersistAirportsInformationRepository"/> class.
        /// </summary>
        /// <param name="pSceneryConfig">
        /// The scenery layers file converted to records.
        /// </param>
        public PersistAirportsInformationRepository(
            IDatRepository<SceneryAreaRecord> pSceneryConfig,
            FilterStockFiles pFilter,
            IAirportsListDecompiler pListDecompiler,
            IDirectoryWrap pDirectoryManager)
        {
            this.directoryManager = pDirectoryManager;
            this.Initialize(pSceneryConfig, pFilter, pListDecompiler);
        }

        #region Implemented Interfaces

        #region IDatRepositoryPersist<FSAirportInformationRecord>

        /// <summary>
        /// Complete the Load
        /// </summary>
        public List<FSAirportInformationRecord> LoadRepository()
        {
            // Each call starts a new list, so repeated loads do not accumulate records.
            this.list = new List<FSAirportInformationRecord>();
            foreach (SceneryAreaRecord area in this.sceneryConfig.ItemList)
            {
                if (!area.AreaIsValid)
                {
                    continue;
                }

                // Areas are appended in config order, and each area yields its records in the
                // order the directory listing returns its files.
                this.list.AddRange(this.ProcessArea(area));
            }

            return this.list;
        }

        public void SaveRepository(IFileWrap fileManager, string fileName, List<FSAirportInformationRecord> repository)
        {
        }

        public MessageArgs BackUp()
        {
            throw new NotImplementedException();
        }

        #endregion

        #endregion

        #region Properties

        public string FileName { get; set; }

        #endregion

        #region Implementation

        private void Initialize(
            IDatRepository<SceneryAreaRecord> pSceneryConfig,
            FilterStockFiles pFilter,
            IAirportsListDecompiler pListDecompiler)
        {
            // The checks run in signature order, so when several arguments are null the first of
            // them is the one reported.
            if (pSceneryConfig == null)
            {
                throw new ArgumentNullException("pSceneryConfig", "Cannot be null");
            }

            if (pFilter == null)
            {
                throw new ArgumentNullException("pFilter", "Cannot be null");
            }

            if (pListDecompiler == null)
            {
                throw new ArgumentNullException("pListDecompiler", "Cannot be null");
            }

            // The filter's version must be FS9, FSX or one of the four P3D versions, the same six
            // that FilterStockFiles has cases for; any other raises ArgumentException.
            if (pFilter.Version != FSVersion.FS9 && pFilter.Version != FSVersion.FSX
                && pFilter.Version != FSVersion.P32 && pFilter.Version != FSVersion.P33
                && pFilter.Version != FSVersion.P34 && pFilter.Version != FSVersion.P35)
            {
                throw new ArgumentException("Not a valid version", "pFilter");
            }

            this.sceneryConfig = pSceneryConfig;
            this.filter = pFilter;
            this.listDecompiler = pListDecompiler;
        }

        private IEnumerable<FSAirportInformationRecord> ProcessArea(SceneryAreaRecord area)
        {
            var list = new List<FSAirportInformationRecord>();
            // Only .bgl files are listed here, so .adedis files that the filter would accept are
            // never seen.
            string[] files = this.directoryManager.GetFiles(area.Path, "*.bgl");
            foreach (string file in files)
            {
                // Files the filter leaves out, and files that cannot be opened, are skipped
                // without a message, so one locked file does not stop the area.
                if (!this.filter.IncludeThisFile(file) || CheckFileIO.OKToReadFile(file).Status != MessageType.OK)
                {
                    continue;
                }

                List<FSNameRecord> result = this.listDecompiler.DecompileAirportsList(file);
                foreach (FSNameRecord name in result)
                {
                    // Only the name record and the area are set here; IsStock and Enabled are not
                    // assigned, unlike in AirportsInformationRepository.
                    list.Add(new FSAirportInformationRecord { NameRecord = name, SceneryArea = area });
                }
            }

            return list;
        }

        #endregion

        private IDatRepository<SceneryAreaRecord> sceneryConfig;

        private IAirportsListDecompiler listDecompiler;
        
        private FilterStockFiles filter;

        private IDirectoryWrap directoryManager;

        private List<FSAirportInformationRecord> list;
    }
}
