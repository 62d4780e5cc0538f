/*
 * Maps filenames to stock file folder records, matching names case-insensitively through
 * upper-cased keys. The records round-trip through a text file holding one serialized record per
 * line. Load rebuilds the map from such a file, Save writes it back, and GetPath resolves a
 * filename to its record's FullPath, or to an empty string when the name is unknown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using WelnoVex.Flightsim.Types;

// Class to index the location of stock files

namespace WelnoVex.Flightsim.Helpers {
    public class FSStockFileFolderIndex {
        // dictionarywith ky on filename
        private Dictionary<String, FSStockFileFolderRecord> records;
        public FSStockFileFolderIndex() {
            records = new Dictionary<string, FSStockFileFolderRecord>();
        }

        public void Load ( String path ) {
            // The map is reset before the existence check, so loading a missing file leaves the
            // index empty instead of keeping earlier contents.
            records = new Dictionary<string, FSStockFileFolderRecord>();
            if ( !File.Exists ( path ) ) return;
            String line = String.Empty;
            try {
                String[] lines = File.ReadAllLines ( path );

                foreach ( String text in lines ) {
                    // The current line is kept outside the loop so the message below can show
                    // which line failed; if ReadAllLines itself throws, the line is still empty.
                    line = text;
                    FSStockFileFolderRecord record = new FSStockFileFolderRecord ( text );
                    // When two lines name the same file, ignoring case, the first one wins and
                    // later ones are dropped.
                    if ( !records.ContainsKey ( record.Filename.ToUpper() ) )
                        records.Add ( record.Filename.ToUpper(), record );
                }
            } catch ( Exception e ) {
                // An error stops reading partway, but records added before it stay in the index.
                MessageBox.Show(e.Message + ":  " + line);
            }
        }

        public void Save ( String path ) {
            using ( System.IO.StreamWriter file = new System.IO.StreamWriter(path) ) {
                foreach ( KeyValuePair<String, FSStockFileFolderRecord> pair in records ) {
                    file.WriteLine ( pair.Value.SerializeToString() );
                }
            }
        }

        /// <summary>
        /// Gets the FSStockFileFolderRecord's FullPath property
        /// </summary>
        /// <param name="filename">The filename to search for</param>
        /// <returns>The full path if found, or an empy string if not.</returns>
        public String GetPath ( String filename ) {
            // Upper-casing matches the keys written by Load, so the lookup ignores the case of the
            // filename.
            if ( records.ContainsKey ( filename.ToUpper() ) ) return records[filename.ToUpper()].FullPath;
            else return String.Empty;
        }

        public Dictionary<String, FSStockFileFolderRecord> Index { get { return records; } }
    }
}
