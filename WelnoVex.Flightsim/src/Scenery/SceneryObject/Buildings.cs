using System;

using WelnoVex.Flightsim;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
	/// <summary>
	/// Building whose upper part has its own top footprint (sizeTopX, sizeTopZ), so it can narrow
	/// toward the roof; its Code output nests a PyramidalBuilding element inside GenericBuilding.
	/// </summary>
	[Serializable]
	[ProtoBuf.ProtoContractAttribute()]
	public class PyramidalBuilding : SceneryBase
	{
        #region variables

        [ProtoBuf.ProtoMemberAttribute( 1 )] private double scale = 1;
        [ProtoBuf.ProtoMemberAttribute( 2 )] private int bottomTexture;
        [ProtoBuf.ProtoMemberAttribute( 3 )] private int roofTexture;
        [ProtoBuf.ProtoMemberAttribute( 4 )] private int topTexture;
        [ProtoBuf.ProtoMemberAttribute( 5 )] private int windowTexture;
        [ProtoBuf.ProtoMemberAttribute( 6 )] private FSDimension sizeX;
        [ProtoBuf.ProtoMemberAttribute( 7 )] private FSDimension sizeZ;
        [ProtoBuf.ProtoMemberAttribute( 8 )] private FSDimension sizeTopX;
        [ProtoBuf.ProtoMemberAttribute( 9 )] private FSDimension sizeTopZ;
        [ProtoBuf.ProtoMemberAttribute( 10 )] private FSDimension sizeBottomY;
        [ProtoBuf.ProtoMemberAttribute( 11 )] private FSDimension sizeWindowY;
        [ProtoBuf.ProtoMemberAttribute( 12 )] private FSDimension sizeTopY;
        /// <summary>
        /// Texture index fields hold raw 16-bit values from the record; ObjectID divides each by 64
        /// before formatting.
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute( 13 )] private int textureIndexBottomX;
        [ProtoBuf.ProtoMemberAttribute( 14 )] private int textureIndexBottomZ;
        [ProtoBuf.ProtoMemberAttribute( 15 )] private int textureIndexWindowX;
        [ProtoBuf.ProtoMemberAttribute( 16 )] private int textureIndexWindowY;
        [ProtoBuf.ProtoMemberAttribute( 17 )] private int textureIndexWindowZ;
        [ProtoBuf.ProtoMemberAttribute( 18 )] private int textureIndexTopX;
        [ProtoBuf.ProtoMemberAttribute( 19 )] private int textureIndexTopZ;
        [ProtoBuf.ProtoMemberAttribute( 20 )] private int textureIndexRoofX;
        [ProtoBuf.ProtoMemberAttribute( 21 )] private int textureIndexRoofZ;

		#endregion

		public PyramidalBuilding(string objectName, byte[] rawData, int offset, SceneryBase parent)
		{
			this.parent = parent;

			this.offset = offset;
			this.constructor(objectName);

			if(rawData.Length > 1)
				this.Decompile(rawData);
		}

		public PyramidalBuilding()
		{
			this.constructor(String.Empty);
		}
            
		/// <summary>
		/// Shared by both constructors; it fixes the object type and BGLComp as the compiler and
		/// picks the display name.
		/// </summary>
		private void constructor(string objectName)
		{
			type = SceneryObjectType.PyramidalBuilding;

			// An empty objectName falls back to the enum member name, giving "PyramidalBuilding".
			if(objectName != String.Empty)
				name = objectName;
			else
				name = type.ToString();

			compiler = FSCompiler.BGLComp;
		}

		/// <summary>
		/// Returns an empty string when skipCompile is set. Otherwise it writes scale and the four
		/// texture numbers on the outer GenericBuilding element, then sizes and texture indices on
		/// the inner element; dimensions are written from their Meters values.
		/// </summary>
		public override string Code(FileType fileType)
		{
			if(skipCompile) return String.Empty;
			XmlCode code = new XmlCode(false);
			code.OpenElement("GenericBuilding");
			code.Attribute("scale", scale, false);
			code.Attribute("bottomTexture", bottomTexture, false);
			code.Attribute("roofTexture", roofTexture, false);
			code.Attribute("topTexture", topTexture, false);
			// windowTexture goes through CloseAttribute rather than Attribute as the last outer
			// attribute, before the inner element opens.
			code.CloseAttribute("windowTexture", this.windowTexture);
			code.OpenElement("PyramidalBuilding");
			code.Attribute("sizeX", sizeX.Meters, false);
			code.Attribute("sizeZ", sizeZ.Meters, false);
			code.Attribute("sizeTopX", sizeTopX.Meters, false);
			code.Attribute("sizeTopZ", sizeTopZ.Meters, false);
			code.Attribute("sizeBottomY", sizeBottomY.Meters, false);
			code.Attribute("textureIndexBottomX", textureIndexBottomX, false);
			code.Attribute("textureIndexBottomZ", textureIndexBottomZ, false);
			code.Attribute("sizeWindowY", sizeWindowY.Meters, false);
			code.Attribute("textureIndexWindowX", textureIndexWindowX, false);
			code.Attribute("textureIndexWindowY", textureIndexWindowY, false);
			code.Attribute("textureIndexWindowZ", textureIndexWindowZ, false);
			code.Attribute("sizeTopY", sizeTopY.Meters, false);
			code.Attribute("textureIndexTopX", textureIndexTopX, false);
			code.Attribute("textureIndexTopZ", textureIndexTopZ, false);
			code.Attribute("textureIndexRoofX", textureIndexRoofX, false);
			code.CloseElement("textureIndexRoofZ", this.textureIndexRoofZ);
			code.CloseElement("GenericBuilding");

			return code.Output;
		}

		/// <summary>
		/// Fixed layout: scale as a 4-byte float at offset 0, then 16-bit unsigned fields from
		/// offset 10 through 48. The array therefore needs at least 50 bytes, or BitConverter
		/// throws. Each field is read as 0 to 65535.
		/// </summary>
		public override void Decompile(byte[] rawData)
		{
			base.Decompile(rawData);

			// The 4-byte single is widened to the double field.
			scale = BitConverter.ToSingle(rawData, 0);
			sizeX.Meters = BitConverter.ToUInt16(rawData, 10);
			sizeZ.Meters = BitConverter.ToUInt16(rawData, 12);
			sizeTopX.Meters = BitConverter.ToUInt16(rawData, 14);
			sizeTopZ.Meters = BitConverter.ToUInt16(rawData, 16);
			bottomTexture = BitConverter.ToUInt16(rawData, 18);
			sizeBottomY.Meters = BitConverter.ToUInt16(rawData, 20);
			textureIndexBottomX = BitConverter.ToUInt16(rawData, 22);
			textureIndexBottomZ = BitConverter.ToUInt16(rawData, 24);
			windowTexture = BitConverter.ToUInt16(rawData, 26);
			sizeWindowY.Meters = BitConverter.ToUInt16(rawData, 28);
			textureIndexWindowX = BitConverter.ToUInt16(rawData, 30);
			textureIndexWindowY = BitConverter.ToUInt16(rawData, 32);
			textureIndexWindowZ = BitConverter.ToUInt16(rawData, 34);
			topTexture = BitConverter.ToUInt16(rawData, 36);
			sizeTopY.Meters = BitConverter.ToUInt16(rawData, 38);
			textureIndexTopX = BitConverter.ToUInt16(rawData, 40);
			textureIndexTopZ = BitConverter.ToUInt16(rawData, 42);
			roofTexture = BitConverter.ToUInt16(rawData, 44);
			textureIndexRoofX = BitConverter.ToUInt16(rawData, 46);
			textureIndexRoofZ = BitConverter.ToUInt16(rawData, 48);
		}

		/// <summary>
		/// Builds 21 fixed-width parts: the type code, four three-digit texture numbers, two "0000"
		/// fillers, nine texture indices scaled down by 64, and "00" fillers at 15 and 17 through
		/// 20. A texture number of 1000 or more prints with four digits and makes the string
		/// longer.
		/// </summary>
		public override string ObjectID()
		{
			string[] codeStr = new string[21];

			// The object type's enum value minus 2 is written as a single digit part.
			codeStr[0] = ((int)this.Type-2).ToString("0");
			codeStr[1] = bottomTexture.ToString("000");
			codeStr[2] = windowTexture.ToString("000");
			codeStr[3] = topTexture.ToString("000");
			codeStr[4] = roofTexture.ToString("000");
			codeStr[5] = "0000";
			codeStr[6] = "0000";
			// Integer division truncates, so a texture index of 130 gives 2 and is written "02";
			// anything below 64 becomes "00".
			codeStr[7] = (textureIndexBottomX / 64).ToString("00");
			codeStr[8] = (textureIndexBottomZ / 64).ToString("00");
			codeStr[9] = (textureIndexWindowX / 64).ToString("00");
			codeStr[10] = (textureIndexWindowY / 64).ToString("00");
			codeStr[11] = (textureIndexWindowZ / 64).ToString("00");
			codeStr[12] = (textureIndexTopX / 64).ToString("00");
			codeStr[13] = (textureIndexTopZ / 64).ToString("00");
			codeStr[14] = (textureIndexRoofX / 64).ToString("00");
			codeStr[15] = "00";
			codeStr[16] = (textureIndexRoofZ /64).ToString("00");
			codeStr[17] = "00";
			codeStr[18] = "00";
			codeStr[19] = "00";
			codeStr[20] = "00";

			// The ordered parts are handed to FSUtil.GetGnbPatternID, which produces the returned
			// identifier.
			return FSUtil.GetGnbPatternID(codeStr);
		}

		#region properties
		public double SizeX
		{
			get{ return sizeX.Value;}
			set{ sizeX.Value = value;}
		}
		public double SizeZ
		{
			get{ return sizeZ.Value;}
			set{ sizeZ.Value = value;}
		}
		public double SizeTopX
		{
			get{ return sizeTopX.Value;}
			set{ sizeTopX.Value = value;}
		}
		public double SizeTopZ
		{
			get{ return sizeTopZ.Value;}
			set{ sizeTopZ.Value = value;}
		}
		public int BottomTexture
		{
			get{ return bottomTexture;}
			set{ bottomTexture = value;}
		}
		public double SizeBottomY
		{
			get{ return sizeBottomY.Value;}
			set{ sizeBottomY.Value = value;}
		}
		public int TextureIndexBottomX
		{
			get{ return textureIndexBottomX;}
			set{ textureIndexBottomX = value;}
		}
		public int TextureIndexBottomZ
		{
			get{ return textureIndexBottomZ;}
			set{ textureIndexBottomZ = value;}
		}
		public int WindowTexture
		{
			get{ return windowTexture;}
			set{ windowTexture = value;}
		}
		public double SizeWindowY
		{
			get{ return sizeWindowY.Value;}
			set{ sizeWindowY.Value = value;}
		}
		public int TextureIndexWindowX
		{
			get{ return textureIndexWindowX;}
			set{ textureIndexWindowX = value;}
		}
		public int TextureIndexWindowY
		{
			get{ return textureIndexWindowY;}
			set{ textureIndexWindowY = value;}
		}
		public int TextureIndexWindowZ
		{
			get{ return textureIndexWindowZ;}
			set{ textureIndexWindowZ = value;}
		}
		public int TopTexture
		{
			get{ return topTexture;}
			set{ topTexture = value;}
		}
		public double SizeTopY
		{
			get{ return sizeTopY.Value;}
			set{ sizeTopY.Value = value;}
		}
		public int TextureIndexTopX
		{
			get{ return textureIndexTopX;}
			set{ textureIndexTopX = value;}
		}
		public int TextureIndexTopZ
		{
			get{ return textureIndexTopZ;}
			set{ textureIndexTopZ = value;}
		}
		public int RoofTexture
		{
			get{ return roofTexture;}
			set{ roofTexture = value;}
		}
		public int TextureIndexRoofX
		{
			get{ return textureIndexRoofX;}
			set{ textureIndexRoofX = value;}
		}
		public int TextureIndexRoofZ
		{
			get{ return textureIndexRoofZ;}
			set{ textureIndexRoofZ = value;}
		}
		public double Scale
		{
			get{ return scale;}
			set{ scale = value;}
		}
		/// <summary>
		/// Total height is the sum of the bottom, window and top heights in meters, truncated
		/// toward zero: 3.0 + 12.5 + 2.7 = 18.2 gives 18.
		/// </summary>
		public int SizeY
		{
			get{ return (int)(this.sizeBottomY.Meters + sizeWindowY.Meters + sizeTopY.Meters);}
		}
		#endregion
	}

	/// <summary>
	/// Rectangular building described by one footprint (sizeX, sizeZ) and a roofType; its Code
	/// output nests a RectangularBuilding element inside GenericBuilding.
	/// </summary>
	[Serializable]
	[ProtoBuf.ProtoContractAttribute()]
	public class FlatRoofBuilding : SceneryBase
	{
        #region variables

        [ProtoBuf.ProtoMemberAttribute( 1 )] private double scale;
        [ProtoBuf.ProtoMemberAttribute( 2 )] private int bottomTexture;
        [ProtoBuf.ProtoMemberAttribute( 3 )] private int roofTexture;
        [ProtoBuf.ProtoMemberAttribute( 4 )] private int topTexture;
        [ProtoBuf.ProtoMemberAttribute( 5 )] private int windowTexture;
        [ProtoBuf.ProtoMemberAttribute( 6 )] private FSDimension sizeX;
        [ProtoBuf.ProtoMemberAttribute( 7 )] private FSDimension sizeZ;
        [ProtoBuf.ProtoMemberAttribute( 8 )] private FSDimension sizeBottomY;
        [ProtoBuf.ProtoMemberAttribute( 9 )] private FSDimension sizeWindowY;
        [ProtoBuf.ProtoMemberAttribute( 10 )] private FSDimension sizeTopY;
        [ProtoBuf.ProtoMemberAttribute( 11 )] private int textureIndexBottomX;
        [ProtoBuf.ProtoMemberAttribute( 12 )] private int textureIndexBottomZ;
        [ProtoBuf.ProtoMemberAttribute( 13 )] private int textureIndexWindowX;
        [ProtoBuf.ProtoMemberAttribute( 14 )] private int textureIndexWindowY;
        [ProtoBuf.ProtoMemberAttribute( 15 )] private int textureIndexWindowZ;
        [ProtoBuf.ProtoMemberAttribute( 16 )] private int textureIndexTopX;
        [ProtoBuf.ProtoMemberAttribute( 17 )] private int textureIndexTopZ;
        [ProtoBuf.ProtoMemberAttribute( 18 )] private int textureIndexRoofX;
        [ProtoBuf.ProtoMemberAttribute( 19 )] private int textureIndexRoofZ;
        [ProtoBuf.ProtoMemberAttribute( 20 )] private BuildingRoof roofType = BuildingRoof.FLAT;

		#endregion

		public FlatRoofBuilding(string objectName, byte[] rawData, int offset, SceneryBase parent)
		{
			this.parent = parent;

			this.offset = offset;
			this.constructor(objectName);

			if(rawData.Length > 1)
				this.Decompile(rawData);
		}

		public FlatRoofBuilding()
		{
			this.constructor(String.Empty);
		}
            
		private void constructor(string objectName)
		{
			type = SceneryObjectType.FlatRoofBuilding;

			if(objectName != String.Empty)
				name = objectName;
			else
				name = type.ToString();

			compiler = FSCompiler.BGLComp;
		}

		public override string Code(FileType fileType)
		{
			if(skipCompile) return String.Empty;
			XmlCode code = new XmlCode(false);
			code.OpenElement("GenericBuilding");
			code.Attribute("scale", this.scale, false);
			code.Attribute("bottomTexture", bottomTexture, false);
			code.Attribute("roofTexture", roofTexture, false);
			code.Attribute("topTexture", topTexture, false);
			code.CloseAttribute("windowTexture", this.windowTexture);
			code.OpenElement("RectangularBuilding");
			// roofType is written as its enum name; a value with no named member prints as its
			// number.
			code.Attribute("roofType", this.RoofType.ToString(), false);
			code.Attribute("sizeX", this.sizeX.Meters, false);
			code.Attribute("sizeZ", this.sizeZ.Meters, false);
			code.Attribute("sizeBottomY", this.sizeBottomY.Meters, false);
			code.Attribute("textureIndexBottomX", this.textureIndexBottomX, false);
			code.Attribute("textureIndexBottomZ", this.textureIndexBottomZ, false);
			code.Attribute("sizeWindowY", this.sizeWindowY.Meters, false);
			code.Attribute("textureIndexWindowX", this.textureIndexWindowX, false);
			code.Attribute("textureIndexWindowY", this.textureIndexWindowY, false);
			code.Attribute("textureIndexWindowZ", this.textureIndexWindowZ, false);
			code.Attribute("sizeTopY", this.sizeTopY.Meters, false);
			code.Attribute("textureIndexTopX", this.textureIndexTopX, false);
			code.Attribute("textureIndexTopZ", this.textureIndexTopZ, false);
			code.Attribute("textureIndexRoofX", this.textureIndexRoofX, false);
			code.CloseElement("textureIndexRoofZ", this.textureIndexRoofZ);
			code.CloseElement("GenericBuilding");
			return code.Output;
		}

		/// <summary>
		/// Layout differs from the pyramidal record: scale at offset 0, roofType at 8, then 16-bit
		/// fields from 10 through 44 without the top footprint. The array must hold at least 46
		/// bytes.
		/// </summary>
		public override void Decompile(byte[] rawData)
		{
			base.Decompile(rawData);

			scale = BitConverter.ToSingle(rawData, 0);
			// The raw 16-bit value is cast to BuildingRoof without a range check, so unknown codes
			// are kept as they are.
			this.roofType = (BuildingRoof)BitConverter.ToUInt16(rawData, 8);
			this.sizeX.Meters = BitConverter.ToUInt16(rawData, 10);
			this.sizeZ.Meters = BitConverter.ToUInt16(rawData, 12);
			this.bottomTexture = BitConverter.ToUInt16(rawData, 14);
			this.sizeBottomY.Meters = BitConverter.ToUInt16(rawData, 16);
			this.textureIndexBottomX = BitConverter.ToUInt16(rawData, 18);
			this.textureIndexBottomZ = BitConverter.ToUInt16(rawData, 20);
			this.windowTexture = BitConverter.ToUInt16(rawData, 22);
			this.sizeWindowY.Meters = BitConverter.ToUInt16(rawData, 24);
			this.textureIndexWindowX = BitConverter.ToUInt16(rawData, 26);
			this.textureIndexWindowY = BitConverter.ToUInt16(rawData, 28);
			this.textureIndexWindowZ = BitConverter.ToUInt16(rawData, 30);
			this.topTexture = BitConverter.ToUInt16(rawData, 32);
			this.sizeTopY.Meters = BitConverter.ToUInt16(rawData, 34);
			this.textureIndexTopX = BitConverter.ToUInt16(rawData, 36);
			this.textureIndexTopZ = BitConverter.ToUInt16(rawData, 38);
			this.roofTexture = BitConverter.ToUInt16(rawData, 40);
			this.textureIndexRoofX = BitConverter.ToUInt16(rawData, 42);
			this.textureIndexRoofZ = BitConverter.ToUInt16(rawData, 44);
		}

		/// <summary>
		/// Same 21-part layout and divide-by-64 rule as the pyramidal ObjectID. Only the type code
		/// at position 0 separates the two shapes' identifiers.
		/// </summary>
		public override string ObjectID()
		{
			string[] codeStr = new string[21];

			codeStr[0] = ((int)this.Type-2).ToString("0");
			codeStr[1] = this.bottomTexture.ToString("000");
			codeStr[2] = this.windowTexture.ToString("000");
			codeStr[3] = this.topTexture.ToString("000");
			codeStr[4] = this.roofTexture.ToString("000");
			codeStr[5] = "0000";
			codeStr[6] = "0000";
			codeStr[7] = (this.textureIndexBottomX / 64).ToString("00");
			codeStr[8] = (this.textureIndexBottomZ / 64).ToString("00");
			codeStr[9] = (this.textureIndexWindowX / 64).ToString("00");
			codeStr[10] = (this.textureIndexWindowY / 64).ToString("00");
			codeStr[11] = (this.textureIndexWindowZ / 64).ToString("00");
			codeStr[12] = (this.textureIndexTopX / 64).ToString("00");
			codeStr[13] = (this.textureIndexTopZ / 64).ToString("00");
			codeStr[14] = (this.textureIndexRoofX / 64).ToString("00");
			codeStr[15] = "00";
			codeStr[16] = (this.textureIndexRoofZ /64).ToString("00");
			codeStr[17] = "00";
			codeStr[18] = "00";
			codeStr[19] = "00";
			codeStr[20] = "00";

			return FSUtil.GetGnbPatternID(codeStr);
		}

		#region properties

		public double Scale
		{
			get{ return scale;}
			set{ scale = value;}
		}
		public int BottomTexture
		{
			get{ return bottomTexture;}
			set{ bottomTexture = value;}
		}
		public int RoofTexture
		{
			get{ return roofTexture;}
			set{ roofTexture = value;}
		}
		public int TopTexture
		{
			get{ return topTexture;}
			set{ topTexture = value;}
		}
		public int WindowTexture
		{
			get{ return windowTexture;}
			set{ windowTexture = value;}
		}
		/// <summary>
		/// Unlike the pyramidal class, sizes are exposed as int, so a Value of 12.9 reads back as
		/// 12.
		/// </summary>
		public int SizeX
		{
			get{ return (int)sizeX.Value;}
			set{ sizeX.Value = value;}
		}
		public int SizeZ
		{
			get{ return (int)sizeZ.Value;}
			set{ sizeZ.Value = value;}
		}
		public int SizeBottomY
		{
			get{ return (int)sizeBottomY.Value;}
			set{ sizeBottomY.Value = value;}
		}
		public int TextureIndexBottomX
		{
			get{ return textureIndexBottomX;}
			set{ textureIndexBottomX = value;}
		}
		public int TextureIndexBottomZ
		{
			get{ return textureIndexBottomZ;}
			set{ textureIndexBottomZ = value;}
		}
		public int SizeWindowY
		{
			get{ return (int)sizeWindowY.Value;}
			set{ sizeWindowY.Value = value;}
		}
		public int TextureIndexWindowX
		{
			get{ return textureIndexWindowX;}
			set{ textureIndexWindowX = value;}
		}
		public int TextureIndexWindowY
		{
			get{ return textureIndexWindowY;}
			set{ textureIndexWindowY = value;}
		}
		public int TextureIndexWindowZ
		{
			get{ return textureIndexWindowZ;}
			set{ textureIndexWindowZ = value;}
		}
		public int SizeTopY
		{
			get{ return (int)sizeTopY.Value;}
			set{ sizeTopY.Value = value;}
		}
		public int TextureIndexTopX
		{
			get{ return textureIndexTopX;}
			set{ textureIndexTopX = value;}
		}
		public int TextureIndexTopZ
		{
			get{ return textureIndexTopZ;}
			set{ textureIndexTopZ = value;}
		}
		public int TextureIndexRoofX
		{
			get{ return textureIndexRoofX;}
			set{ textureIndexRoofX = value;}
		}
		public int TextureIndexRoofZ
		{
			get{ return textureIndexRoofZ;}
			set{ textureIndexRoofZ = value;}
		}
		public BuildingRoof RoofType
		{
			get{ return roofType;}
		}
		/// <summary>
		/// Same sum of the three height segments in meters as the pyramidal SizeY, truncated to
		/// int.
		/// </summary>
		public int SizeY
		{
			get{ return (int)(this.sizeBottomY.Meters + sizeWindowY.Meters + sizeTopY.Meters);}
		}
		#endregion
	}
}
