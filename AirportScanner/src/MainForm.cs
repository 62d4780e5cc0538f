/*
 * Scans the scenery areas listed by Util for airport files, builds one AirportRecord per airport
 * name in each matching file, and lets the user filter, inspect and move those files into or out
 * of Util.HoldingTank. doScan fills Util.scanList once per scan. updateScan then rebuilds
 * Util.airportList and Util.IdentList from it using the Include checkboxes, and
 * displayFilteredAirports shows idents either all or only those counted more than once. Removing
 * or restoring a file edits the matching records in place and calls updateScan, so the lists
 * change without a rescan. currentIdent carries the selected ident across each rebuild.
 */
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SceneryArea = WelnoVex.Flightsim.Scenery.Scanners.SceneryAreaRecord;

namespace Airport_Scanner
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Record picked in matchList when Remove or Restore was pressed; removeFile, restoreFile
        /// and followCurrentRecord read and change it.
        /// </summary>
        AirportRecord currentRecord;
        /// <summary>
        /// Ident saved by saveCurrentIdent before a list rebuild, so displayFilteredAirports can
        /// select it again afterwards.
        /// </summary>
        string currentIdent;
        /// <summary>
        /// Assigning Checked below raises that box's CheckedChanged handler whenever the value
        /// differs from the designer default; the handler writes the value back to settings and
        /// runs updateScan over the still-empty scan list.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            // removeFile moves files into this folder, so it is created up front.
            if(!Directory.Exists(Util.HoldingTank))
            {
                Directory.CreateDirectory(Util.HoldingTank);
            }

            // When no path has been saved yet, both paths fall back to the application's startup
            // folder.
            cfgPath.Text = Util.settings.GetValue("PATHS", "CfgPath", Application.StartupPath);
            fsxPath.Text = Util.settings.GetValue("PATHS", "FsxPath", Application.StartupPath);
            ignoreInactive.Checked = Util.settings.GetValue("OPTIONS", "IgnoreInactive", false);
            includeActive.Checked = Util.settings.GetValue("OPTIONS", "IncludeActive", true);

            // When inactive areas are not scanned, no inactive records can exist, so the filter
            // that would show them starts unchecked.
            if (!ignoreInactive.Checked)
            {
                includeInactive.Checked = Util.settings.GetValue("OPTIONS", "IncludeInactive", false);
            }
            else
            {
                includeInactive.Checked = false;
            }
            includeParked.Checked = Util.settings.GetValue("OPTIONS", "IncludeParked", false);
            showDuplicates.Checked = Util.settings.GetValue("OPTIONS", "ShowDuplicates", true);

            // The bar is shown only while doScan runs.
            progressBar1.Visible = false;
            showDuplicates.Checked = true;
            this.ActiveControl = this.scan;

            // Called last, after both path boxes hold their saved values.
            Util.ReadSceneryAreas();

        }

        private void setCfgPath_Click(object sender, EventArgs e)
        {
            // If the dialog is cancelled, SelectedPath is still empty and the method returns
            // without changing the setting.
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.RootFolder = Environment.SpecialFolder.MyComputer;
            dialog.ShowDialog();
            if (dialog.SelectedPath == string.Empty) return;
            cfgPath.Text = dialog.SelectedPath;
            Util.settings.SetValue("PATHS", "CfgPath", cfgPath.Text);
            // Runs again after the new path is saved, as in the constructor, so the next scan
            // works with it.
            Util.ReadSceneryAreas();
            this.ActiveControl = this.scan;

        }

        private void setFsxPath_Click(object sender, EventArgs e)
        {
                        FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.RootFolder = Environment.SpecialFolder.MyComputer;
            dialog.ShowDialog();
            if (dialog.SelectedPath == string.Empty) return;
            // Same flow as setCfgPath_Click, storing the folder under the FsxPath key instead.
            fsxPath.Text = dialog.SelectedPath;
            Util.settings.SetValue("PATHS", "FsxPath", fsxPath.Text);
            Util.ReadSceneryAreas();
            this.ActiveControl = this.scan;


        }

        private void search_Click(object sender, EventArgs e)
        {
            doScan();
        }

        /// <summary>
        /// Util.scanList is cleared first, so each scan starts from nothing and the records of
        /// earlier scans, including any moved ones, are dropped.
        /// </summary>
        private void doScan()
        {
            // The Scan button stays disabled during the loop because Application.DoEvents lets
            // clicks through, which could otherwise start a second scan.
            scan.Enabled = false;
            progressBar1.Visible = true;
            // One step per scenery area; with 40 areas, Maximum is 40.
            progressBar1.Maximum = Util.sceneryAreaList.Count;
            progressBar1.Minimum = 0;
            progressBar1.Value = 0;
            Util.scanList.Clear();
            foreach(SceneryArea area in Util.sceneryAreaList)
            {
                Application.DoEvents();
                // The bar advances before the inactive check, so skipped areas are counted too and
                // the bar still ends at Maximum.
                progressBar1.Value += 1;
                // ignoreInactive only affects scanning; records already in the list are filtered
                // later by updateScan.
                if (ignoreInactive.Checked && !area.Active) continue;
                processArea(area);
            }

            scan.Enabled = true;
            progressBar1.Value = 0;
            progressBar1.Visible = false;
            updateScan();
        }

        /// <summary>
        /// A missing folder is skipped silently. Only files directly in area.Path are read, not
        /// files in subfolders.
        /// </summary>
        private void processArea(SceneryArea area)
        {
            if(!Directory.Exists(area.Path))
            {
                return;
            }

            string[] files = Directory.GetFiles(area.Path);
            string title;
            foreach(string file in files)
            {
                title = Path.GetFileName(file);
                // The extension is matched in any case, as Windows matches "*.bgl".
                if (!title.ToUpper().EndsWith(".BGL")) continue;
                if (title.ToUpper().StartsWith("ATX")) continue; // Exclude ATX Files
                if (title.ToUpper().StartsWith("APX")) continue; // Exclude APX Files
                if (title.ToUpper().StartsWith("BNX")) continue;// Exclude BNX Files
                if (title.ToUpper().StartsWith("BRX")) continue;// Exclude BRX Files
                if (title.ToUpper().StartsWith("CVX")) continue;// Exclude CVX Files
                if (title.ToUpper().StartsWith("DEM")) continue;// Exclude DEM Files
                if (title.ToUpper().StartsWith("NVX")) continue;// Exclude NVX Files
                if (title.ToUpper().StartsWith("OBX")) continue;// Exclude OBX Files
                // Substring tests match anywhere in the name, so "MyBaseAirport.bgl" is skipped
                // because it contains "BASE".
                if (title.ToUpper().Contains("IMAGE")) continue;// Exclude Image Files
                if (title.ToUpper().Contains("POPULATION")) continue;
                if (title.ToUpper().Contains("AERIAL")) continue;
                if (title.ToUpper().Contains("TRAFFIC")) continue;
                if (title.ToUpper().Contains("_FS_PROPS")) continue;
                if (title.ToUpper().Contains("BASE")) continue;


                processFile(area, file);
            }
        }

        /// <summary>
        /// Turns one file into records. Every airport name in the file gets its own AirportRecord,
        /// and all of them carry the same file-wide flags.
        /// </summary>
        private void processFile(SceneryArea area, string file)
        {
            SceneryFile sceneryFile = new SceneryFile(file, FileType.BGL);
            
            // Files with no airports add no records, so a file's contents are read in full only
            // when it has at least one airport.
            if(sceneryFile.ContainsAirports())
            {
                sceneryFile.Decompile(DecompileType.AirportScan);
                // One record per name record in the file, looked up by its ICAO code.
                foreach(FSNameRecord nameRecord in sceneryFile.NameRecords)
                {
                sceneryFile.Decompile(DecompileType.Full);
                    Airport airport = sceneryFile.GetSingleAirport(nameRecord.Icao);
                    // The airport is detached from its parent, and record.Airport keeps it so
                    // detail_Click can open it later without reading the file again.
                    airport.Parent = null;
                    AirportRecord record;
                    record = new AirportRecord();
                    // Area layer 7 titled "Addon" gives "007 - Addon". restoreFile builds the same
                    // string, and updateScan tells Util.Parked records apart by this field.
                    record.Layer = string.Format("{0} - {1}", area.Layer.ToString("000"), area.Title);
                    record.FileName = Path.GetFileName(file);
                    record.Path = Path.GetDirectoryName(file);
                    record.AirportName = airport.AirportName;
                    record.Ident = airport.ICAO;
                    record.Airport = airport; // point back to the basic airport stuff
                    record.Type = (record.FileName.StartsWith("APX")) ? AirportType.Stock : AirportType.User;
                    record.Active = area.Active;
                    int n = 0;
                    record.Excludes = false;
                    record.Approaches = false;
                    record.Navaids = false;
                    record.SceneryElements = false;
                    record.MultipleAirports = false;
                    record.Runways = false;
                    record.Helipads = false;
                    record.DeleteRecord = false;
                    record.SceneryAreaActive = false;

                        // Set from the area, the same as record.Active.
                        if (area.Active) { record.SceneryAreaActive = true; }

                    // This pass covers every item in the whole file, so Excludes, Navaids,
                    // SceneryElements and the airport count describe the file, not just this
                    // airport.
                    foreach (SceneryBase item in sceneryFile.Items)
                    {
                        switch (item.Type)
                        {
                            // Scenery Elements
                            case SceneryObjectType.GenericBuilding:
                            case SceneryObjectType.LibraryObject:
                            case SceneryObjectType.Effect:
                            case SceneryObjectType.Windsock:
                            case SceneryObjectType.Beacon:
                            case SceneryObjectType.Trigger:
                            case SceneryObjectType.ExtrusionBridge:
                            case SceneryObjectType.Geopol:
                                record.SceneryElements = true;
                                break;

                            // Multiple airports in a file
                            case SceneryObjectType.Airport:
                                // The reader places terminal NDBs in their airport's items and
                                // each ILS under its runway.
                                foreach (SceneryBase child in item.Items)
                                {
                                    if (child.Type == SceneryObjectType.Ndb || child.Items.Exists(i => i.Type == SceneryObjectType.Ils))
                                        record.Navaids = true;
                                }
                                // Counts every airport in the file, and this airport too, so a
                                // file with one airport gives n = 1.
                                n++;
                                break;

                            // This is an exclude rectangle
                            case SceneryObjectType.ExclusionRectangle:
                                record.Excludes = true;
                                break;

                            // Some Navaids
                            case SceneryObjectType.Vor:
                            case SceneryObjectType.Ils:
                            case SceneryObjectType.Marker:
                                record.Navaids = true;
                                break;

                            // Indicator for NDB Stuff
                            case SceneryObjectType.Ndb:
                                record.Navaids = true;
                                break;

                        } // end element type switch

                    }

                    // This pass covers only this airport's own items, so Approaches, Runways,
                    // Helipads and DeleteRecord are set per airport.
                    foreach(SceneryBase sb in airport.Items)
                    {
                        switch(sb.Type)
                        {
                            case SceneryObjectType.Approach:
                                record.Approaches = true;
                                break;

                            case SceneryObjectType.Runway:
                                record.Runways = true;
                                break;

                            case SceneryObjectType.Helipad:
                                record.Helipads = true;
                                break;

                            case SceneryObjectType.DeleteAirport:
                                record.DeleteRecord = true;
                                break;

                        } // end airport switch

                    } // end foreach airport.items

                    // With two airports in one file, n is 2 and both records get MultipleAirports.
                    if(n > 1)
                    {
                        record.MultipleAirports = true;
                    }

                    // A record with none of the eight flags is marked Stub, overriding the Stock
                    // or User type.
                    if(!record.Runways && !record.Helipads && !record.Approaches && !record.DeleteRecord && !record.MultipleAirports && !record.Navaids && !record.SceneryElements && !record.Excludes)
                    {
                        record.Type = AirportType.Stub;
                    }

                    Util.scanList.Add(record);
                } // end foreach names records
            } // end if contains airport

        }

        /// <summary>
        /// Rebuilds the displayed lists from Util.scanList without reading any file.
        /// initializeSearch empties both lists first, so the adds in processRecord never stack up
        /// across calls.
        /// </summary>
        private void updateScan()
        {
            initializeSearch();
            foreach (AirportRecord record in Util.scanList)
            {
                // A record passes the first test that fits. Active and inactive records must not
                // be parked, and parked records show only under includeParked, whatever their
                // Active value.
                if(includeActive.Checked &&(record.Active) && (record.Layer != Util.Parked))
                {
                    processRecord(record);
                }
                else if(includeInactive.Checked && !record.Active && (record.Layer != Util.Parked))
                {
                    processRecord(record);
                }
                else if(includeParked.Checked && (record.Layer == Util.Parked))
                {
                   processRecord(record);
                }
            }
            // Sort uses the default comparer of each list's element type.
            Util.IdentList.Sort();
            Util.airportList.Sort();

            displayFilteredAirports();

        }

        /// <summary>
        /// Every record that passes the filter goes into airportList. IdentList keeps one entry per
        /// ident, and Count holds the number of active, unparked records for it.
        /// </summary>
        private void processRecord(AirportRecord record)
        {
            Util.airportList.Add(record);

            int n = Util.IdentList.Count;
            bool foundMatch = false;
            IdentRecord ir;
            // Straight scan of IdentList; if a duplicate ident entry existed, each one matching
            // would be updated.
            for (int i = 0; i < n; i++)
            {
                ir = Util.IdentList[i];
                if(ir.Ident == record.Ident)
                {
                    // Only active, unparked records add to Count, and the duplicates filter shows
                    // only idents with Count > 1.
                    if(record.Active && (record.Layer != Util.Parked))
                    {
                        ir.Count = ir.Count + 1;
                    }
                    foundMatch = true;
                }
            }
                                // A new ident starts at 1 or 0. Three active unparked copies of
                                // one ident reach Count 3; an ident seen only in parked or
                                // inactive files stays at 0 and is hidden by the duplicates
                                // filter.
                                if(!foundMatch)
                    {
                        ir = new IdentRecord();
                        ir.Ident = record.Ident;
                        ir.Count = (record.Active && (record.Layer != Util.Parked)) ? 1 : 0;
                        Util.IdentList.Add(ir);
                    }
        }

        /// <summary>
        /// Clears the detail fields and refills the airports list from IdentList alone, so it can
        /// be called on a filter change without running updateScan.
        /// </summary>
        private void displayFilteredAirports()
        {
            matchList.Items.Clear();
            airports.Items.Clear();
            airportName.Text = string.Empty;
            layer.Text = string.Empty;
            path.Text = airportType.Text = string.Empty;
            multipleAirports.Checked = false;
            excludes.Checked = false;
            naviads.Checked = false;
            sceneryElements.Checked = false;
            approaches.Checked = false;
            runways.Checked = false;
            helipads.Checked = false;
            deleteRecord.Checked = false;
            areaActive.Checked = false;

            // showAll lists every ident; otherwise only idents with Count above 1 are listed.
            foreach(IdentRecord record in Util.IdentList)
            {
                if(showAll.Checked)
                {
                    airports.Items.Add(record);
                }
                else
                {
                    if (record.Count > 1)
                    {
                        airports.Items.Add(record);
                    }
                }
                // now highlight the previously selected ident

                int n = airports.Items.Count;
                // Setting SelectedItem raises airports_SelectedIndexChanged as well as the direct
                // call below, so the files for the saved ident are shown again after the rebuild.
                if (n > 0)
                {
                    for (int j = 0; j < n; j++)
                    {
                        IdentRecord ir = (IdentRecord)airports.Items[j];
                        if (currentIdent == ir.Ident)
                        {
                            airports.SelectedItem = ir;
                            displayMatchedFiles();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets the lists that updateScan refills and blanks the shared detail controls;
        /// Util.scanList is left as it is.
        /// </summary>
        private void initializeSearch()
        {
            Util.airportList.Clear();
            Util.IdentList.Clear();
            matchList.Items.Clear();
            airports.Items.Clear();
            airportName.Text = string.Empty;
            layer.Text = string.Empty;
            multipleAirports.Checked = false;
            excludes.Checked = false;
            naviads.Checked = false;
            sceneryElements.Checked = false;
            approaches.Checked = false;
            runways.Checked = false;
            helipads.Checked = false;
            deleteRecord.Checked = false;
        }

        private void airports_SelectedIndexChanged(object sender, EventArgs e)
        {
            displayMatchedFiles();
        }

        /// <summary>
        /// Lists every record in airportList that shares the selected ident, one row per file
        /// holding that airport.
        /// </summary>
        private void displayMatchedFiles()
        {
            // No selection means nothing to show, and the current contents stay as they are.
            if (airports.SelectedIndex == -1) return;
            matchList.Items.Clear();
            airportName.Text = string.Empty;
            layer.Text = string.Empty;
            path.Text = airportType.Text = string.Empty;
            multipleAirports.Checked = false;
            excludes.Checked = false;
            naviads.Checked = false;
            sceneryElements.Checked = false;
            approaches.Checked = false;
            runways.Checked = false;
            helipads.Checked = false;
            deleteRecord.Checked = false;
            areaActive.Checked = false;
            // The item is an IdentRecord, because only IdentRecords are added to the airports
            // list.
            IdentRecord ir = (IdentRecord)airports.SelectedItem;
            foreach(AirportRecord a in Util.airportList)
            {
                if(a.Ident == ir.Ident)
                {
                    matchList.Items.Add(a);
                }
            }

        }

        /// <summary>
        /// Fills the detail fields from the chosen record and labels the move button according to
        /// where the file now sits.
        /// </summary>
        private void matchList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (matchList.SelectedIndex == -1) return;
            AirportRecord a = (AirportRecord)matchList.SelectedItem;
            // A parked file can only be restored, and its area state no longer applies, so the
            // Scenery Area Active box is hidden.
            if (a.Layer == Util.Parked)
            {
                move.Text = "Restore";
                areaActive.Visible = false;
            }
            else
            {
                move.Text = "Remove";
                areaActive.Visible = true;
            }
            airportName.Text = a.AirportName;
            layer.Text = a.Layer;
            path.Text = a.Path;
            airportType.Text = a.Type.ToString();
            multipleAirports.Checked = a.MultipleAirports;
            excludes.Checked = a.Excludes;
            sceneryElements.Checked = a.SceneryElements;
            approaches.Checked = a.Approaches;
            naviads.Checked = a.Navaids;
            deleteRecord.Checked = a.DeleteRecord;
            runways.Checked = a.Runways;
            helipads.Checked = a.Helipads;
            areaActive.Checked = a.Active;

        }

        private void close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void showAll_CheckedChanged(object sender, EventArgs e)
        {
            saveCurrentIdent();
            displayFilteredAirports();
        }

        private void showDuplicates_CheckedChanged(object sender, EventArgs e)
        {
          Util.settings.SetValue("OPTIONS", "ShowDuplicates", showDuplicates.Checked);
            saveCurrentIdent();
            displayFilteredAirports();

        }

        private void detail_Click(object sender, EventArgs e)
        {
            if (matchList.SelectedIndex == -1) return;
            // The wait cursor covers only building the detail form, not the time the dialog is
            // open.
            this.Cursor = Cursors.WaitCursor;
            AirportRecord record = (AirportRecord)matchList.SelectedItem;
            AirportDetail detail = new AirportDetail(record.Airport);
            this.Cursor = Cursors.Default;
            detail.ShowDialog();


        }

        /// <summary>
        /// One button, two actions: a record whose layer is Util.Parked is restored; any other
        /// record is removed.
        /// </summary>
        private void move_Click(object sender, EventArgs e)
        {
            if(matchList.SelectedIndex == -1) return;

            currentRecord = (AirportRecord)matchList.SelectedItem;
            if(currentRecord.Layer == Util.Parked)
            {
                restoreFile();
                return;
            }

            removeFile();

        }

        /// <summary>
        /// Moves the selected record's file into Util.HoldingTank and writes beside it a ".dat"
        /// file holding the file's original full path, which restoreFile needs.
        /// </summary>
        private void removeFile()
        {
            // Saved before the lists are rebuilt, so the same ident is selected again afterwards.
            saveCurrentIdent();
            string sourceFile = Path.Combine(currentRecord.Path, currentRecord.FileName);
            string destFile = Path.Combine(Util.HoldingTank, currentRecord.FileName);
            if(File.Exists(destFile))
            {
                MessageBox.Show("File Already Exists - it will be renamed");
                int n = 0;
                // The base name is taken from currentRecord.FileName, which changes each pass:
                // "ABC.BGL" becomes "ABC_1.BGL", and if that name is also taken, "ABC_1_2.BGL".
                while(File.Exists(destFile))
                {
                n++;
                string baseFile = Path.GetFileNameWithoutExtension(currentRecord.FileName);
                baseFile = baseFile + "_" + n + ".BGL";
                currentRecord.FileName = baseFile;
                destFile = Path.Combine(Util.HoldingTank, baseFile);
                
                }

            }

            // The record is updated before the move, so it already holds its new place when
            // updateScan runs.
            currentRecord.Layer = Util.Parked;
            currentRecord.Active = false;
            currentRecord.Path = Util.HoldingTank;

            File.Move(sourceFile, destFile);
            string datFile = destFile + ".dat";
            // The tracker is named after the final file name, for example "ABC_1.BGL.dat",
            // matching the name restoreFile looks up.
            File.WriteAllText(datFile, sourceFile);
            // Called after currentRecord has its new values, so the file's other records copy
            // them.
            followCurrentRecord(sourceFile);

            updateScan();

        }

        /// <summary>
        /// Every other scan record of the file that was at oldFile takes the moved record's layer,
        /// path, active state and name, so all the airports of a file follow it.
        /// </summary>
        private void followCurrentRecord(string oldFile)
        {
            foreach (AirportRecord record in Util.scanList)
            {
                // The paths are compared as exact strings, so a record built from a differently
                // written path for the same file does not match.
                if (Path.Combine(record.Path, record.FileName) != oldFile) continue;
                record.Layer = currentRecord.Layer;
                record.Path = currentRecord.Path;
                record.Active = currentRecord.Active;
                record.FileName = currentRecord.FileName;
            }
        }

        /// <summary>
        /// Nothing changes when no ident is selected, so the earlier value stays in place.
        /// </summary>
        private void saveCurrentIdent()
        {
            if(airports.SelectedIndex != -1)
            {
                IdentRecord ir = (IdentRecord)airports.SelectedItem;
                currentIdent = ir.Ident;
            }
        }
        /// <summary>
        /// Moves a parked file back to the folder named in its ".dat" tracker, and takes the
        /// record's layer, path and active state from the scenery area whose path matches that
        /// folder.
        /// </summary>
        private void restoreFile()
        {
            saveCurrentIdent();

            string sourceFile = Path.Combine(Util.HoldingTank, currentRecord.FileName);
            string tracker = Path.Combine(Util.HoldingTank, currentRecord.FileName + ".dat");
            // Without the tracker the original place is unknown, so the file and record are left
            // untouched.
            if (!File.Exists(tracker))
            {
                MessageBox.Show("Data required to restore file is missing.  You will need to move it manually");
                return;
            }

            string originalFile = File.ReadAllText(tracker);
            string originalFolder = Path.GetDirectoryName(originalFile);

            bool foundPath = false;
            // The folder must match an area path exactly as a string, so a folder removed from the
            // area list, or written differently, fails the lookup.
            foreach(SceneryArea a in Util.sceneryAreaList)
            {
                if(originalFolder == a.Path)
                {
                    foundPath = true;
                    currentRecord.Layer = a.Layer.ToString("000") + " - " + a.Title;
                    currentRecord.Path = a.Path;
                    currentRecord.Active = a.Active;
                }
            }

            if(!foundPath)
            {
                MessageBox.Show ("Scenery Area this file came from is missing.  You will need to move it manually");
                return;
            }

            string destFile = originalFile;

            // Here the base name comes from the unchanged parked name, so the candidates are
            // "ABC_1.BGL", "ABC_2.BGL", and so on, in the original folder.
            if(File.Exists(destFile))
            {
                MessageBox.Show("File Already Exists - it will be renamed");
                int n = 0;
                string baseFile = currentRecord.FileName;
                while(File.Exists(destFile))
                {
                    n++;
                    baseFile = Path.GetFileNameWithoutExtension(currentRecord.FileName);
                    baseFile = baseFile + "_" + n + ".BGL";
                    destFile = Path.Combine(originalFolder, baseFile);
                }
                currentRecord.FileName = baseFile;
            }
            // Whichever branch ran, the record ends up with the name of the file as actually
            // moved.
            currentRecord.FileName = Path.GetFileName(destFile);

            File.Move(sourceFile, destFile);
            // The tracker is deleted only after the move succeeds, so a failed move leaves it in
            // place for another try.
            File.Delete(tracker);
            // sourceFile is still the holding-tank path, which is where the file's other records
            // point.
            followCurrentRecord(sourceFile);
            updateScan();



        }

        /// <summary>
        /// The three Include handlers share one pattern: save the setting, remember the selected
        /// ident, and refilter the existing scan with no file reads.
        /// </summary>
        private void includeActive_CheckedChanged(object sender, EventArgs e)
        {
            Util.settings.SetValue("OPTIONS", "IncludeActive", includeActive.Checked);
            saveCurrentIdent();
            updateScan();
        }

        private void includeInactive_CheckedChanged(object sender, EventArgs e)
        {
            Util.settings.SetValue("OPTIONS", "IncludeInactive", includeInactive.Checked);
            saveCurrentIdent();
            updateScan();
        }

        private void includeParked_CheckedChanged(object sender, EventArgs e)
        {
            Util.settings.SetValue("OPTIONS", "IncludeParked", includeParked.Checked);
            saveCurrentIdent();
            updateScan();
        }

        /// <summary>
        /// This only enables or disables the includeInactive box; it does not change
        /// includeInactive.Checked or run a scan, and takes effect on the next doScan.
        /// </summary>
        private void ignoreInactive_CheckedChanged(object sender, EventArgs e)
        {
            Util.settings.SetValue("OPTIONS", "IgnoreInactive", ignoreInactive.Checked);
            if(ignoreInactive.Checked)
            {
                includeInactive.Enabled = false ;
            }
            else
            {
                includeInactive.Enabled = true;
            }
        }

        private void autoFindFsxPath_Click(object sender, EventArgs e)
        {
            string path = Util.autoFindFsxPath();
            // An empty string from Util.autoFindFsxPath means no path was found, and the saved
            // path is kept.
            if (path == string.Empty) { MessageBox.Show("Sorry Cannot find the path.  Please try manually"); return; }

            fsxPath.Text = path;
            Util.settings.SetValue("PATHS", "FsxPath", path);
            Util.ReadSceneryAreas();
            this.ActiveControl = this.scan;


        }
    }
}
