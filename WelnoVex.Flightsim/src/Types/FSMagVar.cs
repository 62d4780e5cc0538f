using System;
using ProtoBuf;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// Magnetic variation in degrees.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public struct FSMagVar
    {
        [ProtoMember(1)]
        private double degrees;

        public double Degrees
        {
            get { return degrees; }
            set { degrees = value; }
        }

        /// <summary>
        /// BGL value: a float in degrees, stored as it is.
        /// </summary>
        public double Bgl
        {
            set { degrees = value; }
        }

        /// <summary>
        /// The degrees as text, for the BGL property list.
        /// </summary>
        public override string ToString()
        {
            return degrees.ToString();
        }
    }
}
