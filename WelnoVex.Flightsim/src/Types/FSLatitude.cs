using System;
using System.Globalization;
using ProtoBuf;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// Latitude held in decimal degrees, north positive. It reads the BGL dword and gives the
    /// degrees with decimal minutes (DDM) text and the text of the user's coordinate units.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class FSLatitude
    {
        [ProtoMember(1)]
        private double decimalDegrees;

        /// <summary>
        /// Decimal degrees, north positive and south negative.
        /// </summary>
        public double Decimal
        {
            get { return decimalDegrees; }
            set { decimalDegrees = value; }
        }

        /// <summary>
        /// Degrees with decimal minutes, e.g. "N51 28.65000" or "S33 56.76000".
        /// </summary>
        public string DDM
        {
            get { return FSConvert.DecimalToDDM(decimalDegrees, 'N', 'S'); }
            set { decimalDegrees = FSConvert.DDMToDecimal(value); }
        }

        /// <summary>
        /// The text in the units of DefinedUnits.Coordinates: the DDM text, or decimal degrees in
        /// invariant culture. BGLComp XML takes either form.
        /// </summary>
        public string Value
        {
            get
            {
                if (DefinedUnits.Coordinates == CoordinateUnits.DDM) return DDM;
                return decimalDegrees.ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                if (DefinedUnits.Coordinates == CoordinateUnits.DDM)
                    DDM = value;
                else
                    decimalDegrees = double.Parse(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// BGL latitude dword: 0 is the north pole and 2 * 0x10000000 the south pole, so 0x10000000
        /// gives 0.
        /// </summary>
        public int Bgl
        {
            set { decimalDegrees = 90.0 - value * 180.0 / (2 * 0x10000000); }
        }

        public double Radians
        {
            get { return FSConvert.DegreesToRadians(decimalDegrees); }
        }
    }
}
