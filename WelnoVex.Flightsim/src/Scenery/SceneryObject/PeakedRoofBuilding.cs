using System;
using WelnoVex.Flightsim.Types;
using ProtoBuf;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Common;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    [Serializable]
    [ProtoContract]
    public class PeakedRoofBuilding : SceneryBase
    {
        /// <summary>
        /// ProtoMember numbers identify each field in stored protobuf data, so changing or reusing
        /// a number breaks reading data saved earlier; the numbers need not follow declaration
        /// order.
        /// </summary>
        [ProtoMember(1)]
        double scale = 0;
        [ProtoMember(2)]
        int bottomTexture = 0;
        [ProtoMember(3)]
        int roofTexture = 0;
        [ProtoMember(4)]
        int topTexture = 0;
        [ProtoMember(5)]
        int windowTexture = 0;
        [ProtoMember(6)]
        FSDimension sizeX;
        [ProtoMember(7)]
        FSDimension sizeZ;
        [ProtoMember(8)]
        FSDimension sizeBottomY;
        [ProtoMember(9)]
        FSDimension sizeWindowY;
        [ProtoMember(10)]
        FSDimension sizeTopY;
        [ProtoMember(11)]
        FSDimension sizeRoofY;
        [ProtoMember(12)]
        int textureIndexBottomX = 0;
        [ProtoMember(13)]
        int textureIndexBottomZ = 0;
        [ProtoMember(14)]
        int textureIndexWindowX = 0;
        [ProtoMember(15)]
        int textureIndexWindowY = 0;
        [ProtoMember(16)]
        int textureIndexWindowZ = 0;
        [ProtoMember(17)]
        int textureIndexTopX = 0;
        [ProtoMember(18)]
        int textureIndexTopZ = 0;
        [ProtoMember(19)]
        int textureIndexRoofX = 0;
        [ProtoMember(20)]
        int textureIndexRoofZ = 0;
        /// <summary>
        /// Tag 22 belongs to this field and tag 21 to roofType below, so the order of declaration
        /// differs from the tag order.
        /// </summary>
        [ProtoMember(22)]
        int textureIndexRoofY = 0;
        [ProtoMember(21)]
        BuildingRoof roofType = BuildingRoof.PEAKED;

        public PeakedRoofBuilding(string objectName, byte[] rawData, int offset, SceneryBase parent) 
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);
            if (rawData.Length > 1)
                Decompile(rawData);
        }

        /// <summary>
        /// Builds an empty building with the type name as its name, for objects made in code or
        /// rebuilt by a serializer.
        /// </summary>
        public PeakedRoofBuilding()
        {
            constructor(string.Empty);
        }
        /// <summary>
        /// An empty objectName falls back to the enum name, so the default name is
        /// "PeakedRoofBuilding".
        /// </summary>
        private void constructor(string objectName)
        {
            type = SceneryObjectType.PeakedRoofBuilding;
            if (objectName != string.Empty)
                name = objectName;
            else
                name = type.ToString();
            compiler = WelnoVex.Flightsim.Scenery.SceneryFile.FSCompiler.BGLComp;
        }
        
        /// <summary>
        /// Returns an empty string when skipCompile is set. Otherwise it writes a GenericBuilding
        /// element holding scale and the four texture ids, then a nested RectangularBuilding
        /// element with the roof type, sizes and texture indices.
        /// </summary>
        public override string Code(WelnoVex.Flightsim.Scenery.SceneryFile.FileType fileType)
        {
            if (skipCompile)
            {
                return string.Empty;
            }
            else
            {
                XmlCode buff = new XmlCode(false);
                buff.OpenElement("GenericBuilding");
                buff.Attribute("scale", scale, false);
                buff.Attribute("bottomTexture", bottomTexture, false);
                buff.Attribute("roofTexture", roofTexture, false);
                buff.Attribute("topTexture", topTexture, false);
                // windowTexture is written through CloseAttribute, after which the
                // RectangularBuilding child is opened inside GenericBuilding.
                buff.CloseAttribute("windowTexture", windowTexture);
                buff.OpenElement("RectangularBuilding");
                buff.Attribute("roofType", roofType.ToString(), false);
                // These sizes are cast to int, dropping any fraction (12.7 m is written as 12),
                // while sizeRoofY further down is written without the cast.
                buff.Attribute("sizeX", (int)sizeX.Meters, false);
                buff.Attribute("sizeZ", (int)sizeZ.Meters, false);
                buff.Attribute("sizeBottomY", (int)sizeBottomY.Meters, false);
                buff.Attribute("textureIndexBottomX", textureIndexBottomX, false);
                buff.Attribute("textureIndexBottomZ", textureIndexBottomZ, false);
                buff.Attribute("sizeWindowY", (int)sizeWindowY.Meters, false);
                buff.Attribute("textureIndexWindowX", textureIndexWindowX, false);
                buff.Attribute("textureIndexWindowY", textureIndexWindowY, false);
                buff.Attribute("textureIndexWindowZ", textureIndexWindowZ, false);
                buff.Attribute("sizeTopY", (int)sizeTopY.Meters, false);
                buff.Attribute("textureIndexTopX", textureIndexTopX, false);
                buff.Attribute("textureIndexTopZ", textureIndexTopZ, false);
                buff.Attribute("textureIndexRoofX", textureIndexRoofX, false);
                buff.Attribute("textureIndexRoofZ", textureIndexRoofZ, false);
                buff.Attribute("sizeRoofY", sizeRoofY.Meters, false);
                buff.CloseElement("textureIndexRoofY", TextureIndexRoofY);
                buff.CloseElement("GenericBuilding");
                return (buff.Output);
            }
        }


        /// <summary>
        /// Each field comes from a fixed offset, read in machine byte order by BitConverter. A
        /// float sits at 0, then unsigned 16-bit values every two bytes from offset 8 to 48. Bytes
        /// 4 to 7 are not read here, and an array shorter than 50 bytes makes BitConverter throw
        /// partway through.
        /// </summary>
        public override void Decompile(byte[] rawData)
        {
            base.Decompile(rawData);
            scale = BitConverter.ToSingle(rawData, 0);
            // Any 16-bit value is cast to BuildingRoof, even one that is not a named member.
            roofType = (BuildingRoof) BitConverter.ToUInt16(rawData, 8);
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
            textureIndexRoofY = BitConverter.ToUInt16(rawData, 48);
        }

        /// <summary>
        /// Fills 21 string slots in a fixed order and hands them to FSUtil.GetGnbPatternID, so slot
        /// positions and widths must stay aligned with that helper.
        /// </summary>
        public override string ObjectID()
        {
            string[] numbers = new string[21];
            // The type's enum value minus 2, written with at least one digit.
            numbers[0] = ((int)Type - 2).ToString("0");
            // Texture ids are padded to three digits, so 7 becomes "007"; ids above 999 produce
            // longer strings.
            numbers[1] = bottomTexture.ToString("000");
            numbers[2] = windowTexture.ToString("000");
            numbers[3] = topTexture.ToString("000");
            numbers[4] = roofTexture.ToString("000");
            // Slots 5 and 6 are fixed at "0000" here.
            numbers[5] = "0000";
            numbers[6] = "0000";
            // Texture indices are integer-divided by 64, so 130 gives 2 ("02") and anything from 0
            // to 63 gives "00".
            numbers[7] = (textureIndexBottomX / 64).ToString("00");
            numbers[8] = (textureIndexBottomZ / 64).ToString("00");
            numbers[9] = (textureIndexWindowX / 64).ToString("00");
            numbers[10] = (textureIndexWindowY / 64).ToString("00");
            numbers[11] = (textureIndexWindowZ / 64).ToString("00");
            numbers[12] = (textureIndexTopX / 64).ToString("00");
            numbers[13] = (textureIndexTopZ / 64).ToString("00");
            numbers[14] = (textureIndexRoofX / 64).ToString("00");
            // The roof Y index fills slot 15, ahead of the roof Z index in slot 16.
            numbers[15] = (textureIndexRoofY / 64).ToString("00");
            numbers[16] = (textureIndexRoofZ / 64).ToString("00");
            numbers[17] = "00";
            numbers[18] = "00";
            numbers[19] = "00";
            numbers[20] = "00";
            return (FSUtil.GetGnbPatternID(numbers));
        }

        #region properties

        /// <summary>
        /// Unlike the other size properties, this one keeps the fraction by returning Value as a
        /// double.
        /// </summary>
        public double SizeRoofY
        {
            get { return (sizeRoofY.Value); }
            set { sizeRoofY.Value = value; }
        }

        public int TextureIndexRoofY
        {
            get { return textureIndexRoofY; }
            set { textureIndexRoofY = (int) value; }
        }

        public double Scale
        {
            get { return (scale); }
            set { scale = value; }
        }

        public int BottomTexture
        {
            get { return (bottomTexture); }
            set { bottomTexture = (int) value; } 
        }
        public int RoofTexture
        {
            get { return (roofTexture); }
            set { roofTexture = (int) value; }  
        }

        public int TopTexture
        {
            get { return (topTexture); }
            set { topTexture = (int) value; }   
        }

        public int WindowTexture
        {
            get { return (windowTexture); }
            set { windowTexture = (int) value; }    
        }
        public int SizeX
        {
            get { return ((int)sizeX.Value); }
            set { sizeX.Value = value; }
        }
        public int SizeZ
        {
            get { return ((int)sizeZ.Value); }
            set { sizeZ.Value = value; }
        }
        public int SizeBottomY
        {
            get { return ((int)sizeBottomY.Value); }
            set { sizeBottomY.Value = value; }
        }
        public int TextureIndexBottomX
        {
            get { return (textureIndexBottomX); }
            set { textureIndexBottomX = (int) value; }
        }
        public int TextureIndexBottomZ
        {
            get { return (textureIndexBottomZ); }
            set { textureIndexBottomZ = (int) value; }
        }
        public int SizeWindowY
        {
            get { return ((int)sizeWindowY.Value); }
            set { sizeWindowY.Value = value; }
        }
        public int TextureIndexWindowX
        {
            get { return (textureIndexWindowX); }
            set { textureIndexWindowX = (int) value; }
        }
        public int TextureIndexWindowY
        {
            get { return (textureIndexWindowY); }
            set { textureIndexWindowY = (int) value; }
        }
        public int TextureIndexWindowZ
        {
            get { return (textureIndexWindowZ); }
            set { textureIndexWindowZ = (int) value; }
        }
        public int SizeTopY
        {
            get { return ((int)sizeTopY.Value); }
            set { sizeTopY.Value = value; }
        }
        public int TextureIndexTopX
        {
            get { return (textureIndexTopX); }
            set { textureIndexTopX = (int) value; }
        }
        public int TextureIndexTopZ
        {
            get { return (textureIndexTopZ); }
            set { textureIndexTopZ = (int) value; }
        }
        public int TextureIndexRoofX
        {
            get { return (textureIndexRoofX); }
            set { textureIndexRoofX = (int) value; }
        }
        public int TextureIndexRoofZ
        {
            get { return (textureIndexRoofZ); }
            set { textureIndexRoofZ = (int) value; }
        }
        public BuildingRoof RoofType
        {
            get { return (roofType); }
        }
        /// <summary>
        /// Sums the four layer heights in meters and truncates, so 4 + 10 + 3 + 2.5 = 19.5 gives
        /// 19.
        /// </summary>
        public int SizeY
        {
            get { return (int)(sizeBottomY.Meters + sizeWindowY.Meters + sizeTopY.Meters + sizeRoofY.Meters); }
        }
        #endregion
   } 
}
