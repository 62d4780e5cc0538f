using System;
using ProtoBuf;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// A range or distance, held in metres.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public struct FSDistance
    {
        /// <summary>
        /// Metres in one nautical mile.
        /// </summary>
        private const double MetersPerNauticalMile = 1852.0;

        [ProtoMember(1)]
        private double meters;

        public double Meters
        {
            get { return meters; }
            set { meters = value; }
        }

        public double NauticalMiles
        {
            get { return meters / MetersPerNauticalMile; }
        }

        /// <summary>
        /// The distance in the units of DefinedUnits.Distance: metres, feet or nautical miles.
        /// </summary>
        public double Value
        {
            get
            {
                switch (DefinedUnits.Distance)
                {
                    case DistanceUnits.Feet:
                        return meters * FSConvert.FeetPerMeter;
                    case DistanceUnits.NM:
                        return NauticalMiles;
                }
                return meters;
            }
            set
            {
                switch (DefinedUnits.Distance)
                {
                    case DistanceUnits.Feet:
                        meters = value / FSConvert.FeetPerMeter;
                        break;
                    case DistanceUnits.NM:
                        meters = value * MetersPerNauticalMile;
                        break;
                    default:
                        meters = value;
                        break;
                }
            }
        }

        /// <summary>
        /// BGL value: a float in metres.
        /// </summary>
        public double Bgl
        {
            set { meters = value; }
        }

        /// <summary>
        /// Format for writing Value into BGLComp XML: the unit suffix M, F or N (nautical miles)
        /// follows the number.
        /// </summary>
        public string Format
        {
            get
            {
                switch (DefinedUnits.Distance)
                {
                    case DistanceUnits.Feet:
                        return "0.###'F'";
                    case DistanceUnits.NM:
                        return "0.###'N'";
                }
                return "0.###'M'";
            }
        }
    }
}
