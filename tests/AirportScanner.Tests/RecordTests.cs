/*
 * Round-trips record types through their own serialisation: comma- and pipe-separated text lines,
 * a stock-file index saved to a temporary file and reloaded, protobuf-net DeepClone of contract
 * records, and the unit-converting extension methods. xUnit does not run tests that share the
 * Globals collection name in parallel with each other, which matters because the last test writes
 * the static DefinedUnits.
 */
using System;
using System.IO;
using ProtoBuf;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryElement;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;
using Xunit;

namespace AirportScanner.Tests
{
    [Collection("Globals")]
    public class RecordTests
    {
        [Fact]
        public void TextRecordsRoundTripThroughSerializeAndDeSerialize()
        {
            ParkingSpec spec = new ParkingSpec(new ParkingSpec("Alpha Air,255,10,20,30,AAA").Serialize());
            Assert.Equal("Alpha Air,255,10,20,30,AAA", spec.Serialize());
            // The second to fifth fields give alpha, red, green and blue.
            Assert.Equal(System.Drawing.Color.FromArgb(255, 10, 20, 30), spec.GetColor());

            Guid guid = Guid.NewGuid();
            FSShapePolyRecord poly = new FSShapePolyRecord { Type = "Airport Background", TagName = "Exclude AutoGen", GUID = guid, TypeCodeName = "airportBounds" };
            FSShapePolyRecord polyBack = new FSShapePolyRecord(poly.Serialize());
            // The two records are compared through Serialize, which serves here as their equality.
            Assert.Equal(poly.Serialize(), polyBack.Serialize());
            Assert.Equal(guid, polyBack.GUID);

            string path = Path.GetTempFileName();
            File.WriteAllLines(path, new[] { "World,APX47080.bgl", "Global,CVX2815.bgl" });
            FSStockFileFolderIndex index = new FSStockFileFolderIndex();
            index.Load(path);
            index.Save(path);
            index = new FSStockFileFolderIndex();
            index.Load(path);
            File.Delete(path);
            // Index keys are the file names upper-cased, and each entry writes back the exact line
            // it was read from, even after Save and a fresh Load.
            Assert.Equal(new[] { "World,APX47080.bgl", "Global,CVX2815.bgl" }, new[] { index.Index["APX47080.BGL"].SerializeToString(), index.Index["CVX2815.BGL"].SerializeToString() });

            // FSObjectRecord has only the reading half: a pipe-separated line.
            FSObjectRecord record = new FSObjectRecord("VOR|47.5|-122.25|x|SEA|Seattle|116.8|KSEA|World|APX1.bgl", "C:\\FSX");
            // Fields are taken by position, and the fourth and ninth are not checked. Latitude and
            // longitude stay strings, while the frequency is parsed to a double.
            Assert.Equal(new object[] { "VOR", "47.5", "-122.25", "SEA", "Seattle", 116.8, "KSEA", "APX1.bgl" },
                new object[] { record.RecordType, record.Latitude, record.Longitude, record.Ident, record.Name, record.Frequency, record.AirportID, record.FileData.Name });
        }

        [Fact]
        public void ProtoContractRecordsRoundTrip()
        {
            ProjectFileRecord project = new ProjectFileRecord { RootName = "KSEA", ProjectFolder = "projects", ProjectFileName = "ksea.ad4", BglFolder = "bgl", BglFileName = "ksea.bgl" };
            // DeepClone writes the object with protobuf and reads a new one back, so only the
            // members the contract covers survive.
            ProjectFileRecord projectBack = Serializer.DeepClone(project);
            // The full paths are combined from the folder and the file name after the round trip.
            Assert.Equal(Path.Combine("projects", "ksea.ad4"), projectBack.ProjectFullPath);
            Assert.Equal(Path.Combine("bgl", "ksea.bgl"), projectBack.BglFullPath);
            Assert.Equal("KSEA", projectBack.RootName);

            Comment note = new Comment();
            CustomHideList hidden = new CustomHideList();
            hidden.Add(note);
            hidden.Add(new Guide());
            CustomHideList hiddenBack = Serializer.DeepClone(hidden);
            Assert.Equal(2, hiddenBack.Count);
            // The clone holds new instances, so finding note means the list matches items by
            // something other than reference.
            Assert.True(hiddenBack.Contains(note));
            // Items keep their insertion order and their concrete types.
            Assert.IsType<Comment>(hiddenBack.Items[0]);
        }

        [Fact]
        public void FSSerializeStoresMetresAndDegreesAndGivesBackTheUsersUnits()
        {
            try
            {
                DefinedUnits.Coordinates = CoordinateUnits.DDM;
                DefinedUnits.Altitude = AltitudeUnits.Feet;
                DefinedUnits.Distance = DistanceUnits.NM;

                // In DDM, N47 27.00000 is 47 + 27/60 = 47.45, and the stored form is decimal
                // degrees.
                Assert.Equal("47.45", "N47 27.00000".SerializeLatitude());
                Assert.Equal("N47 27.00000", "47.45".DeSerializeLatitude());
                // W122 18.00000 goes to -122.3 and comes back unchanged.
                Assert.Equal("W122 18.00000", "W122 18.00000".SerializeLongitude().DeSerializeLongitude());
                // Altitude is stored in metres: 1000 ft × 0.3048 = 304.8.
                Assert.Equal(304.8, double.Parse(1000.0.SerializeAltitude(), System.Globalization.CultureInfo.InvariantCulture), 5);
                Assert.Equal(1000.0, 1000.0.SerializeAltitude().DeSerializeAltitude(), 9);
                // Distance is stored in metres: 2 NM × 1852 = 3704.
                Assert.Equal("3704", 2.0.SerializeDistance());
                Assert.Equal(2.0, "3704".DeSerializeDistance(), 12);
                Assert.True(true.Serialize().DeSerializeBool());
                Assert.Equal(new[] { "a", "b" }, new[] { "a", "b" }.Join(Separator.Dat).Split(Separator.Dat));
            }
            finally
            {
                // Restores the defaults so that other tests see the units they expect.
                DefinedUnits.Coordinates = default(CoordinateUnits);
                DefinedUnits.Altitude = default(AltitudeUnits);
                DefinedUnits.Distance = default(DistanceUnits);
            }
        }
    }
}
