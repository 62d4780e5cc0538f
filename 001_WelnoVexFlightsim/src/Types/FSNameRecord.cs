using System.IO;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// One airport of a BGL name list: its ICAO ident, names and the file it was read from.
    /// </summary>
    public class FSNameRecord
    {
        private readonly FSIdent icao = new FSIdent(true);

        public FileInfo FileData { get; set; }
        public string Region { get; set; }
        public string Country { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string Airport { get; set; }

        /// <summary>
        /// The ident; the name list stores it as a whole ident dword.
        /// </summary>
        public FSIdent ICAO
        {
            get { return icao; }
        }

        /// <summary>
        /// The text of ICAO.
        /// </summary>
        public string Icao
        {
            get { return icao.ID; }
        }
    }
}
