/*
 * Checks the conversions of the Flightsim types: BGL integers to degrees and metres, degree-minute
 * strings both ways, and idents unpacked from a full ident dword or from an airport-and-region
 * dword. Expected values are computed from the packing formulas, not read back from the types.
 */
using WelnoVex.Flightsim.Types;
using Xunit;

namespace AirportScanner.Tests
{
    public class FSTypesTests
    {
        [Fact]
        public void CoordinatesAndAltitudeFromBglFollowTheFormulasAndDdmRoundTrips()
        {
            int latBgl = 0x06D5A1C3;
            int lonBgl = 0x17EB5A7F;
            FSLatitude latitude = new FSLatitude { Bgl = latBgl };
            FSLongitude longitude = new FSLongitude { Bgl = lonBgl };
            FSAltitude altitude = new FSAltitude { Bgl = 24500 };

            Assert.Equal(90.0 - latBgl * 180.0 / (2 * 0x10000000), latitude.Decimal, 12);
            Assert.Equal(lonBgl * 360.0 / (3 * 0x10000000) - 180.0, longitude.Decimal, 12);
            Assert.Equal(24.5, altitude.Meters, 12);
            // 0x10000000 is half of the latitude range 2 * 0x10000000, so it maps to 90 - 90 = 0;
            // 0x20000000 is two thirds of 3 * 0x10000000, so 240 - 180 = 60.
            Assert.Equal(0.0, new FSLatitude { Bgl = 0x10000000 }.Decimal, 12);
            Assert.Equal(60.0, new FSLongitude { Bgl = 0x20000000 }.Decimal, 12);

            // 0.5 degrees is 30 minutes, printed to five places.
            Assert.Equal("N45 30.00000", new FSLatitude { Decimal = 45.5 }.DDM);
            Assert.Equal("W90 15.00000", new FSLongitude { Decimal = -90.25 }.DDM);
            // Minutes to five places keep the value within 1e-7 degrees, under half a BGL step.
            Assert.InRange(new FSLatitude { DDM = latitude.DDM }.Decimal, latitude.Decimal - 1e-7, latitude.Decimal + 1e-7);
            Assert.InRange(new FSLongitude { DDM = longitude.DDM }.Decimal, longitude.Decimal - 1e-7, longitude.Decimal + 1e-7);
        }

        /// <summary>
        /// Packs an ident as bgl-format.md gives it: blank 0, digits 2-11, letters 12-37, n = n * 38 + value.
        /// </summary>
        private static uint Pack(string ident)
        {
            uint n = 0;
            foreach (char c in ident)
                n = n * 38 + (uint)(c == ' ' ? 0 : char.IsDigit(c) ? c - '0' + 2 : c - 'A' + 12);
            return n;
        }

        [Fact]
        public void IdentsDecodeFromAFullDwordAndFromAnAirportDword()
        {
            // The low five bits are set to 0x13, so "LAM" only decodes if they are dropped.
            uint fullDword = (Pack("LAM") << 5) | 0x13;
            // "K1" packs to 22 * 38 + 3 = 839, which fits the 11 region bits under the airport.
            uint airportDword = (Pack("KSEA") << 11) | Pack("K1");

            FSIdent navaid = new FSIdent(true) { Bgl = fullDword };
            FSIdent airport = new FSIdent(false) { Bgl = airportDword >> 11 };
            // The region gets the whole dword and still reads "K1", so it uses only bits 0-10.
            FSRegion region = new FSRegion { Bgl = (int)airportDword };
            FSNameRecord nameRecord = new FSNameRecord();
            nameRecord.ICAO.Bgl = Pack("EGLL") << 5;

            Assert.Equal("LAM", navaid.ID);
            Assert.Equal("KSEA", airport.ID);
            Assert.Equal("K1", region.ID);
            Assert.Equal("EGLL", nameRecord.Icao);
        }
    }
}
