/*
 * Writes small BGL files with BglWriter into a temp folder for each instance, reads them through
 * SceneryFile, and checks the objects, name records and taxi lookups that come out. TwoAirports
 * builds the shared fixture. A Full read fills file.Items and the static FSGlobal and
 * FSEnvironment slots. The tests then check how navaids are regrouped under airports and runways,
 * how the caller's name-list loop finds each airport, and that a broken header or a truncated file
 * leaves no items and a log entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord;
using WelnoVex.Flightsim.Types;
using Xunit;

namespace AirportScanner.Tests
{
    /// <summary>
    /// A Full decompile sets static slots (FSGlobal.SceneryFile, FSEnvironment's taxi dictionaries),
    /// so tests that decompile files share this collection and do not run in parallel.
    /// </summary>
    [Collection("SceneryGlobals")]
    public class SceneryFileTests : IDisposable
    {
        /// <summary>
        /// A new folder for each test instance; Dispose deletes it with everything written there.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "bgl" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// GUID of the library object; it is expected back on the LibraryObject held inside the
        /// scenery object.
        /// </summary>
        private static readonly Guid libraryGuid = new Guid("0123456789abcdef0123456789abcdef");

        public SceneryFileTests() { Directory.CreateDirectory(folder); }

        public void Dispose() { Directory.Delete(folder, true); }

        /// <summary>
        /// Two airports (KAAA's runway 09 names ILS IAAA), an ILS, a VOR, a terminal NDB of KAAA,
        /// the name list, an exclusion rectangle and a library object.
        /// </summary>
        private string TwoAirports()
        {
            // Runway 09 names IAAA, and the ILS record IAAA names KAAA; the tests expect the ILS
            // under that runway and the NDB, which also names KAAA, under the airport rather than
            // at file level.
            return BglWriter.Write(folder, "two.bgl",
                BglWriter.Section(0x03,
                    BglWriter.Airport("KAAA", "Alpha Field", 40.5, -75.25, 100,
                        BglWriter.Runway(9, 0, 2000, 45, 90, 40.5, -75.25, "IAAA"),
                        BglWriter.Start(9, 40.5, -75.26, 90),
                        BglWriter.Com(1, 121.5, "ALPHA ATIS"),
                        BglWriter.TaxiPoints(40.50, -75.24, 40.51, -75.24),
                        BglWriter.Parkings(40.51, -75.23),
                        BglWriter.TaxiNames("A", "B"),
                        BglWriter.TaxiPaths(0, 1, 1, 1)),
                    BglWriter.Airport("KBBB", "Bravo Field", 41.0, -76.0, 200, BglWriter.Runway(18, 0, 1500, 30, 180, 41.0, -76.0))),
                BglWriter.Section(0x13,
                    BglWriter.Vor(4, "IAAA", "ILS RWY 09", 40.5, -75.27, 110.3, "KAAA", "K6", 90),
                    BglWriter.Vor(3, "VVV", "VICTOR", 40.9, -75.5, 114.0, region: "K6")),
                BglWriter.Section(0x17, BglWriter.Ndb("NB", "NOVEMBER", 40.6, -75.3, 350.5, "KAAA", "K6")),
                BglWriter.Section(0x27, BglWriter.NameList("K6", "United States", "Pennsylvania", "Alpha", "Alpha Field", "KAAA",
                    "K6", "United States", "Ohio", "Bravo", "Bravo Field", "KBBB")),
                BglWriter.Section(0x2E, BglWriter.Exclusion(40.6, -75.4, 40.4, -75.1, 0x08)),
                BglWriter.Section(0x25, BglWriter.LibraryObject(libraryGuid, 40.52, -75.22, 270, 1.5)));
        }

        [Fact]
        public void FullDecompileBuildsTheObjectOfEachRecord()
        {
            var file = new SceneryFile(TwoAirports(), FileType.BGL);
            file.Decompile(DecompileType.Full);

            Airport alpha = file.Items.OfType<Airport>().First();
            Assert.Equal(new[] { "KAAA", "KBBB" }, file.Items.OfType<Airport>().Select(a => a.ICAO));
            Assert.Equal("Alpha Field", alpha.AirportName);
            // Coordinates are compared to 4 decimal places.
            Assert.Equal(40.5, alpha.ARP.Latitude.Decimal, 4);
            Assert.Equal(-75.25, alpha.ARP.Longitude.Decimal, 4);
            // Top-level items carry the file as their Parent.
            Assert.Same(file, alpha.Parent);
            Runway runway = alpha.Runways.Single();
            Assert.Equal(RunwayNumber.R09, runway.PrimaryRunwayNumber);
            Assert.Equal(2000, runway.Length, 1);

            // Single holds because the ILS record IAAA no longer sits among the file's items,
            // leaving only VVV.
            Vor vor = file.Items.OfType<Vor>().Single();
            Assert.Equal(SceneryObjectType.Vor, vor.Type);
            Assert.Equal(new object[] { "VVV", "VICTOR", 114.0, "K6", true }, new object[] { vor.Ident, vor.VorName, vor.Frequency, vor.RegionID, vor.Nav });
            // The NDB names KAAA as its airport and is expected under alpha.
            Ndb ndb = alpha.Items.OfType<Ndb>().Single();
            Assert.Equal(new object[] { "NB", "NOVEMBER", 350.5, "KAAA" }, new object[] { ndb.Ident, ndb.NdbName, ndb.Frequency, ndb.Airport });

            ExclusionRectangle exclusion = file.Items.OfType<ExclusionRectangle>().Single();
            // The flag written in TwoAirports is expected to read back as All.
            Assert.Equal("All", exclusion.ExcludeFlagsString);
            Assert.Equal(40.6, exclusion.NWPoint.Latitude.Decimal, 4);
            Assert.Equal(-75.1, exclusion.SEPoint.Longitude.Decimal, 4);

            // The scenery object wraps the library object, which is its first item and carries the
            // GUID.
            var libraryObject = file.Items.OfType<SceneryObject>().Single();
            Assert.Equal(SceneryObjectType.LibraryObject, libraryObject.Type);
            Assert.Equal(270, libraryObject.Heading, 1);
            Assert.Equal(libraryGuid, ((LibraryObject)libraryObject.Items[0]).GUID);

            // NameRecords follow the order of the name list.
            Assert.Equal(new[] { "KAAA", "KBBB" }, file.NameRecords.Select(r => r.Icao));
            // KBBB's State comes from the name list.
            Assert.Equal("Ohio", file.GetSingleAirport("KBBB").State);
        }

        [Fact]
        public void PostProcessPutsRunwaysIlsAndTerminalNavaidsWhereTheLibraryLooks()
        {
            var file = new SceneryFile(TwoAirports(), FileType.BGL);
            file.Decompile(DecompileType.Full);
            Airport alpha = file.GetSingleAirport("KAAA");

            Runway runway = alpha.Items.OfType<Runway>().Single();
            Vor ils = runway.Items.OfType<Vor>().Single();
            // The ILS is attached to the runway's primary end.
            Assert.Equal(new object[] { SceneryObjectType.Ils, "IAAA", "PRIMARY" }, new object[] { ils.Type, ils.Ident, ils.End });
            Assert.Same(runway, ils.Parent);
            // Neither the ILS nor the NDB is left at file level after regrouping.
            Assert.DoesNotContain(file.Items, i => i.Type == SceneryObjectType.Ils || i.Type == SceneryObjectType.Ndb);
            Assert.Same(alpha, alpha.Items.OfType<Ndb>().Single().Parent);
            // The runway is written once in the airport's XML.
            Assert.Single(Regex.Matches(alpha.Code(FileType.XML), @"<Runway\s"));

            TaxiwayPath path = alpha.Items.OfType<TaxiPathCollection>().Single().Items.OfType<TaxiwayPath>().Single();
            TaxiwayName[] names = alpha.Items.OfType<TaxiNameCollection>().Single().Items.Cast<TaxiwayName>().ToArray();
            // The path's name index resolves to the very string instance of the second taxi name,
            // not a copy.
            Assert.Same(names[1].TaxiName, file.GetTaxiNameFromIndex(path.TaxiNameIndex));
            // The reverse lookup of the first name gives index 0.
            Assert.Equal(0, file.GetTaxiNameIndexFromName(names[0].TaxiName));
            // A path's parents run from the path collection to the airport to the file.
            Assert.Same(file, path.Parent.Parent.Parent);
            // Two taxi points and one parking land in the static dictionaries.
            Assert.Equal(2, FSEnvironment.TaxipointDictionary.Count);
            Assert.Single(FSEnvironment.ParkingDictionary);
            Assert.Same(file, FSGlobal.SceneryFile);
        }

        [Fact]
        public void TheProgramsScanLoopFindsEachAirportOfTheNameList()
        {
            string path = TwoAirports();
            var file = new SceneryFile(path, FileType.BGL);
            var found = new List<string>();

            // ContainsAirports answers before any read of the file.
            Assert.True(file.ContainsAirports());
            // The AirportScan pass fills NameRecords; the loop then does a Full read for each
            // record, as the program does.
            file.Decompile(DecompileType.AirportScan);
            foreach (FSNameRecord nameRecord in file.NameRecords)
            {
                // Repeating the Full read must not pile up copies: after two passes Items still
                // holds two airports.
                file.Decompile(DecompileType.Full);
                Airport airport = file.GetSingleAirport(nameRecord.Icao);
                // City comes from the name list: Alpha and Bravo.
                found.Add(airport.ICAO + " " + airport.AirportName + " " + airport.City);
            }

            Assert.Equal(new[] { "KAAA Alpha Field Alpha", "KBBB Bravo Field Bravo" }, found);
            Assert.Equal(2, file.Items.OfType<Airport>().Count());
            // Every record in the list refers to the same file path.
            Assert.Equal(path, file.DecompileAirportsList(path).Select(r => r.FileData.FullName).Distinct().Single());
        }

        [Fact]
        public void AFileWithoutAnAirportSectionHoldsNoAirports()
        {
            // A file holding only an NDB record.
            var file = new SceneryFile(BglWriter.Write(folder, "ndb.bgl", BglWriter.Section(0x17, BglWriter.Ndb("NB", "NOVEMBER", 40.6, -75.3, 350.5))), FileType.BGL);

            Assert.False(file.ContainsAirports());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ABadHeaderOrACutFileEndsInALogEntry(bool cut)
        {
            byte[] data = File.ReadAllBytes(TwoAirports());
            // cut truncates the file to 300 bytes; otherwise only the first header byte is
            // changed, to 2.
            if (cut)
                Array.Resize(ref data, 300);
            else
                data[0] = 2;
            string path = Path.Combine(folder, "bad.bgl");
            File.WriteAllBytes(path, data);
            var file = new SceneryFile(path, FileType.BGL);
            var log = new List<string>();
            file.LogEntry += (sender, e) => log.Add(e.Message);

            // Every entry point returns false or empty rather than throwing, and the log names the
            // file with a "bad.bgl: " prefix.
            Assert.False(file.ContainsAirports());
            file.Decompile(DecompileType.Full);
            Assert.Empty(file.Items);
            Assert.Empty(file.DecompileAirportsList(path));
            Assert.Contains(log, m => m.StartsWith("bad.bgl: "));
        }
    }
}
