/*
 * Builds scenery records in memory with BglWriter, decodes them through SceneryFile, ObjectFactory
 * or the record constructors, and checks the decoded fields and the XML each object writes back.
 * Further tests cover undo and redo of edits made through a MultiEdit view or after a Do snapshot,
 * and where a background image's corners lie. Expected XML puts each attribute on its own line, so
 * fragments spanning two attributes contain \r\n.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryElement;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord;
using WelnoVex.Flightsim.Types;
using Xunit;

namespace AirportScanner.Tests
{
    /// <summary>
    /// The tests change process-wide settings such as FSEnvironment.TargetVersion and the generated
    /// property specs; xUnit runs classes sharing a collection one after another, not in parallel.
    /// </summary>
    [Collection("SceneryGlobals")]
    public class SceneryObjectTests
    {
        [Fact]
        public void AnAirportRecordDecodesToItsObjectsAndTheirXml()
        {
            string folder = Path.Combine(Path.GetTempPath(), "obj" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Section 0x03 holds one airport with a runway, a start, a COM entry, two taxi points
            // from two lat/lon pairs, parking, a taxi name and a path; the asserts count these
            // back.
            string path = BglWriter.Write(folder, "egll.bgl", BglWriter.Section(0x03,
                BglWriter.Airport("EGLL", "Heathrow", 51.4775, -0.461389, 25,
                    BglWriter.Runway(9, 0, 3900, 50, 90, 51.4775, -0.4850),
                    BglWriter.Start(9, 51.4775, -0.4850, 90),
                    BglWriter.Com(1, 128.075, "HEATHROW ATIS"),
                    BglWriter.TaxiPoints(51.47, -0.45, 51.48, -0.45),
                    BglWriter.Parkings(51.47, -0.44),
                    BglWriter.TaxiNames("A"),
                    BglWriter.TaxiPaths(0, 1, 1, 0))));
            var file = new SceneryFile(path, FileType.BGL);
            file.Decompile(DecompileType.Full);
            Directory.Delete(folder, true);

            Airport airport = file.GetSingleAirport("EGLL");
            Runway runway = airport.Items.OfType<Runway>().Single();
            TaxiwayParking parking = airport.Items.OfType<TaxiParkingCollection>().Single().Items.OfType<TaxiwayParking>().Single();
            Assert.Equal(new object[] { "EGLL", "Heathrow", 25.0 }, new object[] { airport.ICAO, airport.AirportName, airport.Altitude });
            Assert.Equal(new object[] { RunwayNumber.R09, RunwaySurface.ASPHALT, 3900.0 }, new object[] { runway.PrimaryRunwayNumber, runway.RunwaySurface, runway.Length });
            Assert.Equal(20.0, parking.Radius, 3);
            Assert.Equal(2, airport.Items.OfType<TaxiPointCollection>().Single().Items.Count);
            Assert.Single(airport.Items.OfType<Start>());
            Assert.Single(airport.Items.OfType<Com>());
            // The runway's default approach lights of an end keep that end once a system is chosen.
            runway.SecondaryApproachLights.LightType = ApproachLightType.MALSR;

            // The lat and lon fragments check only leading digits, so rounding in the written text
            // cannot fail the test.
            string xml = airport.Code(FileType.XML);
            foreach (string expected in new[] { "ident=\"EGLL\"", "name=\"Heathrow\"", "lat=\"51.477", "lon=\"-0.4613", "alt=\"25M\"",
                "<Runway", "surface=\"ASPHALT\"", "number=\"09\"", "length=\"3900M\"", "<TaxiwayParking", "radius=\"20M\"",
                "<ApproachLights\r\nend=\"SECONDARY\"\r\nsystem=\"MALSR\"" })
                Assert.Contains(expected, xml);
        }

        [Fact]
        public void AGateParkingWithPushbackAndDashedEdgesDecodesToThoseNamesAndWritesThemInItsXml()
        {
            // Set before any record is built; the setting is global and stays set after this test.
            FSEnvironment.TargetVersion = FSVersion.FSX;
            var parking = (TaxiwayParking)new TaxiParkingCollection("", BglWriter.Parkings(51.47, -0.44), 0, null).Items.Single();
            var path = (TaxiwayPath)new TaxiPathCollection("", BglWriter.TaxiPaths(0, 1, 1, 0), 0, null, AirportElementID.Taxipath).Items.Single();

            Assert.Equal(new object[] { ParkingType.GATE_SMALL, ParkingPushback.BOTH, TaxiPathLine.DASHED, TaxiPathLine.DASHED },
                new object[] { parking.ParkingType, parking.Pushback, path.LeftEdge, path.RightEdge });
            Assert.Contains("type=\"GATE_SMALL\"", parking.Code(FileType.XML));
            Assert.Contains("pushBack=\"BOTH\"", parking.Code(FileType.XML));
            Assert.Contains("leftEdge=\"DASHED\"\r\nrightEdge=\"DASHED\"", path.Code(FileType.XML));
        }

        [Fact]
        public void AGeopolsTypeAndVertexCountAndAnApproachsDesignatorAreReadUnsigned()
        {
            // 0x8000 | 8200 is 40968, negative as a signed 16-bit word; read unsigned, the high
            // bit gives BOUNDARY and the rest the count 8200, matching the 8200 eight-byte
            // vertices after 16 more bytes.
            var geopol = (Geopol)ObjectFactory.New(SceneryObjectType.Geopol, "", BglWriter.Rec(0x23,
                BglWriter.Cat(BglWriter.W(0x8000 | 8200), new byte[16], new byte[8200 * 8])), 0, null);
            // Byte 1 is runway number 9; byte 2 packs the approach type in its low four bits and
            // the designator in its high four, which the name R09WATER: ILS must reflect.
            var approach = (Approach)ObjectFactory.New(SceneryObjectType.Approach, "", BglWriter.Rec(0x24,
                BglWriter.Cat(new byte[] { 0, 9, (byte)ApproachType.ILS | (byte)RunwayDesignator.WATER << 4, 0, 0, 0 }, new byte[20])), 0, null);

            Assert.Equal(new object[] { GeopolType.BOUNDARY, 8200 }, new object[] { geopol.GeopolType, geopol.Items.Count });
            Assert.Contains("type=\"BOUNDARY\"", geopol.Code(FileType.XML));
            Assert.Equal("R09WATER: ILS", approach.Name);
        }

        [Fact]
        public void NoChildRecordIsLostWhenABlastPadAndAnOverrunShareAnEndOrAnApproachHoldsAnUnknownCode()
        {
            // Skip(6) drops the header Runway wrote, so Rec can rewrap the body under 0x04 with
            // two child records appended.
            byte[] runwayPart = BglWriter.Runway(9, 0, 2000, 45, 90, 40.5, -75.25).Skip(6).ToArray();
            // Both children begin with the same end word 4 and carry lengths 60 and 100; the
            // assert expects both kept rather than one replacing the other.
            var runway = (Runway)ObjectFactory.New(SceneryObjectType.Runway, "", BglWriter.Rec(0x04, BglWriter.Cat(runwayPart,
                BglWriter.Rec(0x07, BglWriter.Cat(BglWriter.W(4), BglWriter.F(60), BglWriter.F(45))),
                BglWriter.Rec(0x09, BglWriter.Cat(BglWriter.W(4), BglWriter.F(100), BglWriter.F(45))))), 0, null);
            // Two child records follow the 26-byte approach body; the approach is expected to end
            // with exactly one item, an ApproachLeg.
            var approach = (Approach)ObjectFactory.New(SceneryObjectType.Approach, "", BglWriter.Rec(0x24, BglWriter.Cat(
                new byte[] { 0, 9, (byte)ApproachType.ILS, 0, 0, 0 }, new byte[20],
                BglWriter.Rec(0x47, new byte[4]), BglWriter.Rec(45, BglWriter.Cat(BglWriter.W(1), new byte[44])))), 0, null);

            // Offset thresholds are filtered out, and rounding absorbs float error in the stored
            // lengths.
            Assert.Equal(new[] { 60.0, 100.0 }, runway.Items.OfType<RunwayExtension>()
                .Where(e => e.End == RunwayEnd.PRIMARY && e.Type != SceneryObjectType.OffsetThreshold).Select(e => Math.Round(e.Length)));
            Assert.Contains("<Overrun", runway.Code(FileType.XML));
            Assert.Equal(SceneryObjectType.ApproachLeg, approach.Items.Single().Type);
        }

        [Fact]
        public void ASixteenByteTaxiPointKeepsItsAltitude()
        {
            // Four header bytes plus three four-byte values make sixteen; the altitude 16250 comes
            // back as 16.25, so it is read in thousandths.
            var point = new TaxiwayPoint("", 0, BglWriter.Cat(new byte[] { 1, 0, 0, 0 }, BglWriter.D(BglWriter.Lon(-0.45)), BglWriter.D(BglWriter.Lat(51.47)), BglWriter.D(16250)), 0, null);

            Assert.Equal(16.25, point.Altitude, 3);
        }

        [Fact]
        public void ASceneryObjectRecordHoldingALibraryObjectDecodesToItsGuidAndScale()
        {
            Guid libraryGuid = Guid.NewGuid();
            var sceneryObject = new SceneryObject("", 0x0B, BglWriter.LibraryObject(libraryGuid, 51.0, -1.0, 90, 1.5), 0, null);

            LibraryObject libraryObject = (LibraryObject)sceneryObject.Items.Single();
            Assert.Equal(libraryGuid, libraryObject.GUID);
            Assert.Equal(1.5, libraryObject.Scale);
            Assert.Contains("<LibraryObject\r\nname=\"{" + libraryGuid + "}\"\r\nscale=\"1.5\"/>", sceneryObject.Code(FileType.XML));
        }

        [Fact]
        public void AnEditThroughTheMultiEditViewIsUndoneAndRedone()
        {
            var sceneryObject = new SceneryObject("", 0x0B, BglWriter.LibraryObject(Guid.NewGuid(), 51.0, -1.0, 90, 1.5), 0, null);
            FSPropertySpecDictionary.GenerateSpecs();
            sceneryObject.GenerateView("MultiEdit");
            var view = sceneryObject.GetView("MultiEdit");
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(view);

            // Each set through the property descriptors is its own undo step: first the heading,
            // then the child library object's scale.
            properties["Heading"].SetValue(view, 45.0);
            properties["Scale"].SetValue(view, 2.0);
            Assert.Equal(new[] { 45.0, 2.0 }, new[] { sceneryObject.Heading, ((LibraryObject)sceneryObject.Items[0]).Scale });

            // The first undo reverts only the latest edit, the scale, back to 1.5; the second
            // returns the heading to 90, and two redos replay both.
            sceneryObject.Undo(false);
            Assert.Equal(new[] { 45.0, 1.5 }, new[] { sceneryObject.Heading, ((LibraryObject)sceneryObject.Items[0]).Scale });
            sceneryObject.Undo(false);
            Assert.Equal(90.0, sceneryObject.Heading, 3);
            sceneryObject.Redo(false);
            sceneryObject.Redo(false);
            Assert.Equal(new[] { 45.0, 2.0 }, new[] { sceneryObject.Heading, ((LibraryObject)sceneryObject.Items[0]).Scale });
        }

        [Fact]
        public void ATaxiwaySignsPitchBankAndTheirFlagsAreUndoneAndRedone()
        {
            var sign = new TaxiwaySign { Label = "A" };

            // What a MultiEdit row does before it sets the value.
            sign.Do(false);
            // Do took one snapshot before all five changes, so a single Undo restores them
            // together and a single Redo reapplies them.
            sign.Pitch = 2;
            sign.Bank = 3;
            sign.IsAgl = sign.ClampPitch = sign.ClampBank = true;
            sign.Undo(false);
            Assert.Equal(new object[] { 0.0, 0.0, false, false, false }, new object[] { sign.Pitch, sign.Bank, sign.IsAgl, sign.ClampPitch, sign.ClampBank });
            sign.Redo(false);
            Assert.Equal(new object[] { 2.0, 3.0, true, true, true }, new object[] { sign.Pitch, sign.Bank, sign.IsAgl, sign.ClampPitch, sign.ClampBank });
        }

        [Fact]
        public void ABackgroundImagesCornersLieHalfItsWidthEastOrWestAndHalfItsHeightNorthOrSouth()
        {
            // Width 200 and height 100 put the corners 100 m east or west and 50 m north or south
            // of the centre, so longitude over latitude is -100/50 = -2 at both.
            var image = new BackGroundImage { Width = 200, Height = 100, Position = new FSPoint(0.0, 0.0) };

            // On the equator a metre is nearly the same part of a degree north and east.
            Assert.Equal(-2.0, image.TopLeft.Longitude.Decimal / image.TopLeft.Latitude.Decimal, 1);
            Assert.Equal(-2.0, image.BottomRight.Longitude.Decimal / image.BottomRight.Latitude.Decimal, 1);
            // The ratio holds for either sign pattern, so this checks the top left lies north and
            // the bottom right east.
            Assert.True(image.TopLeft.Latitude.Decimal > 0 && image.BottomRight.Longitude.Decimal > 0);
        }
    }
}
