/*
 * Builds a throwaway simulator install under the temp folder for each test, registers it in the
 * machine registry as the setup path, and points FSEnvironment's version and global folders at a
 * scratch folder. The tests then run the scanners against that install. Each test either reads
 * scenery.cfg through LoadAreas or hands the cfg path to a controller, then asserts which areas,
 * idents, files, models or baseline differences come back. Tests also set static slots such as
 * FSGlobal.StockAirportList and FSEnvironment.SceneryConfigRepository, and later tests overwrite
 * them. The constructor and Dispose share the registry key and the root folder: the key is written
 * before any scan, and both are removed after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery;
using WelnoVex.Flightsim.Scenery.Scanners;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;
using WelnoVex.General.Messaging;
using WelnoVex.General.Repositories;
using Xunit;

namespace AirportScanner.Tests
{
    /// <summary>
    /// Each test gets a made-up FSX folder registered as the FSX install: a scenery.cfg with the
    /// world area, the stock area Scenery\0301 (APX30100.bgl: KAAA, KCCC; OBX30100.bgl: a model),
    /// the add-on areas "Addon One" (kaaa_one.bgl: KAAA and KBBB in two name lists) and "Addon
    /// Two" (kaaa_two.bgl: KAAA; objects near and far from KAAA), and an area whose folder is
    /// missing.
    /// </summary>
    public class ScannerTests : IDisposable
    {
        /// <summary>
        /// Registry key under LocalMachine where the constructor writes SetupPath, pointing at the
        /// fake install; Dispose deletes the whole subtree again.
        /// </summary>
        private const string FsxKey = @"Software\Microsoft\Microsoft Games\flight simulator\10.0";
        /// <summary>
        /// GUID written into the stock model record; the model-list test and the footprint test
        /// both expect it back.
        /// </summary>
        private static readonly Guid modelGuid = new Guid("6f1b2c3d-4e5f-4a6b-8c7d-9e0f1a2b3c4d");
        /// <summary>
        /// A new folder name for each test instance (the GUID in N format is 32 hex digits without
        /// hyphens), so runs do not share files; Dispose deletes it recursively.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "scan" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// fsx is the fake install root and cfg is its scenery.cfg; versionFolder is the scratch
        /// folder FSEnvironment points at, where the model scanner is expected to write
        /// modelList.dat.
        /// </summary>
        private readonly string fsx, cfg, versionFolder;

        public ScannerTests()
        {
            fsx = Path.Combine(root, "FSX");
            cfg = Path.Combine(fsx, "scenery.cfg");
            // The version folder sits under root beside FSX, not inside the install.
            versionFolder = Directory.CreateDirectory(Path.Combine(root, "X")).FullName;
            // Area.001 points here; the folder holds no files but exists, unlike the folder of
            // Area.005.
            Folder("Scenery/World/scenery");
            string stock = Folder("Scenery/0301/scenery");
            string one = Folder("Addon One/scenery"), two = Folder("Addon Two/scenery");
            // The stock file repeats KAAA at the same point as kaaa_one.bgl and adds KCCC, which
            // no add-on defines; KCCC only shows up once stock files are included in a scan.
            BglWriter.Write(stock, "APX30100.bgl",
                BglWriter.Section(0x03, BglWriter.Airport("KAAA", "Alpha Field", 40.5, -75.25, 100), BglWriter.Airport("KCCC", "Charlie", 42, -77, 10)),
                BglWriter.Section(0x27, BglWriter.NameList("K6", "United States", "PA", "Alpha", "Alpha Field", "KAAA",
                    "K6", "United States", "NY", "Charlie", "Charlie Field", "KCCC")));
            // Stock model named hangar_test; the model-list test expects extents of plus and minus
            // 20 and 15 from it, half of 40 and 30.
            BglWriter.Write(stock, "OBX30100.bgl", BglWriter.Section(0x2B, BglWriter.ModelData(modelGuid, "hangar_test", 30, 40, 12)));
            // Addon One defines KAAA at the stock coordinates plus KBBB, with each airport's name
            // list in a section of its own; the persisted-list test expects one record per list.
            BglWriter.Write(one, "kaaa_one.bgl",
                BglWriter.Section(0x03, BglWriter.Airport("KAAA", "Alpha Field", 40.5, -75.25, 100), BglWriter.Airport("KBBB", "Bravo Field", 41, -76, 200)),
                BglWriter.Section(0x27, BglWriter.NameList("K6", "United States", "PA", "Alpha", "Alpha Field", "KAAA")),
                BglWriter.Section(0x27, BglWriter.NameList("K6", "United States", "OH", "Bravo", "Bravo Field", "KBBB")));
            // Addon Two moves KAAA by 0.001 degree on each axis, so two add-on layers and the
            // stock area all define KAAA.
            BglWriter.Write(two, "kaaa_two.bgl",
                BglWriter.Section(0x03, BglWriter.Airport("KAAA", "Alpha Field", 40.501, -75.251, 100)),
                BglWriter.Section(0x27, BglWriter.NameList("K6", "United States", "PA", "Alpha", "Alpha Field", "KAAA")));
            // kaaa_objects.bgl holds only a library object, 0.005 degree from KAAA on each axis;
            // the scenery scan expects it listed as a nearby file that does not contain the
            // airport.
            BglWriter.Write(two, "kaaa_objects.bgl", BglWriter.Section(0x25, BglWriter.LibraryObject(Guid.NewGuid(), 40.505, -75.245, 0, 1)));
            // far_objects.bgl lies one degree of latitude (about 111 km) north of KAAA, and the
            // scenery scan expects it to be left out.
            BglWriter.Write(two, "far_objects.bgl", BglWriter.Section(0x25, BglWriter.LibraryObject(Guid.NewGuid(), 41.5, -75.25, 0, 1)));
            // Five areas with layers 1 to 5; only the first two are expected to count as stock,
            // and Area.005 is inactive and points at a folder that is never created.
            File.WriteAllLines(cfg, new[]
            {
                "[General]", "Title=FS9 World Scenery", "Description=FS9 Scenery Data", "",
                "[Area.001]", "Title=Default Terrain", @"Local=Scenery\World", "Layer=1", "Active=TRUE", "Required=TRUE", "",
                "[Area.002]", "Title=North America", @"Local=Scenery\0301", "Layer=2", "Active=TRUE", "Required=TRUE", "",
                "[Area.003]", "Title=Addon One", "Local=Addon One", "Layer=3", "Active=TRUE", "Required=FALSE", "",
                "[Area.004]", "Title=Addon Two", "Local=Addon Two", "Layer=4", "Active=TRUE", "Required=FALSE", "",
                "[Area.005]", "Title=Gone", "Local=Addon Gone", "Layer=5", "Active=FALSE", "Required=FALSE"
            });
            // CreateSubKey opens the key or creates it; writing under LocalMachine needs an
            // elevated process.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(FsxKey))
                key.SetValue("SetupPath", fsx);
            // Static settings; each new test instance sets them again before its test runs.
            FSEnvironment.TargetVersion = FSVersion.FSX;
            FSEnvironment.VersionFolder = versionFolder;
            FSEnvironment.GlobalFolder = versionFolder;
        }

        public void Dispose()
        {
            // With false, a key that is already gone does not throw.
            Registry.LocalMachine.DeleteSubKeyTree(FsxKey, false);
            // Recursive delete, including every file the tests added under root.
            Directory.Delete(root, true);
        }

        private string Folder(string path)
        {
            // Creates the folder and any missing parents under the install and returns its full
            // path; an existing folder is returned unchanged, which the ARP test relies on when it
            // reuses Addon Two/scenery.
            return Directory.CreateDirectory(Path.Combine(fsx, path)).FullName;
        }

        private DatRepository<SceneryAreaRecord> LoadAreas()
        {
            var areas = new DatRepository<SceneryAreaRecord>();
            // A load status other than OK fails the calling test here, before any assertion runs
            // on a partial list.
            Assert.Equal(MessageType.OK, areas.LoadFromFile(new PersistSceneryConfigRepository { FileName = cfg }).Status);
            return areas;
        }

        [Fact]
        public void LoadRepositoryReadsEveryAreaOfSceneryCfgAndBackUpCopiesIt()
        {
            List<SceneryAreaRecord> areas = LoadAreas().ItemList;

            Assert.Equal(new[] { "Default Terrain", "North America", "Addon One", "Addon Two", "Gone" }, areas.Select(a => a.Title));
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, areas.Select(a => a.Layer));
            Assert.Equal(new[] { true, true, false, false, false }, areas.Select(a => a.IsStockArea));
            // AreaID keeps the section header with its brackets.
            Assert.Equal("[Area.001]", areas[0].AreaID);
            // Area 4's Path must name an existing folder, the add-on folder under the install.
            Assert.True(Directory.Exists(areas[3].Path));
            // BackUp is expected to write scenery.bak beside scenery.cfg with identical text.
            Assert.Equal(MessageType.OK, new PersistSceneryConfigRepository { FileName = cfg }.BackUp().Status);
            Assert.Equal(File.ReadAllText(cfg), File.ReadAllText(Path.Combine(fsx, "scenery.bak")));
        }

        [Fact]
        public void MissingAreaFolderGivesItsMessage()
        {
            // The service is created before LoadAreas, so the warning raised while the missing
            // folder is loaded is expected in its Messages.
            MessageService messages = MessageService.CreateNewService(new DefaultMessageProcessor(new List<string>(), "TEST"));
            // The last area is Area.005, whose folder Addon Gone was never created.
            SceneryAreaRecord gone = LoadAreas().ItemList.Last();

            Assert.False(gone.AreaIsValid);
            Assert.Contains(messages.Messages, m => m.Status == MessageType.Warning && m.Message == gone.Path + " cannot be found");
            // A fresh load checked by the validator reports only that same area, in its own
            // wording.
            List<MessageArgs> found = new SceneryConfigRepositoryValidator().Validate(LoadAreas().ItemList);
            Assert.Equal(new[] { gone.Path + " is not found and will not be processed" }, found.Select(m => m.Message));
        }

        [Fact]
        public void TwoAreasDefiningOneIdentAreListedAsDuplicates()
        {
            var controller = new AirportsInformationController();
            // Before any scan the controller holds no records, and the lookup yields an empty
            // list.
            Assert.Empty(controller.FindFilesContainingIdent("KAAA", false, false));
            controller.Scan(cfg);

            // The stock APX file is left out, so KCCC is not found.
            Assert.Equal(new[] { "KAAA" }, controller.ListOfIdents(true, false, false));
            // With the first argument false every add-on ident is listed, so KBBB, found only in
            // Addon One, joins KAAA.
            Assert.Equal(new[] { "KAAA", "KBBB" }, controller.ListOfIdents(false, false, false));
            // The lookup is case-insensitive: lowercase kaaa finds both add-on files, ordered from
            // layer 4 down to 3.
            List<FSAirportInformationRecord> files = controller.FindFilesContainingIdent("kaaa", false, false);
            Assert.Equal(new[] { "kaaa_two.bgl", "kaaa_one.bgl" }, files.Select(f => f.NameRecord.FileData.Name));
            Assert.Equal(new[] { 4, 3 }, files.Select(f => f.Layer));
            // ScanForAirports reads the areas set here; with true the stock APX file is included,
            // so KCCC appears.
            FSEnvironment.SceneryConfigRepository = LoadAreas();
            controller.ScanForAirports(true);
            Assert.Equal(new[] { "KAAA", "KBBB", "KCCC" }, controller.ListOfIdents(false, false, false));
        }

        [Fact]
        public void PersistedAirportsListTakesEveryNameListOfEachFile()
        {
            var airports = new DatRepository<FSAirportInformationRecord>();
            // The areas, a stock-file filter for FSX with every switch false, and the airport
            // reader; the stock KAAA and KCCC stay out of the result.
            airports.LoadFromFile(new PersistAirportsInformationRepository(LoadAreas(),
                new FilterStockFiles(FSVersion.FSX, false, false, false), new AirportsInformationDecompiler()));

            // Sorted before comparing, so only the set of ident and file pairs is tested:
            // kaaa_one.bgl yields one record per name list.
            Assert.Equal(new[] { "KAAA kaaa_one.bgl", "KAAA kaaa_two.bgl", "KBBB kaaa_one.bgl" },
                airports.ItemList.Select(r => r.NameRecord.Icao + " " + r.NameRecord.FileData.Name).OrderBy(s => s));
        }

        [Fact]
        public void SceneryScanListsFilesDefiningTheAirportAndThoseWithObjectsNearIt()
        {
            string apx = Path.Combine(fsx, "Scenery/0301/scenery/APX30100.bgl");
            // Seeds the static stock list with the first record of the stock APX file, which is
            // KAAA.
            FSGlobal.StockAirportList["KAAA"] = new SceneryFile(apx, FileType.BGL).DecompileAirportsList(apx)[0];
            FSEnvironment.SceneryConfigRepository = LoadAreas();
            var controller = new SceneryInformationController();
            // Both passes with stock folders: the result should hold the files that define KAAA
            // and the files with objects near it, across add-on and stock areas.
            controller.Scan(new SceneryScanArgs { Version = FSVersion.FSX, ScanIdent = "KAAA", ScanType = SceneryScanType.BothTwoPass, IncludeStockFolders = true });

            List<FSSceneryInformationRecord> files = controller.MatchingFiles();
            // Addon Two's files come first, then Addon One's, then the stock file; far_objects.bgl
            // is absent.
            Assert.Equal(new[] { "kaaa_two.bgl", "kaaa_objects.bgl", "kaaa_one.bgl", "APX30100.bgl" }, files.Select(f => f.Filename));
            // kaaa_objects.bgl is listed only for its nearby object, so ContainsAirport is false.
            Assert.Equal(new[] { true, false, true, true }, files.Select(f => f.ContainsAirport));
            Assert.True(files[3].IsStock);
        }

        [Fact]
        public void SceneryOnlyScanListsTheFileOfAnObjectAtTheAirportsReferencePoint()
        {
            // At 40.454 the law of cosines' argument for two identical points rounds past 1.
            BglWriter.Write(Folder("Addon Two/scenery"), "arp_objects.bgl", BglWriter.Section(0x25, BglWriter.LibraryObject(Guid.NewGuid(), 40.454, -75.25, 0, 1)));
            // The current airport is placed at exactly the object's position, which gives the
            // zero-distance case described above.
            FSEnvironment.CurrentAirport = new Airport("", BglWriter.Airport("KAAA", "Alpha Field", 40.454, -75.25, 100), 0, null);
            string apx = Path.Combine(fsx, "Scenery/0301/scenery/APX30100.bgl");
            FSGlobal.StockAirportList["KAAA"] = new SceneryFile(apx, FileType.BGL).DecompileAirportsList(apx)[0];
            FSEnvironment.SceneryConfigRepository = LoadAreas();
            var controller = new SceneryInformationController();
            // Scenery scan type with stock folders left at their default; the assertion only needs
            // arp_objects.bgl among the matches.
            controller.Scan(new SceneryScanArgs { Version = FSVersion.FSX, ScanIdent = "KAAA", ScanType = SceneryScanType.Scenery });

            Assert.Contains("arp_objects.bgl", controller.MatchingFiles().Select(f => f.Filename));
        }

        [Fact]
        public void SceneryScanReportsAStockAirportOutsideTheAreas()
        {
            string elsewhere = Directory.CreateDirectory(Path.Combine(root, "Elsewhere")).FullName;
            // A stock name list for KDDD in a folder that no area of scenery.cfg covers.
            string apx = BglWriter.Write(elsewhere, "APX99.bgl", BglWriter.Section(0x27, BglWriter.NameList("K6", "United States", "PA", "Delta", "Delta Field", "KDDD")));
            FSGlobal.StockAirportList["KDDD"] = new SceneryFile(apx, FileType.BGL).DecompileAirportsList(apx)[0];
            FSEnvironment.SceneryConfigRepository = LoadAreas();
            var controller = new SceneryInformationController();
            string reported = null;
            // The handler keeps the last message raised.
            controller.FolderNotFound += message => reported = message;

            controller.Scan(new SceneryScanArgs { Version = FSVersion.FSX, ScanIdent = "KDDD", ScanType = SceneryScanType.BothTwoPass });

            // The message is expected as "SF," followed by the folder holding the APX file.
            Assert.Equal("SF," + elsewhere, reported);
        }

        [Fact]
        public void ComparisonWithTheBaselineReportsNewMissingAndChangedFiles()
        {
            string stock = Path.Combine(fsx, "Scenery/0301/scenery"), other = Folder("Scenery/0302/scenery");
            File.WriteAllBytes(Path.Combine(other, "APX30100.bgl"), new byte[] { 1, 2, 3 });
            File.WriteAllBytes(Path.Combine(other, "NVX30200.bgl"), new byte[] { 4, 5, 6 });
            // Constructing the scanner records the baseline of the stock folders as they stand
            // now, before the edits below; the object itself is not kept.
            new StockBaselineChecksumScanner(fsx);
            byte[] apx = File.ReadAllBytes(Path.Combine(stock, "APX30100.bgl"));
            // Flipping every bit of the last byte keeps the size but changes the content, so
            // APX30100.bgl is listed only under CONTENT CHANGED.
            apx[apx.Length - 1] ^= 0xFF;
            File.WriteAllBytes(Path.Combine(stock, "APX30100.bgl"), apx);
            // Appending text changes the size of OBX30100.bgl.
            File.AppendAllText(Path.Combine(stock, "OBX30100.bgl"), "more");
            // Deleting NVX30200.bgl after the baseline gives one MISSING line, and the new
            // addon.bgl gives one NEW line.
            File.Delete(Path.Combine(other, "NVX30200.bgl"));
            File.WriteAllBytes(Path.Combine(stock, "addon.bgl"), new byte[] { 7 });

            var comparer = new StockFileComparer(false);
            comparer.Scan(fsx);

            // Empty lines are dropped, so blank separators between sections do not matter.
            string[] lines = comparer.Output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            // NEW rows carry the full folder path, while the other sections give only the area
            // folder, such as 0301; 0302's APX30100.bgl is unchanged since the baseline and so is
            // absent.
            Assert.Equal(new[]
            {
                "NEW: Files not in as shipped stock files", Path.Combine(fsx, "Scenery", "0301", "scenery") + "  addon.bgl",
                "MISSING: Files in as shipped stock files not currently present", "0302  NVX30200.bgl",
                "SIZE CHANGED: Files with different size to as shipped stock files", "0301  OBX30100.bgl",
                "CONTENT CHANGED: Files with different content to the as shipped stock files", "0301  APX30100.bgl"
            }, lines);
        }

        [Fact]
        public void ModelListHoldsTheGuidAndNameOfEachStockModel()
        {
            // Lists 0301 under a line starting with a semicolon; the scanner reads this file from
            // the version folder.
            File.WriteAllLines(Path.Combine(versionFolder, "stockFolders.dat"), new[] { ";North America", "0301" });

            new ModelScanner().Scan(fsx, ScanType.Stock);

            // One pipe-separated line per model: GUID, name, Stock, file, an empty field, 0, then
            // 40 and 30 and the corner values, each with three decimals.
            Assert.Equal(new[] { modelGuid + "|hangar_test|Stock|OBX30100.bgl||0|40.000|30.000|-20.000|-15.000|20.000|15.000" },
                File.ReadAllLines(Path.Combine(versionFolder, "modelList.dat")));
        }

        [Fact]
        public void ModelFootprintIsStoredAndReadBackFromTheDatabase()
        {
            byte[] modelData = BglWriter.ModelData(modelGuid, "hangar_test", 30, 40, 12);
            // The first 24 bytes of the record are skipped before Model reads it.
            var model = new Model("hangar_test", modelData.Skip(24).ToArray(), 0, null);
            ModelFootprintDatabaseManager.Open();
            // GetTriangles runs while the database is open; the second half expects it to have
            // stored the footprint under modelGuid.
            model.GetTriangles(false);
            ModelFootprintDatabaseManager.Close();

            // The footprint is read back after the database was closed and opened again.
            ModelFootprintDatabaseManager.Open();
            FSModelFootprint footprint = ModelFootprintDatabaseManager.Get(modelGuid);
            ModelFootprintDatabaseManager.Close();
            // The values -15 and 20 match the extents that the model list reports for the same
            // model.
            Assert.Equal(2, footprint.Triangles.Count);
            Assert.Equal(-15f, footprint.Triangles[0].A.X);
            Assert.Equal(20f, footprint.Triangles[0].C.Y);
        }
    }
}
