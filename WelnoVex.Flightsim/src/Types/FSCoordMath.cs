/*
 * Converts between geographic coordinates and metric distances, bearings and offsets. Most
 * calculations take a CoordMathMethod that picks the model. Geodesy works on the WGS84 ellipsoid
 * through Gavaghan.Geodesy's GeodeticCalculator. ApproxSpherical and FS9 share a spherical model
 * built on the two meters-per-degree constants; FS9 differs only in which latitude scales
 * longitude in the X offsets. The per-degree scales feed the reciprocal per-meter methods and the
 * offset and increment helpers, and TerminalCoordinatesByBearingOffset chains distance, bearing
 * and destination to rotate one point about another; the class keeps no state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Gavaghan.Geodesy;

using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Helpers;

namespace WelnoVex.Flightsim.Types
{
    public static class FSCoordMath
    {
        /// <summary>
        /// In the spherical branches EarthMinRad is the length of every degree of latitude, and
        /// EarthMaxRad times the cosine of latitude is the length of a degree of longitude.
        /// </summary>
        public const double EarthMinRad = 111130.55555555556;
        public const double EarthMaxRad = 111319.44444444444;

        /// <summary>
        /// For Geodesy the scale is the ellipsoidal length of the degree from latitude 0 to 1 on
        /// the prime meridian. That makes it the equator value, and it does not change with the
        /// latitude where it is applied.
        /// </summary>
        public static double MetersPerDegreeOfLatitude(CoordMathMethod method)
        {
            double metersPerDegree = 0.0;
            switch (method)
            {
                case CoordMathMethod.Geodesy:
                    {
                        FSPoint start = new FSPoint(0.0, 0.0);
                        FSPoint end = new FSPoint(1.0, 0.0);
                        metersPerDegree = DistanceBetweenPoints(start, end, method);
                        break;
                    }
                case CoordMathMethod.GeoFramework:
                    break;
                case CoordMathMethod.ApproxSpherical:
                case CoordMathMethod.FS9:
                    metersPerDegree = EarthMinRad;
                    break;
            }
            return metersPerDegree;
        }

		/// <summary>
		/// In the spherical branches the length shrinks with the cosine of latitude: at latitude
		/// 60, cos 60° = 0.5, giving 111319.444 × 0.5 ≈ 55659.72 m. Geodesy measures one degree of
		/// longitude along the given latitude on the ellipsoid.
		/// </summary>
		public static double MetersPerDegreeOfLongitude(CoordMathMethod method, double latitude)
		{
            double metersPerDegree = 0.0;
            switch (method)
            {
                case CoordMathMethod.Geodesy:
                    FSPoint start = new FSPoint(latitude, 0.0);
                    FSPoint end = new FSPoint(latitude, 1.0);
                    metersPerDegree = DistanceBetweenPoints(start, end, method);
                    break;
                case CoordMathMethod.GeoFramework:
                    break;
                case CoordMathMethod.ApproxSpherical:
                case CoordMathMethod.FS9:
                    metersPerDegree = EarthMaxRad * Math.Cos(FSConvert.DegreesToRadians(latitude));
                    break;
            }
			return metersPerDegree;
		}
    
        public static double DegreesPerMeterOfLatitude(CoordMathMethod method) 
        { 
            return (1.0 / MetersPerDegreeOfLatitude(method)); 
        }
        
        /// <summary>
        /// This is the reciprocal of the longitude scale. Near the poles that scale approaches
        /// zero, so degrees per meter of longitude grows very large.
        /// </summary>
        public static double DegreesPerMeterOfLongitude(CoordMathMethod method, double latitude) 
        { 
            return (1.0 / MetersPerDegreeOfLongitude(method, latitude)); 
        }

        public static double DistanceBetweenPoints(FSPoint start, FSPoint end, CoordMathMethod method)
        {
            double distance = 0.0;
            switch (method)
            {
                case CoordMathMethod.Geodesy:
                    {
                        // Solves the inverse geodetic problem on the WGS84 ellipsoid;
                        // EllipsoidalDistance is in meters.
                        GeodeticCalculator gc = new GeodeticCalculator();
                        Ellipsoid reference = Ellipsoid.WGS84;

                        GlobalCoordinates g_start = new GlobalCoordinates(new Angle(start.Latitude.Decimal),
                                                                          new Angle(start.Longitude.Decimal));
                        GlobalCoordinates g_end = new GlobalCoordinates(new Angle(end.Latitude.Decimal),
                                                                        new Angle(end.Longitude.Decimal));
                        distance = gc.CalculateGeodeticCurve(reference, g_start, g_end).EllipsoidalDistance;
                        break;
                    }
                case CoordMathMethod.GeoFramework:
                    break;
                case CoordMathMethod.ApproxSpherical:
                case CoordMathMethod.FS9:
                    double lat1 = FSConvert.DegreesToRadians(start.Latitude.Decimal);
                    // Longitudes are negated (west positive) here. Nothing undoes this: only
                    // cos(lon1 - lon2) uses them, and negating both leaves that unchanged.
                    double lon1 = FSConvert.DegreesToRadians(start.Longitude.Decimal) * -1.0;
                    double lat2 = FSConvert.DegreesToRadians(end.Latitude.Decimal);
                    double lon2 = FSConvert.DegreesToRadians(end.Longitude.Decimal) * -1.0;

                    // Spherical law of cosines. Rounding can push the argument just past 1 for
                    // identical or nearly identical points, so it is held at 1 (distance 0).
                    double dist = Math.Acos(Math.Min(1.0, (Math.Sin(lat1) * Math.Sin(lat2)) + (Math.Cos(lat1) * Math.Cos(lat2) * Math.Cos(lon1 - lon2))));

                    // FSConvert.DradtoMeters converts the central angle in radians to meters.
                    distance = FSConvert.DradtoMeters(dist);
                    break;
            }
            return distance;
		}

        /// <summary>
        /// Measures between the Position of each scenery object.
        /// </summary>
        public static double DistanceBetweenPoints(SceneryBase start, SceneryBase end, CoordMathMethod method)
        {
            return DistanceBetweenPoints(start.Position, end.Position, method);
        }

        /// <summary>
        /// Initial bearing in degrees clockwise from north; the spherical branches return it in [0,
        /// 360).
        /// </summary>
        public static double BearingBetweenPoints(FSPoint start, FSPoint end, CoordMathMethod method)
        {
            double bear = 0.0;
            switch (method)
            {
                case CoordMathMethod.Geodesy:
                    {
                        GeodeticCalculator gc = new GeodeticCalculator();
                        Ellipsoid reference = Ellipsoid.WGS84;

                        GlobalCoordinates g_start = new GlobalCoordinates(new Angle(start.Latitude.Decimal),
                                                                          new Angle(start.Longitude.Decimal));
                        GlobalCoordinates g_end = new GlobalCoordinates(new Angle(end.Latitude.Decimal),
                                                                        new Angle(end.Longitude.Decimal));
                        bear = gc.CalculateGeodeticCurve(reference, g_start, g_end).Azimuth.Degrees;
                        break;
                    }
                case CoordMathMethod.GeoFramework:
                    break;
                case CoordMathMethod.ApproxSpherical:
                case CoordMathMethod.FS9:
                            // In these branches a null point gives a bearing of 0.
                            if (start == null || end == null)
                            {
                                return 0;
                            }

                            double lat1 = FSConvert.DegreesToRadians(start.Latitude.Decimal);
                            double lon1 = FSConvert.DegreesToRadians(start.Longitude.Decimal) * -1.0;
                            double lat2 = FSConvert.DegreesToRadians(end.Latitude.Decimal);
                            double lon2 = FSConvert.DegreesToRadians(end.Longitude.Decimal) * -1.0;

                            // With both longitudes negated, lon1 - lon2 equals the eastward
                            // longitude difference, so this is the usual initial-course formula.
                            // Example: from (0,0) to (0,1) the numerator is positive and the
                            // denominator 0, so atan2 gives π/2, which is 90°, due east.
                            double angle = Math.Atan2(Math.Sin(lon1 - lon2) * Math.Cos(lat2), Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(lon1 - lon2));
                            // Moves atan2's range (-π, π] into [0, 2π): a due-west result of -π/2
                            // becomes 3π/2, which is 270°.
                            bear = FSConvert.RadiansToDegrees(angle - (2 * Math.PI * Math.Floor(angle / (2 * Math.PI))));
                    break;
            }
			return bear;
        }

        /// <summary>
        /// Returns the point reached by travelling distance meters from start on the given bearing
        /// in degrees.
        /// </summary>
        public static FSPoint TerminalCoordinates(FSPoint start, double distance, double bearing, CoordMathMethod method)
        {
            FSPoint point = new FSPoint();
            switch (method)
            {
                case CoordMathMethod.Geodesy:
                    {
                        GeodeticCalculator gc = new GeodeticCalculator();
                        Ellipsoid reference = Ellipsoid.WGS84;
                        Angle angle;
                        GlobalCoordinates g_start = new GlobalCoordinates(new Angle(start.Latitude.Decimal),
                                                                          new Angle(start.Longitude.Decimal));
                        // Solves the direct geodetic problem on WGS84; the out parameter receives
                        // the bearing at the destination.
                        GlobalCoordinates g_end = gc.CalculateEndingGlobalCoordinates(reference, g_start,
                                                                            new Angle(bearing), distance, out angle);

                        point = new FSPoint(g_end.Latitude.Degrees, g_end.Longitude.Degrees);
                        break;
                    }
                case CoordMathMethod.GeoFramework:
                    break;
                case CoordMathMethod.ApproxSpherical:
                case CoordMathMethod.FS9:
						double lat1 = FSConvert.DegreesToRadians(start.Latitude.Decimal);
						double lon1 = FSConvert.DegreesToRadians(start.Longitude.Decimal) * -1.0;
						double rad = FSConvert.MetersToDrad(distance);
						double bearingRadians = FSConvert.DegreesToRadians(bearing);

						// rad is the distance as a central angle in radians, and this is the
						// spherical destination latitude.
						double rad_lat2 = Math.Asin(Math.Sin(lat1) * Math.Cos(rad) + Math.Cos(lat1) * Math.Sin(rad) * Math.Cos(bearingRadians));
                        // Works in the west-positive longitude convention, so subtracting the asin
                        // term moves east for bearings between 0 and 180. Example: from (0,0) on
                        // bearing 90 for one degree of arc, lat2 = 0 and the term is asin(sin 1°)
                        // = 1°, giving -1° west-positive.
                        double rad_lon2 = ((lon1 - Math.Asin(Math.Sin(bearingRadians) * Math.Sin(rad) / Math.Cos(rad_lat2)) + Math.PI) % (2.0 * Math.PI)) - Math.PI;

                        point.Latitude.Decimal = FSConvert.RadiansToDegrees(rad_lat2);
                        // Negated back to east-positive, so the example above ends at longitude
                        // +1°.
                        point.Longitude.Decimal = FSConvert.RadiansToDegrees(rad_lon2) * -1.0;
                    break;
            }
			return point;
        }
        
        /// <summary>
        /// Rotates startPoint about referencePoint at an unchanged distance. The bearing from the
        /// reference is advanced by bearingDelta through FSMath.IncrementBearing, and the point is
        /// then projected from the reference along the new bearing.
        /// </summary>
        public static FSPoint TerminalCoordinatesByBearingOffset(FSPoint referencePoint, FSPoint startPoint, double bearingDelta, CoordMathMethod method)
        {
            double dist = DistanceBetweenPoints(referencePoint, startPoint, method);
            double brg = BearingBetweenPoints(referencePoint, startPoint, method);
            brg = FSMath.IncrementBearing(brg, bearingDelta);
            return TerminalCoordinates(referencePoint, dist, brg, method);
        }

        /// <summary>
        /// Returns a flat approximation of the offset in meters, X for longitude and Y for
        /// latitude, positive when end lies at a higher longitude or latitude than start. FS9
        /// scales longitude at the start latitude and the other methods at the end latitude.
        /// Example with FS9 from (0,0) to (0.001, 0.002): Y = 0.001 × 111130.556 ≈ 111.13 m and X =
        /// 0.002 × 111319.444 × cos 0 ≈ 222.64 m.
        /// </summary>
        public static PointD XYOffsetBetweenTwoCoordinatePoints(FSPoint start, FSPoint end, CoordMathMethod method)
        {
			PointD xy = new PointD();
			xy.Y = (end.Latitude.Decimal - start.Latitude.Decimal) * MetersPerDegreeOfLatitude(method);
            double metersPerDegreeOfLongitude;
            if (method == CoordMathMethod.FS9)
            {
                metersPerDegreeOfLongitude = MetersPerDegreeOfLongitude(method, start.Latitude.Decimal);
            }
            else
            {
                metersPerDegreeOfLongitude = MetersPerDegreeOfLongitude(method, end.Latitude.Decimal);
            }
			xy.X = (end.Longitude.Decimal - start.Longitude.Decimal) * metersPerDegreeOfLongitude;

			return xy;
        }

		public static double YOffsetBetweenTwoLatitudes(FSPoint start, FSPoint end, CoordMathMethod method)
		{
            return (end.Latitude.Decimal - start.Latitude.Decimal) * MetersPerDegreeOfLatitude(method);
		}

		/// <summary>
		/// Gives the same X value as XYOffsetBetweenTwoCoordinatePoints, including the FS9 choice
		/// of the start latitude for the scale.
		/// </summary>
		public static double XOffsetBetweenTwoLongitudes(FSPoint start, FSPoint end, CoordMathMethod method)
		{
            if (method == CoordMathMethod.FS9)
            {
                return (end.Longitude.Decimal - start.Longitude.Decimal) * MetersPerDegreeOfLongitude(method, start.Latitude.Decimal);
            }
            else
                return (end.Longitude.Decimal - start.Longitude.Decimal) * MetersPerDegreeOfLongitude(method, end.Latitude.Decimal);
		}
    
        /// <summary>
        /// Returns only the new latitude, held to [-90, 90] instead of wrapping over the pole; 89.9
        /// plus an offset worth 0.3° returns 90.0.
        /// </summary>
        public static double IncrementLatitudeByOffsetY(FSPoint start, double offset, CoordMathMethod method)
        {
            double _newLat = (start.Latitude.Decimal + (offset * DegreesPerMeterOfLatitude(method)));
            if (_newLat > 90.0)
            {
                return 90.0;
            }
            else if (_newLat < -90.0)
            {
                    return -90.0;
            }
            return _newLat;
        }

		/// <summary>
		/// The caller supplies the latitude used for the longitude scale, so it can differ from the
		/// latitude of start. The result is held to [-180, 180] instead of wrapping across the
		/// antimeridian: 179.9 plus 0.3° returns 180.0.
		/// </summary>
		public static double IncrementLongitudeByOffsetX(FSPoint start, double offset, double latitude, CoordMathMethod method)
		{
			double _newLong = (start.Longitude.Decimal + (offset * DegreesPerMeterOfLongitude(method, latitude)));
			if (_newLong > 180.0 )
			{
				return 180.0;
			}
			else if (_newLong < -180.0)
			{
				return -180.0;
			}
			return _newLong;
		}
        
        /// <summary>
        /// Moves both axes at once and uses the latitude of start for the longitude scale. Unlike
        /// the single-axis methods, the results are not held to the ±90 and ±180 limits.
        /// </summary>
        public static FSPoint IncrementCoordinatesByOffsetXY(FSPoint start, PointD offset, CoordMathMethod method)
        {
            FSPoint result = new FSPoint();
            result.Latitude.Decimal = start.Latitude.Decimal + (offset.Y * DegreesPerMeterOfLatitude(method));
            result.Longitude.Decimal = start.Longitude.Decimal + (offset.X * DegreesPerMeterOfLongitude(method, start.Latitude.Decimal));
            return result;
        }
                
        /// <summary>
        /// Extension method that widens the float X and Y of a PointF into a PointD.
        /// </summary>
        public static PointD ToPointD(this System.Drawing.PointF input)
        {
            return new PointD(){X = input.X, Y = input.Y};
        }
        
        /// <summary>
        /// Returns the center of the bounding box of all positions, not their average: latitudes 10
        /// and 20 with longitudes 30 and 50 give (15, 40), whatever lies between them. Vertex-based
        /// objects contribute the positions of their Items instead of their own Position.
        /// </summary>
        public static FSPoint MidpointOfCollection(System.Collections.Generic.List<SceneryBase> collection)
        {
            FSPoint point = new FSPoint();
            // The ±999 starting bounds lie outside any valid coordinate, so the first position
            // sets both the minimum and the maximum. With no positions at all the bounds stay as
            // they are, and each axis comes out as (999 + -999) / 2 = 0.
            double minLat = 999.0;
            double maxLat = -999.0;
            double minLong = 999.0;
            double maxLong = -999.0;
            
            foreach (SceneryBase sb in collection)
            {
                if (sb.VertexBased())
                {
                    foreach (SceneryBase item in sb.Items)
                    {
                        double tmpLat = item.Position.Latitude.Decimal;
                        if (tmpLat < minLat)
                        {
                           minLat = tmpLat;
                        }
                        if (tmpLat > maxLat)
                        {
                            maxLat = tmpLat;
                        }
                        double tmpLong = item.Position.Longitude.Decimal;
                        if (tmpLong < minLong)
                        {
                            minLong = tmpLong;
                        }
                        if (tmpLong > maxLong)
                        {
                            maxLong = tmpLong;
                        }
                    }
                }
                else
                {
                    double tmpLat = sb.Position.Latitude.Decimal;
                    if (tmpLat < minLat)
                    {
                        minLat = tmpLat;
                    }
                    if (tmpLat > maxLat)
                    {
                        maxLat = tmpLat;
                    }
                    double tmpLong = sb.Position.Longitude.Decimal;
                    if (tmpLong < minLong)
                    {
                        minLong = tmpLong;
                    }
                    if (tmpLong > maxLong)
                    {
                        maxLong = tmpLong;
                    }
                }
            }
            point.Latitude.Decimal = (minLat + maxLat) / 2;
            point.Longitude.Decimal = (minLong + maxLong) / 2;
            return point;
        }
    }
}
