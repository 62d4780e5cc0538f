using System;
using System.Linq;
using System.Text;
using System.Drawing;

namespace WelnoVex.Flightsim.Helpers
{
	public static class FSConvert
	{
		/// <summary>
		/// Frequency is stored in Hz, so 118500000 gives 118.5.
		/// </summary>
		public static double BglFreqToDecimal(Int32 fsFreq)
		{
			return fsFreq / 1000000.0;
		}

		/// <summary>
		/// A full circle is 65536 units, so 16384 gives 90 and -16384 gives -90 + 360 = 270.
		/// </summary>
		public static double BglAngleToDegrees(Int32 fsAngle)
		{
			double degrees = fsAngle * 360.0 / 65536.0;

			if (degrees < 0) degrees += 360;
			return degrees;
		}

		public static double DegreesToRadians(double degrees)
		{
			return (Math.PI / 180) * degrees;
		}

		public static double RadiansToDegrees(double radians)
		{
			return (180 / Math.PI) * radians;
		}

		/// <summary>
		/// One nautical mile (1852 m) is one arc minute, about 0.000290888 radians, so 1852 gives
		/// 0.000290888.
		/// </summary>
		public static double MetersToDrad(double distance)
		{
			const double BmStoRad = 0.0002908882086657216;
			const double NAUTMILE = 1852;

			double miles = distance / NAUTMILE;
			return BmStoRad * miles;
		}

		/// <summary>
		/// Inverse of MetersToDrad: 3437.75 nautical miles per radian of arc, so 1 radian gives
		/// about 6366 km.
		/// </summary>
		public static double DradtoMeters(double dRad)
		{
			const double MileperDrad = 3437.74677078494;
			const double NAUTMILE = 1852;

			return MileperDrad * dRad * NAUTMILE;
		}

		/// <summary>
		/// Hex digits of a BCD value read as its decimal digits, so 0x1234 gives "1234".
		/// </summary>
		public static string ConvertBDCtoDecimal(Int16 BCD)
		{
			return Microsoft.VisualBasic.Conversion.Hex(BCD);
		}
		
		/// <summary>
		/// Input is hex byte pairs split on '-'; each pair becomes one character.
		/// </summary>
		public static string ConvertBitString(string bitString, bool stripTerminators)
		{
			string[] hexPairs = bitString.Split('-');
			int i;
			StringBuilder sb = new StringBuilder();

			foreach (string pair in hexPairs)
			{
				i = Convert.ToInt32(Microsoft.VisualBasic.Conversion.Val("&H" + pair));
				sb.Append(Microsoft.VisualBasic.Strings.Chr(i));
			}
			string result = sb.ToString();
			if (stripTerminators)
			{
				result = General.Common.NthField(result, "\0", 1);
			}
			return result;
		}

		public static string ConvertOldGuid(string input)
		{
			// Dashed forms of 36 or 38 characters come back unchanged; only the 32-character
			// undashed form is reordered.
			if (input.Length == 32 || input.Length == 36 || input.Length == 38)
			{
				if (input.Contains("-")) return input;
				StringBuilder sb = new StringBuilder();
				string[] pairs = new string[16];
				int i;
				int j;
				for (i = 0; i < 32; i += 2)
				{
					j = i / 2;
					pairs[j] = input.Substring(i, 2);
				}
				// The first eight characters are copied in order, then the next two pairs and the
				// last eight are rearranged into the dashed layout.
				sb.Append(pairs[0] + pairs[1] + pairs[2] + pairs[3] + "-");
				sb.Append(pairs[6] + pairs[7] + "-");
				sb.Append(pairs[4] + pairs[5] + "-");
				sb.Append(pairs[11] + pairs[10] + "-");
				sb.Append(pairs[9] + pairs[8] + pairs[15] + pairs[14] + pairs[13] + pairs[12]);

				return sb.ToString();
			}
			// Any other length throws.
			throw new Exception("Guid Converter input not 32 or 36 characters");
		}

		/// <summary>
		/// Matches YES or TRUE in any case; every other value gives false, and null throws.
		/// </summary>
		public static bool ConvertStBool(string input)
		{
			if (input.ToUpper() == "YES" || input.ToUpper() == "TRUE")
			{
				return true;
			}
			return false;
		}

		public static string String2StringBytes(string input, string separator)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < input.Length; i++)
			{
				sb.Append(Convert.ToInt32(input[i]).ToString("X") + separator);
			}
			return sb.ToString();
		}

		public static byte[] String2ByteArray(string input)
		{
			//  This one says: if you want to turn a string including chars > 127 into a bunch of bytes,
			//  then this will do it.
			return System.Text.Encoding.ASCII.GetBytes(input);
		}

		/// <summary>
		/// Feet in one metre, as the rest of the library uses it (3.28083992F).
		/// </summary>
		public const double FeetPerMeter = 3.28083992F;

		/// <summary>
		/// Bytes read as 8-bit (ISO-8859-1) characters, one character a byte, without the NUL bytes
		/// that pad or end the text; NULs between texts are kept.
		/// </summary>
		public static string Bytes2String(byte[] data, int start, int length)
		{
			return Encoding.GetEncoding("ISO-8859-1").GetString(data, start, length).TrimEnd('\0');
		}

		/// <summary>
		/// The old 32-digit form (four dwords in hex) becomes the dashed GUID form through
		/// ConvertOldGuid; any other text is returned as it is.
		/// </summary>
		public static string ConvertOldGuid2New(string oldGuid)
		{
			return oldGuid.Length == 32 ? ConvertOldGuid(oldGuid) : oldGuid;
		}

		/// <summary>
		/// Degrees with decimal minutes to five places after a hemisphere letter, so 51.4775 with
		/// 'N' and 'S' gives "N51 28.65000" and -0.4613 with 'E' and 'W' gives "W0 27.67800".
		/// </summary>
		public static string DecimalToDDM(double degrees, char positive, char negative)
		{
			double minutes = Math.Round(Math.Abs(degrees) * 60, 5);
			int whole = (int)Math.Floor(minutes / 60);
			minutes -= whole * 60;
			return (degrees < 0 ? negative : positive) + whole.ToString(System.Globalization.CultureInfo.InvariantCulture)
				+ " " + minutes.ToString("0.00000", System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Inverse of DecimalToDDM: "S33 56.76" gives -33.946. S and W give negative degrees.
		/// </summary>
		public static double DDMToDecimal(string ddm)
		{
			string text = ddm.Trim().ToUpper();
			string[] parts = text.Substring(1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			double degrees = double.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture)
				+ double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) / 60;
			return (text[0] == 'S' || text[0] == 'W') ? -degrees : degrees;
		}

		/// <summary>
		/// Unpacked BGL ident to text. Each character is one base-38 digit, read from the right:
		/// 0 blank, 2-11 the digits '0'-'9', 12-37 the letters 'A'-'Z'. "EGLL" is
		/// ((16 * 38 + 18) * 38 + 23) * 38 + 23.
		/// </summary>
		public static string BglToIdent(uint packed)
		{
			string ident = string.Empty;
			while (packed > 0)
			{
				uint digit = packed % 38;
				char c = digit >= 12 ? (char)('A' + digit - 12) : digit >= 2 ? (char)('0' + digit - 2) : ' ';
				ident = c + ident;
				packed /= 38;
			}
			return ident.Trim();
		}

		/// <summary>
		/// Text to unpacked BGL ident, the inverse of BglToIdent.
		/// </summary>
		public static uint IdentToBgl(string ident)
		{
			uint packed = 0;
			foreach (char c in ident.ToUpper())
			{
				uint digit = 0;
				if (c >= 'A' && c <= 'Z') digit = (uint)(c - 'A' + 12);
				else if (c >= '0' && c <= '9') digit = (uint)(c - '0' + 2);
				packed = packed * 38 + digit;
			}
			return packed;
		}
	}

	public static class FSMath
	{
		/// <summary> Give the bearing between two coordinates.
		/// </summary>
		/// <param name="start">starting coordinate</param>
		/// <param name="end">end coordinate</param>
		/// <returns> Bearing from start to end in degrees</returns>
        public static double BearingBetweenPoints2D(PointF start, PointF end)
        {
            // Angle from a to b.
            double angle = FSConvert.RadiansToDegrees(Math.Atan2(end.Y - start.Y, end.X - start.X));
            // Atan2 measures anticlockwise from the +X axis (east, with longitude as X and latitude
            // as Y); 90 less it, folded with BoxBearing, is the clockwise bearing from north, 0 to 360.
            return BoxBearing(90 - angle);
        }

		// Calculate the BGL tile folder ID
		public static string BglFolderID(Types.FSPoint point)
		{
			// Folders are 30 degrees of longitude by 22.5 of latitude, counted from 180 W and 90
			// N. Lon 0, lat 51.5 gives column 6, row 1, so "0601".
			int column = (int)((180 + point.Longitude.Decimal) / 30);
			int row = (int)((90 - point.Latitude.Decimal) / 22.5);
			return column.ToString("00") + row.ToString("00");
		}

		// Calculate the BGL file id for a given lat/lon
		public static string BglFileID(Types.FSPoint point)
		{
			// Files are 3.75 by 2.8125 degrees, and the row is multiplied by 10. Lon 0, lat 51.5
			// gives column 48, row 13 * 10 = 130, so "48130".
			int column = (int)((180 + point.Longitude.Decimal) / 3.75);
			int row = (int)((90 - point.Latitude.Decimal) / 2.8125) * 10;
			return column.ToString("00") + row.ToString("000");
		}

		/// <summary>
		/// Determines whether the specified point is inside bounding box.
		/// </summary>
		/// <param name="point">The point to test</param>
		/// <param name="boundingBox">The bounding box to test</param>
		/// <returns><c>true</c> if [is point inside bounding box] [the specified point]; otherwise, <c>false</c>.</returns>
		public static bool PointInsideBoundingBox(Types.FSPoint point, Types.FSBoundingBox boundingBox)
		{
			// Absolute values are compared, so the box limits must be given as unsigned degrees.
			double pointLat = Math.Abs(point.Latitude.Decimal);
			double pointLon = Math.Abs(point.Longitude.Decimal);

			// Then determine if we are LESS that the allocated bounding box
			if (((pointLat <= boundingBox.LatMax) && (pointLat >= boundingBox.LatMin)) && ((pointLon <= boundingBox.LonMax) && (pointLon >= boundingBox.LonMin)))
				return true;
			else return false;
		}

		/// <summary>
		/// Determines whether [lines intersect] [the specified a].
		/// </summary>
		/// <param name="a">a.</param>
		/// <param name="b">The b.</param>
		/// <param name="c">The c.</param>
		/// <param name="d">The d.</param>
		/// <param name="result">The result.</param>
		/// <returns><c>true</c> if [lines intersect] [the specified a]; otherwise, <c>false</c>.</returns>
		public static bool LinesIntersect(PointF a, PointF b, PointF c, PointF d, ref PointF result)
		{
			// Segments that share an endpoint are reported as not intersecting.
			if (a == c || a == d)
                return false;
            if (b == c || b == d)
                return false;

			double denom, numer1, numer2, r, s;
			denom = ((b.X - a.X) * (d.Y - c.Y)) - ((b.Y - a.Y) * (d.X - c.X));
			// Zero denominator means parallel or collinear segments.
			if (denom == 0d)
				return false;
			numer1 = ((a.Y - c.Y) * (d.X - c.X)) - ((a.X - c.X) * (d.Y - c.Y));
			r = numer1 / denom;

			numer2 = ((a.Y - c.Y) * (b.X - a.X)) - ((a.X - c.X) * (b.Y - a.Y));
			s = numer2 / denom;

			// r and s are positions along each segment; both must lie in 0..1 for the crossing to
			// fall on both segments.
			if (r < 0 || r > 1 || s < 0 || s > 1)
				return false;

			// result is written only when the method returns true.
			result.X = (float)(a.X + (r * (b.X - a.X)));
			result.Y = (float)(a.Y + (r * (b.Y - a.Y)));

			return true;
        }


        public static bool LinesIntersect(Types.FSPoint line1Start, Types.FSPoint line1End, Types.FSPoint line2Start, Types.FSPoint line2End
			, ref Types.FSPoint intersect)
		{
			// Same rules as the PointF overload, with longitude as X and latitude as Y.
			if (line1Start == line2Start || line1Start == line2End)  
                return false;
            if (line1End   == line2Start || line1End   == line2End)  
                return false;

			double denom, numer1, numer2, r, s;
			double x1 = line1Start.Longitude.Decimal;
			double y1 = line1Start.Latitude.Decimal;
			double x2 = line1End.Longitude.Decimal;
			double y2 = line1End.Latitude.Decimal;
			double x3 = line2Start.Longitude.Decimal;
			double y3 = line2Start.Latitude.Decimal;
			double x4 = line2End.Longitude.Decimal;
			double y4 = line2End.Latitude.Decimal;

			denom = ((x2 - x1) * (y4 - y3)) - ((y2 - y1) * (x4 - x3));
			if (denom == 0)
				return false;

			numer1 = ((y1 - y3) * (x4 - x3)) - ((x1 - x3) * (y4 - y3));
			r = numer1 / denom;

			numer2 = ((y1 - y3) * (x2 - x1)) - ((x1 - x3) * (y2 - y1));
			s = numer2 / denom;

			if (r < 0 || r > 1 || s < 0 || s > 1)
			{
				return false;
			}

			intersect.Longitude.Decimal = (float)(x1 + (r * (x2 - x1)));
			intersect.Latitude.Decimal = (float)(y1 + (r * (y2 - y1)));

			return true;
		}

		// Given a start coordinate and an end coordinate, work out the bearing (degrees) on a 360 compass.

		/// <summary>
		/// Formula to calculate bearing between two points, from http://www.seg.org/staticpages/spec11.html
		/// First Ensure lon's are negative values.
		/// </summary>
		/// <param name="startPoint">The start point.</param>
		/// <param name="endPoint">The end point.</param>
		/// <returns>The Bearing</returns>
		public static double Bearing(Types.FSPoint startPoint, Types.FSPoint endPoint)
		{
			double latARad = FSConvert.DegreesToRadians(startPoint.Latitude.Decimal);
			// Longitudes are negated to match the formula, which takes west as positive.
			double lonARad = FSConvert.DegreesToRadians((startPoint.Longitude.Decimal) * -1);

			double latBRad = FSConvert.DegreesToRadians(endPoint.Latitude.Decimal);
			double lonBRad = FSConvert.DegreesToRadians((endPoint.Longitude.Decimal) * -1);

			double theta = Math.Atan2(Math.Sin(lonARad - lonBRad) * Math.Cos(latBRad), Math.Cos(latARad) * Math.Sin(latBRad)
				- Math.Sin(latARad) * Math.Cos(latBRad) * Math.Cos(lonARad - lonBRad));

			double twoPI = 2.0 * Math.PI;

			// Folds theta into 0 up to, but not including, 2 pi, so the result is 0 to 360
			// degrees.
			double NewTheta = theta - twoPI * Math.Floor(theta / twoPI);
			return FSConvert.RadiansToDegrees(NewTheta);
		}

		/// <summary>
		/// Formula to calculate terminal coords, from http://www.seg.org/staticpages/spec11.html
		/// First Ensure lon's are negative values.
		/// </summary>
		/// <param name="start"></param>
		/// <param name="distance">Metres</param>
		/// <param name="bearing">Degrees</param>
		/// <returns></returns>
		public static Types.FSPoint TerminalCoordinates(Types.FSPoint startPoint, double distance, double bearing)
		{
			double latARad = FSConvert.DegreesToRadians(startPoint.Latitude.Decimal);
			double lonARad = FSConvert.DegreesToRadians((startPoint.Longitude.Decimal) * -1);

			// Distance in metres becomes an arc angle in radians.
			double distanceRad = FSConvert.MetersToDrad(distance);
			double bearingRad = FSConvert.DegreesToRadians(bearing);

			double latBRad = Math.Asin(Math.Sin(latARad) * Math.Cos(distanceRad) + Math.Cos(latARad) * Math.Sin(distanceRad) * Math.Cos(bearingRad));
			double deltaLon = Math.Atan2(Math.Sin(bearingRad) * Math.Sin(distanceRad) * Math.Cos(latARad), Math.Cos(distanceRad) - Math.Sin(latARad) * Math.Sin(latBRad));
			double twoPI = 2.0 * Math.PI;
			double lonBRad;
			double shiftedLon;

			shiftedLon = lonARad - deltaLon + Math.PI;
			// Wraps the new longitude into -pi up to, but not including, pi before negating it
			// back.
			lonBRad = shiftedLon - twoPI * Math.Floor((shiftedLon) / twoPI) - Math.PI;
			Types.FSPoint endPoint = new Types.FSPoint();

			endPoint.Latitude.Decimal = FSConvert.RadiansToDegrees(latBRad);
	
			endPoint.Longitude.Decimal = FSConvert.RadiansToDegrees(lonBRad) * -1;
	
			return endPoint;
		}

		/// <summary>
		/// Adds or removes 360 only once, so inputs must lie between -360 and 720 to land in 0 to
		/// 360.
		/// </summary>
		public static double BoxBearing(double bearing)
		{
			if (bearing < 0)
				bearing = bearing + 360;
			else if (bearing > 360)
				bearing = bearing - 360;

			return bearing;
		}

		/// <summary>
		/// Calculates angle using the arc tan
		/// </summary>
		/// <param name="PointA">Point target for clockwise / ant clockwise</param>
		/// <param name="pointB">Point of vertex</param>
		/// <param name="pointC">Point defining another vertex</param>
		/// <returns>Angle between the points</returns>
		/// <remarks>Currently this doesnt work with lat/lon</remarks>
		public static double AngleBetweenVectors(Types.FSPoint PointA, Types.FSPoint pointB, Types.FSPoint pointC)
		{
			double ux = PointA.Latitude.Decimal - pointB.Latitude.Decimal;
			double uy = PointA.Longitude.Decimal - pointB.Longitude.Decimal;
			double vx = pointC.Latitude.Decimal - pointB.Latitude.Decimal;
			double vy = pointC.Longitude.Decimal - pointB.Longitude.Decimal;
			// Atan2 of cross and dot gives the signed angle from u to v, from -180 to 180.
			double dot = ux * vx + uy * vy;
			double det = ux * vy - uy * vx;
			return FSConvert.RadiansToDegrees(Math.Atan2(det, dot));
		}

		/// <summary>
		/// Points the inside poly.
		/// </summary>
		/// <param name="testPoint">The test point.</param>
		/// <param name="polyPoints">The poly points.</param>
		/// <returns>
		///   <c>true</c> if [is point inside polygon] [the specified test point]; otherwise, <c>false</c>.
		/// </returns>
		public static bool PointInsidePoly(Types.FSPoint testPoint, Types.FSPoint[] polyPoints)
		{
			// Sums the signed angles each edge makes at the test point: about 360 inside and about
			// 0 outside, so 180 splits the two.
			double totAngles = 0;
			int pointLen = polyPoints.Length - 1;
			// The loop does not wrap from the last vertex to the first, so the ring closes only if
			// the last point repeats the first.
			for (int i = 0; i <= pointLen - 1; i++)
			{
				totAngles = totAngles + AngleBetweenVectors(polyPoints[i], testPoint, polyPoints[i + 1]);
			}
			return (Math.Abs(totAngles) > 180);
		}

		/// <summary>
		/// Polies the bounding box.
		/// </summary>
		/// <param name="polyPoints">The poly points.</param>
		/// <param name="topLeft">The top left.</param>
		/// <param name="bottomRight">The bottom right.</param>
		public static void PolyBoundingBox(Types.FSPoint[] polyPoints, ref Types.FSPoint topLeft, ref Types.FSPoint bottomRight)
		{
			double maxLat = -90;
			double minLat = 90;
			double maxLon = -180;
			double minLon = 180;
			int pointLen = polyPoints.Length - 1;

			// After the loop maxLat holds the largest latitude, minLat the smallest, maxLon the
			// largest longitude and minLon the smallest. With an empty array the start values are
			// returned.
			for (int i = 0; i <= pointLen; i++)
			{
				// Largest latitude so far
				if (polyPoints[i].Latitude.Decimal > maxLat) maxLat = polyPoints[i].Latitude.Decimal;
				// Smallest latitude so far
				if (polyPoints[i].Latitude.Decimal < minLat) minLat = polyPoints[i].Latitude.Decimal;
				// Largest longitude so far
				if (polyPoints[i].Longitude.Decimal > maxLon) maxLon = polyPoints[i].Longitude.Decimal;
				// Smallest longitude so far
				if (polyPoints[i].Longitude.Decimal < minLon) minLon = polyPoints[i].Longitude.Decimal;
			}

			topLeft.Latitude.Decimal = maxLat;
			topLeft.Longitude.Decimal = minLon;
			bottomRight.Latitude.Decimal = minLat;
			bottomRight.Longitude.Decimal = maxLon;
		}

		/// <summary>
		/// Boxes the area.
		/// </summary>
		/// <param name="topLeft">The top left.</param>
		/// <param name="bottomRight">The bottom right.</param>
		/// <returns>Area in metres</returns>
		public static double BoxArea(Types.FSPoint topLeft, Types.FSPoint bottomRight)
		{

			Types.FSPoint tr = new Types.FSPoint();
			tr.Latitude.Decimal = topLeft.Latitude.Decimal;
			tr.Longitude.Decimal = bottomRight.Longitude.Decimal;

			Types.FSPoint bl = new Types.FSPoint();
			bl.Latitude.Decimal = bottomRight.Latitude.Decimal;
			bl.Longitude.Decimal = topLeft.Longitude.Decimal;

			// Width and height are great-circle lengths along the top and left edges, so the
			// result is in square metres.
			double width = Distance(topLeft, tr);
			double height = Distance(topLeft, bl);
			return width * height;
		}

		/// <summary>
		/// Formula to calculate distance between two points, from http://www.seg.org/staticpages/spec11.html
		/// Note : startPoint & endPoint = decimal degrees whereas Lat = Raw24 format
		/// Longitudes are negative (West) so multiply by -1
		/// </summary>
		/// <returns>Distance</returns>
		public static double Distance(Types.FSPoint startPoint, Types.FSPoint endPoint)
		{
			double latARad = FSConvert.DegreesToRadians(startPoint.Latitude.Decimal);
			double lonARad = FSConvert.DegreesToRadians((startPoint.Longitude.Decimal) * -1);

			double latBRad = FSConvert.DegreesToRadians(endPoint.Latitude.Decimal);
			double lonBRad = FSConvert.DegreesToRadians((endPoint.Longitude.Decimal) * -1);

			// Haversine terms; the result is an arc angle converted to metres.
			double firstpart = Math.Pow(Math.Sin((latARad - latBRad) / 2), 2);
			double secondpart = Math.Pow(Math.Sin((lonARad - lonBRad) / 2), 2);
			double thirdpart = (Math.Cos(latARad) * Math.Cos(latBRad)) * secondpart;

			double distcalc = 2 * Math.Asin(Math.Sqrt(firstpart + thirdpart));

			return FSConvert.DradtoMeters(distcalc);
		}

		// This is used to work out the new coordinate given offsets in metres
		//***************************************
		//NUOVO CALCOLO acquisito da
		//http://www.unica.it/pub/4/e-mailing/0403/test.asp
		//OffsetCoords sostituisce OffsetX_node e OffsetY_node
		//***************************************
		public static void OffsetCoords(double fLat, double fLon, double fX, double fY, ref double fEndLat, ref double fEndLon)
		{

			// fX is taken as metres east and fY as metres north.
			double polarCircumference = 40007000; //Earth polar circonference in metres
			double equatorialCircumference = 40075000; //Earth equatorial circonference in metres
			double tx;
			double ty;
			double t;

			double trLat = fLat * Math.PI / 180;
			double trLon = fLon * Math.PI / 180;

			tx = fX / equatorialCircumference * 2 * Math.PI;
			// With fY = 1000, ty = 1000 / 40007000 * 2 pi, about 0.000157 rad or 0.009 degrees.
			ty = fY / polarCircumference * 2 * Math.PI;

			double tdlon;

			// Longitude moves only when the east offset is non-zero.
			if (tx != 0)
			{
				double s = Math.Sin(trLat);
				double c = Math.Cos(trLat);
				double cx = Math.Cos(tx);

				// Near a pole cos(lat) goes to zero, so the longitude change is set to 0 to avoid
				// dividing by it.
				if (c < 1.0E-06)
				{
					tdlon = 0;
				}
				else
				{
					t = (cx - s * s) / (c * c);
					// Values outside -1..1 are clamped to the ends of the Acos range.
					if (t > 1)
					{
						tdlon = 0;
					}
					else if (t < -1)
					{
						tdlon = Math.PI;
					}
					else if (t != 0)
					{
						tdlon = Math.Acos(t);
					}
					else
					{
						tdlon = 0;
					}
				}
			}
			else
			{
				tdlon = 0;
			}
			double ElaLat = trLat + ty;
			double ElaLon;

			// Acos gives only a size; the sign of fX chooses east or west.
			if (tx > 0)
			{
				ElaLon = trLon + tdlon;
			}
			else
			{
				ElaLon = trLon - tdlon;
			}
			fEndLat = FSConvert.RadiansToDegrees(ElaLat);
			fEndLon = FSConvert.RadiansToDegrees(ElaLon);
		}

		/// <summary>
		/// Converts the coordinate to a X,Y cartesian offset
		/// Requires a RefPoint to be calculated first
		/// </summary>
		/// <param name="point">Coordinate in Raw24 Format</param>
		/// <returns>X & Y</returns>
		public static PointF Coord2Offset(Types.FSPoint point, Types.FSPoint referencePoint)
		{
			
			PointF offLocation = new PointF(0, 0);

			offLocation.Y = (float)LatitudeOffset(referencePoint.Latitude.Decimal, point.Latitude.Decimal);
			offLocation.X = (float)LongitudeOffset(referencePoint.Longitude.Decimal, point.Longitude.Decimal, point.Latitude.Decimal);
			return offLocation;
		}

		/// <summary>
		/// Offsets to Coord.  Function will convert point (offset in X,Y) to Lat/Lon coord
		/// referenced to the reference point.  Assumes simple 1 Deg of Lat = 111130
		/// </summary>
		/// <param name="point">PointF</param>
		/// <param name="referencePoint">RefPoint</param>
		/// <returns>FSPoint</returns>
		public static Types.FSPoint Offset2Coord(PointF point, Types.FSPoint referencePoint)
		{
			// prime the function enough to allow the call to LongitudeOffset
			Types.FSPoint tempPoint = new Types.FSPoint();
			// Positive Y moves south here. The longitude scale uses the new latitude just worked
			// out.
			tempPoint.Latitude.Decimal = referencePoint.Latitude.Decimal - (point.Y/Types.FSCoordMath.EarthMinRad);
			tempPoint.Longitude.Decimal = referencePoint.Longitude.Decimal + (point.X/(Types.FSCoordMath.EarthMaxRad * Math.Cos((FSConvert.DegreesToRadians(tempPoint.Latitude.Decimal)))));
			return tempPoint;
		}

		public static double LatitudeOffset(double refLatitude, double latitude)
		{
			// To convert a latitude angle into a mathematical Y, simply multiply by 111130.  This estimate is
			// accurate to +/- 30 metres, which is enough to meet our needs.
			const double metreLat = Types.FSCoordMath.EarthMinRad;
			// 0.01 degrees of latitude gives about 1111.3 metres.
			return (latitude - refLatitude) * metreLat;
		}

		public static double LongitudeOffset(double refLongitude, double longitude, double latitude)
		{
			// To convert longitude angle into a mathematical X involves multiplying by 111319.cos (latitude)
			// This estimate is accurate to +/- 60 metres, which is enough to meet our needs.
			const double metreLon = Types.FSCoordMath.EarthMaxRad;
			// Metres per degree of longitude shrink with cos(latitude): at 60 degrees it is about
			// 55660.
			return (longitude - refLongitude) * (metreLon * Math.Cos((FSConvert.DegreesToRadians(latitude))));
		}

		public static PointF CartesianOffset(Types.FSPoint targetPoint, Types.FSPoint referencePoint)
		{
			PointF offLocation = new PointF(0, 0);
			offLocation.X = (float)LongitudeOffset(referencePoint.Longitude.Decimal, targetPoint.Longitude.Decimal, targetPoint.Latitude.Decimal);
			// Y grows northwards here, while Offset2Coord treats positive Y as south.
			offLocation.Y = (float)LatitudeOffset(referencePoint.Latitude.Decimal, targetPoint.Latitude.Decimal);
			return offLocation;
		}

		public static PointF CartesianOffset(Types.FSPoint referencePoint, double distance, double bearing)
		{
			// Goes through the great-circle end point, then projects it with the flat per-degree
			// scales.
			Types.FSPoint targetPoint = TerminalCoordinates(referencePoint, distance, bearing);
			PointF offLocation = new PointF(0, 0);
			offLocation.X = (float)LongitudeOffset(referencePoint.Longitude.Decimal, targetPoint.Longitude.Decimal, targetPoint.Latitude.Decimal);
			offLocation.Y = (float)LatitudeOffset(referencePoint.Latitude.Decimal, targetPoint.Latitude.Decimal);
			return offLocation;
		}

		// Used to increment a bearing by specific amount in degrees
		public static double IncrementBearing(double bearing, double increment)
		{
			return BoxBearing(bearing + increment);
		}

		// Used to reduce a bearing by specific amount in degrees
		public static double DecrementBearing(double bearing, double increment)
		{
			return BoxBearing(bearing -+ increment);
		}

		// Given two 360 based bearings, this function will work out the difference between them in degrees.

		/// <summary>
		/// Work out the angle difference between two bearings taking into account circular nature.
		/// So bearing1 = 10 & bearing2 = 350, difference = 20
		/// bearing1 = 45, bearing2 = 135, difference=90 
		/// </summary>
		/// <param name="bearing1">first bearing</param>
		/// <param name="bearing2">second bearing</param>
		/// <returns>Angle difference between bearings</returns>
		public static double InsideBearingDifference(double bearing1, double bearing2)
		{
			// Assumes both bearings are within 0..360; the result is then 0..180.
			double returnValue = Math.Abs(bearing1 - bearing2);

			if (returnValue > 180) returnValue = 360 - returnValue;
			return returnValue;
		}

		// Used to calculate outside angle of a polygon

		/// <summary>
		/// Outsides the angle.
		/// </summary>
		/// <param name="bearing1">The bearing1.</param>
		/// <param name="bearing2">The bearing2.</param>
		/// <returns>
		/// -1 indicatees an interior angle, 0 is a 180 degree straight line & 1 is exterior
		/// </returns>
		/// <example>
		/// Bearings 0 and 90 returns -1
		/// Hearings 179 and 270 returns 0
		/// Bearings 180 and 270 returns 0
		/// Bearings 90 and 91 returns 0
		/// Bearings 265 and 0 returns 1
		/// </example>

		public static int OutsideAngle(double bearing1, double bearing2)
		{
			// The 178 and 182 limits give a 4 degree band that counts as a straight line; any
			// difference below 178, negatives included, gives -1.
			double calcAngle = bearing2 - bearing1;

			if (calcAngle < 178)
				return -1;
			if (calcAngle < 182)
				return 0;
			return 1;
		}

		/// <summary>
		/// Calculates the point on the cartesian plane from a point based on distance and bearing
		/// </summary>
		/// <param name="reference"></param>
		/// <param name="dist">Distance in metres</param>
		/// <param name="bear">Bearing in degrees</param>
		/// <returns></returns>
		public static PointF TerminalPoint(PointF reference, double dist, double bear)
		{
			// Create a blank point for our endpoint
			PointF EndPoint = new PointF(0, 0);

			// fast route on boundary cases
			float distance = (float)dist;
			// Exact compass points take the short paths below; screen axes are used, so north
			// lowers Y.
			float angle = (float)bear;


			// North
			if (angle == 0)
			{
				EndPoint.X = reference.X;
				EndPoint.Y = reference.Y - distance;
				return EndPoint;
			}
			// East
			if (angle == 90)
			{
				EndPoint.X = reference.X + distance;
				EndPoint.Y = reference.Y;
				return EndPoint;
			}
			// South
			if (angle == 180)
			{
				EndPoint.X = reference.X;
				EndPoint.Y = reference.Y + distance;
				return EndPoint;
			}
			// West
			if (angle == 270)
			{
				EndPoint.X = reference.X - distance;
				EndPoint.Y = reference.Y;
				return EndPoint;
			}
			// General cases
			// North -> East
			if (angle < 90)
			{
				// Each quadrant takes its angle from the quadrant's start, so Sin and Cos swap
				// between X and Y.
				angle = (float)FSConvert.DegreesToRadians(angle);
                EndPoint.X = reference.X + ((float)Math.Sin(angle) * distance);
                EndPoint.Y = reference.Y - ((float)Math.Cos(angle) * distance);
			}
			// East -> South
			else if (angle < 180)
			{
				angle = (float)FSConvert.DegreesToRadians(angle - 90);
                EndPoint.X = reference.X + ((float)Math.Cos(angle) * distance);
                EndPoint.Y = reference.Y + ((float)Math.Sin(angle) * distance);
			}
			// South -> West
			else if (angle < 270)
			{
				angle = (float)FSConvert.DegreesToRadians(angle - 180);
                EndPoint.X = reference.X - ((float)Math.Sin(angle) * distance);
                EndPoint.Y = reference.Y + ((float)Math.Cos(angle) * distance);
			}
			// West -> North
			else if (angle < 360)
			{
				angle = (float)FSConvert.DegreesToRadians(angle - 270);
                EndPoint.X = reference.X - ((float)Math.Cos(angle) * distance);
                EndPoint.Y = reference.Y - ((float)Math.Sin(angle) * distance);
			}
			return EndPoint;
		}

		/// <summary>
		/// True when the point lies within the rectangle's latitudes and longitudes, edges
		/// included.
		/// </summary>
		public static bool PointInsideFSRectangle(Types.FSPoint point, Types.FSRectangle rectangle)
		{
			double lat = point.Latitude.Decimal;
			double lon = point.Longitude.Decimal;
			return lat <= rectangle.NorthWest.Latitude.Decimal && lat >= rectangle.SouthEast.Latitude.Decimal
				&& lon >= rectangle.NorthWest.Longitude.Decimal && lon <= rectangle.SouthEast.Longitude.Decimal;
		}

		/// <summary>
		/// True when the two courses differ by no more than tolerance degrees, across north too:
		/// 359.95 and 0.02 are 0.07 apart.
		/// </summary>
		public static bool CourseInBounds(double course, double referenceCourse, float tolerance)
		{
			return InsideBearingDifference(course, referenceCourse) <= tolerance;
		}

		/// <summary>
		/// True when any of the points lies on an object of the current airport, as each object's
		/// PointOnObject decides.
		/// </summary>
		public static bool CustomObjectIsOnAirportObject(System.Collections.Generic.List<Types.FSPoint> points)
		{
			foreach (Scenery.SceneryObject.SceneryBase item in FSEnvironment.CurrentAirport.AllChildren())
			{
				if (points.Any(item.PointOnObject)) return true;
			}
			return false;
		}

		public static int GetRunwayReciprocal(int runwayNumber)
		{
			int reciprocal = 0;

			// 9 gives 27 and 27 gives (45 % 36) 9. 18 is kept out because the modulo would give 0
			// instead of 36.
			if (runwayNumber <= 36 && runwayNumber != 18)
			{
				reciprocal = (runwayNumber + 18) % 36;
			}
			else
			{
				switch (runwayNumber)
				{
					case 18:
						reciprocal = 36;
						break;
					// 37 to 44 pair with an offset of 4; any other number returns 0.
					case 37:
						reciprocal = 41;
						break;
					case 38:
						reciprocal = 42;
						break;
					case 39:
						reciprocal = 43;
						break;
					case 40:
						reciprocal = 44;
						break;
					case 41:
						reciprocal = 37;
						break;
					case 42:
						reciprocal = 38;
						break;
					case 43:
						reciprocal = 39;
						break;
					case 44:
						reciprocal = 40;
						break;
				}
			}
			return reciprocal;
		}
	}

	public static class FSFormat
	{
		// Formats a double angle to a '000.00' format
		public static string Angle(double angle)
		{
			// The literal " deg" is added, so 5.5 gives "005.50 deg".
			return angle.ToString("000.00 deg");
		}

		/// <summary>
		/// Pad's up a strings
		/// </summary>
		/// <param name="str"></param>
		/// <param name="padlen"></param>
		/// <param name="pad"></param>
		/// <returns></returns>
		public static string Pad(object str, int padlen, string pad)
		{
			string padStr = string.Empty;
			// Positive padlen pads on the right, negative on the left. pad is repeated once per
			// missing character, so a longer pad gives a longer result.
			int padCount = Math.Abs(padlen) - str.ToString().Length;

			if (padCount < 1)
			{
				// Cannot pad cause no space
				return str.ToString();
			}
			// Create pad string
			for (int i = 0; i < padCount; i++)
			{
				padStr += pad;
			}
			if (padlen >= 0) return str + padStr;
			return padStr + str;
		}

		/// <summary>
		/// The altitude in feet as the BGL property list shows it, e.g. "80.4F".
		/// </summary>
		public static string AltitudeFeet(Types.FSAltitude altitude)
		{
			return altitude.AltitudeFeet();
		}

		/// <summary>
		/// Hex with at least four digits, e.g. 60 gives "0x003C".
		/// </summary>
		public static string HexData(int value)
		{
			return "0x" + value.ToString("X4");
		}

		public static string PascalCase(string input)
		{
			// Underscores count as spaces and the output is joined with spaces. An empty part,
			// from a leading or doubled separator, makes Substring throw.
			string s = input.Replace('_', ' ');
			string[] parts = s.Split(' ');
			string part;
			for (int i = 0; i < parts.Length; i++)
			{
				part = parts[i].ToLower();
				parts[i] = (part.Substring(0, 1).ToUpper()) + (part.Substring(1));
			}
			return String.Join( " ", parts);
		}
	}
}
