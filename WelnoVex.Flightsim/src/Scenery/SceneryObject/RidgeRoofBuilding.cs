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
    public class RidgeRoofBuilding : SceneryBase
    {
        /// <summary>
        /// ProtoMember numbers are the field identities in stored protobuf data; keep each number
        /// fixed and never reuse one, even though they are declared out of order here.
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
        /// Tags 22 to 24 hold the gable data, which the peaked-roof building does not have, while
        /// tag 21 stays on roofType.
        /// </summary>
        [ProtoMember(22)]
        int textureIndexGableY = 0;
        [ProtoMember(23)]
        int gableTexture = 0;
        [ProtoMember(24)]
        int textureIndexGableZ = 0;
        [ProtoMember(21)]
        BuildingRoof roofType = BuildingRoof.RIDGE;

        public RidgeRoofBuilding(string objectName, byte[] rawData, int offset, SceneryBase parent) 
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);
            if (rawData.Length > 1)
                Decompile(rawData);
        }

        /// <summary>
        /// Creates an undecoded building named after its type.
        /// </summary>
        public RidgeRoofBuilding()
        {
            constructor(string.Empty);
        }
        /// <summary>
        /// Falls back to the enum name "RidgeRoofBuilding" when no name is given, and marks the
        /// object for the BGLComp compiler.
        /// </summary>
        private void constructor(string objectName)
        {
            type = SceneryObjectType.RidgeRoofBuilding;
            if (objectName != string.Empty)
                name = objectName;
            else
                name = type.ToString();           
            compiler = WelnoVex.Flightsim.Scenery.SceneryFile.FSCompiler.BGLComp;
        }

        /// <summary>
        /// Returns an empty string when skipCompile is set. Otherwise it writes a GenericBuilding
        /// element with scale and four texture ids, then a RectangularBuilding child with roof
        /// type, sizes, face indices and the gable values.
        /// </summary>
        public override string Code(WelnoVex.Flightsim.Scenery.SceneryFile.FileType fileType)
        {
            if (skipCompile)
            {
                return string.Empty;
            }
            else
            {
                // Built with the parameterless XmlCode constructor rather than the false flag
                // given in the peaked-roof version.
                XmlCode buff = new XmlCode();
                buff.OpenElement("GenericBuilding");
                buff.Attribute("scale", scale, false);
                buff.Attribute("bottomTexture", bottomTexture, false);
                buff.Attribute("roofTexture", roofTexture, false);
                buff.Attribute("topTexture", topTexture, false);
                // windowTexture is the last attribute written through CloseAttribute before the
                // RectangularBuilding child starts.
                buff.CloseAttribute("windowTexture", windowTexture);
                buff.OpenElement("RectangularBuilding");
                buff.Attribute("roofType", roofType.ToString(), false);
                // Sizes are passed as Meters without an int cast, so fractional meters reach the
                // XML unchanged.
                buff.Attribute("sizeX", sizeX.Meters, false);
                buff.Attribute("sizeZ", sizeZ.Meters, false);
                buff.Attribute("sizeBottomY", sizeBottomY.Meters, false);
                buff.Attribute("textureIndexBottomX", textureIndexBottomX, false);
                buff.Attribute("textureIndexBottomZ", textureIndexBottomZ, false);
                buff.Attribute("sizeWindowY", sizeWindowY.Meters, false);
                buff.Attribute("textureIndexWindowX", textureIndexWindowX, false);
                buff.Attribute("textureIndexWindowY", textureIndexWindowY, false);
                buff.Attribute("textureIndexWindowZ", textureIndexWindowZ, false);
                buff.Attribute("sizeTopY", sizeTopY.Meters, false);
                buff.Attribute("textureIndexTopX", textureIndexTopX, false);
                buff.Attribute("textureIndexTopZ", textureIndexTopZ, false);
                buff.Attribute("textureIndexRoofX", textureIndexRoofX, false);
                buff.Attribute("textureIndexRoofZ", textureIndexRoofZ, false);
                buff.Attribute("sizeRoofY", sizeRoofY.Meters, false);
                // Gable values come after sizeRoofY, and textureIndexGableZ is the final attribute
                // of RectangularBuilding.
                buff.Attribute("gableTexture", gableTexture, false);
                buff.Attribute("textureIndexGableY", textureIndexGableY, false);
                buff.CloseElement("textureIndexGableZ", textureIndexGableZ);
                buff.CloseElement("GenericBuilding");
                return (buff.Output);
            }
        }


        public override void Decompile(byte[] rawData)
        {
            base.Decompile(rawData);
            scale = BitConverter.ToSingle(rawData, 0);
            // The raw 16-bit value becomes the roof type even if BuildingRoof has no member for
            // it.
            roofType = (BuildingRoof)BitConverter.ToUInt16(rawData, 8);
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
            sizeRoofY.Meters = BitConverter.ToUInt16(rawData, 46);
            textureIndexGableY = BitConverter.ToUInt16(rawData, 48);
            gableTexture = BitConverter.ToUInt16(rawData, 50);
            textureIndexGableZ = BitConverter.ToUInt16(rawData, 52);
        }

        /// <summary>
        /// Builds the 21 slots passed to FSUtil.GetGnbPatternID. The layout matches the peaked-roof
        /// building except that slot 5 holds the gable texture, slot 15 is fixed at "00", and slots
        /// 17 and 18 carry the gable indices.
        /// </summary>
        public override string ObjectID()
        {
            string[] numbers = new string[21];
            // Enum value of the type minus 2, written with at least one digit.
            numbers[0] = ((int)Type - 2).ToString("0");
            // Three-digit zero padding, for example 45 becomes "045".
            numbers[1] = bottomTexture.ToString("000");
            numbers[2] = windowTexture.ToString("000");
            numbers[3] = topTexture.ToString("000");
            numbers[4] = roofTexture.ToString("000");
            // The gable texture takes four digits, so 12 becomes "0012", unlike the three used for
            // the other textures.
            numbers[5] = gableTexture.ToString("0000");
            numbers[6] = "0000";
            // Each face index is integer-divided by 64: 200 gives 3 ("03"), and 0 to 63 give "00".
            numbers[7] = (textureIndexBottomX / 64).ToString("00");
            numbers[8] = (textureIndexBottomZ / 64).ToString("00");
            numbers[9] = (textureIndexWindowX / 64).ToString("00");
            numbers[10] = (textureIndexWindowY / 64).ToString("00");
            numbers[11] = (textureIndexWindowZ / 64).ToString("00");
            numbers[12] = (textureIndexTopX / 64).ToString("00");
            numbers[13] = (textureIndexTopZ / 64).ToString("00");
            numbers[14] = (textureIndexRoofX / 64).ToString("00");
            // This ridge roof has no roof Y index, so slot 15 stays "00".
            numbers[15] = "00";
            numbers[16] = (textureIndexRoofZ / 64).ToString("00");
            // Gable indices use the same divide-by-64 rule, for example 128 gives "02".
            numbers[17] = (textureIndexGableY / 64).ToString("00");
            numbers[18] = (textureIndexGableZ / 64).ToString("00");
            numbers[19] = "00";
            numbers[20] = "00";
            return (FSUtil.GetGnbPatternID(numbers));
        }

        #region properties
 
        /// <summary>
        /// Returns the roof height as a double with its fraction, while the other size properties
        /// truncate to int.
        /// </summary>
        public double SizeRoofY
        {
            get { return (sizeRoofY.Value); }
            set { sizeRoofY.Value = value; }
        }

        public int TextureIndexGableY
        {
            get { return (textureIndexGableY); }
            set { textureIndexGableY = (int) value; }
        }
        /// <summary>
        /// The only setter here that assigns its value without a cast, which changes nothing for an
        /// int.
        /// </summary>
        public int GableTexture
        {
            get { return (gableTexture); }
            set { gableTexture = value; }
        }
        public int TextureIndexGableZ
        {
            get { return (textureIndexGableZ); }
            set { textureIndexGableZ = (int) value; }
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
        /// <summary>
        /// Getter truncates the dimension's Value to int, so 15.9 reads back as 15.
        /// </summary>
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
        /// Adds the four layer heights in meters, then truncates: 3 + 9 + 2 + 4.6 = 18.6 gives 18.
        /// </summary>
        public int SizeY
        {
            get { return ((int) (sizeBottomY.Meters + sizeWindowY.Meters + sizeTopY.Meters + sizeRoofY.Meters)); }
        }
        #endregion
   } 
}
