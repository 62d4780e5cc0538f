using System;
using ProtoBuf;
using WelnoVex.Flightsim.Helpers;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// A two-character ICAO region code. In BGL it sits in bits 0-10 of the dword whose bits
    /// 11-31 hold an airport ident, packed as idents are.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class FSRegion
    {
        [ProtoMember(1)]
        private string id = string.Empty;

        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// The region bits; only bits 0-10 of the value are read.
        /// </summary>
        public int Bgl
        {
            get { return (int)FSConvert.IdentToBgl(id); }
            set { id = FSConvert.BglToIdent((uint)value & 0x7FF); }
        }
    }
}
