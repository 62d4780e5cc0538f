using System;
using ProtoBuf;
using WelnoVex.Flightsim.Enumerations;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// A position: latitude, longitude and altitude.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class FSPoint
    {
        [ProtoMember(1)]
        private FSLatitude latitude = new FSLatitude();

        [ProtoMember(2)]
        private FSLongitude longitude = new FSLongitude();

        [ProtoMember(3)]
        private FSAltitude altitude;

        public FSPoint()
        {
        }

        /// <param name="latitude">decimal degrees</param>
        /// <param name="longitude">decimal degrees</param>
        public FSPoint(double latitude, double longitude)
        {
            this.latitude.Decimal = latitude;
            this.longitude.Decimal = longitude;
        }

        public FSLatitude Latitude
        {
            get { return latitude; }
            set { latitude = value; }
        }

        public FSLongitude Longitude
        {
            get { return longitude; }
            set { longitude = value; }
        }

        public FSAltitude Altitude
        {
            get { return altitude; }
            set { altitude = value; }
        }

        /// <summary>
        /// A new point offsetXY.X metres east and offsetXY.Y metres north of this one.
        /// </summary>
        public FSPoint IncrementCoordinatesByOffsetXY(PointD offsetXY, CoordMathMethod method)
        {
            return FSCoordMath.IncrementCoordinatesByOffsetXY(this, offsetXY, method);
        }
    }
}
