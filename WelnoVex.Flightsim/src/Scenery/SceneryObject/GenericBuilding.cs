using System;

using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
	/// <summary>
	/// Rectangular building whose walls are split into bottom, window, top and roof bands, plus
	/// gable and face textures. ProtoBuf tag numbers are not in field order (roofType is 21, the
	/// gable and face fields are 22–28), so a new field needs a new, unused tag.
	/// </summary>
	[Serializable]
	[ProtoBuf.ProtoContract]
	public class SlantRoofBuilding : SceneryBase
	{
		[ProtoBuf.ProtoMember(1)]
		private double scale;
		[ProtoBuf.ProtoMember(2)]
		private int bottomTexture;
		[ProtoBuf.ProtoMember(3)]
		private int roofTexture;
		[ProtoBuf.ProtoMember(4)]
		private int topTexture;
		[ProtoBuf.ProtoMember(5)]
		private int windowTexture;
		[ProtoBuf.ProtoMember(21)]
        private BuildingRoof roofType = BuildingRoof.SLANT;
		[ProtoBuf.ProtoMember(6)]
		private FSDimension sizeX;
		[ProtoBuf.ProtoMember(7)]
        private FSDimension sizeZ;
		[ProtoBuf.ProtoMember(8)]
        private FSDimension sizeBottomY;
		[ProtoBuf.ProtoMember(9)]
        private FSDimension sizeWindowY;
		[ProtoBuf.ProtoMember(10)]
		private FSDimension sizeTopY;
		[ProtoBuf.ProtoMember(11)]
		private FSDimension sizeRoofY;
		[ProtoBuf.ProtoMember(12)]
		private int textureIndexBottomX;
		[ProtoBuf.ProtoMember(13)]
		private int textureIndexBottomZ;
		[ProtoBuf.ProtoMember(14)]
		private int textureIndexWindowX;
		[ProtoBuf.ProtoMember(15)]
		private int textureIndexWindowY;
		[ProtoBuf.ProtoMember(16)]
		private int textureIndexWindowZ;
		[ProtoBuf.ProtoMember(17)]
		private int textureIndexTopX;
		[ProtoBuf.ProtoMember(18)]
		private int textureIndexTopZ;
		[ProtoBuf.ProtoMember(19)]
        private int textureIndexRoofX;
		[ProtoBuf.ProtoMember(20)]
        private int textureIndexRoofZ;

		[ProtoBuf.ProtoMember(22)]
		private int textureIndexGableY;
		[ProtoBuf.ProtoMember(23)]
		private int gableTexture;
		[ProtoBuf.ProtoMember(24)]
		private int textureIndexGableZ;
		[ProtoBuf.ProtoMember(25)]
		private int faceTexture;
		[ProtoBuf.ProtoMember(26)]
		private int textureIndexFaceX;
		[ProtoBuf.ProtoMember(27)]
		private int textureIndexFaceY;
		[ProtoBuf.ProtoMember(28)]
		private int textureIndexRoofY;

		public SlantRoofBuilding(string objectName, byte[] rawData, int offset, SceneryBase parent)
		{
            this.parent = parent;
            this.offset = offset;

			constructor(objectName);

			if (rawData.Length > 1)
			{
				this.Decompile(rawData);
			}
		}

		/// <summary>
		/// Parameterless form for serializers and new objects: the name falls back to the type name
		/// and all fields keep their defaults.
		/// </summary>
		public SlantRoofBuilding()
		{
			constructor(string.Empty);
		}

		/// <summary>
		/// Shared setup for both constructors. An empty objectName is swapped for the enum name, so
		/// "" becomes "SlantRoofBuilding", and the object is marked for the BGLComp compiler.
		/// </summary>
		private void constructor(string objectName)
		{
			type = SceneryObjectType.SlantRoofBuilding;
			
			if (objectName != string.Empty) name = objectName;
			else                            name = type.ToString();
			
			compiler = FSCompiler.BGLComp;
		}

		/// <summary>
		/// Returns an empty string when skipCompile is set, so a caller that joins outputs simply
		/// gets nothing for this object. fileType is not read.
		/// </summary>
		public override string Code(FileType fileType)
		{
			if (skipCompile) return string.Empty;

			XmlCode xml = new XmlCode(false);

			xml.OpenElement("GenericBuilding");
			xml.Attribute("scale", scale, false);
			xml.Attribute("bottomTexture", bottomTexture, false);
			xml.Attribute("roofTexture", roofTexture, false);
			xml.Attribute("topTexture", topTexture, false);
			xml.CloseAttribute("windowTexture", windowTexture);

			// The shape element nests inside GenericBuilding; closing GenericBuilding afterwards
			// ends both levels.
			xml.OpenElement("RectangularBuilding");
			// Writes the enum name, not its number, so the value is whatever BuildingRoof's member
			// is called.
			xml.Attribute("roofType", roofType.ToString(), false);
			xml.Attribute("sizeX", sizeX.Meters, false);
			xml.Attribute("sizeZ", sizeZ.Meters, false);
			xml.Attribute("sizeBottomY", sizeBottomY.Meters, false);
			xml.Attribute("textureIndexBottomX", textureIndexBottomX, false);
			xml.Attribute("textureIndexBottomZ", textureIndexBottomZ, false);
			xml.Attribute("sizeWindowY", sizeWindowY.Meters, false);
			xml.Attribute("textureIndexWindowX", textureIndexWindowX, false);
			xml.Attribute("textureIndexWindowY", textureIndexWindowY, false);
			xml.Attribute("textureIndexWindowZ", textureIndexWindowZ, false);
			xml.Attribute("sizeTopY", sizeTopY.Meters, false);
			xml.Attribute("textureIndexTopX", textureIndexTopX, false);
			xml.Attribute("textureIndexTopZ", textureIndexTopZ, false);
			xml.Attribute("textureIndexRoofX", textureIndexRoofX, false);
			xml.Attribute("textureIndexRoofZ", textureIndexRoofZ, false);
			xml.Attribute("sizeRoofY", sizeRoofY.Meters, false);
			xml.Attribute("gableTexture", gableTexture, false);
			xml.Attribute("textureIndexGableY", textureIndexGableY, false);
			xml.Attribute("textureIndexGableZ", textureIndexGableZ, false);
			xml.Attribute("faceTexture", faceTexture, false);
			xml.Attribute("textureIndexFaceX", textureIndexFaceX, false);
            // The last attribute is written through CloseElement, which also ends
            // RectangularBuilding.
            xml.CloseElement("textureIndexFaceY", textureIndexFaceY);

			xml.CloseElement("GenericBuilding");

			return xml.Output;
		}
		
		/// <summary>
		/// The base class reads its part first. The fields then come from fixed offsets: a 4-byte
		/// float at 0, then 2-byte unsigned values at each even offset from 8 to 58. The record
		/// must therefore be at least 60 bytes, or BitConverter throws once an offset runs past the
		/// end.
		/// </summary>
		public override void Decompile(byte[] rawData)
		{
            base.Decompile(rawData);

			// The float is widened to double, so 1.5f is stored as 1.5 exactly.
			scale = BitConverter.ToSingle(rawData, 0);
			// The raw 16-bit number is cast to BuildingRoof without a range check, so an unknown
			// number is kept as an unnamed enum value.
			roofType = (BuildingRoof)BitConverter.ToUInt16(rawData, 8);
			// Size fields are set through Meters, while the Size* properties read and write Value.
			sizeX.Meters = BitConverter.ToUInt16(rawData, 10);
			sizeZ.Meters = BitConverter.ToUInt16(rawData, 12);
			bottomTexture = BitConverter.ToUInt16(rawData, 14);
			sizeBottomY.Meters = BitConverter.ToUInt16(rawData, 16);
			textureIndexBottomX = BitConverter.ToUInt16(rawData, 18);
			textureIndexBottomZ = BitConverter.ToUInt16(rawData, 20);
			windowTexture = BitConverter.ToUInt16(rawData, 22);
			sizeWindowY.Meters = BitConverter.ToUInt16(rawData, 24);
			textureIndexWindowX = BitConverter.ToUInt16(rawData, 26);
			textureIndexWindowY = BitConverter.ToUInt16(rawData, 28);
			textureIndexWindowZ = BitConverter.ToUInt16(rawData, 30);
			topTexture = BitConverter.ToUInt16(rawData, 32);
			sizeTopY.Meters = BitConverter.ToUInt16(rawData, 34);
			textureIndexTopX = BitConverter.ToUInt16(rawData, 36);
			textureIndexTopZ = BitConverter.ToUInt16(rawData, 38);
			roofTexture = BitConverter.ToUInt16(rawData, 40);
			textureIndexRoofX = BitConverter.ToUInt16(rawData, 42);
			textureIndexRoofZ = BitConverter.ToUInt16(rawData, 44);
			sizeRoofY.Meters = BitConverter.ToUInt16(rawData, 46);
			textureIndexGableY = BitConverter.ToUInt16(rawData, 48);
			gableTexture = BitConverter.ToUInt16(rawData, 50);
			textureIndexGableZ = BitConverter.ToUInt16(rawData, 52);
			faceTexture = BitConverter.ToUInt16(rawData, 54);
			textureIndexFaceX = BitConverter.ToUInt16(rawData, 56);
			textureIndexFaceY = BitConverter.ToUInt16(rawData, 58);
		}
		
		/// <summary>
		/// Builds a fixed 21-slot key. The first slot holds the type; slots 1–6 hold texture
		/// numbers and slots 7–20 hold texture indexes divided by 64. MultiSidedBuilding fills the
		/// same slots, so the two kinds share one layout.
		/// </summary>
		public override string ObjectID()
		{
			string[] comp = new string[21];

			// The enum's integer value less 2, with no padding. Its width depends on where
			// SlantRoofBuilding sits in SceneryObjectType.
			comp[0] = ((int)this.Type - 2).ToString("0");
			// "000" pads but never truncates: 7 gives "007" and 1234 stays "1234", which makes the
			// key longer.
			comp[1] = bottomTexture.ToString("000");
			comp[2] = windowTexture.ToString("000");
			comp[3] = topTexture.ToString("000");
			comp[4] = roofTexture.ToString("000");
			// Gable and face textures are padded to four digits, one more than the wall and roof
			// textures.
			comp[5] = gableTexture.ToString("0000");
			comp[6] = faceTexture.ToString("0000");
			// Integer division by 64 rounds down, so 192 and 255 both give "03". Indexes below 64
			// give "00", and 6400 or more gives three digits.
			comp[7] = (textureIndexBottomX / 64).ToString("00");
            comp[8] = (textureIndexBottomZ / 64).ToString("00");
			comp[9] = (textureIndexWindowX / 64).ToString("00");
			comp[10] = (textureIndexWindowY / 64).ToString("00");
			comp[11] = (textureIndexWindowZ / 64).ToString("00");
			comp[12] = (textureIndexTopX / 64).ToString("00");
			comp[13] = (textureIndexTopZ / 64).ToString("00");
			comp[14] = (textureIndexRoofX / 64).ToString("00");
			comp[15] = (textureIndexRoofY / 64).ToString("00");
            comp[16] = (textureIndexRoofZ / 64).ToString("00");
			comp[17] = (textureIndexGableY / 64).ToString("00");
			comp[18] = (textureIndexGableZ / 64).ToString("00");
			comp[19] = (textureIndexFaceX / 64).ToString("00");
			comp[20] = (textureIndexFaceY / 64).ToString("00");

			// The key is built only from textures and texture indexes. Sizes and scale are not
			// part of it, so buildings that differ only in size get the same result.
			return FSUtil.GetGnbPatternID(comp);
		}

		public double SizeRoofY
		{
			get { return sizeRoofY.Value; }
			set { sizeRoofY.Value = value; }
		}
		public int TextureIndexGableY
		{
			get { return textureIndexGableY; }
			set { textureIndexGableY = value; }
		}
		public int GableTexture
		{
			get { return gableTexture; }
			set { gableTexture = value; }
		}
		public int TextureIndexGableZ
		{
			get { return textureIndexGableZ; }
			set { textureIndexGableZ = value; }
		}
		public int FaceTexture
		{
			get { return faceTexture; }
			set { faceTexture = value; }
		}
		public int TextureIndexFaceX
		{
			get { return textureIndexFaceX; }
			set { textureIndexFaceX = value; }
		}
		public int TextureIndexFaceY
		{
			get { return textureIndexFaceY; }
			set { textureIndexFaceY = value; }
		}
		public int TextureIndexRoofY
		{
			get { return textureIndexRoofY; }
			set { textureIndexRoofY = value; }
		}
		public double Scale
		{
			get { return scale; }
			set { scale = value; }
		}
		public int BottomTexture
		{
			get { return bottomTexture; }
			set { bottomTexture = value; }
		}
		public int RoofTexture
		{
			get { return roofTexture; }
			set { roofTexture = value; }
		}
		public int TopTexture
		{
			get { return topTexture; }
			set { topTexture = value; }
		}
		public int WindowTexture
		{
			get { return windowTexture; }
			set { windowTexture = value; }
		}
		/// <summary>
		/// The size getters cast Value to int, which drops any fraction. SizeRoofY keeps the
		/// double.
		/// </summary>
		public int SizeX
		{
			get { return (int)sizeX.Value; }
			set { sizeX.Value = value; }
		}
		public int SizeZ
		{
			get { return (int)sizeZ.Value; }
			set { sizeZ.Value = value; }
		}
		public int SizeBottomY
		{
			get { return (int)sizeBottomY.Value; }
			set { sizeBottomY.Value = value; }
		}
		public int TextureIndexBottomX
		{
			get { return textureIndexBottomX; }
			set { textureIndexBottomX = value; }
		}
		public int TextureIndexBottomZ
		{
			get { return textureIndexBottomZ; }
			set { textureIndexBottomZ = value; }
		}
		public int SizeWindowY
		{
			get { return (int)sizeWindowY.Value; }
			set { sizeWindowY.Value = value; }
		}
		public int TextureIndexWindowX
		{
			get { return textureIndexWindowX; }
			set { textureIndexWindowX = value; }
		}
		public int TextureIndexWindowY
		{
			get { return textureIndexWindowY; }
			set { textureIndexWindowY = value; }
		}
		public int TextureIndexWindowZ
		{
			get { return textureIndexWindowZ; }
			set { textureIndexWindowZ = value; }
		}
		public int SizeTopY
		{
			get { return (int)sizeTopY.Value; }
			set { sizeTopY.Value = value; }
		}
		public int TextureIndexTopX
		{
			get { return textureIndexTopX; }
			set { textureIndexTopX = value; }
		}
		public int TextureIndexTopZ
		{
			get { return textureIndexTopZ; }
			set { textureIndexTopZ = value; }
		}
		public int TextureIndexRoofX
		{
			get { return textureIndexRoofX; }
			set { textureIndexRoofX = value; }
		}
		public int TextureIndexRoofZ
		{
			get { return textureIndexRoofZ; }
			set { textureIndexRoofZ = value; }
		}
		/// <summary>
		/// Read-only. A roof type other than SLANT comes only from a decoded record.
		/// </summary>
		public BuildingRoof RoofType
		{
			get { return roofType; }
		}
		/// <summary>
		/// Adds the four band heights in Meters and truncates the sum. For example, 3 + 10 + 2 + 4
		/// gives 19.
		/// </summary>
		public int SizeY
		{
			get { return (int)(sizeBottomY.Meters + sizeWindowY.Meters + sizeTopY.Meters + sizeRoofY.Meters); }
		}
	}
	
	/// <summary>
	/// Building with a set number of sides. It has one texture index per band instead of separate X
	/// and Z indexes, and no gable or face textures.
	/// </summary>
	[Serializable]
	[ProtoBuf.ProtoContract]
	public class MultiSidedBuilding : SceneryBase
	{
		[ProtoBuf.ProtoMember(1)]
		private double scale;
		[ProtoBuf.ProtoMember(2)]
		private int bottomTexture;
		[ProtoBuf.ProtoMember(3)]
		private int roofTexture;
		[ProtoBuf.ProtoMember(4)]
		private int topTexture;
		[ProtoBuf.ProtoMember(5)]
		private int windowTexture;

		/// <summary>
		/// Written to XML as given and decoded from offset 10. The code sets no limit on its value.
		/// </summary>
		[ProtoBuf.ProtoMember(6)]
		private int buildingSides;
		[ProtoBuf.ProtoMember(7)]
		private bool smoothing;
		[ProtoBuf.ProtoMember(8)]
		private FSDimension sizeX;
		[ProtoBuf.ProtoMember(9)]
		private FSDimension sizeZ;
		[ProtoBuf.ProtoMember(10)]
		private FSDimension sizeBottomY;
		[ProtoBuf.ProtoMember(11)]
		private FSDimension sizeTopY;
		[ProtoBuf.ProtoMember(12)]
		private FSDimension sizeWindowY;
		[ProtoBuf.ProtoMember(13)]
		private FSDimension sizeRoofY;
		[ProtoBuf.ProtoMember(14)]
		private int textureIndexBottomX;
		[ProtoBuf.ProtoMember(15)]
		private int textureIndexWindowX;
		[ProtoBuf.ProtoMember(16)]
		private int textureIndexWindowY;
		[ProtoBuf.ProtoMember(17)]
		private int textureIndexTopX;
		[ProtoBuf.ProtoMember(18)]
		private int textureIndexRoofX;
		[ProtoBuf.ProtoMember(19)]
		private int textureIndexRoofY;
		[ProtoBuf.ProtoMember(20)]
		private int textureIndexRoofZ;

		/// <summary>
		/// Same rules as the other building: length 0 or 1 means "no record", and parent and offset
		/// are set before decoding.
		/// </summary>
		public MultiSidedBuilding(string objectName, byte[] rawData, int offset, SceneryBase parent)
		{
            this.parent = parent;
            this.offset = offset;

			constructor(objectName);

			if (rawData.Length > 1) this.Decompile(rawData);
		}

		public MultiSidedBuilding()
		{
			constructor(string.Empty);
		}

		private void constructor(string objectName)
		{
			type = SceneryObjectType.MultiSidedBuilding;
			
			if (objectName != string.Empty) name = objectName;
			else                            name = type.ToString();
			
			compiler = FSCompiler.BGLComp;
		}

		/// <summary>
		/// Same two-level XML layout as SlantRoofBuilding, but the inner element is
		/// MultiSidedBuilding, and the final attribute closes it.
		/// </summary>
		public override string Code(FileType fileType)
		{
			if (skipCompile) return string.Empty;

			XmlCode xml = new XmlCode(false);

			xml.OpenElement("GenericBuilding");
			xml.Attribute("scale", scale, false);
			xml.Attribute("bottomTexture", bottomTexture, false);
			xml.Attribute("roofTexture", roofTexture, false);
			xml.Attribute("topTexture", topTexture, false);
			xml.CloseAttribute("windowTexture", windowTexture);

			// Smoothing is passed as a bool. How it appears in the text is up to XmlCode.
			xml.OpenElement("MultiSidedBuilding");
			xml.Attribute("buildingSides", buildingSides, false);
			xml.Attribute("smoothing", smoothing, false);
			xml.Attribute("sizeX", sizeX.Meters, false);
			xml.Attribute("sizeZ", sizeZ.Meters, false);
			xml.Attribute("sizeBottomY", sizeBottomY.Meters, false);
			xml.Attribute("textureIndexBottomX", textureIndexBottomX, false);
			xml.Attribute("sizeWindowY", sizeWindowY.Meters, false);
			xml.Attribute("textureIndexWindowX", textureIndexWindowX, false);
			xml.Attribute("textureIndexWindowY", textureIndexWindowY, false);
			xml.Attribute("sizeTopY", sizeTopY.Meters, false);
			xml.Attribute("textureIndexTopX", textureIndexTopX, false);
			xml.Attribute("sizeRoofY", sizeRoofY.Meters, false);
			xml.Attribute("textureIndexRoofX", textureIndexRoofX, false);
			xml.Attribute("textureIndexRoofY", textureIndexRoofY, false);
			xml.CloseElement("textureIndexRoofZ", textureIndexRoofZ);

			xml.CloseElement("GenericBuilding");

			return xml.Output;
		}
		
		/// <summary>
		/// Reads 2-byte values at each even offset from 10 to 42 after the float at 0, so the
		/// record must be at least 44 bytes. Bytes 4–9 are not read here.
		/// </summary>
		public override void Decompile(byte[] rawData)
		{
            base.Decompile(rawData);

			scale = BitConverter.ToSingle(rawData, 0);
			// The layout differs from SlantRoofBuilding: every offset is shifted, so the two
			// readers cannot swap records.
			buildingSides = BitConverter.ToUInt16(rawData, 10);
			sizeX.Meters = BitConverter.ToUInt16(rawData, 12);
			sizeZ.Meters = BitConverter.ToUInt16(rawData, 14);
			bottomTexture = BitConverter.ToUInt16(rawData, 16);
			sizeBottomY.Meters = BitConverter.ToUInt16(rawData, 18);
			textureIndexBottomX = BitConverter.ToUInt16(rawData, 20);
			windowTexture = BitConverter.ToUInt16(rawData, 22);
			sizeWindowY.Meters = BitConverter.ToUInt16(rawData, 24);
			textureIndexWindowX = BitConverter.ToUInt16(rawData, 26);
			textureIndexWindowY = BitConverter.ToUInt16(rawData, 28);
			topTexture = BitConverter.ToUInt16(rawData, 30);
			sizeTopY.Meters = BitConverter.ToUInt16(rawData, 32);
			textureIndexTopX = BitConverter.ToUInt16(rawData, 34);
			roofTexture = BitConverter.ToUInt16(rawData, 36);
			sizeRoofY.Meters = BitConverter.ToUInt16(rawData, 38);
			textureIndexRoofX = BitConverter.ToUInt16(rawData, 40);
			// textureIndexRoofY has no offset here, so it keeps its previous value, or 0 after
			// construction.
			textureIndexRoofZ = BitConverter.ToUInt16(rawData, 42);
		}
		
		/// <summary>
		/// Fills the 21 slots with the same widths as SlantRoofBuilding. Each slot for a field this
		/// class does not have is zero-filled, so the keys line up position by position.
		/// </summary>
		public override string ObjectID()
		{
			string[] comp = new string[21];

			comp[0] = ((int)this.Type - 2).ToString("0");
			comp[1] = bottomTexture.ToString("000");
			comp[2] = windowTexture.ToString("000");
			comp[3] = topTexture.ToString("000");
			comp[4] = roofTexture.ToString("000");
			// Gable and face textures take four zeros to match the four-digit width the other
			// class uses there.
			comp[5] = "0000";
			comp[6] = "0000";
			// The X index lands in slot 7. The Z slot beside it is fixed at "00", as are the other
			// Z and gable or face slots below.
			comp[7] = (textureIndexBottomX / 64).ToString("00");
			comp[8] = "00";
			comp[9] = (textureIndexWindowX / 64).ToString("00");
			comp[10] = (textureIndexWindowY / 64).ToString("00");
			comp[11] = "00";
			comp[12] = (textureIndexTopX / 64).ToString("00");
			comp[13] = "00";
			comp[14] = (textureIndexRoofX / 64).ToString("00");
			comp[15] = (textureIndexRoofY / 64).ToString("00");
            comp[16] = (textureIndexRoofZ / 64).ToString("00");
			comp[17] = "00";
			comp[18] = "00";
			comp[19] = "00";
			comp[20] = "00";

			return FSUtil.GetGnbPatternID(comp);
		}

		public int BuildingSides
		{
			get { return buildingSides; }
			set { buildingSides = value; }
		}
		public bool Smoothing
		{
			get { return smoothing; }
			set { smoothing = value; }
		}
		/// <summary>
		/// Unlike SlantRoofBuilding, the size properties here are double and keep fractions.
		/// </summary>
		public double SizeX
		{
			get { return sizeX.Value; }
			set { sizeX.Value = value; }
		}
		public double SizeZ
		{
			get { return sizeZ.Value; }
			set { sizeZ.Value = value; }
		}
		public double SizeBottomY
		{
			get { return sizeBottomY.Value; }
			set { sizeBottomY.Value = value; }
		}
		public int TextureIndexBottomX
		{
			get { return textureIndexBottomX; }
			set { textureIndexBottomX = value; }
		}
		public double SizeWindowY
		{
			get { return sizeWindowY.Value; }
			set { sizeWindowY.Value = value; }
		}
		public int TextureIndexWindowX
		{
			get { return textureIndexWindowX; }
			set { textureIndexWindowX = value; }
		}
		public int TextureIndexWindowY
		{
			get { return textureIndexWindowY; }
			set { textureIndexWindowY = value; }
		}
		public double SizeTopY
		{
			get { return sizeTopY.Value; }
			set { sizeTopY.Value = value; }
		}
		public int TextureIndexTopX
		{
			get { return textureIndexTopX; }
			set { textureIndexTopX = value; }
		}
		public double SizeRoofY
		{
			get { return sizeRoofY.Value; }
			set { sizeRoofY.Value = value; }
		}
		public int TextureIndexRoofX
		{
			get { return textureIndexRoofX; }
			set { textureIndexRoofX = value; }
		}
		public int TextureIndexRoofY
		{
			get { return textureIndexRoofY; }
			set { textureIndexRoofY = value; }
		}
		public int TextureIndexRoofZ
		{
			get { return textureIndexRoofZ; }
			set { textureIndexRoofZ = value; }
		}
		public double Scale
		{
			get { return scale; }
			set { scale = value; }
		}
		public int BottomTexture
		{
			get { return bottomTexture; }
			set { bottomTexture = value; }
		}
		public int RoofTexture
		{
			get { return roofTexture; }
			set { roofTexture = value; }
		}
		public int TopTexture
		{
			get { return topTexture; }
			set { topTexture = value; }
		}
		public int WindowTexture
		{
			get { return windowTexture; }
			set { windowTexture = value; }
		}
		/// <summary>
		/// Adds the four band heights in Meters and truncates to int, like SlantRoofBuilding.SizeY.
		/// The double size properties are not used here.
		/// </summary>
		public int SizeY
		{
			get { return (int)(sizeBottomY.Meters + sizeWindowY.Meters + sizeTopY.Meters + sizeRoofY.Meters); }
		}
	}
}
