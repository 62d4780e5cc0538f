using System;
using System.ComponentModel;
using ProtoBuf;
using WelnoVex.Flightsim;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery;
using WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord;
using WelnoVex.Flightsim.Types;
using WelnoVex.General;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    [Serializable()]
    [ProtoContract()]
    public class Services : SceneryBase
    {
        #region --- Private Fields ---
        /// <summary>
        /// Backs AirportIdent, which reads and writes this object's ID directly; nothing else in
        /// this class touches it.
        /// </summary>
        [ProtoMember(1)]private FSIdent airportIdent = new FSIdent(true);

        [ProtoMember(2)]private FuelAvailability av073;
        [ProtoMember(3)]private FuelAvailability av087;
        [ProtoMember(4)]private FuelAvailability av100;
        [ProtoMember(5)]private FuelAvailability av130;
        [ProtoMember(6)]private FuelAvailability av145;
        [ProtoMember(7)]private FuelAvailability mogas;
        [ProtoMember(8)]private FuelAvailability jet;
        [ProtoMember(9)]private FuelAvailability jeta;
        [ProtoMember(10)]private FuelAvailability jeta1;
        [ProtoMember(11)]private FuelAvailability jetap;
        [ProtoMember(12)]private FuelAvailability jetb;
        [ProtoMember(13)]private FuelAvailability jet4;
        [ProtoMember(14)]private FuelAvailability jet5;

        [ProtoMember(15)]private bool BGL_onAirport = false;

        #endregion
        #region --- Constructors ---
        /// <summary>
        /// Leaves every fuel slot at zero, so Code returns an empty string until at least one slot
        /// is set.
        /// </summary>
        public Services()
        {
            Constructor(string.Empty);
        }

        public Services(string objectName, byte[] rawData, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            Constructor(objectName);
            if (rawData.Length > 1) 
                Decompile(rawData);
        }
        /// <summary>
        /// An empty objectName falls back to the type's enum text, so the record is never left
        /// unnamed.
        /// </summary>
        private void Constructor(string objectName)
        {
            type = SceneryObjectType.Services;
            name = objectName != string.Empty ? objectName : type.ToString();
            compiler = SceneryFile.FSCompiler.BGLComp;
        }
        #endregion
        #region --- Fake Properties ---
        /// <summary>
        /// The ReadOnly attribute only affects property-grid editing; the setter still writes
        /// through to airportIdent.
        /// </summary>
        [Category("Location")]
        [ReadOnly(true)]
        public string AirportIdent
        {
            get { return airportIdent.ID; }
            set { airportIdent.ID = value; }
        }

        [Category("Debug")]
        [ReadOnly(true)]
        public bool OnAirport
        {
            get { return BGL_onAirport; }
            set { BGL_onAirport = value; }
        }
        #endregion
        #region --- Actual Properties ---
        [Category("Services")]
        public FuelAvailability AV073
        {
            get { return av073; }
            set { av073 = value; }
        }
        
        [Category("Services")]
        public FuelAvailability AV087
        {
            get { return av087; }
            set { av087 = value; }
        }

        [Category("Services")]
        public FuelAvailability AV100
        {
            get { return av100; }
            set { av100 = value; }
        }

        [Category("Services")]
        public FuelAvailability AV130
        {
            get { return av130; }
            set { av130 = value; }
        }

        [Category("Services")]
        public FuelAvailability AV145
        {
            get { return av145; }
            set { av145 = value; }
        }

        [Category("Services")]
        public FuelAvailability MOGAS
        {
            get { return mogas; }
            set { mogas = value; }
        }

        [Category("Services")]
        public FuelAvailability JET
        {
            get { return jet; }
            set { jet = value; }
        }

        [Category("Services")]
        public FuelAvailability JETA
        {
            get { return jeta; }
            set { jeta = value; }
        }

        [Category("Services")]
        public FuelAvailability JETA1
        {
            get { return jeta1; }
            set { jeta1 = value; }
        }

        [Category("Services")]
        public FuelAvailability JETAP
        {
            get { return jetap; }
            set { jetap = value; }
        }

        [Category("Services")]
        public FuelAvailability JETB
        {
            get { return jetb; }
            set { jetb = value; }
        }

        [Category("Services")]
        public FuelAvailability JET4
        {
            get { return jet4; }
            set { jet4 = value; }
        }

        [Category("Services")]
        public FuelAvailability JET5
        {
            get { return jet5; }
            set { jet5 = value; }
        }

        #endregion
        #region --- BGL functions ---
        /// <summary>
        /// Builds one Fuel element per slot that is not zero, always in the fixed order av073 to
        /// jet5. The avgas grades are written as their numbers without leading zeros, so av073
        /// becomes type "73". If, say, only av100 and jeta1 are set, the output holds two Fuel
        /// elements typed "100" and "JETA1". skipCompile short-circuits everything to an empty
        /// string.
        /// </summary>
        public override string Code(SceneryFile.FileType fileType)
        {
            if (skipCompile)
                return string.Empty;

            bool anySet = false;
            XmlCode xml = new XmlCode(false);

            // Each line opens a Fuel element, adds its type attribute, and closes it with the
            // availability's enum text. It also sets anySet so the final return knows whether any
            // fuel was written.
            if (av073 != 0) { anySet = true; xml.OpenElement("Fuel"); xml.Attribute("type", "73", false); xml.CloseElement("availability", av073.ToString()); };
            if (av087 != 0) { anySet = true; xml.OpenElement("Fuel"); xml.Attribute("type", "87", false); xml.CloseElement("availability", av087.ToString()); };
            if (av100 != 0) { anySet = true; xml.OpenElement("Fuel"); xml.Attribute("type", "100", false); xml.CloseElement("availability", av100.ToString()); };
            if (av130 != 0) { anySet = true; xml.OpenElement("Fuel"); xml.Attribute("type", "130", false); xml.CloseElement("availability", av130.ToString()); };
            if (av145 != 0) { anySet = true; xml.OpenElement("Fuel"); xml.Attribute("type", "145", false); xml.CloseElement("availability", av145.ToString()); };
            if (mogas != 0) { anySet = true; xml.OpenElement("Fuel"); xml.Attribute("type", "MOGAS", false); xml.CloseElement("availability", mogas.ToString()); };
            if (jet != 0) { anySet = true; xml.OpenElement("Fuel"); xml.Attribute("type", "JET", false); xml.CloseElement("availability", jet.ToString()); };
            if (jeta != 0) { anySet = true; xml.OpenElement("Fuel"); xml.Attribute("type", "JETA", false); xml.CloseElement("availability", jeta.ToString()); };
            if (jeta1 != 0) { anySet = true; xml.OpenElement("Fuel"); xml.Attribute("type", "JETA1", false); xml.CloseElement("availability", jeta1.ToString()); };
            if (jetap != 0) { anySet = true; xml.OpenElement("Fuel"); xml.Attribute("type", "JETAP", false); xml.CloseElement("availability", jetap.ToString()); };
            if (jetb != 0) { anySet = true; xml.OpenElement("Fuel"); xml.Attribute("type", "JETB", false); xml.CloseElement("availability", jetb.ToString()); };
            if (jet4 != 0) { anySet = true; xml.OpenElement("Fuel"); xml.Attribute("type", "JET4", false); xml.CloseElement("availability", jet4.ToString()); };
            if (jet5 != 0) { anySet = true; xml.OpenElement("Fuel"); xml.Attribute("type", "JET5", false); xml.CloseElement("availability", jet5.ToString()); };

            // Returns an empty string rather than the writer's output when no slot was set, so a
            // Services record with no fuel produces no XML at all.
            return anySet ? xml.Output: string.Empty;
        }

        public override void Decompile(byte[] rawData)
        {
            base.Decompile(rawData);

            uint rawFuelData = BitConverter.ToUInt32(rawData, 0);

            // 11 (.aa) 11 11 (.bb) 11 11 (.cc) 11 
            // 11 (.dd) 11 11 (.ee) 11 11 (.ff) 11 
            // 11 (.gg) 11 11 (.hh) 11 11 (.ii) 11
            FuelAvailability[] fuelList = new FuelAvailability[13];
            // The mask starts on bits 0–1 and moves left two bits per pass, so fuel i occupies
            // bits 2i and 2i+1. The thirteen slots use bits 0–25, and bits 26–31 are never read.
            int mask = 0x00000003;

            for (int i = 0; i < 13; i++)
            {
                int fuelBits = 0;
                // A slot whose masked bits are zero is skipped and keeps the array default, which
                // is the enum's zero value.
                if ((fuelBits = (int)(rawFuelData & mask)) != 0)
                {
                    // Shifting back down by 2i brings the slot into the range 0–3. For example,
                    // with a raw word of 0x24, slot 1 masks to 0x4 and shifts to 1, while slot 2
                    // masks to 0x20 and shifts to 2.
                    fuelBits >>= (i * 2);
                    fuelList[i] = (FuelAvailability)fuelBits;
                }
                mask <<= 2;
            }

            av073 = fuelList[0];
            av087 = fuelList[1];
            av100 = fuelList[2];
            av130 = fuelList[3];
            av145 = fuelList[4];
            mogas = fuelList[5];
            jet = fuelList[6];
            jeta = fuelList[7];
            jeta1 = fuelList[8];
            jetap = fuelList[9];
            jetb = fuelList[10];
            jet4 = fuelList[11];
            jet5 = fuelList[12];

            // Records each slot for the property listing under the name given here, at bit offset
            // 2i with a width of 2, together with its decoded value.
            AddBglProperty("av073", 0, DataType.PackedDWord, 0, 2, av073.ToString());
            AddBglProperty("av087", 0, DataType.PackedDWord, 2, 2, av087.ToString());
            AddBglProperty("av100", 0, DataType.PackedDWord, 4, 2, av100.ToString());
            AddBglProperty("av130", 0, DataType.PackedDWord, 6, 2, av130.ToString());
            AddBglProperty("av145", 0, DataType.PackedDWord, 8, 2, av145.ToString());
            AddBglProperty("mogas", 0, DataType.PackedDWord, 10, 2, mogas.ToString());
            AddBglProperty("jet", 0, DataType.PackedDWord, 12, 2, jet.ToString());
            AddBglProperty("jeta", 0, DataType.PackedDWord, 14, 2, jeta.ToString());
            AddBglProperty("jet1a", 0, DataType.PackedDWord, 16, 2, jeta1.ToString());
            AddBglProperty("jetap", 0, DataType.PackedDWord, 18, 2, jetap.ToString());
            AddBglProperty("jetb", 0, DataType.PackedDWord, 20, 2, jetb.ToString());
            AddBglProperty("jet4", 0, DataType.PackedDWord, 22, 2, jet4.ToString());
            AddBglProperty("jet5", 0, DataType.PackedDWord, 24, 2, jet5.ToString());
        }

        /// <summary>
        /// Always returns false.
        /// </summary>
        public override bool ShowInProjectTree()
        {
            return false;
        }
        #endregion
    }

    /// <summary>
    /// A boundary record whose header holds limits, and whose children are the name, Com entries
    /// and polygon points decoded from subrecords.
    /// </summary>
    [Serializable()]
    [ProtoContract()]
    public class Boundary : SceneryBase
    {
        #region --- Variables ---
        
        [ProtoMember(7)]private FSLatitude latitudeMinimum = new FSLatitude();
        [ProtoMember(8)]private FSLongitude longitudeMinimum = new FSLongitude();
        [ProtoMember(9)]private FSLatitude latitudeMaximum = new FSLatitude();
        [ProtoMember(10)]private FSLongitude longitudeMaximum = new FSLongitude();

        [ProtoMember(1)]private BoundaryType boundaryType;
        [ProtoMember(2)]private string boundaryName;

        [ProtoMember(3)]private BoundaryAltitudeType minimumAltitudeType;
        [ProtoMember(4)]private FSAltitude altitudeMinimum;
        [ProtoMember(5)]private BoundaryAltitudeType maximumAltitudeType;
        [ProtoMember(6)]private FSAltitude altitudeMaximum;

        private int originIndex;
        private int localPointer;
        #endregion
        #region --- Constructors ---

        public Boundary(string objectName, byte[] rawData, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);
            if (rawData.Length > 1) Decompile(rawData);
        }
        public Boundary()
        {
            constructor(string.Empty);
        }
        /// <summary>
        /// Unlike Services, this also sets canCompile to true.
        /// </summary>
        private void constructor(string objectName)
        {
            type = SceneryObjectType.Boundary;
            if (objectName != string.Empty) name = objectName; else name = type.ToString();
            compiler = SceneryFile.FSCompiler.BGLComp;
            canCompile = true;
        }
        #endregion
        #region --- BGL functions ---

        /// <summary>
        /// Writes a Boundary element with type and name attributes. It then splits the children
        /// into two writers so that every BoundaryStart comes out first, while the other children
        /// keep their relative order. For example, items [Line, Start, Arc] are written as Start,
        /// Line, Arc.
        /// </summary>
        public override string Code(SceneryFile.FileType fileType)
        {
            if (skipCompile)
                return string.Empty;

            XmlCode xml = new XmlCode(false);
            XmlCode startXml = new XmlCode(false);
            XmlCode linesXml = new XmlCode(false);

            xml.OpenElement("Boundary"); xml.Attribute("type", boundaryType.ToString(), false); xml.Attribute("name", boundaryName, true); xml.CloseAttribute();

            // we need to place the Start tile BEFORE the other items
            foreach (SceneryBase o in items)
            {
                if (o.Type == SceneryObjectType.BoundaryStart)
                    startXml.Include(o.Code(fileType));
                else
                    linesXml.Include(o.Code(fileType));
            }

            xml.Include(startXml.Output);
            xml.Include(linesXml.Output);

            xml.CloseElement("Boundary");


            return xml.Output;
        }

        /// <summary>
        /// Header layout: bytes 2–5 hold recordSize, byte 6 the boundary type, and byte 7 both
        /// altitude types. Bytes 8–31 hold the minimum corner and altitude, then the maximum corner
        /// and altitude, as six int32 values.
        /// </summary>
        public override void Decompile(byte[] rawData)
        {
            base.Decompile(rawData);

            int bytesRead = BitConverter.ToInt16(rawData, 0);

            recordSize = BitConverter.ToInt32(rawData, 2);
            boundaryType = (BoundaryType)rawData[6];
            
            byte altitudeData = rawData[7];
            // The altitude byte is split at the bit ranges 0–3 for the minimum type and 4–7 for
            // the maximum type, as passed to BitMath.Unpack.
            minimumAltitudeType = (BoundaryAltitudeType)BitMath.Unpack(altitudeData, 0, 3);
            maximumAltitudeType = (BoundaryAltitudeType)BitMath.Unpack(altitudeData, 4, 7);
            
            // Each corner is stored longitude first, then latitude, then altitude. The minimum
            // uses offsets 8, 12 and 16, and the maximum uses 20, 24 and 28.
            longitudeMinimum.Bgl = BitConverter.ToInt32(rawData, 8);
            latitudeMinimum.Bgl = BitConverter.ToInt32(rawData, 12);
            altitudeMinimum.Bgl = BitConverter.ToInt32(rawData, 16);
            longitudeMaximum.Bgl = BitConverter.ToInt32(rawData, 20);
            latitudeMaximum.Bgl = BitConverter.ToInt32(rawData, 24);
            altitudeMaximum.Bgl = BitConverter.ToInt32(rawData, 28);

            // Subrecords start right after the 32-byte header. recordEnd clamps the declared size
            // to the real buffer length, so an oversized recordSize cannot drive the loop past the
            // end of rawData.
            localPointer = 32;
            int recordEnd = Math.Min(recordSize, rawData.Length);
            // Each pass needs at least the 2-byte tag to be present.
            while (localPointer + 2 <= recordEnd)
            {
                int recordStart = localPointer;
                int tag = BitConverter.ToInt16(rawData, localPointer);
                switch (tag)
                {
                    // Setting localPointer to recordSize always ends the loop. Either it equals
                    // recordEnd, or it lies at or beyond the buffer's length.
                    case (short)RecordType.End:
                        localPointer = recordSize;
                        break;

                    case (short)AirportRecord.AirportElementID.Name:
                        // A Name subrecord is a 2-byte tag, a 4-byte size that includes this
                        // 6-byte header, and then the text. For example, a size of 14 gives 8
                        // bytes of text at +6 and advances the pointer by 14. A negative length,
                        // or text running past recordEnd, stops parsing.
                        int nameSize = BitConverter.ToInt32(rawData, localPointer + 2) - 6;
                        if (nameSize < 0 || localPointer + 6 + nameSize > recordEnd)
                        {
                            localPointer = recordEnd;
                            break;
                        }
                        boundaryName = FSConvert.Bytes2String(rawData, localPointer + 6, nameSize);
                        localPointer += (6 + nameSize);
                        break;

                    case (short)SceneryObjectType.Com:
                        // The size field covers the whole Com subrecord. All of those bytes go to
                        // Com, which is given its absolute position offset plus localPointer. If
                        // the size is zero or negative, the pointer does not move and the progress
                        // check below ends the loop.
                        int comBytesRead = BitConverter.ToInt32(rawData, localPointer + 2);
                        Com comlist = new Com("", ByteArray.Get(rawData, localPointer, comBytesRead), offset + localPointer, this);
                        items.Add(comlist);
                        localPointer += comBytesRead;
                        break;


                    // A BoundaryPoly subrecord is a tag, a 4-byte size, a 2-byte count, and then
                    // count points of 10 bytes each. The pointer advances by the count of points,
                    // not by the size field. In each point, byte 0 is the line type, byte 1 the
                    // index, and for START, bytes 2–5 and 6–9 hold latitude and longitude.
                    case (short)RecordType.BoundaryPoly:
                        int boundaryPolyBytesRaw = BitConverter.ToInt32(rawData, localPointer + 2);
                        int recordCount = BitConverter.ToInt16(rawData, localPointer + 6);
                        localPointer += 8; // move beyond the count
                        // This loop stops early once fewer than 10 bytes remain in rawData. Its
                        // limit is the buffer length, not recordEnd.
                        for (int i = 0; i < recordCount && localPointer + 10 <= rawData.Length; i++, localPointer += 10)
                        {
                            byte[] boundaryBytes = ByteArray.Get(rawData, localPointer, 10);
                            BoundaryLineType boundType = (BoundaryLineType)rawData[localPointer];
                            originIndex = rawData[localPointer + 1];

                            switch (boundType)
                            {
                                case BoundaryLineType.ARC_CLOCKWISE:
                                    SceneryElement.Arc arcC = new SceneryElement.Arc(string.Empty, boundaryBytes, localPointer, this);
                                    arcC.Rotation = Rotation.CLOCKWISE;
                                    arcC.Index = originIndex;
                                    items.Add(arcC);
                                    break;

                                case BoundaryLineType.ARC_COUNTER_CLOCKWISE:
                                    SceneryElement.Arc arcA = new SceneryElement.Arc(string.Empty, boundaryBytes, localPointer, this);
                                    arcA.Rotation = Rotation.COUNTER_CLOCKWISE;
                                    arcA.Index = originIndex;
                                    items.Add(arcA);
                                    break;

                                case BoundaryLineType.CIRCLE:
                                    SceneryElement.Circle circle = new SceneryElement.Circle(string.Empty, boundaryBytes, localPointer, this);
                                    // Circles take their altitude limits, in meters, and their
                                    // altitude types from the boundary header, not from their own
                                    // 10 bytes.
                                    circle.AltitudeMaximum = altitudeMaximum.Meters;
                                    circle.AltitudeMinimum = altitudeMinimum.Meters;
                                    circle.MaximumAltitudeType = maximumAltitudeType;
                                    circle.MinimumAltitudeType = minimumAltitudeType;
                                    circle.Index = originIndex;
                                    items.Add(circle);
                                    break;

                                case BoundaryLineType.LINE:
                                    // Lines are built through the object factory and, unlike the
                                    // other point kinds, get no Index assigned.
                                    SceneryBase line = SceneryFile.ObjectFactory.New(SceneryObjectType.Line, string.Empty, boundaryBytes, localPointer, this);
                                    items.Add(line);
                                    break;

                                case BoundaryLineType.ORIGIN:
                                    SceneryElement.Origin origin = new SceneryElement.Origin(string.Empty, boundaryBytes, localPointer, this);
                                    origin.Index = originIndex;
                                    items.Add(origin);
                                    break;

                                case BoundaryLineType.START:
                                    // A START point also sets this record's own latitude and
                                    // longitude. The BoundaryStart child then receives those
                                    // values along with the header's bounding box and altitude
                                    // limits.
                                    latitude.Bgl = BitConverter.ToInt32(rawData, localPointer + 2);
                                    longitude.Bgl = BitConverter.ToInt32(rawData, localPointer + 6);

                                    SceneryElement.BoundaryStart start = new SceneryElement.BoundaryStart(string.Empty, boundaryBytes, localPointer, this);
                                    start.Longitude = longitude.Value;
                                    start.Latitude = latitude.Value;
                                    start.MaximumAltitudeType = maximumAltitudeType;
                                    start.MinimumAltitudeType = minimumAltitudeType;
                                    start.LongitudeMinimum = longitudeMinimum.Value;
                                    start.LongitudeMaximum = longitudeMaximum.Value;
                                    start.LatitudeMinimum = latitudeMinimum.Value;
                                    start.LatitudeMaximum = latitudeMaximum.Value;
                                    start.AltitudeMaximum = altitudeMaximum.Meters;
                                    start.AltitudeMinimum = altitudeMinimum.Meters;
                                    items.Add(start);
                                    break;

                                default:
                                    // Unrecognised line types are still kept as Unknown children
                                    // named by the enum text, so no point is dropped from items.
                                    SceneryBase unknown = SceneryFile.ObjectFactory.New(SceneryObjectType.Unknown, boundType.ToString(), boundaryBytes, localPointer, this);
                                    items.Add(unknown);
                                    break;
                            }
                        }
                        // now update the START tag with the correct lat/long
                        for (int i = 0; i < items.Count; i++)
                            if (items[i].Type == SceneryObjectType.BoundaryStart)
                            {
                                SceneryElement.BoundaryStart boundaryStart = (SceneryElement.BoundaryStart)items[i];
                                boundaryStart.Latitude = latitude.Value;
                                boundaryStart.Longitude = longitude.Value;
                                items[i] = boundaryStart;
                            }
                        break;

                    // An unrecognised tag has no known length, so parsing stops by jumping to
                    // recordEnd.
                    default:
                        localPointer = recordEnd;
                        break;
                }

                // If a subrecord failed to move the pointer forward, the loop stops here instead
                // of reading the same tag forever.
                if (localPointer <= recordStart)
                    break;
            }
        }
        #endregion
        #region --- Actual Properties ---

        /// <summary>
        /// Code writes this value as the Boundary element's type attribute.
        /// </summary>
        [Category("Description")]
        public BoundaryType BoundaryType
        {
            get { return boundaryType; }
            set { boundaryType = value; }
        }

        [Category("Description")]
        public string BoundaryName
        {
            get { return boundaryName; }
            set { boundaryName = value; }
        }
        #endregion
    }
}
