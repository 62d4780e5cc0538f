using System.IO;
using ProtoBuf;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// One airport of a BGL name list: its ICAO ident, names and the file it was read from.
    /// </summary>
    [ProtoContract]
    public class FSNameRecord
    {
        [ProtoMember(1)]
        private readonly FSIdent icao = new FSIdent(true);

        public FileInfo FileData { get; set; }
        [ProtoMember(2)]
        public string Region { get; set; }
        [ProtoMember(3)]
        public string Country { get; set; }
        [ProtoMember(4)]
        public string State { get; set; }
        [ProtoMember(5)]
        public string City { get; set; }
        [ProtoMember(6)]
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
