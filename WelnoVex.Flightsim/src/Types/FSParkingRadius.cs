using System;
using ProtoBuf;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// Radius of a parking spot, held in metres.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public struct FSParkingRadius
    {
        [ProtoMember(1)]
        private double meters;

        /// <summary>
        /// Format for writing Value into BGLComp XML: the unit suffix M or F follows the number of
        /// DefinedUnits.Parking.
        /// </summary>
        public static string Format
        {
            get { return DefinedUnits.Parking == ParkingUnits.Feet ? "0.###'F'" : "0.###'M'"; }
        }

        public double Meters
        {
            get { return meters; }
            set { meters = value; }
        }

        /// <summary>
        /// The radius in the units of DefinedUnits.Parking.
        /// </summary>
        public double Value
        {
            get { return DefinedUnits.Parking == ParkingUnits.Feet ? meters * FSConvert.FeetPerMeter : meters; }
        }
    }
}
