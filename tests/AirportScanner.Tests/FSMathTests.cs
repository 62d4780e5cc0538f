/*
 * Checks the flight-sim math and conversion helpers against hand-worked values: runway
 * reciprocals, binary angles, sphere and plane bearings, coordinate offsets and hex string codes.
 * The final theory runs one airport pair through each CoordMathMethod so the methods' results sit
 * side by side.
 */
using System.Drawing;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Types;
using Xunit;

namespace AirportScanner.Tests
{
    public class FSMathTests
    {
        [Fact]
        public void RunwayReciprocalsAndBglAngles()
        {
            Assert.Equal(27, FSMath.GetRunwayReciprocal(9));
            Assert.Equal(9, FSMath.GetRunwayReciprocal(27));
            Assert.Equal(36, FSMath.GetRunwayReciprocal(18));
            // Up to 36 a number turns by 18 and wraps, so 9 and 27 or 18 and 36 pair up; above 36
            // the expected value follows another mapping, which this line pins.
            Assert.Equal(41, FSMath.GetRunwayReciprocal(37));
            // 16384 is a quarter of 65536, so 90 degrees fits 65536 units per turn, and -16384
            // gives 270 rather than -90, so negative angles wrap into 0 to 360.
            Assert.Equal(90.0, FSConvert.BglAngleToDegrees(16384), 12);
            Assert.Equal(270.0, FSConvert.BglAngleToDegrees(-16384), 12);
        }

        [Fact]
        public void DistanceAndBearingOnTheSphereAndOnThePlane()
        {
            FSPoint origin = new FSPoint(0.0, 0.0);

            // One degree of arc is 60 nautical miles.
            Assert.Equal(60 * 1852.0, FSMath.Distance(origin, new FSPoint(0.0, 1.0)), 3);
            // FSPoint takes latitude first: a degree in the second argument lies east (90), in the
            // first north (0), and a negative second argument west (270).
            Assert.Equal(90.0, FSMath.Bearing(origin, new FSPoint(0.0, 1.0)), 9);
            Assert.Equal(0.0, FSMath.Bearing(origin, new FSPoint(1.0, 0.0)), 9);
            Assert.Equal(270.0, FSMath.Bearing(origin, new FSPoint(0.0, -1.0)), 9);
            // On the plane, longitude is X and latitude Y.
            Assert.Equal(90.0, FSMath.BearingBetweenPoints2D(new PointF(0, 0), new PointF(1, 0)), 9);
            Assert.Equal(0.0, FSMath.BearingBetweenPoints2D(new PointF(0, 0), new PointF(0, 1)), 9);
            Assert.Equal(270.0, FSMath.BearingBetweenPoints2D(new PointF(0, 0), new PointF(-1, 0)), 9);
        }

        [Fact]
        public void StringBytesGiveTheCodeOfEveryCharacter()
        {
            Assert.Equal("41-42-43-", FSConvert.String2StringBytes("ABC", "-"));
        }

        [Fact]
        public void OffsetCoordsMovesAPointEast()
        {
            double lat = 0, lon = 0;
            FSMath.OffsetCoords(0.0, 0.0, 1000, 0, ref lat, ref lon);

            // 1000 m of the 40075 km equator.
            Assert.Equal(0.0, lat, 9);
            // 1000 / 40,075,000 × 360 is about 0.008983 degrees of longitude, with latitude
            // unchanged at zero.
            Assert.Equal(0.008983, lon, 6);
        }

        /// <summary>
        /// Heathrow (51.4775, -0.461389) to Kennedy (40.639722, -73.778889): 5554.344 km on WGS84,
        /// 5535.716 km on the library's sphere of 1 NM per arc minute, leaving on about 288 degrees.
        /// </summary>
        [Theory]
        [InlineData(CoordMathMethod.Geodesy, 5554344.28, 287.9713)]
        [InlineData(CoordMathMethod.ApproxSpherical, 5535716.28, 287.9316)]
        [InlineData(CoordMathMethod.FS9, 5535716.28, 287.9316)]
        [InlineData(CoordMathMethod.GeoFramework, 0.0, 0.0)]
        public void CoordMathDistanceAndBearingBetweenTwoAirports(CoordMathMethod method, double meters, double bearing)
        {
            FSPoint egll = new FSPoint(51.4775, -0.461389);
            FSPoint kjfk = new FSPoint(40.639722, -73.778889);

            // ApproxSpherical and FS9 expect identical results and GeoFramework is expected to
            // give zero for both; the tolerances are one metre and a thousandth of a degree.
            Assert.InRange(FSCoordMath.DistanceBetweenPoints(egll, kjfk, method), meters - 1, meters + 1);
            Assert.InRange(FSCoordMath.BearingBetweenPoints(egll, kjfk, method), bearing - 0.001, bearing + 0.001);
        }
    }
}
