/*
 * Holds one scanned airport entry: its source file, ident, name, scenery layer and type, plus
 * flags for what the file contains and whether it is active or marked for deletion. Records sort
 * by layer and print as their file name.
 */
using System;

using WelnoVex.Flightsim.Scenery;
using WelnoVex.Flightsim.Scenery.SceneryObject;

namespace Airport_Scanner {
    public enum AirportType {
        Stock,
        User,
        Stub
    }

    public class AirportRecord : IComparable<AirportRecord> {

        public string Path { get; set; }
        public string FileName { get; set; }
        public string Ident { get; set; }
        public string AirportName { get; set; }
        public string Layer { get; set; }
        public AirportType Type { get; set; }
        public Airport Airport { get; set; }

        public bool MultipleAirports { get; set; }
        public bool Excludes { get; set; }
        public bool SceneryElements { get; set; }
        public bool Navaids { get; set; }
        public bool Approaches { get; set; }
        public bool SceneryAreaActive { get; set; }
        public bool Runways { get; set; }
        public bool Helipads { get; set; }
        public bool DeleteRecord { get; set; }
        public bool Active { get; set; }
       
        /// <summary>
        /// Records in the Parked layer print as "[ name ]"; others get a two-space prefix, the same
        /// width as "[ ".
        /// </summary>
        public override string ToString() {
            if (Layer != Util.Parked) {
                return "  " + FileName;
            } else {
                return "[ " + FileName + " ]"; 
            }
   
        }

        /// <summary>
        /// The arguments are reversed, so sorting orders records by descending Layer string.
        /// </summary>
        public int CompareTo(AirportRecord other) {
            return string.Compare(other.Layer, Layer);
        }
        
    }
}
