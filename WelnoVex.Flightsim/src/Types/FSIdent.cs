using System;
using ProtoBuf;
using WelnoVex.Flightsim.Helpers;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// An ICAO, navaid or fix ident and its packed BGL form. An ident is packed whole in a dword
    /// shifted left by 5 bits (bits 0-4 carry other data), or is handed over already unpacked from
    /// the bits of a dword it shares with a region (bits 11-31, or 5-31).
    /// </summary>
    [Serializable]
    [ProtoContract(SkipConstructor = true)]
    public class FSIdent
    {
        [ProtoMember(1)]
        private string id = string.Empty;

        [ProtoMember(2)]
        private bool shifted;

        /// <param name="shifted">true when Bgl takes the whole ident dword (value shifted left
        /// by 5 bits); false when Bgl takes the value already unpacked.</param>
        public FSIdent(bool shifted)
        {
            this.shifted = shifted;
        }

        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// The packed ident, whole dword or unpacked value as chosen in the constructor.
        /// </summary>
        public uint Bgl
        {
            get { return shifted ? FSConvert.IdentToBgl(id) << 5 : FSConvert.IdentToBgl(id); }
            set { id = FSConvert.BglToIdent(shifted ? value >> 5 : value); }
        }
    }
}
