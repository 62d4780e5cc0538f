using System;
using System.Collections;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using System.Drawing;
using ProtoBuf;
namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
    [Serializable]
    [ProtoContract]
    public class ApronEdgeLightCollection : SceneryBase
    {
        /// <summary>
        /// Color goes through protobuf as its packed ARGB Int32 in field 2, converted to and from
        /// lightsColor by this property.
        /// </summary>
        [ProtoMember(2, DataFormat=DataFormat.FixedSize)]
        private Int32 colorSerialized 
        {
            get
            {
                return lightsColor.ToArgb();
            }
            set
            {
                lightsColor = Color.FromArgb(value);
            }
        }
        [ProtoMember(1)]
        private Single brightness = 1.0f;
        private Color lightsColor = Color.Blue;
        [ProtoMember(3)]
        private Single separation = 60.96f;

        #region Constructors
        public ApronEdgeLightCollection(String objectName, Byte[] rawData, int offset, SceneryBase parent)
            : base()
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);
            // A raw array of one byte or fewer skips decoding and keeps the defaults; a null array
            // throws on Length.
            if (rawData.Length > 1)
                Decompile(rawData);
        }

        public ApronEdgeLightCollection()
            : base()
        {
            constructor(String.Empty);
        }

        private void constructor(String objectName)
        {
            type = WelnoVex.Flightsim.Enumerations.SceneryObjectType.ApronEdgeLights;
            if (objectName != String.Empty)
                name = objectName;
            else
                name = type.ToString();
            compiler = FSCompiler.BGLComp;
        }
        #endregion

        #region Compilation
        public override String Code(FileType fileType)
        {
            if (skipCompile)
                return String.Empty;
            XmlCode x = new XmlCode(false);
            x.Include("<ApronEdgeLights>");
            foreach (SceneryBase item in items)
            {
                x.Include(item.Code(fileType));
            }
            x.CloseElement("ApronEdgeLights");
            return x.Output;
        }
        #endregion

        #region Decompilation
        public override void Decompile(Byte[] rawData)
        {
            base.Decompile(rawData);
            // Counts are Int16 at offsets 8 and 10. With fewer than two vertices the method
            // returns here, so colour and brightness keep their defaults and no children or grid
            // properties are added.
            Int32 vertexCount = BitConverter.ToInt16(rawData, 8);
            // if 1 vertext or less -  overall vertices value = 0
            if (vertexCount < 2)
                return;
            Int32 edgeCount = BitConverter.ToInt16(rawData, 10);
            Int32 colorB = rawData[12];
            Int32 colorG = rawData[13];
            Int32 colorR = rawData[14];
            Int32 colorA = rawData[15];
            // The four colour bytes are stored as blue, green, red, alpha.
            lightsColor = Color.FromArgb(colorA, colorR, colorG, colorB);
            brightness = BitConverter.ToSingle(rawData, 16);
            // The vertex table starts at byte 24 with 8 bytes per vertex, so vertex i is at 24 +
            // 8i.
            Int32 pos = 24;
            ArrayList vertexList = new ArrayList(vertexCount);
            for (Int32 i = 0; i < vertexCount; i++, pos += 8)
            {
                SceneryBase vertex = ObjectFactory.New(SceneryObjectType.Vertex, "Vertex " + i.ToString("000"), ByteArray.Get(rawData, pos, 8), offset + pos, this);
                vertex.Comment = "Vertex " + i.ToString("000");
                vertexList.Add(vertex);
            }
            // Builds strings by chaining edges: last holds the end vertex of the open string,
            // which is seeded with vertices 0 and 1 as its first edge.
            Int32 end = 0;
            Int32 next = 0;
            Int32 last = 1;
            ArrayList vertices = new ArrayList();
            vertices.Add(vertexList[0]);
            vertices.Add(vertexList[1]);
            // The edge table follows the vertices, 8 bytes per edge, with its two vertex indices
            // as Int16 at +4 and +6. Its first record is not read, the seed standing in for it, so
            // the loop runs edgeCount - 1 times.
            pos = 24 + vertexCount * 8;
            pos += 8;
            for (Int32 i = 0; i < edgeCount - 1; i++, pos += 8)
            {
                end = BitConverter.ToInt16(rawData, pos + 4);
                next = BitConverter.ToInt16(rawData, pos + 6);
                // Trace with edges 0-1, 1-2, 2-3, 5-6: 1-2 and 2-3 extend the string to 0,1,2,3.
                // Edge 5-6 starts at 5, not 3, so 0,1,2,3 becomes one EdgeLights and a new string
                // 5,6 begins.
                if (end == last)
                {
                    last = next;
                    vertices.Add(vertexList[next]);
                }
                else
                {
                    EdgeLights portionString = new EdgeLights("", ByteArray.Empty, 0, this);
                    portionString.AddVertexList(vertices);
                    items.Add(portionString);
                    last = next;
                    vertices.Clear();
                    vertices.Add(vertexList[end]);
                    vertices.Add(vertexList[next]);
                }
            }
            // The string still open after the loop is always flushed, so any record with two or
            // more vertices yields at least one EdgeLights.
            EdgeLights portionStr = new EdgeLights("", ByteArray.Empty, 0, this);
            portionStr.AddVertexList(vertices);
            items.Add(portionStr);
            //--- the data to edit in the property grid
            AddBglProperty("id", 0, DataType.Word, bglID.ToString("X"));
            AddBglProperty("size", 2, DataType.DWord, RecordSize.ToString());
            AddBglProperty("unknown1", 6, DataType.Word, "??");
            AddBglProperty("vertexCount", 8, DataType.Word, vertexCount.ToString());
            AddBglProperty("edgeCount", 10, DataType.Word, edgeCount.ToString());
            //--- separate out the light color (as if was read)
            AddBglProperty("colorB", 12, DataType.Byte, colorB.ToString());
            AddBglProperty("colorR", 13, DataType.Byte, colorR.ToString());
            AddBglProperty("colorG", 14, DataType.Byte, colorG.ToString());
            AddBglProperty("colorA", 15, DataType.Byte, colorA.ToString());
            AddBglProperty("lightIntensity", 16, DataType.Float, brightness.ToString());
            AddBglProperty("unknown2", 20, DataType.Float, "??");
        }
        #endregion

        #region EdgeLight Collection Specific Properties
        public Single Brightness
        {
            get { return brightness; }
            set { brightness = value; }
        }

        public Color LightsColor
        {
            get { return lightsColor; }
            set { lightsColor = value; }
        }

        public Single Separation
        {
            get { return separation; }
            set { separation = value; }
        }
        #endregion

    }
}
