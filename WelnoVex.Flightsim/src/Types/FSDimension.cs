using System;
using ProtoBuf;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// A length, width or offset of an object, held in metres.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public struct FSDimension
    {
        [ProtoMember(1)]
        private double meters;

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
        /// The length in the units of DefinedUnits.Dimension.
        /// </summary>
        public double Value
        {
            get { return DefinedUnits.Dimension == DimensionUnits.Feet ? Feet : meters; }
            set { meters = DefinedUnits.Dimension == DimensionUnits.Feet ? value / FSConvert.FeetPerMeter : value; }
        }

        /// <summary>
        /// BGL value: a float in metres.
        /// </summary>
        public double Bgl
        {
            set { meters = value; }
        }

        /// <summary>
        /// Format for writing Value into BGLComp XML: the unit suffix M or F follows the number.
        /// </summary>
        public string Format
        {
            get { return DefinedUnits.Dimension == DimensionUnits.Feet ? "0.###'F'" : "0.###'M'"; }
        }
    }
}
