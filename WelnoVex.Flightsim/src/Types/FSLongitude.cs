using System;
using System.Globalization;
using ProtoBuf;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// Longitude held in decimal degrees, east positive. It reads the BGL dword and gives the
    /// degrees with decimal minutes (DDM) text and the text of the user's coordinate units.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class FSLongitude
    {
        [ProtoMember(1)]
        private double decimalDegrees;

        /// <summary>
        /// Decimal degrees, east positive and west negative.
        /// </summary>
        public double Decimal
        {
            get { return decimalDegrees; }
            set { decimalDegrees = value; }
        }

        /// <summary>
        /// Degrees with decimal minutes, e.g. "W0 27.68000" or "E151 10.62000".
        /// </summary>
        public string DDM
        {
            get { return FSConvert.DecimalToDDM(decimalDegrees, 'E', 'W'); }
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
        /// BGL longitude dword: 0 is 180 W and 3 * 0x10000000 is 180 E, so 0x18000000 gives 0.
        /// </summary>
        public int Bgl
        {
            set { decimalDegrees = value * 360.0 / (3 * 0x10000000) - 180.0; }
        }

        public double Radians
        {
            get { return FSConvert.DegreesToRadians(decimalDegrees); }
        }
    }
}
