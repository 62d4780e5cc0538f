/*
 * Pairs an airport ident with a count and sorts idents alphabetically.
 */
using System;

namespace Airport_Scanner {
    public class IdentRecord : IComparable<IdentRecord>{

        public string Ident { get; set; }
        public int Count { get; set; }

        public override string ToString() {
            return Ident;
        }

        /// <summary>
        /// Case is ignored, so "klax" and "KLAX" compare equal.
        /// </summary>
        public int CompareTo(IdentRecord icao) {
            return String.Compare(Ident, icao.Ident,true);
        }
    }
}
