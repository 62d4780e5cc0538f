/*
 * Models an extrusion bridge scenery record. The byte parser fills the header fields and creates
 * child objects for two altitude samples, the polyline placements and the polyline points. Code
 * turns those fields and children back into an ExtrusionBridge XML element. The children sit in
 * the inherited items list, so Code has to sort them by type to rebuild the three list elements.
 * The parsing constructor stores parent and offset before parsing, because each child's offset is
 * computed from this.offset.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    using WelnoVex.Flightsim.Common;
    using WelnoVex.Flightsim.Enumerations;
    using WelnoVex.Flightsim.Helpers;
    using WelnoVex.Flightsim.Scenery.SceneryFile;
    using WelnoVex.Flightsim.Types;
    using ProtoBuf;
    using System;
    using WelnoVex.Flightsim.Scenery;
    using WelnoVex.General;
    
    [Serializable, ProtoContract]
    public class ExtrusionBridge : SceneryBase
    {
        [ProtoMember(1)]
        private ImageComplexity imageComplexity;
        [ProtoMember(2)]
        private FSDimension roadWidth;
        [ProtoMember(3)]
        private Guid extrusionProfile;
        [ProtoMember(4)]
        private Guid materialSet;
        [ProtoMember(5)]
        private float probability;
        [ProtoMember(6)]
        private bool suppressPlatform;
        
        /// <summary>
        /// Scratch reference reused for each child created while parsing. After parsing it holds
        /// only the last child added; all of the children are kept in items.
        /// </summary>
        [ProtoMember(7)]
        private SceneryBase element = new SceneryBase();

        /// <summary>
        /// Read from a single byte, so there can be at most 255 placements; pointCount comes from a
        /// 16-bit value.
        /// </summary>
        [ProtoMember(8)]
        private int placementCount;
        [ProtoMember(9)]
        private int pointCount;

        #region Constructors

        public ExtrusionBridge(string objectName, byte[] rawData, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            this.constructor(objectName);
            // An array of length 0 or 1 skips parsing and leaves the defaults set by constructor.
            if (rawData.Length > 1) this.Decompile(rawData);
        }

        public ExtrusionBridge()
        {
            this.constructor(string.Empty);
        }
        #endregion

        private void constructor(string objectName)
        {
            this.type = SceneryObjectType.ExtrusionBridge;
            // An empty name falls back to the enum name, so a new object is labelled
            // ExtrusionBridge.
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
            var alts = new XmlCode(false);
            var polyPT = new XmlCode(false);
            var polyPO = new XmlCode(false);

            // Children are buffered by type so each list is written whole, in the fixed order
            // altitude samples, points, placements, whatever order items holds them in. Children
            // of any other type are dropped.
            foreach (SceneryBase item in items)
            {
                var code = item.Code(fileType);
                switch (item.Type)
                {
                    case SceneryObjectType.AltitudeSampleLocation:
                        alts.Include(code);
                        break;
                    case SceneryObjectType.PolylineObjectPlacement:
                        polyPO.Include(code);
                        break;
                    case SceneryObjectType.PolylinePoint:
                        polyPT.Include(code);
                        break;
                }
            }
            body.OpenElement("ExtrusionBridge");

            // Only the SDE file type carries the inherited base markup inside the element.
            if (fileType == WelnoVex.Flightsim.Scenery.SceneryFile.FileType.SDE)
            {
                body.Include(base.Code(fileType));
            }
            // The doubled braces escape to literal braces, so each GUID attribute is written
            // wrapped in { and }.
            body.Attribute("instanceId", String.Format("{{{0}}}", instanceID.ToString()), false);
            body.Attribute("imageComplexity",imageComplexity.ToString(), false);
            body.Attribute ("probability",probability, false);
            // Written in upper case as TRUE or FALSE.
            body.Attribute("suppressPlatform", suppressPlatform.ToString().ToUpper(), false);
            body.Attribute ("roadWidth",roadWidth.Meters,true);
            body.Attribute("extrusionProfile",String.Format("{{{0}}}",extrusionProfile.ToString()), false);
            // materialSet goes through CloseAttribute so that the list elements included
            // afterwards sit inside ExtrusionBridge.
            body.CloseAttribute("materialSet", String.Format("{{{0}}}", materialSet.ToString()));

            // An empty list is left out rather than written as an empty element.
            if (alts.Output.Length > 0)
            {
                body.Include("<AltitudeSampleLocationList>");
                body.Include(alts.Output);
                body.CloseElement("AltitudeSampleLocationList");
            }

            if (polyPT.Output.Length > 0)
            {
                body.Include("<PolylinePointList>");
                body.Include(polyPT.Output);
                body.CloseElement("PolylinePointList");
            }

            if (polyPO.Output.Length > 0)
            {
                body.Include("<PolylineObjectPlacementList>");
                body.Include(polyPO.Output);
                body.CloseElement("PolylineObjectPlacementList");
            }

            body.CloseElement("ExtrusionBridge");

            return body.Output;
        }

        public override void Decompile(byte[] rawData)
        {
            base.Decompile(rawData);
            // Fixed header layout: complexity at 24, three 16-byte GUIDs at 28, 44 and 60, two
            // 12-byte altitude samples at 76 and 88, road width and probability as floats at 100
            // and 104, the flag byte at 108, and the counts at 109 and 110.
            this.imageComplexity = (ImageComplexity)BitConverter.ToInt16(rawData, 24);
            this.instanceID = new Guid(ByteArray.Get(rawData, 28, 16));
            this.extrusionProfile = new Guid(ByteArray.Get(rawData, 44, 16));
            this.materialSet = new Guid(ByteArray.Get(rawData, 60, 16));
            this.roadWidth.Meters = BitConverter.ToSingle(rawData, 100);
            this.probability = BitConverter.ToSingle(rawData, 104);
            // Only the value 0x02 sets the flag; any other byte leaves it as it was.
            if (rawData[108] == 0x02) suppressPlatform = true;
            // Each child gets this.offset plus its position inside rawData, so its offset is on
            // the same footing as this object's and not relative to rawData.
            element = ObjectFactory.New(SceneryObjectType.AltitudeSampleLocation,
                "", ByteArray.Get(rawData, 76, 12), this.offset + 76, this);
            items.Add(element);

            element = ObjectFactory.New(SceneryObjectType.AltitudeSampleLocation,
                "", ByteArray.Get(rawData, 88, 12), this.offset + 88, this);
            items.Add(element);

            this.placementCount = rawData[109];
            this.pointCount = BitConverter.ToInt16(rawData, 110);
            // The running read position starts just after the fixed header.
            int readOffset = 112;
            // Placements come first at 16 bytes each, then points at 12 bytes each. With 2
            // placements and 3 points, the placements start at 112 and 128, the points at 144, 156
            // and 168, and the data ends at 180.
            for (var i = 0; i < this.placementCount; i++)
            {
                element = ObjectFactory.New(SceneryObjectType.PolylineObjectPlacement,
                    "", ByteArray.Get(rawData, readOffset, 16), this.offset + readOffset, this);
                readOffset += 16;
                items.Add(element);
            }
            for (var i = 0; i < this.pointCount; i++)
            {
                element = ObjectFactory.New(SceneryObjectType.PolylinePoint,
                    "", ByteArray.Get(rawData, readOffset, 12), this.offset + readOffset, this);
                readOffset += 12;
                items.Add(element);
            }
        }


        #endregion

        public ImageComplexity ImageComplexity
        {
            get { return this.imageComplexity; }
            set { this.imageComplexity = value; }
        }
        /// <summary>
        /// Exposes roadWidth.Value, while Code and the parser use roadWidth.Meters.
        /// </summary>
        public double RoadWidth
        {
            get { return this.roadWidth.Value; }
            set { this.roadWidth.Value = value; }
        }
        public Guid ExtrusionProfile
        {
            get { return this.extrusionProfile; }
            set { this.extrusionProfile = value; }
        }
        public Guid MaterialSet
        {
            get { return this.materialSet; }
            set { this.materialSet = value; }
        }
        public float Probability
        {
            get { return this.probability; }
            set { this.probability = value; }
        }
        public bool SuppressPlatform
        {
            get { return this.suppressPlatform; }
            set { this.suppressPlatform = value; }
        }
    }
}
