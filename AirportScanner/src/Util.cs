/*
 * Shared state and helpers for the scanner. Settings come from settings.ini beside the executable.
 * ReadSceneryAreas parses scenery.cfg into sceneryAreaList and resolves each area folder with
 * AbsolutePath, using the cfgPath and FsxPath settings, which fall back to the startup folder.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using AMS.Profile;
using WelnoVex.General;
using Microsoft.Win32;
using SceneryArea = WelnoVex.Flightsim.Scenery.Scanners.SceneryAreaRecord;

namespace Airport_Scanner {
    public static class Util {

        public static Ini settings = new Ini(Application.StartupPath + "\\settings.ini");
        public static List<SceneryArea> sceneryAreaList = new List<SceneryArea>();
        public static List<AirportRecord> scanList = new List<AirportRecord>();
        public static List<AirportRecord> airportList = new List<AirportRecord>();
        public static List<IdentRecord> IdentList = new List<IdentRecord>();

        /// <summary>
        /// Folder that becomes the path of the Removed area built in ReadSceneryAreas.
        /// </summary>
        public static string HoldingTank = Path.Combine(Application.StartupPath, "files");
        public static string Parked = "000 - Removed";


        /// <summary>
        /// Returns false and leaves the list untouched when scenery.cfg is absent.
        /// </summary>
        public static bool ReadSceneryAreas() {

            string sceneryCfg = settings.GetValue("PATHS", "cfgPath", Application.StartupPath) + "\\scenery.cfg";
            if (!File.Exists(sceneryCfg)) {
                return false;
            }

            sceneryAreaList.Clear();

            SceneryArea area = new SceneryArea();

            string[] scenery = File.ReadAllLines(sceneryCfg);
            List<string> cleanCfg = new List<string>();

            // Blank lines are dropped first, so a header on the first real line is seen at i = 0.
            foreach (string item in scenery) {
                if (item != String.Empty) {
                    cleanCfg.Add(item);
                }
            }

            for (int i = 0,max= cleanCfg.Count; i < max; i++) {
                string line = cleanCfg[i];

                if (line.StartsWith("[")) {
                    // A header closes the area built so far; at i = 0 nothing has been built, so
                    // nothing is added.
                    if (i > 0) {
                        sceneryAreaList.Add(area);
                    }
                    area = new SceneryArea();
                } else {
                    string field = Common.NthField(cleanCfg[i], "=", 0);
                    string data = Common.NthField(cleanCfg[i], "=", 999);

                    switch (field) {
                        case "Title":
                            area.Title = data;
                            break;
                        case "Local":
                            // Backslashes become the system's separator, so the path is written as the
                            // paths Path gives back, on Mono as on Windows.
                            area.Path = AbsolutePath(data).Replace('\\', Path.DirectorySeparatorChar);
                            if (data.StartsWith("Scenery\\")) {
                                area.IsStockArea = true;
                            }
                            // A missing folder only raises a message box; the area is still kept.
                            if (!Directory.Exists(area.Path)) {
                                MessageBox.Show("The path " + area.Path + " in " + area.Title + " is missing.\r\n This should be checked out");
                            }
                            break;
                        case "Layer":
                            // Int32.Parse and Boolean.Parse throw on malformed values, which ends
                            // the whole read.
                            area.Layer = Int32.Parse(data);
                            break;
                        case "Active":
                            area.Active = Boolean.Parse(data);
                            break;
                        case "Required":
                            area.Required = Boolean.Parse(data);
                            break;
                    }
                }
            }
            // The loop never adds the last section, so it is added here; this also guarantees
            // index 0 exists below.
            sceneryAreaList.Add(area);
            
            // The first section is overwritten in place as the Removed holding area at layer 0.
            area = sceneryAreaList[0];
            area.Active = true;
            area.Layer = 0; //add a temporary holding tank for delete files
            area.Path = HoldingTank;
            area.Required = false;
            area.IsStockArea = false;
            area.Title = "Removed";

            sceneryAreaList.Sort();
            return true;
        }
        /// <summary>
        /// Every result ends in \scenery. A value starting with ".." is resolved against FsxPath
        /// and normalized. A value with a drive letter is used as is. Anything else is joined to
        /// FsxPath; for example "Addon Scenery\X" with FsxPath C:\FSX gives C:\FSX\Addon
        /// Scenery\X\scenery.
        /// </summary>
        public static string AbsolutePath(string local) {
           
                string strFSXPath = settings.GetValue("PATHS", "FsxPath", Application.StartupPath);

                if (local.StartsWith("..")) {
                    return Path.GetFullPath(Path.Combine(strFSXPath, local)) + "\\scenery";
                } else if (local.Substring(1, 1) == ":") {
                    return local + "\\scenery";
                } else {
                    return Path.Combine(strFSXPath, local) + "\\scenery";
                }
            }

        /// <summary>
        /// Reads SetupPath from the 32-bit view first, then from the native key. When both exist,
        /// the native value wins; an empty string means neither was found.
        /// </summary>
        public static string autoFindFsxPath() {
            string results = String.Empty;
            RegistryKey HKLM = Registry.LocalMachine;

            var key = HKLM.OpenSubKey(@"Software\Wow6432Node\Microsoft\Microsoft Games\Flight Simulator\10.0");
            if (key != null && key.GetValue("SetupPath") != null) {
                results = (string)key.GetValue("SetupPath");
            }
            key = HKLM.OpenSubKey(@"Software\Microsoft\Microsoft Games\flight simulator\10.0");
            if (key != null && key.GetValue("SetupPath") != null) {
                results = (string)key.GetValue("SetupPath");
            }
            return results;
        }
    }
}
