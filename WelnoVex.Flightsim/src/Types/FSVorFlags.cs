using System;
using ProtoBuf;
using WelnoVex.General;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// Vor flags summary.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class FSVorFlags
    {
        /// <summary>
        /// General bitwise flags for an object
        /// </summary>
        [ProtoMember(1)] private readonly Flags flags = new Flags();

        /// <summary>
        /// Raw flag byte, exposed whole through Bgl; every flag property below reads and writes
        /// single bits of it.
        /// </summary>
        [ProtoMember(2)] private byte data;

        /// <summary>The entire bits</summary>
        /// <value>The bgl.</value>
        [System.ComponentModel.ReadOnly(true)]
        public byte Bgl
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>If the dmeonly is on or not.</summary>
        /// <value>True if dmeonly, false if not.</value>
        public bool DMEOnly
        {
            // Stored inverted: bit 0 set means the beacon is not DME-only, so a cleared bit reads
            // as true.
            get { return !flags.Get(data, 0); }
            set { flags.Set(ref data, 0, !value); } // inverted as dmeonly flag is actually set if NAV isn't set
        }

        ///<summary>
        /// Is this VOR a localiser backcourse?
        ///</summary>
        public bool Backcourse
        {
            // Bit 2 marks a localiser backcourse; bits 1, 6 and 7 have no property here and only
            // change through Bgl.
            get { return flags.Get(data, 2); }
            set { flags.Set(ref data, 2, value); }
        }

        ///<summary>
        /// Is there a glideslope present?
        ///</summary>
        public bool GlideSlope
        {
            get { return flags.Get(data, 3); }
            set { flags.Set(ref data, 3, value); }
        }

        ///<summary>
        /// Does this VOR contain DME?
        ///</summary>
        public bool DMEPresent
        {
            get { return flags.Get(data, 4); }
            set { flags.Set(ref data, 4, value); }
        }

        ///<summary>
        /// Does this VOR provide NAV signals?
        ///</summary>
        public bool NAV
        {
            // Bit 5 is stored directly, unlike bit 0: a set bit means the NAV signal is present.
            get { return flags.Get(data, 5); }
            set { flags.Set(ref data, 5, value); }
        }
    }
}
