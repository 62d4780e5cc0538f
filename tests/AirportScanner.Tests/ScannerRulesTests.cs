/*
 * Tests the rules behind the program's jobs on a fresh MadeUpFsx tree and MainForm, calling Util
 * and the form's private methods by reflection through helpers imported from MainFormTests. Some
 * tests fill Util.scanList by hand, some call processArea on a single folder, and the rest run
 * full scans and then park or restore files with search_Click and move_Click. Util.scanList is
 * static and shared, so several tests clear it before filling it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Airport_Scanner;
using Microsoft.Win32;
using WelnoVex.Flightsim.Scenery.Scanners;
using Xunit;
using static AirportScanner.Tests.MainFormTests;

namespace AirportScanner.Tests
{
    /// <summary>
    /// The rules the program's jobs rest on, through Util and MainForm's own methods on the made-up
    /// FSX folder.
    /// </summary>
    public class ScannerRulesTests : IDisposable
    {
        /// <summary>
        /// Initialised before the constructor body runs, so the form starts on the made-up folder.
        /// </summary>
        private readonly MadeUpFsx fsx = new MadeUpFsx();
        private MainForm form;

        public ScannerRulesTests()
        {
            Assert.Empty(Answering(() => form = new MainForm()));
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            fsx.Dispose();
        }

        private AirportRecord Record(string ident, string layer, bool active)
        {
            // A bare record: the file name is built from the ident, and no path is set.
            return new AirportRecord { Ident = ident, Layer = layer, Active = active, FileName = ident + ".bgl" };
        }

        [Fact]
        public void SceneryCfgPathsResolveAgainstTheFsxFolderAndTheFirstBlockBecomesTheHoldingTank()
        {
            // Adds a fifth area, Gone, whose folder does not exist.
            File.WriteAllText(Path.Combine(fsx.Fsx, "scenery.cfg"), MadeUpFsx.Cfg(
                "Default Terrain", @"Scenery\World", 1, true, "Addon Scenery", "Addon Scenery", 2, true,
                "Alpha Field", @"..\Addons\Alpha", 3, true, "Old Alpha", @"C:\Old", 4, false, "Gone", "Gone", 5, true));

            var messages = Answering(() => Util.ReadSceneryAreas());

            SceneryAreaRecord[] areas = Util.sceneryAreaList.ToArray();
            string gone = Path.Combine(fsx.Fsx, "Gone", "scenery");
            // A missing area gives one warning naming its full path, with scenery appended to
            // Local.
            Assert.Equal(new[] { "The path " + gone + " in Gone is missing.\r\n This should be checked out" }, messages);
            // The missing area is still listed, and areas run from layer 5 down to 1. Relative
            // Locals such as ..\Addons\Alpha resolve against the simulator folder, C:\Old becomes
            // the relative C:/Old/scenery, and the holding folder comes last.
            Assert.Equal(new[] { gone, Path.Combine("C:", "Old", "scenery"), fsx.Alpha, fsx.Addon, Path.Combine(fsx.Fsx, "Scenery", "World", "scenery"), Util.HoldingTank },
                areas.Select(a => a.Path));
            // Only the area under Scenery\World counts as stock.
            Assert.Equal(new[] { false, false, false, false, true, false }, areas.Select(a => a.IsStockArea));
            // The holding area is titled Removed, sits at layer 0 and is active.
            Assert.Equal(new object[] { "Removed", 0, true }, new object[] { areas[5].Title, areas[5].Layer, areas[5].Active });
        }

        [Fact]
        public void AnIdentCountsItsActiveUnparkedCopiesAndDuplicatesShowsThoseWithMoreThanOne()
        {
            Util.scanList.Clear();
            Util.scanList.AddRange(new[] { Record("KAAA", "003 - B", true), Record("KAAA", "002 - A", true), Record("KAAA", Util.Parked, true),
                Record("KBBB", "002 - A", true), Record("KBBB", "004 - C", false), Record("KBBB", Util.Parked, true),
                Record("KCCC", "004 - C", false), Record("KCCC", "002 - A", true) });
            Get<CheckBox>(form, "includeInactive").Checked = true;
            Get<CheckBox>(form, "includeParked").Checked = true;

            // Counts take only active, unparked copies, whatever the include options say. KAAA has
            // two, KBBB has one (one inactive and one parked copy are left out) and KCCC has one
            // (its inactive copy is left out).
            Assert.Equal(new[] { 2, 1, 1 }, Util.IdentList.Select(i => i.Count));
            // Duplicates lists only the idents whose count is above one.
            Assert.Equal(new[] { "KAAA" }, Get<ListBox>(form, "airports").Items.Cast<IdentRecord>().Select(i => i.Ident));
        }

        [Fact]
        public void TheScanSkipsFilesByName()
        {
            // Every name gets the same valid airport file, so only the name decides whether it is
            // scanned.
            byte[] airport = File.ReadAllBytes(Path.Combine(fsx.Addon, "KAAA.bgl"));
            string folder = MadeUpFsx.Folder(fsx.Root, "Names");
            string[] names = { "ATX1.bgl", "apx2.bgl", "BNX3.bgl", "BRX4.bgl", "CVX5.bgl", "DEM6.bgl", "NVX7.bgl", "OBX8.bgl", "myImage.bgl",
                "Population.bgl", "aerial.bgl", "Traffic.bgl", "a_fs_props.bgl", "database.bgl", "KEEP.txt", "KEEP.bgl", "UPPER.BGL" };
            foreach (string name in names) File.WriteAllBytes(Path.Combine(folder, name), airport);
            Util.scanList.Clear();

            MethodInfo processArea = typeof(MainForm).GetMethod("processArea", BindingFlags.NonPublic | BindingFlags.Instance);
            // processArea scans a single area record and adds the records of its files to
            // Util.scanList.
            processArea.Invoke(form, new object[] { new SceneryAreaRecord { Path = folder, Layer = 2, Title = "Names", Active = true } });

            // Only the .bgl files, in any case, whose names start with none of the skipped
            // prefixes are kept. The prefix check ignores case too, as apx2.bgl shows.
            Assert.Equal(new[] { "KEEP.bgl", "UPPER.BGL" }, Util.scanList.Select(r => r.FileName).OrderBy(n => n));
        }

        [Fact]
        public void AFileIsFlaggedByAllItsAirportsAndTheNavaidsPlacedUnderThem()
        {
            string folder = MadeUpFsx.Folder(fsx.Root, "Flags");
            // Two airports in one file flag both as sharing a file.
            MadeUpFsx.Airports(folder, "TWO.bgl", "KCCC", "KDDD");
            // The NDB names KEEE as its airport, which flags KEEE's file as having navaids.
            BglWriter.Write(folder, "NDB.bgl", BglWriter.Section(0x03, MadeUpFsx.Airport("KEEE")),
                BglWriter.Section(0x17, BglWriter.Ndb("EE", "ECHO", 42, -77, 350, "KEEE", "K6")),
                BglWriter.Section(0x27, BglWriter.NameList("K6", "United States", "Ohio", "Echo", "KEEE Field", "KEEE")));
            // Here the navaid is tied to KFFF both through its runway and through the airport
            // field of the VOR record.
            BglWriter.Write(folder, "ILS.bgl", BglWriter.Section(0x03, BglWriter.Airport("KFFF", "KFFF Field", 41, -76, 200,
                    BglWriter.Runway(9, 0, 1500, 30, 90, 41, -76, "IFFF"))),
                BglWriter.Section(0x13, BglWriter.Vor(4, "IFFF", "ILS RWY 09", 41, -76.01, 110.3, "KFFF", "K6", 90)),
                BglWriter.Section(0x27, BglWriter.NameList("K6", "United States", "Ohio", "Fox", "KFFF Field", "KFFF")));
            Util.scanList.Clear();

            MethodInfo processArea = typeof(MainForm).GetMethod("processArea", BindingFlags.NonPublic | BindingFlags.Instance);
            processArea.Invoke(form, new object[] { new SceneryAreaRecord { Path = folder, Layer = 2, Title = "Flags", Active = true } });
            // Written after the first scan, so it appears only in the holding-area scan.
            MadeUpFsx.Airports(Util.HoldingTank, "TWIN.bgl", "KGGG", "KHHH");
            processArea.Invoke(form, new object[] { new SceneryAreaRecord { Path = Util.HoldingTank, Layer = 0, Title = "Removed", Active = true } });

            // Sorted so that scan order does not matter. The parked KGGG and KHHH are flagged the
            // same way as files in other areas.
            Assert.Equal(new[] { "KCCC User True False", "KDDD User True False", "KEEE User False True", "KFFF User False True",
                "KGGG User True False", "KHHH User True False" },
                Util.scanList.Select(r => string.Join(" ", r.Ident, r.Type, r.MultipleAirports, r.Navaids)).OrderBy(r => r));
        }

        [Fact]
        public void ParkingAndRestoringAFileMoveTheRecordsOfAllItsAirports()
        {
            Call(form, "search_Click");
            Select(form, "KAAA", "ALPHA.bgl", "Alpha Field");
            Call(form, "move_Click");
            AirportRecord other = Util.scanList.Single(r => r.Ident == "KBBB");
            // Parking through KAAA's record also moves KBBB's record, since both come from
            // ALPHA.bgl.
            Assert.Equal(new[] { Util.Parked, Util.HoldingTank }, new[] { other.Layer, other.Path });

            Get<CheckBox>(form, "includeParked").Checked = true;
            // This time the file is restored through KBBB's parked record.
            Select(form, "KBBB", "ALPHA.bgl", "Removed");
            Call(form, "move_Click");

            Assert.True(File.Exists(Path.Combine(fsx.Alpha, "ALPHA.bgl")));
            // Every record of the file returns to the Alpha Field layer, KAAA's included.
            Assert.All(Util.scanList.Where(r => r.FileName == "ALPHA.bgl"), r => Assert.Equal("003 - Alpha Field", r.Layer));
        }

        [Fact]
        public void AFoundFsxPathEndingInASeparatorStillLetsAFileBeRestored()
        {
            const string key = @"Software\Microsoft\Microsoft Games\Flight Simulator\10.0";
            // This SetupPath ends with a separator, unlike the paths the fixture stores.
            using (RegistryKey fs = Registry.LocalMachine.CreateSubKey(key)) fs.SetValue("SetupPath", fsx.Fsx + Path.DirectorySeparatorChar);
            try { Answering(() => Call(form, "autoFindFsxPath_Click")); }
            finally { Registry.LocalMachine.DeleteSubKeyTree(key); }
            Call(form, "search_Click");
            Select(form, "KAAA", "KAAA.bgl", "Addon Scenery");
            Call(form, "move_Click");
            Get<CheckBox>(form, "includeParked").Checked = true;
            Select(form, "KAAA", "KAAA.bgl", "Removed");

            // The restore raises no message box.
            Assert.Empty(Answering(() => Call(form, "move_Click")));
            Assert.True(File.Exists(Path.Combine(fsx.Addon, "KAAA.bgl")));
        }

        [Fact]
        public void ParkingOnANameClashBuildsOnTheNameAndRestoreTakesTheOriginalName()
        {
            Directory.CreateDirectory(Util.HoldingTank);
            // Both KAAA.bgl and KAAA_1.BGL are already taken in the holding folder.
            File.WriteAllText(Path.Combine(Util.HoldingTank, "KAAA.bgl"), "taken");
            File.WriteAllText(Path.Combine(Util.HoldingTank, "KAAA_1.BGL"), "taken");
            Call(form, "search_Click");
            AirportRecord record = Select(form, "KAAA", "KAAA.bgl", "Addon Scenery");

            Assert.Equal(new[] { "File Already Exists - it will be renamed" }, Answering(() => Call(form, "move_Click")));
            // The first try, KAAA_1.BGL, is taken, so the next name builds on it and gives
            // KAAA_1_2.BGL. The message appears only once.
            Assert.Equal("KAAA_1_2.BGL", record.FileName);
            // The tracker keeps the original path under the new name plus .dat.
            Assert.Equal(Path.Combine(fsx.Addon, "KAAA.bgl"), File.ReadAllText(Path.Combine(Util.HoldingTank, "KAAA_1_2.BGL.dat")));

            Get<CheckBox>(form, "includeParked").Checked = true;
            Select(form, "KAAA", "KAAA_1_2.BGL", "Removed");
            Call(form, "move_Click");
            // Restore takes the name from the tracker's path, not from the parked name.
            Assert.Equal("KAAA.bgl", record.FileName);
            Assert.True(File.Exists(Path.Combine(fsx.Addon, "KAAA.bgl")));
        }

        [Fact]
        public void RestoringOnANameClashTriesNumberedNamesFromTheParkedName()
        {
            Call(form, "search_Click");
            AirportRecord record = Select(form, "KAAA", "KAAA.bgl", "Addon Scenery");
            Call(form, "move_Click");
            // Both the original name and KAAA_1.BGL now exist in the area.
            File.WriteAllText(Path.Combine(fsx.Addon, "KAAA.bgl"), "new");
            File.WriteAllText(Path.Combine(fsx.Addon, "KAAA_1.BGL"), "new");
            Get<CheckBox>(form, "includeParked").Checked = true;
            Select(form, "KAAA", "KAAA.bgl", "Removed");

            Assert.Equal(new[] { "File Already Exists - it will be renamed" }, Answering(() => Call(form, "move_Click")));
            // Numbering starts again from KAAA, the parked name: _1 is taken, so _2 is used.
            Assert.Equal("KAAA_2.BGL", record.FileName);
            Assert.True(File.Exists(Path.Combine(fsx.Addon, "KAAA_2.BGL")));
            // The file and its tracker both leave the holding folder.
            Assert.Empty(Directory.GetFiles(Util.HoldingTank));
        }
    }
}
