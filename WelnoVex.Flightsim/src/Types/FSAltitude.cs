using System;
using ProtoBuf;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// Altitude held in metres, with the flag that marks it as above ground level.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public struct FSAltitude
    {
        [ProtoMember(1)]
        private double meters;

        [ProtoMember(2)]
        private bool isAGL;

        /// <summary>
        /// Format for writing Value into BGLComp XML: the unit suffix M or F follows the number of
        /// DefinedUnits.Altitude, e.g. "24.5M".
        /// </summary>
        public static string Format
        {
            get { return DefinedUnits.Altitude == AltitudeUnits.Feet ? "0.###'F'" : "0.###'M'"; }
        }

        public double Meters
        {
            get { return meters; }
            set { meters = value; }
        }

        public double Feet
        {
            get { return meters * FSConvert.FeetPerMeter; }
        }

        /// <summary>
        /// The altitude in the units of DefinedUnits.Altitude.
        /// </summary>
        public double Value
        {
            get { return DefinedUnits.Altitude == AltitudeUnits.Feet ? Feet : meters; }
            set { meters = DefinedUnits.Altitude == AltitudeUnits.Feet ? value / FSConvert.FeetPerMeter : value; }
        }

        /// <summary>
        /// BGL altitude dword in thousandths of a metre, so 24500 gives 24.5 m.
        /// </summary>
        public int Bgl
        {
            set { meters = value / 1000.0; }
        }

        public bool IsAGL
        {
            get { return isAGL; }
            set { isAGL = value; }
        }

        /// <summary>
        /// Feet to one decimal with the suffix F, e.g. "80.4F", for the BGL property list.
        /// </summary>
        public string AltitudeFeet()
        {
            return Feet.ToString("0.0F");
        }
    }
}
