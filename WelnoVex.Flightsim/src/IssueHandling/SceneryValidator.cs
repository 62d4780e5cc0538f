/*
 * Collects validation issues for one scenery file and one of its airports into a shared issue
 * dictionary. LoadValidators resets all static state, then gathers an IObjectValidator from each
 * top-level file item and from the airport's items. Validate walks those validators in order: it
 * registers each one in type-specific lookup tables, which raises duplicate issues as it goes,
 * then runs the validator's own checks and stores its issues. After the loop, checks that span
 * several items run against those tables: missing path nodes, unknown runways, jetways and
 * compiler tools. The read-only properties then summarise the stored issues by severity. Because
 * every field is static, LoadValidators must run before Validate, and each new load discards the
 * previous results.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;

using AMS.Profile;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.IssueHandling.Validators;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.IssueHandling
{
    public static class SceneryValidator
    {

        //*************************  Private Fields ***********************************

        private static Dictionary<string, FSIssue> issueDictionary;
        /// <summary>
        /// Built by LoadValidators and walked in list order by Validate. Scenery-file validators
        /// come before airport validators, so a file-level item is the one kept when it collides
        /// with an airport item.
        /// </summary>
        private static List<IObjectValidator> validators;

        /// <summary>
        /// Read in initialize from the per-version settings.ini and used only to look up compiler
        /// tool folders.
        /// </summary>
        private static Ini settings;
        /// <summary>
        /// The file passed to the last successful LoadValidators call; it is attached to the
        /// tool-related issues, which belong to no single object.
        /// </summary>
        private static SceneryFile sceneryFile;


        /// <summary>
        /// Lookup tables filled during Validate. The first validator seen for a key is stored, and
        /// each later one with the same key raises a duplicate issue instead of replacing it.
        /// </summary>
        private static Dictionary<string, WaypointValidator> waypointList;
        private static Dictionary<string, NdbValidator> ndbList;
        private static Dictionary<string, VorValidator> vorList;
        private static Dictionary<string, RunwayValidator> runwayList;
        private static Dictionary<string, StartValidator> startList;
        private static Dictionary<string, ParkingValidator> parkingFullKeyList;//< uses full key i.e. airport+station
        private static Dictionary<string, ParkingValidator> parkingShortKeyList; //< uses short key (i.e station only)
        /// <summary>
        /// Keyed by parking number and used to resolve the end node of parking-type paths. A
        /// repeated index is dropped silently because processParking swallows the exception that
        /// Add throws.
        /// </summary>
        private static Dictionary<int, ParkingValidator> parkingIndexList; //indexes of parking numbers


        /// <summary>
        /// Keyed by taxi point index and used to resolve path start nodes and non-parking end
        /// nodes. The first point with a given index wins.
        /// </summary>
        private static Dictionary<int, TaxipointValidator> pointIndexList;
        /// <summary>
        /// All path validators, checked only after the main loop, because a path's endpoints may be
        /// registered after the path itself.
        /// </summary>
        private static List<PathValidator> pathList;

        /// <summary>
        /// Keyed by jetway Key. validateJetways matches these keys against parkingShortKeyList.
        /// </summary>
        private static Dictionary<string, JetwayValidator> jetwayList;

        /// <summary>
        /// Counts aprons up to 254. apronCountErrorReported limits the overflow issue to one per
        /// load.
        /// </summary>
        private static int apronCount;
        private static bool apronCountErrorReported;

        /// <summary>
        /// Running counter handed out as FSIssue.Sequence. It is reset only by initialize, so
        /// numbering restarts at 0 on each load.
        /// </summary>
        private static int sequence;
        //*************************  Static Constructor *******************************
        static SceneryValidator()
        {
            // Default level only; nothing in this class reads SeverityCheckLevel after setting it.
            SeverityCheckLevel = FSIssueSeverity.Warning;
        } 
        //*************************  Public Methods     *******************************

        /// <summary>
        /// Loads validators objects into a list
        /// Validators are the objects in an airport item (see airport item) that
        /// contain the validation logic.
        /// </summary>
        /// <param name="pAirport">an airport object</param>
        public static void LoadValidators(SceneryFile pSceneryFile, Airport pAirport)
        {
            // A null file, airport or airport item list returns before initialize, so the tables
            // and issues from the previous load stay as they were.
            if (pSceneryFile == null || pAirport == null ||
                pAirport.Items == null)
            {
                return;
            }

            sceneryFile = pSceneryFile;

            // Must come before the validator list is built: it reloads settings and replaces every
            // table and the issue dictionary with empty ones.
            initialize();

            //Create a list of validators
            validators = new List<IObjectValidator>();
            // The order of these two calls sets the order in which Validate visits validators,
            // which decides sequence numbers and which of two duplicates is stored as the first.
            loadSceneryFileValidators();
            loadAirportValidators(pAirport);
        }
        /// <summary>
        /// Loads validators for all scenery objects in an airport
        /// Recurses for collection validators i.e runways contain ILS
        /// objectss
        /// </summary>
        /// <param name="airport"></param>
        private static void loadAirportValidators(SceneryBase airport)
        {
            foreach (SceneryBase item in airport.Items)
            {
                switch (item.Type)
                {
                    case SceneryObjectType.Runway:
                        LoadRunwayValidators(item);
                        break;
                    // TaxiwayPoints has a helper of its own, but that helper does the same child
                    // walk as the parking, path and sign collections below.
                    case SceneryObjectType.TaxiwayPoints:
                        loadTaxipointValidators(item);
                        break;
                    case SceneryObjectType.TaxiwayParkings:
                    case SceneryObjectType.TaxiwayPaths:
                    case SceneryObjectType.TaxiwaySigns:
                        foreach (SceneryBase childItem in item.Items)
                        {
                            IObjectValidator v = childItem.Validator();
                            if (v != null)
                            {
                                validators.Add(v);
                            }
                        }
                        break;


                    //For sceneryBase types that do not need processing validators can be created here.
                    default:
                        IObjectValidator itemValidator = item.Validator();
                        if (itemValidator != null)
                        {
                            validators.Add(itemValidator);
                        }
                        break;
                }


            }
        }
        /// <summary>
        /// Load taxi points.  Taxi points are complex structures that contain details of
        /// the taxi name and Taxi path types each considerred a different validator
        /// </summary>
        /// <param name="item"></param>
        private static void loadTaxipointValidators(SceneryBase item)
        {
            foreach (SceneryBase childItem in item.Items)
            {
                IObjectValidator v = childItem.Validator();
                if (v != null)
                {
                    validators.Add(v);
                }
            }
        }

        /// <summary>
        /// Load Runway validators. 
        /// </summary>
        /// <param name="item"></param>
        private static void LoadRunwayValidators(SceneryBase item)
        {
            IObjectValidator v = item.Validator();
            if (v != null)
            {
                validators.Add(v);
            }
            foreach (SceneryBase childItem in item.Items)
            {
                // Only ILS children are collected; any other child type under a runway contributes
                // no validator.
                if (childItem.Type != SceneryObjectType.Ils) continue;
                IObjectValidator ilsValidator = childItem.Validator();

                if (ilsValidator != null)
                {
                    validators.Add(ilsValidator);
                }
            }
        }
        /// <summary>
        /// Checks for top level scenery items that can be validated i.e. NDB,flatten etc
        /// </summary>
        private static void loadSceneryFileValidators()
        {
            foreach (SceneryBase item in sceneryFile.Items)
            {

                IObjectValidator v = item.Validator();
                if (v != null)
                {
                    validators.Add(v);
                }

            }
        }
        private static void initialize()
        {
            // The settings file sits in a subfolder named after the target version. For example, a
            // target of FSVersion.FSX resolves to BaseDirectory\FSX\settings.ini.
            string settingsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                                                        FSEnvironment.TargetVersion.ToString());

            settingsPath = Path.Combine(settingsPath, "settings.ini");

            settings = new Ini(settingsPath);

            //Setup a new dictionary

            issueDictionary = new Dictionary<string, FSIssue>();
            // Each table is rebuilt empty on every load, so duplicate detection never spans two
            // loads.
            waypointList = new Dictionary<string, WaypointValidator>();
            ndbList = new Dictionary<string, NdbValidator>();
            vorList = new Dictionary<string, VorValidator>();
            runwayList = new Dictionary<string, RunwayValidator>();
            startList = new Dictionary<string, StartValidator>();
            parkingFullKeyList = new Dictionary<string, ParkingValidator>();
            parkingShortKeyList = new Dictionary<string, ParkingValidator>();
            parkingIndexList = new Dictionary<int, ParkingValidator>();
            pointIndexList = new Dictionary<int, TaxipointValidator>();
            pathList = new List<PathValidator>();
            jetwayList = new Dictionary<string, JetwayValidator>();
            apronCount = 0;
            apronCountErrorReported = false;

            sequence = 0;
        }
        /// <summary>
        /// Requires a prior successful LoadValidators; before that, validators is null and the
        /// foreach throws. Calling Validate twice without reloading registers every validator again
        /// against tables that are already filled.
        /// </summary>
        public static void Validate()
        {
            // Iterate through each validator and ensure each item is ok.

            foreach (IObjectValidator item in validators)
            {
                // Registration runs before item.Validate, so duplicate issues for this item are
                // stored before the item's own issues.
                LoadLists(item);
                item.Validate();
                foreach (FSIssue issue in item.Issues)
                {
                    issue.Sequence = sequence;
                    // This Add has no ContainsKey guard, so each issue Key coming from a validator
                    // must not already be in the dictionary, or Add throws.
                    issueDictionary.Add(issue.Key, issue);
                    sequence++;

                }
            }

            //Any system level checks can be placed here


            if ((FSEnvironment.TargetVersion == FSVersion.FSX ||
                FSEnvironment.TargetVersion == FSVersion.P32 ||
                FSEnvironment.TargetVersion == FSVersion.P33 ||
                FSEnvironment.TargetVersion == FSVersion.P34 ||
                    FSEnvironment.TargetVersion == FSVersion.P35))

            {
                // The compiler-file and jetway checks run only for these five target versions,
                // while the compound path checks below run for every version. The parking
                // short-key table that validateJetways reads is likewise filled only for these
                // versions.
                ValidateFsxCompilerFileErrors();
                validateJetways();
            }
            validateCompound();

        }

        /// <summary>
        /// Some checks require the a list of existing elements
        /// this function builds the list
        /// </summary>
        /// <param name="validator"></param>
        private static void LoadLists(IObjectValidator validator)
        {
            switch (validator.Type)
            {
                case SceneryObjectType.Apron:
                    // Aprons are only counted. No apron is stored, so the count is the sole
                    // cross-item check on them.
                    processApron();
                    break;
                case SceneryObjectType.Waypoint:
                    processWaypoint(validator);
                    break;
                case SceneryObjectType.Ndb:
                    processNdb(validator);
                    break;
                case SceneryObjectType.Vor:
                // VOR and ILS share one table keyed by Ident, so a VOR and an ILS with the same
                // ident are reported as duplicates. The cast in processVorIls needs ILS validators
                // to be VorValidator instances as well.
                case SceneryObjectType.Ils:
                    processVorIls(validator);
                    break;
                case SceneryObjectType.Runway:
                    processRunway(validator);
                    break;
                case SceneryObjectType.Start:
                    processStart(validator);
                    break;
                case SceneryObjectType.TaxiwayParking:
                    processParking(validator);
                    break;
                case SceneryObjectType.TaxiwayPoint:
                    processPoints(validator);
                    break;
                case SceneryObjectType.TaxiwayPath:
                    processPath(validator);
                    break;
                case SceneryObjectType.Jetway:
                    processJetway(validator);
                    break;
            }
        }
        private static void processPath(IObjectValidator validator)
        {
            pathList.Add((PathValidator)validator);
        }
        /// <summary>
        /// Registers a taxi point by Index. If the index is already present, the Add exception is
        /// swallowed, so the first point is kept and no issue is raised.
        /// </summary>
        private static void processPoints(IObjectValidator validator)
        {
            TaxipointValidator v = (TaxipointValidator)validator;
            try
            {
                pointIndexList.Add(v.Index, v);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Registers a parking spot in up to three tables. A full-key repeat raises a warning pair,
        /// and the first spot stays stored. The catch covers the whole body, so a failed cast or a
        /// repeated Index also ends silently. In that case the spot is missing from
        /// parkingIndexList, and paths that end on it may then be reported as missing nodes.
        /// </summary>
        private static void processParking(IObjectValidator validator)
        {
            try
            {
                ParkingValidator v = (ParkingValidator)validator;
                if (parkingFullKeyList.ContainsKey(v.FullKey))
                {
                    // The counter is advanced once for the pair, so both issues carry the same
                    // Sequence. For example, with sequence at 5, the stored spot and the new one
                    // both get 6.
                    sequence++;
                    raiseDuplicateParkingIssue(parkingFullKeyList[v.FullKey], sequence);
                    raiseDuplicateParkingIssue(v, sequence);
                }
                else
                {
                    parkingFullKeyList.Add(v.FullKey, v);
                }

                // Short keys are kept only for these versions and only for the first spot with a
                // given short key. Later spots sharing it raise no issue here.
                if ((FSEnvironment.TargetVersion == FSVersion.FSX ||
                    FSEnvironment.TargetVersion == FSVersion.P32 ||
                    FSEnvironment.TargetVersion == FSVersion.P33 ||
                    FSEnvironment.TargetVersion == FSVersion.P34 ||
                        FSEnvironment.TargetVersion == FSVersion.P35) && !parkingShortKeyList.ContainsKey(v.ShortKey))
                {
                    parkingShortKeyList.Add(v.ShortKey, v);
                }
                parkingIndexList.Add(v.Index, v);

            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Registers a start by Key. The duplicate pattern below is shared by runways, NDBs,
        /// waypoints, VOR/ILS and jetways: bump the counter once, report the stored validator and
        /// the new one under that number, and keep the stored one.
        /// </summary>
        private static void processStart(IObjectValidator validator)
        {
            StartValidator v = (StartValidator)validator;
            if (startList.ContainsKey(v.Key))
            {
                sequence++;
                raiseDuplicateStartError(startList[v.Key], sequence);
                raiseDuplicateStartError(v, sequence);

            }
            else
            {
                startList.Add(v.Key, v);
            }
        }
        /// <summary>
        /// Runways are keyed by RunwayName. validatePathRunwayError, however, matches paths against
        /// PrimaryRunwayID, not this key.
        /// </summary>
        private static void processRunway(IObjectValidator validator)
        {
            RunwayValidator v = (RunwayValidator)validator;
            if (runwayList.ContainsKey(v.RunwayName))
            {
                sequence++;
                raiseDuplicateRunwayError(runwayList[v.RunwayName], sequence);
                raiseDuplicateRunwayError(v, sequence);
            }
            else
            {
                runwayList.Add(v.RunwayName, v);
            }
        }
        private static void processNdb(IObjectValidator validator)
        {
            NdbValidator v = (NdbValidator)validator;

            if (ndbList.ContainsKey(v.Key))
            {
                sequence++;
                raiseDuplicateNdbError(ndbList[v.Key], sequence);
                raiseDuplicateNdbError(v, sequence);
            }
            else
            {
                ndbList.Add(v.Key, v);
            }
        }
        private static void processWaypoint(IObjectValidator validator)
        {// check for duplication.
            WaypointValidator v = (WaypointValidator)validator;

            if (waypointList.ContainsKey(v.Key))
            {
                sequence++;
                raiseDuplicateWaypointError(waypointList[v.Key], sequence);
                raiseDuplicateWaypointError(v, sequence);
            }
            else
            {
                waypointList.Add(v.Key, v);
            }
        }
        private static void processVorIls(IObjectValidator validator)
        {

            VorValidator v = (VorValidator)validator;

            if (vorList.ContainsKey(v.Ident))
            {
                sequence++;
                raiseDuplicateVorIlsError(vorList[v.Ident], sequence);
                raiseDuplicateVorIlsError(v, sequence);
            }
            else
            {
                vorList.Add(v.Ident, v);
            }
        }
        private static void processJetway(IObjectValidator validator)
        {
            JetwayValidator v = (JetwayValidator)validator;

            if (jetwayList.ContainsKey(v.Key))
            {
                sequence++;
                raiseDuplicateJetwayError(jetwayList[v.Key], sequence);
                raiseDuplicateJetwayError(v, sequence);
            }
            else
            {
                jetwayList.Add(v.Key, v);
            }

        }
        /// <summary>
        /// Increments until the count reaches 254. Every apron after that lands in the else branch.
        /// For example, the 255th apron finds apronCount at 254 and raises the single overflow
        /// issue; the 256th finds the flag already set and raises nothing.
        /// </summary>
        private static void processApron()
        {
            if (apronCount < 254)
            {
                apronCount++;
            }
            else
            {
                if (!apronCountErrorReported)
                {
                    raiseApronCountError();
                    apronCountErrorReported = true;
                }

            }
        }

        /// <summary>
        /// Runs after all validators are registered, because both checks resolve path references
        /// through the completed tables.
        /// </summary>
        private static void validateCompound()
        {
            validatePathRunwayError();
            validatePathMissingNodesError();
        }
        private static void ValidateCompileTargetFolderIsWritable()
        {

        }
        /// <summary>
        /// Reads the tool folders for the target version from the [PATHS] section. A missing entry
        /// defaults to the application folder. It then raises an Error for a missing shp2vec.exe
        /// and another for a missing bglcomp.exe. When bglcomp.exe exists, its last write time is
        /// compared with a fixed reference date instead. These issues use the fixed negative
        /// sequences -997, -998 and -999.
        /// </summary>
        private static void ValidateFsxCompilerFileErrors()
        {

            string pathToCompilerTools = string.Empty;
            string pathToBglComp = string.Empty;

            switch (FSEnvironment.TargetVersion)
            {
                case FSVersion.FSX:
                    pathToCompilerTools = settings.GetValue("PATHS", "FsxShp2VecPath", AppDomain.CurrentDomain.BaseDirectory);
                    pathToBglComp = settings.GetValue("PATHS", "FsxCompilerPath", AppDomain.CurrentDomain.BaseDirectory);


                    break;
                case FSVersion.P32:
                    pathToCompilerTools = settings.GetValue("PATHS", "P32Shp2VecPath", AppDomain.CurrentDomain.BaseDirectory);
                    pathToBglComp = settings.GetValue("PATHS", "P32CompilerPath", AppDomain.CurrentDomain.BaseDirectory);
                    break;
                case FSVersion.P33:
                    pathToCompilerTools = settings.GetValue("PATHS", "P33Shp2VecPath", AppDomain.CurrentDomain.BaseDirectory);
                    pathToBglComp = settings.GetValue("PATHS", "P33CompilerPath", AppDomain.CurrentDomain.BaseDirectory);
                    break;
                case FSVersion.P34:
                    pathToCompilerTools = settings.GetValue("PATHS", "P34Shp2VecPath", AppDomain.CurrentDomain.BaseDirectory);
                    pathToBglComp = settings.GetValue("PATHS", "P34CompilerPath", AppDomain.CurrentDomain.BaseDirectory);
                    break;
                case FSVersion.P35:
                    pathToCompilerTools = settings.GetValue("PATHS", "P35Shp2VecPath", AppDomain.CurrentDomain.BaseDirectory);
                    pathToBglComp = settings.GetValue("PATHS", "P35CompilerPath", AppDomain.CurrentDomain.BaseDirectory);
                    break;
                // Unreachable from Validate, which calls this method only for the five listed
                // versions. Here both folders would stay empty, and Path.Combine would give a bare
                // file name.
                default:
                    break;
            }

            if (!File.Exists(Path.Combine(pathToCompilerTools, "shp2vec.exe")))
            {
                FSIssue issue = new FSIssue
                {
                    Actions = new FSIssueActions(),
                    AutoFixAction = string.Empty,
                    AutoFixIsDelete = false,
                    Description = "Shp2Vec cannot be found.  You will not be able to compile any terrain elements. Please check you folder settings",
                    IssuePropertyData = string.Empty,
                    Status = IssueStatus.Open,
                    Index = FSIssueIndex.FsxShp2VecNotFound,
                    SceneryElement = sceneryFile,
                    Sequence = -997,
                    Severity = FSIssueSeverity.Error,
                };
                // The guard keeps a repeated call from throwing on an issue key that is already
                // stored.
                if (!issueDictionary.ContainsKey(issue.Key))
                {
                    issueDictionary.Add(issue.Key, issue);
                }
            }
            if (!File.Exists(Path.Combine(pathToBglComp, "bglcomp.exe")))
            {
                FSIssue issue = new FSIssue
                {
                    Actions = new FSIssueActions(),
                    AutoFixAction = string.Empty,
                    AutoFixIsDelete = false,
                    Description = "BglComp cannot be found.  you will not be able to compile any airports. Please check you folder settings",
                    IssuePropertyData = string.Empty,
                    Status = IssueStatus.Open,
                    Index = FSIssueIndex.FsxBglCompNotFound,
                    SceneryElement = sceneryFile,
                    Sequence = -999,
                    Severity = FSIssueSeverity.Error,
                };
                if (!issueDictionary.ContainsKey(issue.Key))
                {
                    issueDictionary.Add(issue.Key, issue);
                }
            }
            else
            {
                // fsxBuildDate is the fixed reference date that the compiler's last write time is
                // measured against.
                DateTime fsxBuildDate = new DateTime(2007, 1, 1);
                DateTime currentBuildDate = File.GetLastWriteTime(Path.Combine(pathToBglComp, "bglcomp.exe"));

                // A difference of zero or less means bglcomp.exe was written on or after the
                // reference date, so the method returns with no version issue. For example, a file
                // written one day before the reference date gives 1 day, and the wrong-version
                // issue is raised. This return is safe only because the check is the last step.
                if ((fsxBuildDate - currentBuildDate).TotalDays <= 0) return;

                FSIssue issue = new FSIssue
                {
                    Actions = new FSIssueActions() { AutoFix = true },
                    AutoFixAction = string.Empty,
                    AutoFixIsDelete = false,
                    Description = "Your Bgl Compiler will not compile correctly. Update to at least SP1a.  Click Fix to open the download page in your browser.",
                    IssuePropertyData = string.Empty,
                    Status = IssueStatus.Open,
                    Index = FSIssueIndex.FsxBglCompWrongVersion,
                    SceneryElement = sceneryFile,
                    Sequence = -998,
                    Severity = FSIssueSeverity.Error,
                };

                if (!issueDictionary.ContainsKey(issue.Key))
                {
                    issueDictionary.Add(issue.Key, issue);
                }
            }
        }

        /// <summary>
        /// For each path, checks that both ends exist. Parking-type paths look up their end in the
        /// parking index table, and all other paths look it up in the taxi point table. The start
        /// is always looked up among taxi points. One path can therefore yield up to two
        /// PathMissingNode issues, each offering deletion of the path.
        /// </summary>
        private static void validatePathMissingNodesError()
        {
            foreach (PathValidator v in pathList)
            {
                if (v.PathType == TaxiPathType.PARKING)
                {
                    if (!parkingIndexList.ContainsKey(v.PathEnd))
                    {
                        FSIssue issue = new FSIssue
                        {
                            Actions = new FSIssueActions() { AutoFix = true },
                            AutoFixAction = "Delete Path",
                            AutoFixIsDelete = true,
                            Description = "Cannot find  end Parking Spot #" + v.PathEnd.ToString() + " for " + v.SceneryObject.Name,
                            Index = FSIssueIndex.PathMissingNode,
                            IssuePropertyData = string.Empty,
                            SceneryElement = v.SceneryObject,
                            Severity = FSIssueSeverity.Error,
                            Status = IssueStatus.Open
                        };

                        if (!issueDictionary.ContainsKey(issue.Key))
                        {
                            issueDictionary.Add(issue.Key, issue);
                        }
                    }


                }
                else
                {
                    if (!pointIndexList.ContainsKey(v.PathEnd))
                    {
                        FSIssue issue = new FSIssue
                        {
                            Actions = new FSIssueActions() { AutoFix = true },
                            AutoFixAction = "Delete Path",
                            AutoFixIsDelete = true,
                            Description = "Cannot find end point #" + v.PathEnd.ToString() + " for " + v.SceneryObject.Name,
                            Index = FSIssueIndex.PathMissingNode,
                            IssuePropertyData = string.Empty,
                            SceneryElement = v.SceneryObject,
                            Severity = FSIssueSeverity.Error,
                            Status = IssueStatus.Open
                        };

                        if (!issueDictionary.ContainsKey(issue.Key))
                        {
                            issueDictionary.Add(issue.Key, issue);
                        }
                    }
                }
                // This check runs for every path type, including parking paths, because a path's
                // start is always a taxi point here.
                if (!pointIndexList.ContainsKey(v.PathStart))
                {
                    FSIssue issue = new FSIssue
                    {
                        Actions = new FSIssueActions() { AutoFix = true },
                        AutoFixAction = "Delete Path",
                        AutoFixIsDelete = true,
                        Description = "Cannot find start point #" + v.PathStart.ToString() + " for " + v.SceneryObject.Name,
                        Index = FSIssueIndex.PathMissingNode,
                        IssuePropertyData = string.Empty,
                        SceneryElement = v.SceneryObject,
                        Severity = FSIssueSeverity.Error,
                        Status = IssueStatus.Open
                    };

                    if (!issueDictionary.ContainsKey(issue.Key))
                    {
                        issueDictionary.Add(issue.Key, issue);
                    }
                }


            }
        }
        /// <summary>
        /// Reports runway-type paths whose RunwayID matches no stored runway's PrimaryRunwayID. The
        /// scan is linear over all runways for each path. The check is skipped entirely while
        /// RunwayLinkNonExistentRunway is inactive.
        /// </summary>
        private static void validatePathRunwayError()
        {
            foreach (PathValidator v in pathList)
            {
                if (v.PathType != TaxiPathType.RUNWAY)
                    continue;

                if (!FSUtil.IssueActive(FSIssueIndex.RunwayLinkNonExistentRunway))
                {
                    continue;
                }

                // runwayMissing stays true only when no listed runway has a primary ID equal to the
                // path's runway ID. Only in that case does the code go on to raise the issue.
                bool runwayMissing = true;
                foreach (KeyValuePair<string, RunwayValidator> runwayEntry in runwayList)
                {
                    if (v.RunwayID == runwayEntry.Value.PrimaryRunwayID)
                    {
                        runwayMissing = false;
                    }
                }

                if (!runwayMissing) continue;


                FSIssue issue = new FSIssue
                {
                    Actions = new FSIssueActions()
                    {
                        AutoFix = true,
                        QuickEdit = true
                    },
                    AutoFixAction = "Set path type to 'PATH'",
                    AutoFixIsDelete = false,
                    Description = string.Format("Taxipath is assigned to non existent runway {0}.", v.RunwayID),
                    Index = FSIssueIndex.RunwayLinkNonExistentRunway,
                    IssuePropertyData = "RunwayNumber~Runway No" +
                                             "#RunwayDesignator~Designator" +
                                             "#PathType~Path Type" +
                                             "#TaxiNameIndex~Taxiname Index",
                    SceneryElement = v.SceneryObject,
                    Severity = FSIssueSeverity.Error,
                    Status = IssueStatus.Open
                };

                if (!issueDictionary.ContainsKey(issue.Key))
                {
                    issueDictionary.Add(issue.Key, issue);
                }
            }
        }
        /// <summary>
        /// Checks each stored jetway against the parking spots registered by short key. A jetway
        /// whose key matches no spot is reported as an orphan advisory, and the loop moves on. A
        /// matched jetway is reported when its spot is not one of the three gate types.
        /// </summary>
        private static void validateJetways()
        {
            foreach (KeyValuePair<string, JetwayValidator> jw in jetwayList)
            {
                if (FSUtil.IssueActive(FSIssueIndex.FsxOrphanJetway) && !parkingShortKeyList.ContainsKey(jw.Key))
                {
                    FSIssue issue = new FSIssue
                    {
                        Actions = new FSIssueActions() { AutoFix = true, Delete = true },
                        AutoFixIsDelete = true,
                        AutoFixAction = "Delete jetway",
                        Description = "This jetway is not associated with any parking spot",
                        Index = FSIssueIndex.FsxOrphanJetway,
                        SceneryElement = jw.Value.SceneryObject,
                        Severity = FSIssueSeverity.Advisory,
                        Status = IssueStatus.Open
                    };
                    if (!issueDictionary.ContainsKey(issue.Key)) issueDictionary.Add(issue.Key, issue);
                    continue;
                }
                // When the orphan check is active, every jetway reaching this line has a matching
                // short key, because unmatched ones have already continued.
                ParkingValidator p = parkingShortKeyList[jw.Key];

                if (FSUtil.IssueActive(FSIssueIndex.FsxJetwayNotRealWorld))
                {
                    // ParkingType is held as a string, so it is compared against the enum member
                    // names rather than the enum values.
                    if (p.ParkingType != ParkingType.GATE_SMALL.ToString() &&
                        p.ParkingType != ParkingType.GATE_MEDIUM.ToString() &&
                        p.ParkingType != ParkingType.GATE_HEAVY.ToString())
                    {
                        FSIssue issue = new FSIssue
                        {
                            Actions = new FSIssueActions() { AutoFix = true, Delete = true },
                            AutoFixIsDelete = true,
                            AutoFixAction = "Delete jetway",
                            Description = "In the real world this gate would not have a jetway",
                            Index = FSIssueIndex.FsxJetwayNotRealWorld,
                            SceneryElement = jw.Value.SceneryObject,
                            Severity = FSIssueSeverity.Advisory,
                            Status = IssueStatus.Open
                        };
                        if (!issueDictionary.ContainsKey(issue.Key))
                        {
                            issueDictionary.Add(issue.Key, issue);
                        }
                    }
                }

                if (FSUtil.IssueActive(FSIssueIndex.FsxJetwayDistance))
                {

                }


            }
        }

        private static void validateCloseNodes()
        {
        }

        private static void validateClosedLink(List<FSIssue> issues)
        {
        }
        private static void validateOrphanLink(List<FSIssue> issues)
        {
        }
        /// <summary>
        /// Duplicate jetways offer delete as the auto-fix, with quick edit turned off; this is the
        /// only duplicate report that sets QuickEdit to false.
        /// </summary>
        private static void raiseDuplicateJetwayError(JetwayValidator vJetway, int pSequence)
        {
            FSIssue issue = new FSIssue
            {
                Actions = new FSIssueActions()
                {
                    AutoFix = true,
                    QuickEdit = false,
                    Delete = true
                },
                AutoFixAction = "Delete Duplicate",
                AutoFixIsDelete = true,
                Description = "This Jetway is duplicated which will result in a compiler error. Both duplicates are shown.  Please fix one",
                IssuePropertyData = "",
                Status = IssueStatus.Open,
                Index = FSIssueIndex.FsxMultipleJetways,
                SceneryElement = vJetway.SceneryObject,
                Sequence = pSequence,
                Severity = FSIssueSeverity.Error
            };
            // With three or more copies, the stored jetway is passed here once per repeat. The
            // guard keeps a repeated key from making Add throw.
            if (!issueDictionary.ContainsKey(issue.Key)) issueDictionary.Add(issue.Key, issue);

        }
        /// <summary>
        /// Reports one member of a VOR/ILS ident collision as an Error with delete and quick edit
        /// on the Ident field. Both members of a pair get the same sequence from the caller.
        /// </summary>
        private static void raiseDuplicateVorIlsError(IObjectValidator vVor, int pSequence)
        {
            FSIssue issue = new FSIssue
            {
                Actions = new FSIssueActions()
                {
                    AutoFix = true,
                    QuickEdit = true,
                    Delete = true
                },

                AutoFixAction = "Delete Duplicate",
                AutoFixIsDelete = true,
                Description = "This Vor/Ils is duplicated which will result in a compiler error. Both duplicates are shown.  Please fix one",
                IssuePropertyData = "Ident~Ident",
                Status = IssueStatus.Open,
                Index = FSIssueIndex.DuplicateVorIls,
                SceneryElement = vVor.SceneryObject,
                Sequence = pSequence,
                Severity = FSIssueSeverity.Error
            };
            if (!issueDictionary.ContainsKey(issue.Key)) issueDictionary.Add(issue.Key, issue);

        }
        /// <summary>
        /// Quick edit exposes the waypoint's ident and region. These are the fields a user would
        /// change to make the key unique instead of deleting.
        /// </summary>
        private static void raiseDuplicateWaypointError(IObjectValidator vWaypoint, int pSequence)
        {
            FSIssue issue = new FSIssue
            {
                Actions = new FSIssueActions()
                {
                    AutoFix = true,
                    Delete = true,
                    QuickEdit = true
                },
                AutoFixAction = "Delete Duplicate",
                AutoFixIsDelete = true,
                Description = "This Waypoint is duplicated which will result in a compiler error. Both duplicates are shown.  Please fix one",
                IssuePropertyData = "WaypointIdent~Ident#Region~Region",
                Index = FSIssueIndex.DuplicateWaypoints,
                Status = IssueStatus.Open,
                SceneryElement = vWaypoint.SceneryObject,
                Sequence = pSequence,
                Severity = FSIssueSeverity.Error

            };
            if (!issueDictionary.ContainsKey(issue.Key)) issueDictionary.Add(issue.Key, issue);
        }
        /// <summary>
        /// Returns without raising anything when DuplicateParking is inactive. Unlike the other
        /// duplicate reports, this one is a Warning, has no auto-fix action and allows full
        /// editing.
        /// </summary>
        private static void raiseDuplicateParkingIssue(IObjectValidator vParking, int pSequence)
        {
            if (!FSUtil.IssueActive(FSIssueIndex.DuplicateParking)) return;

            FSIssue issue = new FSIssue
            {
                Actions = new FSIssueActions()
                {

                    QuickEdit = true,
                    Delete = true,
                    FullEdit = true
                },
                AutoFixAction = string.Empty,
                AutoFixIsDelete = false,
                Description = "This parking spot has the same name, type and number as another spot,this may result in problems with ATC and parking. Both duplicates are listed please fix one",
                Index = FSIssueIndex.DuplicateParking,
                IssuePropertyData = "ParkingName~Parking Name" +
                                     "#ParkingType~Parking Type" +
                                     "#Number~Number",
                SceneryElement = vParking.SceneryObject,
                Severity = FSIssueSeverity.Warning,
                Sequence = pSequence,
                Status = IssueStatus.Open
            };
            if (!issueDictionary.ContainsKey(issue.Key)) issueDictionary.Add(issue.Key, issue);

        }
        /// <summary>
        /// Reports one member of a duplicate NDB pair as an Error, with delete as the auto-fix and
        /// quick edit on the Ident field.
        /// </summary>
        private static void raiseDuplicateNdbError(IObjectValidator vNdb, int pSequence)
        {
            FSIssue issue = new FSIssue
            {
                Actions = new FSIssueActions()
                {
                    AutoFix = true,
                    Delete = true,
                    QuickEdit = true
                },
                AutoFixAction = "Delete Duplicate",
                AutoFixIsDelete = true,
                Description = "This NDB is duplicated with another.  This will cause a compiler error.  Both duplicates are listed.  Please fix one.",
                IssuePropertyData = "Ident~Ident",
                Status = IssueStatus.Open,
                Index = FSIssueIndex.DuplicateNdb,
                SceneryElement = vNdb.SceneryObject,
                Sequence = pSequence,
                Severity = FSIssueSeverity.Error
            };
            if (!issueDictionary.ContainsKey(issue.Key)) issueDictionary.Add(issue.Key, issue);

        }
        /// <summary>
        /// Quick edit exposes the primary runway number and designator, the fields that distinguish
        /// one runway entry from another.
        /// </summary>
        private static void raiseDuplicateRunwayError(IObjectValidator vRunway, int pSequence)
        {
            FSIssue issue = new FSIssue
            {
                Actions = new FSIssueActions()
                {
                    AutoFix = true,
                    QuickEdit = true,
                    Delete = true
                },
                AutoFixAction = "Delete Duplicate",
                AutoFixIsDelete = true,
                Description = "This Runway is duplicated.  An error is raised for each duplicate.  Please check and fix the appropriate one.",
                IssuePropertyData = "PrimaryRunwayNumber~Primary Number" +
                                    "#PrimaryRunwayDesignator~Primary Designator",
                Status = IssueStatus.Open,
                Index = FSIssueIndex.DuplicateRunway,
                SceneryElement = vRunway.SceneryObject,
                Sequence = pSequence,
                Severity = FSIssueSeverity.Error
            };

            if (!issueDictionary.ContainsKey(issue.Key)) issueDictionary.Add(issue.Key, issue);
        }
        /// <summary>
        /// The issue is attached to a new, empty SceneryBase rather than to any apron, because the
        /// problem is the total count. It carries no sequence number and offers no actions.
        /// </summary>
        private static void raiseApronCountError()
        {
            FSIssue issue = new FSIssue
            {
                Actions = new FSIssueActions { },
                AutoFixAction = "None",
                Description = "The apron count at this airport exceeds 254.  The compile will fail",
                IssuePropertyData = string.Empty,
                Status = IssueStatus.Open,
                Index = FSIssueIndex.ApronCount,
                SceneryElement = new SceneryBase(),
                Severity = FSIssueSeverity.Error,
            };

            if (!issueDictionary.ContainsKey(issue.Key)) issueDictionary.Add(issue.Key, issue);
        }
        /// <summary>
        /// The description uses string.Format with no arguments, so the text appears exactly as
        /// written. Quick edit exposes start type, runway number and designator.
        /// </summary>
        private static void raiseDuplicateStartError(IObjectValidator vStart, int pSequence)
        {
            FSIssue issue = new FSIssue
            {
                Actions = new FSIssueActions
                {
                    AutoFix = true,
                    QuickEdit = true,
                    Delete = true
                },
                AutoFixAction = "Delete Duplicate",
                AutoFixIsDelete = true,
                Description = string.Format("This Start is duplicated. The error is raised for each duplicate.  Please examine and correct the one that is wrong"),
                IssuePropertyData = "StartType~Start Type#RunwayNumber~Number#RunwayDesignator~Designator",
                Status = IssueStatus.Open,
                Index = FSIssueIndex.DuplicateStart,
                SceneryElement = vStart.SceneryObject,
                Sequence = pSequence,
                Severity = FSIssueSeverity.Error
            };

            if (!issueDictionary.ContainsKey(issue.Key)) issueDictionary.Add(issue.Key, issue);
        }
        private static bool headingOutOfRange(double heading)
        {
            return ((heading < 0) || (heading > 360));
        }

        // Public Properties

        public static FSIssueSeverity SeverityCheckLevel { get; set; }
        /// <summary>
        /// Maps the overall status to a display colour. Advisory and Comment share the same light
        /// blue, and any index not named here, which cannot be produced by IssueStatusIndex unless
        /// the enum has other members, falls to dark gray.
        /// </summary>
        public static Color IssueStatusFlag
        {
            get
            {
                switch (IssueStatusIndex)
                {
                    case (int)FSIssueSeverity.Error:
                        return Color.Red;
                    case (int)FSIssueSeverity.Warning:
                        return Color.Orange;
                    case (int)FSIssueSeverity.Advisory:
                        return Color.FromArgb(0, 204, 255);
                    case (int)FSIssueSeverity.Comment:
                        return Color.FromArgb(0, 204, 255);
                    case (int)FSIssueSeverity.None:
                        return Color.LawnGreen;
                    default:
                        return Color.DarkGray;
                }
            }
        }
        /// <summary>
        /// True only when the smallest severity index among active issues equals Error's value; a
        /// dictionary holding only warnings or advisories gives false.
        /// </summary>
        public static bool ErrorsFound
        {
            get
            {
                return IssueStatusIndex == (int)FSIssueSeverity.Error;
            }
        }
        /// <summary>
        /// Returns the smallest SeverityIndex among issues whose status is not Ignored, starting
        /// from the value of None. If every issue is ignored, none has a smaller index, or no load
        /// has happened yet, the result is (int)None. For example, active issues at Warning and
        /// Error give whichever of those two indices is lower, and an ignored issue never affects
        /// the result.
        /// </summary>
        public static int IssueStatusIndex
        {
            get
            {
                int lowestSeverityIndex = (int)FSIssueSeverity.None;
                if (issueDictionary == null)
                {
                    return lowestSeverityIndex;
                }
                foreach (KeyValuePair<string, FSIssue> issueEntry in issueDictionary)
                {
                    if (issueEntry.Value.SeverityIndex < lowestSeverityIndex && issueEntry.Value.Status != IssueStatus.Ignored)
                    {
                        lowestSeverityIndex = issueEntry.Value.SeverityIndex;
                    }
                }
                return lowestSeverityIndex;
            }
        }
        /// <summary>
        /// Casts the same minimum index back to the enum, so it holds the same value as
        /// IssueStatusIndex.
        /// </summary>
        public static FSIssueSeverity IssueStatusLevel
        {
            get
            {
                return (FSIssueSeverity)IssueStatusIndex;
            }
        }
        /// <summary>
        /// Exposes the live dictionary, not a copy. It is null until the first successful
        /// LoadValidators and is replaced by a new instance on each later load.
        /// </summary>
        public static Dictionary<string, FSIssue> IssueDictionary
        {
            get
            {
                return issueDictionary;
            }
        }
    }
}
