// Stand-in for Gavaghan.Geodesy (geodesy on the ellipsoid): angles, the WGS84 ellipsoid, coordinates
// and a calculator doing Vincenty's inverse and direct solutions (own code from Vincenty's 1975
// published formulas).
using System;

namespace Gavaghan.Geodesy
{
    /// <summary>
    /// An angle in degrees.
    /// </summary>
    public struct Angle
    {
        private readonly double degrees;

        /// <summary>An angle of the given degrees.</summary>
        public Angle(double degrees) { this.degrees = degrees; }

        /// <summary>The angle in degrees.</summary>
        public double Degrees { get { return degrees; } }

        /// <summary>
        /// Internal in this stub, so only the calculator reads radians; the library's Angle makes
        /// Radians public.
        /// </summary>
        internal double Radians { get { return degrees * Math.PI / 180.0; } }

        internal static Angle FromRadians(double radians) { return new Angle(radians * 180.0 / Math.PI); }
    }

    /// <summary>
    /// A reference ellipsoid: semi-major axis in metres and flattening.
    /// </summary>
    public struct Ellipsoid
    {
        /// <summary>The WGS84 ellipsoid.</summary>
        public static readonly Ellipsoid WGS84 = new Ellipsoid(6378137.0, 1.0 / 298.257223563);

        internal readonly double A;
        internal readonly double F;
        internal readonly double B;

        /// <summary>
        /// Private here, and WGS84 is the only ellipsoid this stub offers; the library also builds
        /// ellipsoids from an axis and flattening, and exposes them through public properties such
        /// as SemiMajorAxis.
        /// </summary>
        private Ellipsoid(double semiMajorAxis, double flattening)
        {
            A = semiMajorAxis;
            F = flattening;
            B = semiMajorAxis * (1.0 - flattening);
        }
    }

    /// <summary>
    /// A latitude and longitude.
    /// </summary>
    public struct GlobalCoordinates
    {
        private readonly Angle latitude;
        private readonly Angle longitude;

        /// <summary>The point at the given latitude and longitude.</summary>
        public GlobalCoordinates(Angle latitude, Angle longitude)
        {
            // This stub stores the angles as given; the library's GlobalCoordinates brings
            // latitude into -90 to 90 and longitude into -180 to 180 when it is built.
            this.latitude = latitude;
            this.longitude = longitude;
        }

        /// <summary>Latitude, north positive.</summary>
        public Angle Latitude { get { return latitude; } }
        /// <summary>Longitude, east positive.</summary>
        public Angle Longitude { get { return longitude; } }
    }

    /// <summary>
    /// The geodesic between two points: its length and the bearing it starts on.
    /// </summary>
    public struct GeodeticCurve
    {
        /// <summary>
        /// This stub keeps no reverse azimuth; the library's curve also has ReverseAzimuth, the
        /// bearing at the end point.
        /// </summary>
        private readonly double distance;
        private readonly Angle azimuth;

        internal GeodeticCurve(double distance, Angle azimuth)
        {
            this.distance = distance;
            this.azimuth = azimuth;
        }

        /// <summary>Length along the ellipsoid in metres.</summary>
        public double EllipsoidalDistance { get { return distance; } }
        /// <summary>Bearing at the start, 0 to 360 degrees clockwise from north.</summary>
        public Angle Azimuth { get { return azimuth; } }
    }

    /// <summary>
    /// Vincenty's solutions of the geodesic problems on an ellipsoid.
    /// </summary>
    public class GeodeticCalculator
    {
        private const double Tolerance = 1e-12;
        private const int MaxIterations = 200;

        /// <summary>
        /// The geodesic from start to end (inverse problem).
        /// </summary>
        public GeodeticCurve CalculateGeodeticCurve(Ellipsoid ellipsoid, GlobalCoordinates start, GlobalCoordinates end)
        {
            double a = ellipsoid.A, b = ellipsoid.B, f = ellipsoid.F;
            double L = end.Longitude.Radians - start.Longitude.Radians;
            double U1 = Math.Atan((1 - f) * Math.Tan(start.Latitude.Radians));
            double U2 = Math.Atan((1 - f) * Math.Tan(end.Latitude.Radians));
            double sinU1 = Math.Sin(U1), cosU1 = Math.Cos(U1), sinU2 = Math.Sin(U2), cosU2 = Math.Cos(U2);

            double lambda = L, sinLambda, cosLambda, sinSigma, cosSigma, sigma, sinAlpha, cos2Alpha, cos2SigmaM;
            int i = 0;
            while (true)
            {
                sinLambda = Math.Sin(lambda);
                cosLambda = Math.Cos(lambda);
                double p = cosU2 * sinLambda, q = cosU1 * sinU2 - sinU1 * cosU2 * cosLambda;
                sinSigma = Math.Sqrt(p * p + q * q);
                if (sinSigma == 0) return new GeodeticCurve(0, new Angle(0));
                cosSigma = sinU1 * sinU2 + cosU1 * cosU2 * cosLambda;
                sigma = Math.Atan2(sinSigma, cosSigma);
                sinAlpha = cosU1 * cosU2 * sinLambda / sinSigma;
                cos2Alpha = 1 - sinAlpha * sinAlpha;
                cos2SigmaM = cos2Alpha == 0 ? 0 : cosSigma - 2 * sinU1 * sinU2 / cos2Alpha;
                double C = f / 16 * cos2Alpha * (4 + f * (4 - 3 * cos2Alpha));
                double previous = lambda;
                lambda = L + (1 - C) * f * sinAlpha
                    * (sigma + C * sinSigma * (cos2SigmaM + C * cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)));
                if (Math.Abs(lambda - previous) < Tolerance || ++i >= MaxIterations) break;
            }

            double uSq = cos2Alpha * (a * a - b * b) / (b * b);
            double deltaSigma = DeltaSigma(uSq, sinSigma, cosSigma, cos2SigmaM);
            double s = b * CoefficientA(uSq) * (sigma - deltaSigma);
            double alpha1 = Math.Atan2(cosU2 * sinLambda, cosU1 * sinU2 - sinU1 * cosU2 * cosLambda);
            return new GeodeticCurve(s, new Angle(Normalise360(Angle.FromRadians(alpha1).Degrees)));
        }

        /// <summary>
        /// The point reached going distance metres from start on startBearing (direct problem);
        /// endBearing is the bearing on arrival.
        /// </summary>
        public GlobalCoordinates CalculateEndingGlobalCoordinates(Ellipsoid ellipsoid, GlobalCoordinates start,
                                                                  Angle startBearing, double distance, out Angle endBearing)
        {
            double a = ellipsoid.A, b = ellipsoid.B, f = ellipsoid.F;
            double alpha1 = startBearing.Radians, sinAlpha1 = Math.Sin(alpha1), cosAlpha1 = Math.Cos(alpha1);
            double U1 = Math.Atan((1 - f) * Math.Tan(start.Latitude.Radians));
            double sinU1 = Math.Sin(U1), cosU1 = Math.Cos(U1);
            double sigma1 = Math.Atan2(Math.Tan(U1), cosAlpha1);
            double sinAlpha = cosU1 * sinAlpha1;
            double cos2Alpha = 1 - sinAlpha * sinAlpha;
            double uSq = cos2Alpha * (a * a - b * b) / (b * b);
            double A = CoefficientA(uSq);

            double sigma = distance / (b * A), sinSigma, cosSigma, cos2SigmaM;
            int i = 0;
            while (true)
            {
                cos2SigmaM = Math.Cos(2 * sigma1 + sigma);
                sinSigma = Math.Sin(sigma);
                cosSigma = Math.Cos(sigma);
                double previous = sigma;
                sigma = distance / (b * A) + DeltaSigma(uSq, sinSigma, cosSigma, cos2SigmaM);
                if (Math.Abs(sigma - previous) < Tolerance || ++i >= MaxIterations) break;
            }
            cos2SigmaM = Math.Cos(2 * sigma1 + sigma);
            sinSigma = Math.Sin(sigma);
            cosSigma = Math.Cos(sigma);

            double t = sinU1 * sinSigma - cosU1 * cosSigma * cosAlpha1;
            double phi2 = Math.Atan2(sinU1 * cosSigma + cosU1 * sinSigma * cosAlpha1,
                                     (1 - f) * Math.Sqrt(sinAlpha * sinAlpha + t * t));
            double lambda = Math.Atan2(sinSigma * sinAlpha1, cosU1 * cosSigma - sinU1 * sinSigma * cosAlpha1);
            double C = f / 16 * cos2Alpha * (4 + f * (4 - 3 * cos2Alpha));
            double L = lambda - (1 - C) * f * sinAlpha
                * (sigma + C * sinSigma * (cos2SigmaM + C * cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)));

            endBearing = new Angle(Normalise360(Angle.FromRadians(Math.Atan2(sinAlpha, -t)).Degrees));
            double longitude = Normalise360(start.Longitude.Degrees + Angle.FromRadians(L).Degrees + 180) - 180;
            return new GlobalCoordinates(Angle.FromRadians(phi2), new Angle(longitude));
        }

        private static double CoefficientA(double uSq)
        {
            return 1 + uSq / 16384 * (4096 + uSq * (-768 + uSq * (320 - 175 * uSq)));
        }

        private static double DeltaSigma(double uSq, double sinSigma, double cosSigma, double cos2SigmaM)
        {
            double B = uSq / 1024 * (256 + uSq * (-128 + uSq * (74 - 47 * uSq)));
            double c2 = cos2SigmaM * cos2SigmaM;
            return B * sinSigma * (cos2SigmaM + B / 4 * (cosSigma * (-1 + 2 * c2)
                - B / 6 * cos2SigmaM * (-3 + 4 * sinSigma * sinSigma) * (-3 + 4 * c2)));
        }

        private static double Normalise360(double degrees)
        {
            double d = degrees % 360.0;
            return d < 0 ? d + 360.0 : d;
        }
    }
}
