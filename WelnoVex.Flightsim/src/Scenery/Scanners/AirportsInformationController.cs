/*
 * Scans scenery areas for airport idents and answers queries on the results. ScanForAirports and
 * Scan each build a fresh filter and AirportsInformationRepository, replacing any earlier results.
 * ScanForAirports reads the areas from FSEnvironment.SceneryConfigRepository, while Scan first
 * loads them from a given scenery config file. FindFilesContainingIdent and ListOfIdents read the
 * repository's records afterwards and return empty lists until a scan has created it. The
 * successful scans return the one message service made by the constructor.
 */
namespace WelnoVex.Flightsim.Scenery.Scanners
{
    using General.Messaging;
    using General.Repositories;

    using Interface;

    using Flightsim.Helpers;

    using System;
    using System.Collections.Generic;

    using Types;
    using WelnoVex.General.Types;

    public class AirportsInformationController : IAirportsInformationController
    {
        public AirportsInformationController()
        {
            // The message service is made once per controller and handed back by those scans, so
            // callers hold the same instance across runs.
            this.scanMessages = MessageService.CreateNewService(new DefaultMessageProcessor(new List<string>(), "FWIA"));
        }

        #region Implemented Interfaces

        #region IAirportsInformationController

        public MessageService ScanForAirports(bool includeStockFiles)
        {
            // includeStockFiles sets only the airport-file flag of the filter; navaid and object
            // files stay excluded.
            this.filter = new FilterStockFiles(FSEnvironment.TargetVersion, includeStockFiles, false, false);
            this.airportsInformationRepository = new AirportsInformationRepository();
            this.airportsInformationRepository.Load(FSEnvironment.SceneryConfigRepository, this.filter);
            return this.scanMessages;
        }

        public List<FSAirportInformationRecord> FindFilesContainingIdent(string ident, bool showOnlyActiveAreas, bool ignorePreLoadFiles)
        {
            var recordList = new List<FSAirportInformationRecord>();
            if (string.IsNullOrEmpty(ident))
            {
                return recordList;
            }

            // Before any scan there is no repository, so an empty list is returned instead of
            // throwing, as ListOfIdents does.
            if (this.airportsInformationRepository == null)
            {
                return recordList;
            }
            foreach (FSAirportInformationRecord airportRecord in this.airportsInformationRepository.AirportRecords)
            {
                // Both sides are upper-cased, so idents match regardless of case; for example
                // "abcd" finds a record whose ICAO is "ABCD".
                if (airportRecord.NameRecord.Icao.ToUpper() != ident.ToUpper())
                {
                    continue;
                }
                // Layer 1 records are dropped only when ignorePreLoadFiles is set; records on
                // other layers always pass this test.
                if (ignorePreLoadFiles && airportRecord.Layer == 1)
                {
                    continue;
                }
                if (showOnlyActiveAreas && (!airportRecord.LayerIsActive))
                {
                    continue;
                }
                recordList.Add(airportRecord);
            }
            // The arguments are swapped, so records come back sorted by Key in descending ordinal
            // order.
            recordList.Sort((a, b) => string.CompareOrdinal(b.Key, a.Key));
            return recordList;
        }

        public List<string> ListOfIdents(bool returnOnlyIdentsWithDuplicates, bool returnOnlyActiveSceneryAreas, bool ignorePreLoadFiles)
        {
            if (this.airportsInformationRepository == null)
            {
                return new List<string>();
            }
            // Records are grouped under their upper-cased ident, so idents that differ only in
            // case fall into one group.
            var collection = new UniqueListValueDictionary<string, FSAirportInformationRecord>();
            foreach (FSAirportInformationRecord airportRecord in this.airportsInformationRepository.AirportRecords)
            {
                if (ignorePreLoadFiles && airportRecord.Layer == 1)
                {
                    continue;
                }
                if (returnOnlyActiveSceneryAreas && (!airportRecord.LayerIsActive))
                {
                    continue;
                }
                collection.Add(airportRecord.NameRecord.Icao.ToUpper(), airportRecord);
            }
            var list = new List<string>();
            foreach (string key in collection.AllKeys)
            {
                // With returnOnlyIdentsWithDuplicates, an ident is kept only when its group holds
                // two or more records.
                if (returnOnlyIdentsWithDuplicates && collection.GetByKey(key).Count < 2)
                {
                    continue;
                }
                list.Add(key);
            }
            // The idents are sorted with the default string comparer, not the ordinal order used
            // for records above.
            list.Sort();
            return list;
        }

        public MessageService Scan(string pathToSceneryCfgFile)
        {
            if (pathToSceneryCfgFile == null) 
            {
                throw new ArgumentNullException("pathToSceneryCfgFile", "Found to be null");
            }

            if (pathToSceneryCfgFile == string.Empty)
            {
                throw new ArgumentOutOfRangeException("pathToSceneryCfgFile", "Found to be empty");
            }
            
            // Message services are cleared before the new scenery config is read.
            MessageService.ClearAllServices();
            this.sceneryConfigRepository = new DatRepository<SceneryAreaRecord>();
            var fileRepository = new PersistSceneryConfigRepository { FileName = pathToSceneryCfgFile };
            // On any load status other than OK the method returns early; the airports repository
            // from the previous scan is kept, so the queries still answer from it.
            MessageArgs messageArgs = this.sceneryConfigRepository.LoadFromFile(fileRepository);
            if (messageArgs.Status != MessageType.OK)
            {
                return this.scanMessages;
            }

            // Unlike ScanForAirports, stock airport files are always excluded here.
            this.filter = new FilterStockFiles(FSEnvironment.TargetVersion, false, false, false);
            this.airportsInformationRepository = new AirportsInformationRepository();
            this.airportsInformationRepository.Load(this.sceneryConfigRepository, this.filter);
            return this.scanMessages;
        }

        #endregion

        #endregion

        #region IAirportsInformationController Members


        public MessageService Scan(object p)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Implementation

        private readonly MessageService scanMessages;

        /// <summary>
        /// Holds the scenery config last read by Scan; ScanForAirports does not use it.
        /// </summary>
        private DatRepository<SceneryAreaRecord> sceneryConfigRepository;

        /// <summary>
        /// Null until the first successful scan; both query methods check it before reading
        /// records.
        /// </summary>
        private AirportsInformationRepository airportsInformationRepository;

        private FilterStockFiles filter;

        #endregion
    }
}
