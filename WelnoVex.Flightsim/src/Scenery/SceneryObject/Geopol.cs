/*
 * Holds a geopol record of type boundary or coastline. The parser reads a packed flag word, a
 * bounding box and a run of vertex children. Code writes a Geopol element with a type attribute,
 * followed by each child's own XML in items order. The bounding box is exposed only through
 * read-only string properties and is not written by Code.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    using global::WelnoVex.Flightsim.Common;
    using global::WelnoVex.Flightsim.Enumerations;
    using global::WelnoVex.Flightsim.Scenery.SceneryFile;
    using global::WelnoVex.Flightsim.Types;
    using ProtoBuf;
    using System;
    using WelnoVex.Flightsim.Scenery;
    using WelnoVex.Flightsim.Helpers;
    using WelnoVex.General;

    [Serializable,ProtoContract]
    public class Geopol : SceneryBase
    {
        [ProtoMember(1)]
        private GeopolType geopolType;
        /// <summary>
        /// Set only while parsing. Code emits whatever is in items, so changing this value alone
        /// does not change the output.
        /// </summary>
        [ProtoMember(2)]
        private int vertexCount;
        [ProtoMember(3)]
        private FSLatitude minLatitude = new FSLatitude();
        [ProtoMember(4)]
        private FSLatitude maxLatitude = new FSLatitude();
        [ProtoMember(5)]
        private FSLongitude minLongitude = new FSLongitude();
        [ProtoMember(6)]
        private FSLongitude maxLongitude = new FSLongitude();

        public Geopol(string objectName, byte[] rawData, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            this.constructor(objectName);
            // An array of length 0 or 1 leaves the object unparsed, with the default type and
            // bounds.
            if (rawData.Length > 1) this.Decompile(rawData);
        }

        public Geopol()
        {
            this.constructor(string.Empty);
        }

        private void constructor(string objectName)
        {
            this.type = SceneryObjectType.Geopol;
            if (objectName != string.Empty) this.name = objectName;
            else this.name = this.type.ToString();
            this.compiler = FSCompiler.BGLComp;
            this.canCompile = true;

        }

        #region Public Methods
        public override string Code(WelnoVex.Flightsim.Scenery.SceneryFile.FileType fileType)
        {
            if (skipCompile) return string.Empty;
            var body = new XmlCode(false);
            body.OpenElement("Geopol");
            body.CloseAttribute("type", this.geopolType.ToString());
            // The children are emitted in list order inside the element; parsing fills them with
            // vertices.
            foreach (SceneryBase e in items)
            {
                body.Include(e.Code(fileType));
            } 

            body.CloseElement("Geopol");
            return body.Output;
        }

        public override void Decompile(byte[] rawData)
        {
            base.Decompile(rawData);
            // The 16-bit word at byte 6 packs the vertex count into its low bits and the type into
            // its top two bits.
            ushort flags = BitConverter.ToUInt16(rawData, 6);
            // Both fields are unsigned, so they are read through Bits2Int.
            this.vertexCount = BitMath.Bits2Int(flags, 0, 13);

            int geopolType = BitMath.Bits2Int(flags, 14, 15);
            // GeopolType numbers the type byte (byte 7, whose top two bits these are): 0x80 maps
            // to BOUNDARY; every other value becomes COASTLINE.
            if ((GeopolType)(geopolType << 6) == GeopolType.BOUNDARY)
            {
                this.geopolType = GeopolType.BOUNDARY;
            }
            else { this.geopolType = GeopolType.COASTLINE; }

            // Longitude comes before latitude in each pair: min longitude at 8, min latitude at
            // 12, max longitude at 16, max latitude at 20.
            this.minLongitude.Bgl = BitConverter.ToInt32(rawData, 8);
            this.minLatitude.Bgl = BitConverter.ToInt32(rawData, 12);
            this.maxLongitude.Bgl = BitConverter.ToInt32(rawData, 16);
            this.maxLatitude.Bgl = BitConverter.ToInt32(rawData, 20);

            // Vertices follow the 24-byte header at 8 bytes apiece, so three vertices sit at 24,
            // 32 and 40 and end at 48.
            int vertexOffset = 24;
            for (int i = 0; i < this.vertexCount; i++)
            {
                SceneryBase element = ObjectFactory.New(SceneryObjectType.Vertex,
                    "", ByteArray.Get(rawData, vertexOffset, 8), this.offset + vertexOffset, this);
                items.Add(element);
                vertexOffset += 8;
            }
        }
        #endregion
        public GeopolType GeopolType
        {
            get { return this.geopolType; }
            set { this.geopolType = value; }
        }
        public string MinLatitude
        {
            get { return this.minLatitude.Value; }
        }
        public string MaxLatitude
        {
            get { return this.maxLatitude.Value; }
        }
        public string MinLongitude
        {
            get { return this.minLongitude.Value; }
        }
        public string MaxLongitude
        {
            get { return this.maxLongitude.Value; }
        }
    }
}
