/*
 * Drives MainForm's private handlers by reflection against a throwaway simulator folder that
 * MadeUpFsx builds, so each job of the program runs on known scenery areas and airport files.
 * MadeUpFsx writes scenery.cfg and the airport files through BglWriter, then points the static
 * Util.settings and Util.HoldingTank at that folder; because those are static, every test class
 * instance rebuilds them before its form is made. Answering closes modal dialogs that a handler
 * opens and collects the message box texts, and Choose fills folder dialogs, so handlers that
 * block on ShowDialog still return. Get, Call and Select are internal static so ScannerRulesTests
 * can reuse them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AMS.Profile;
using Airport_Scanner;
using Microsoft.Win32;
using Xunit;

namespace AirportScanner.Tests
{
    /// <summary>
    /// A made-up FSX folder in a new temporary folder, which is made the current folder so that the
    /// drive path C:\Old of scenery.cfg is its folder "C:/Old". The areas: Scenery\World (stock, an
    /// APX file the scan skips), Addon Scenery (KAAA.bgl and a stub KCCC.bgl), ..\Addons\Alpha
    /// (KAAA again, KBBB, an NDB and an exclusion) and the inactive C:\Old (KAAA.bgl once more).
    /// The settings point the program at it, and its holding folder is Root\files.
    /// </summary>
    internal sealed class MadeUpFsx : IDisposable
    {
        /// <summary>
        /// Full paths: Root is the temporary tree and Fsx the simulator folder. Addon, Alpha and
        /// Old are the innermost scenery folders of their areas, as Folder returns them, and tests
        /// compare these against area paths and text boxes.
        /// </summary>
        public readonly string Root, Fsx, Addon, Alpha, Old;
        /// <summary>
        /// Read when the instance is made, before the constructor changes the current folder, so
        /// that Dispose can put it back.
        /// </summary>
        private readonly string oldFolder = Environment.CurrentDirectory;

        public MadeUpFsx()
        {
            // Format N gives 32 hex digits without hyphens, so every instance gets its own tree
            // and no test sees files another one left behind.
            Root = Path.Combine(Path.GetTempPath(), "fsx-" + Guid.NewGuid().ToString("N"));
            Fsx = Path.Combine(Root, "FSX");
            Addon = Folder(Fsx, "Addon Scenery", "scenery");
            Alpha = Folder(Root, "Addons", "Alpha", "scenery");
            Old = Folder(Root, "C:", "Old", "scenery");
            Environment.CurrentDirectory = Root;
            // The areas go in as flat groups of four values. Cfg numbers them Area.001 to Area.004
            // in this order, and only the last one is inactive.
            File.WriteAllText(Path.Combine(Fsx, "scenery.cfg"), Cfg(
                "Default Terrain", @"Scenery\World", 1, true,
                "Addon Scenery", "Addon Scenery", 2, true,
                "Alpha Field", @"..\Addons\Alpha", 3, true,
                "Old Alpha", @"C:\Old", 4, false));
            Airports(Folder(Fsx, "Scenery", "World", "scenery"), "APX45100.bgl", "KAAA");
            // KAAA is written into three areas that are not stock (Addon, Alpha and Old), which
            // makes it the only duplicated ident. KCCC gets no sub-records, so the form later
            // types it Stub.
            Airports(Addon, "KAAA.bgl", "KAAA");
            Airports(Addon, "KCCC.bgl", "KCCC");
            Airports(Alpha, "ALPHA.bgl", "KAAA", "KBBB");
            Airports(Old, "KAAA.bgl", "KAAA");
            // Both values are static and shared by every test, so each instance replaces them. The
            // MainForm made afterwards reads CfgPath and FsxPath from this new ini, which is why
            // StartReadsTheSettingsAndSceneryCfg expects both text boxes to hold Fsx.
            Util.settings = new Ini(Path.Combine(Root, "settings.ini"));
            Util.settings.SetValue("PATHS", "CfgPath", Fsx);
            Util.settings.SetValue("PATHS", "FsxPath", Fsx);
            Util.HoldingTank = Path.Combine(Root, "files");
        }

        public static string Folder(params string[] parts)
        {
            // CreateDirectory makes any missing parents and leaves existing folders alone, so
            // calling this twice with the same parts is harmless.
            return Directory.CreateDirectory(Path.Combine(parts)).FullName;
        }

        /// <summary>A scenery.cfg: [General], then title, local, layer and active of each area.</summary>
        public static string Cfg(params object[] areas)
        {
            string cfg = "[General]\r\nTitle=FS9 World Scenery\r\nClean_on_Exit=TRUE\r\n";
            // Steps over the arguments four at a time, so their count must be a multiple of four
            // or areas[i + 3] throws. Sixteen values give i = 0, 4, 8 and 12, and so the blocks
            // Area.001 to Area.004.
            for (int i = 0; i < areas.Length; i += 4)
            {
                // The {0:000} format zero-pads the block number, and a bool's ToString gives True
                // or False, upper-cased here. For example, i = 4 with ("Addon Scenery", "Addon
                // Scenery", 2, true) writes [Area.002], Layer=2 and Active=TRUE.
                cfg += string.Format("\r\n[Area.{0:000}]\r\nTitle={1}\r\nLocal={2}\r\nLayer={3}\r\nActive={4}\r\nRequired=FALSE\r\n",
                    i / 4 + 1, areas[i], areas[i + 1], areas[i + 2], areas[i + 3].ToString().ToUpper());
            }
            return cfg;
        }

        /// <summary>KAAA with a runway, a start and a com; KBBB with a runway; any other without sub-records.</summary>
        public static byte[] Airport(string icao)
        {
            // The tests read these sub-records back: the details test expects Runway 09 and COM
            // ATIS 121.500 under KAAA, and the flag test expects runways to be checked for
            // ALPHA.bgl.
            switch (icao)
            {
                case "KAAA":
                    return BglWriter.Airport(icao, "KAAA Field", 40.5, -75.25, 100, BglWriter.Runway(9, 0, 2000, 45, 90, 40.5, -75.25),
                        BglWriter.Start(9, 40.5, -75.26, 90), BglWriter.Com(1, 121.5, "ALPHA ATIS"));
                case "KBBB":
                    return BglWriter.Airport(icao, "KBBB Field", 41, -76, 200, BglWriter.Runway(18, 0, 1500, 30, 180, 41, -76));
                default:
                    // Any other ident, such as KCCC, KDDD or KGGG, becomes an airport with no
                    // runway, start or com.
                    return BglWriter.Airport(icao, icao + " Field", 42, -77, 300);
            }
        }

        /// <summary>A file with these airports and their name list, plus an NDB and an exclusion for ALPHA.bgl.</summary>
        public static string Airports(string folder, string fileName, params string[] icaos)
        {
            // Each ident adds six strings, ending with its airport name and its ident, in the same
            // ident order as the airport records.
            var names = icaos.SelectMany(icao => new[] { "K6", "United States", "Pennsylvania", icao + " City", icao + " Field", icao });
            var sections = new List<BglWriter.SectionData>
            {
                BglWriter.Section(0x03, icaos.Select(Airport).ToArray()), BglWriter.Section(0x27, BglWriter.NameList(names.ToArray()))
            };
            // Only ALPHA.bgl also gets a navaid and an exclusion, which is why its excludes and
            // naviads boxes are checked in the flag test.
            if (fileName == "ALPHA.bgl")
            {
                sections.Add(BglWriter.Section(0x17, BglWriter.Ndb("AA", "ALPHA", 40.6, -75.3, 350)));
                sections.Add(BglWriter.Section(0x2E, BglWriter.Exclusion(40.6, -75.4, 40.4, -75.1, 0)));
            }
            return BglWriter.Write(folder, fileName, sections.ToArray());
        }

        public void Dispose()
        {
            // The current folder is restored first. Then the whole tree is deleted recursively,
            // including any parked and tracker files in the holding folder.
            Environment.CurrentDirectory = oldFolder;
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// Each job of the program, through MainForm's own handlers on a form shown under Xvfb.
    /// </summary>
    public class MainFormTests : IDisposable
    {
        /// <summary>
        /// A field initialiser runs before the constructor body, so the made-up folder and the
        /// settings are in place before MainForm is created and reads them.
        /// </summary>
        private readonly MadeUpFsx fsx = new MadeUpFsx();
        private MainForm form;

        public MainFormTests()
        {
            // The form is made inside Answering so that a message box raised while it starts is
            // closed instead of blocking. An empty list shows that the made-up folder gives no
            // start-up warnings.
            Assert.Empty(Answering(() => form = new MainForm()));
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            fsx.Dispose();
        }

        internal static T Get<T>(object target, string field)
        {
            // GetField with NonPublic and Instance searches only the fields declared on the
            // runtime type, not the private fields of base classes. An unknown name yields null
            // and then a NullReferenceException; a wrong T gives an InvalidCastException.
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        internal static void Call(object target, string method)
        {
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance);
            // Handlers shaped (sender, EventArgs) get the target and EventArgs.Empty, and
            // parameterless methods get null. Any other parameter count throws
            // TargetParameterCountException, and an exception inside the handler arrives wrapped
            // in TargetInvocationException.
            info.Invoke(target, info.GetParameters().Length == 0 ? null : new object[] { target, EventArgs.Empty });
        }

        /// <summary>
        /// Runs the action while a timer on this thread answers every modal window it opens: a
        /// message box (Mono's keeps its text in msgbox_text) is closed and its text kept; any other
        /// window is handed to answer, which must close it, or else closed. Returns the texts.
        /// </summary>
        internal static List<string> Answering(Action action, Action<Form> answer = null)
        {
            var messages = new List<string>();
            // This Windows Forms timer ticks through the calling thread's message loop. A modal
            // dialog runs its own loop, so the ticks still arrive every 20 ms while the action is
            // blocked in ShowDialog.
            var timer = new Timer { Interval = 20 };
            timer.Tick += (s, e) =>
            {
                // ToArray takes a snapshot, because closing a window changes Application.OpenForms
                // while it is being enumerated. Only modal, visible forms are touched, so the main
                // form is left alone.
                foreach (Form window in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToArray())
                {
                    FieldInfo text = window.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        messages.Add((string)text.GetValue(window));
                        window.Close();
                    }
                    else
                    {
                        (answer ?? (w => w.Close()))(window);
                    }
                }
            };
            timer.Start();
            // The finally disposes the timer even when the action throws, so no timer is left to
            // answer the windows of a later test.
            try { action(); }
            finally { timer.Dispose(); }
            return messages;
        }

        /// <summary>Answers a folder dialog with this folder and OK.</summary>
        private static Action<Form> Choose(string folder)
        {
            // The window handed over is the form that shows the FolderBrowserDialog, and its
            // private owner field holds the dialog itself. Setting the path there and DialogResult
            // to OK ends ShowDialog with OK, as if the user had picked the folder.
            return window =>
            {
                ((FolderBrowserDialog)Get<CommonDialog>(window, "owner")).SelectedPath = folder;
                window.DialogResult = DialogResult.OK;
            };
        }

        private string[] Listed(string list)
        {
            // ToString turns items into text as the list shows them: two leading spaces for a file
            // in an area, and brackets for a parked one.
            return Get<ListBox>(form, list).Items.Cast<object>().Select(i => i.ToString()).ToArray();
        }

        private void Check(string box, bool value)
        {
            // Checked raises CheckedChanged, and so the form's own handler, only when the value
            // changes; setting the current value again does nothing.
            Get<CheckBox>(form, box).Checked = value;
        }

        private void Scan()
        {
            Call(form, "search_Click");
        }

        /// <summary>Scans, then chooses the airport and the file of that name and layer.</summary>
        private AirportRecord Choose(string ident, string fileName, string layer)
        {
            Scan();
            return Select(form, ident, fileName, layer);
        }

        /// <summary>Shows all idents, then chooses the airport and the file of that name and layer.</summary>
        internal static AirportRecord Select(MainForm form, string ident, string fileName, string layer)
        {
            // Show all first, because the duplicates-only list lacks idents that have a single
            // copy, such as KBBB or KCCC.
            Get<RadioButton>(form, "showAll").Checked = true;
            // Single throws if the ident is missing from Util.IdentList or appears in it twice.
            // Selecting it is what fills matchList for the next line.
            Get<ListBox>(form, "airports").SelectedItem = Util.IdentList.Single(i => i.Ident == ident);
            ListBox files = Get<ListBox>(form, "matchList");
            // Layer is matched by its end, so "Addon Scenery" matches "002 - Addon Scenery" and
            // "Removed" matches a parked file's layer. Single throws when no file or several files
            // match.
            files.SelectedItem = files.Items.Cast<AirportRecord>().Single(r => r.FileName == fileName && r.Layer.EndsWith(layer));
            return (AirportRecord)files.SelectedItem;
        }

        [Fact]
        public void StartReadsTheSettingsAndSceneryCfg()
        {
            // The fixture's form is dropped so that a second MainForm starts with these options
            // already stored.
            form.Dispose();
            Util.settings.SetValue("OPTIONS", "IgnoreInactive", true);
            Util.settings.SetValue("OPTIONS", "IncludeParked", true);

            MainForm started = null;
            Assert.Empty(Answering(() => started = new MainForm()));
            using (started)
            {
                Assert.Equal(fsx.Fsx, Get<TextBox>(started, "cfgPath").Text);
                Assert.Equal(fsx.Fsx, Get<TextBox>(started, "fsxPath").Text);
                Assert.True(Get<CheckBox>(started, "ignoreInactive").Checked);
                Assert.True(Get<CheckBox>(started, "includeParked").Checked);
                Assert.True(Get<RadioButton>(started, "showDuplicates").Checked);
                // MadeUpFsx does not make Root\files, so starting the form must create it.
                Assert.True(Directory.Exists(Util.HoldingTank));
                // Areas come in falling layer order, 4 to 1, with the holding area appended at
                // layer 0.
                Assert.Equal(new[] { 4, 3, 2, 1, 0 }, Util.sceneryAreaList.Select(a => a.Layer));
            }
        }

        [Fact]
        public void ThePathButtonsStoreTheChosenFolderAndRereadTheAreas()
        {
            string other = MadeUpFsx.Folder(fsx.Root, "Other");
            MadeUpFsx.Folder(other, "Addon Scenery", "scenery");
            // A second simulator folder with a single area, so a reread can be told apart from the
            // first read.
            File.WriteAllText(Path.Combine(other, "scenery.cfg"), MadeUpFsx.Cfg("Addon Scenery", "Addon Scenery", 2, true));

            Answering(() => Call(form, "setCfgPath_Click"), Choose(other));
            Assert.Equal(other, Get<TextBox>(form, "cfgPath").Text);
            // Two: the one area of the new scenery.cfg plus the holding area.
            Assert.Equal(2, Util.sceneryAreaList.Count);

            Answering(() => Call(form, "setFsxPath_Click"), Choose(other));
            Assert.Equal(other, Util.settings.GetValue("PATHS", "FsxPath", string.Empty));
            // The relative Local "Addon Scenery" now resolves under the new FsxPath, with scenery
            // appended.
            Assert.Equal(Path.Combine(other, "Addon Scenery", "scenery"), Util.sceneryAreaList[0].Path);
        }

        [Fact]
        public void FindTakesThePathFromTheRegistryOrSaysItCannot()
        {
            const string key = @"Software\Microsoft\Microsoft Games\Flight Simulator\10.0";
            // With no SetupPath value under this key, the handler only shows this message.
            Assert.Equal(new[] { "Sorry Cannot find the path.  Please try manually" }, Answering(() => Call(form, "autoFindFsxPath_Click")));

            using (RegistryKey fs = Registry.LocalMachine.CreateSubKey(key)) fs.SetValue("SetupPath", fsx.Root);
            // The finally removes the key even if the handler throws, so later tests again find no
            // path.
            try { Answering(() => Call(form, "autoFindFsxPath_Click")); }
            finally { Registry.LocalMachine.DeleteSubKeyTree(key); }

            Assert.Equal(fsx.Root, Get<TextBox>(form, "fsxPath").Text);
            Assert.Equal(fsx.Root, Util.settings.GetValue("PATHS", "FsxPath", string.Empty));
        }

        [Fact]
        public void ScanFillsTheProgressBarAndListsDuplicatesOrAllIdents()
        {
            ProgressBar bar = Get<ProgressBar>(form, "progressBar1");
            int reached = -1;
            // Records the bar's value whenever the scan button is enabled or disabled while the
            // bar is visible, so reached keeps the value seen at the last such change.
            Get<Button>(form, "scan").EnabledChanged += (s, e) => { if (bar.Visible) reached = bar.Value; };

            Scan();

            // One step for each scanned area, the holding area included: five with the made-up
            // folder.
            Assert.Equal(Util.sceneryAreaList.Count, reached);
            Assert.False(bar.Visible);
            // Duplicates is the default view, and KAAA is the only ident found in more than one
            // area.
            Assert.Equal(new[] { "KAAA" }, Listed("airports"));
            Get<RadioButton>(form, "showAll").Checked = true;
            Assert.Equal(new[] { "KAAA", "KBBB", "KCCC" }, Listed("airports"));
        }

        [Fact]
        public void TheIncludeOptionsFilterTheListsAndDoNotScanInactiveSkipsInactiveAreas()
        {
            Choose("KAAA", "KAAA.bgl", "Addon Scenery");
            // By default only active, unparked copies are listed, highest layer first: Alpha at
            // layer 3 above Addon Scenery at 2.
            Assert.Equal(new[] { "  ALPHA.bgl", "  KAAA.bgl" }, Listed("matchList"));

            Check("includeInactive", true);
            // The copy from the inactive Old area, at layer 4, now leads the list.
            Assert.Equal(new[] { "  KAAA.bgl", "  ALPHA.bgl", "  KAAA.bgl" }, Listed("matchList"));
            Check("includeActive", false);
            Assert.Equal(new[] { "  KAAA.bgl" }, Listed("matchList"));
            // The option is written to the settings as soon as it changes.
            Assert.False(Util.settings.GetValue("OPTIONS", "IncludeActive", true));
            Get<ListBox>(form, "matchList").SelectedIndex = 0;
            // Parking the only listed copy, the inactive one, takes it out of view because parked
            // files are hidden.
            Call(form, "move_Click");
            Assert.Empty(Listed("matchList"));
            Check("includeParked", true);
            Assert.Equal(new[] { "[ KAAA.bgl ]" }, Listed("matchList"));

            Check("ignoreInactive", true);
            // Inactive areas are now skipped at scan time, so including them would show nothing,
            // and the option is disabled.
            Assert.False(Get<CheckBox>(form, "includeInactive").Enabled);
            Scan();
            Assert.DoesNotContain(Util.scanList, r => !r.Active);
        }

        [Fact]
        public void ChoosingAFileShowsItsNameLayerPathTypeAndFlags()
        {
            Choose("KAAA", "ALPHA.bgl", "Alpha Field");

            Assert.Equal("KAAA Field", Get<TextBox>(form, "airportName").Text);
            Assert.Equal("003 - Alpha Field", Get<TextBox>(form, "layer").Text);
            Assert.Equal(fsx.Alpha, Get<TextBox>(form, "path").Text);
            // A file with sub-records is typed User. KCCC.bgl, whose airport has none, is typed
            // Stub further down.
            Assert.Equal("User", Get<TextBox>(form, "airportType").Text);
            var flags = new[] { "multipleAirports", "excludes", "naviads", "runways", "sceneryElements", "approaches", "helipads", "deleteRecord", "areaActive" };
            // ALPHA.bgl holds two airports, an exclusion, an NDB and KAAA's runway, and its area
            // is active. It has no scenery elements, approaches, helipads or delete record.
            Assert.Equal(new[] { true, true, true, true, false, false, false, false, true }, flags.Select(f => Get<CheckBox>(form, f).Checked));
            // The move button offers Remove for a file that is not parked and Restore for a parked
            // one.
            Assert.Equal("Remove", Get<Button>(form, "move").Text);

            Choose("KCCC", "KCCC.bgl", "Addon Scenery");
            Assert.Equal("Stub", Get<TextBox>(form, "airportType").Text);
            Get<RadioButton>(form, "showDuplicates").Checked = true;
            // KCCC has one copy, so the duplicates view drops it. With nothing selected, the path
            // and type boxes are empty and areaActive is cleared.
            Assert.Equal(string.Empty, Get<TextBox>(form, "path").Text + Get<TextBox>(form, "airportType").Text);
            Assert.False(Get<CheckBox>(form, "areaActive").Checked);
        }

        [Fact]
        public void DetailsShowsTheAirportItsPropertiesAndContents()
        {
            AirportRecord record = Choose("KAAA", "KAAA.bgl", "Addon Scenery");
            AirportDetail shown = null;

            // The details window opens modally. The answer keeps a reference to it and closes it;
            // a closed modal form is hidden, not disposed, so its controls can still be read.
            Answering(() => Call(form, "detail_Click"), window => { shown = (AirportDetail)window; window.Close(); });

            Assert.Equal("KAAA - KAAA Field", shown.Text);
            TreeNode root = Get<TreeView>(shown, "contents").Nodes[0];
            // The property grid is given the record's own airport object.
            Assert.Same(record.Airport, Get<PropertyGrid>(shown, "properties").SelectedObject);
            Assert.Contains("Runway 09", root.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Contains("COM ATIS 121.500", root.Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void RemoveParksTheFileWithItsTracker()
        {
            AirportRecord record = Choose("KAAA", "KAAA.bgl", "Addon Scenery");

            Call(form, "move_Click");

            string parked = Path.Combine(Util.HoldingTank, "KAAA.bgl");
            // The file is moved into the holding folder, not copied.
            Assert.False(File.Exists(Path.Combine(fsx.Addon, "KAAA.bgl")));
            Assert.True(File.Exists(parked));
            // Next to it, a tracker file named with .dat appended holds the original full path,
            // which a restore reads back.
            Assert.Equal(Path.Combine(fsx.Addon, "KAAA.bgl"), File.ReadAllText(parked + ".dat"));
            // The record is updated in place to the parked layer and the holding folder.
            Assert.Equal(Util.Parked, record.Layer);
            Assert.Equal(Util.HoldingTank, record.Path);
            Check("includeParked", true);
            Assert.Contains("[ KAAA.bgl ]", Listed("matchList"));
        }

        [Fact]
        public void RestoreMovesAParkedFileBack()
        {
            AirportRecord record = Choose("KAAA", "KAAA.bgl", "Addon Scenery");
            Call(form, "move_Click");
            Check("includeParked", true);
            Get<ListBox>(form, "matchList").SelectedItem = record;
            // Selecting a parked record switches the button to Restore.
            Assert.Equal("Restore", Get<Button>(form, "move").Text);

            Call(form, "move_Click");

            Assert.True(File.Exists(Path.Combine(fsx.Addon, "KAAA.bgl")));
            // Both the file and its tracker leave the holding folder.
            Assert.Empty(Directory.GetFiles(Util.HoldingTank));
            // The layer text is rebuilt from the area's number and title.
            Assert.Equal("002 - Addon Scenery", record.Layer);
            Assert.Contains("  KAAA.bgl", Listed("matchList"));
        }

        [Fact]
        public void CloseClosesTheForm()
        {
            Call(form, "close_Click");

            // Closing disposes the form; the later form.Dispose in Dispose is then a harmless
            // repeat.
            Assert.True(form.IsDisposed);
        }
    }
}
