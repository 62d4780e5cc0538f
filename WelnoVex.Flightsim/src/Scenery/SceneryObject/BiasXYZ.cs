/*
 * Orders scenery objects for sorting and models a BGLComp bias element that holds three offsets.
 * SceneryObjectComparer fits the non-generic IComparer interface onto SceneryBase.CompareTo and
 * passes along the mode chosen through CompareType, so callers set CompareType before sorting.
 * BiasXYZ keeps X, Y and Z as FSDimension values, which protobuf-net serializes under tags 1 to 3.
 * It exposes them as plain doubles grouped for a property grid, and writes them in meters as a
 * BiasXYZ XML element unless skipCompile is set.
 */
using System;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Types;
using ProtoBuf;
using System.ComponentModel;
using System.Collections;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    public class SceneryObjectComparer: IComparer
    {
        /// <summary>
        /// Holds Alpha, the first enum member, until CompareType is assigned.
        /// </summary>
        private SceneryObjectComparer.ComparisonType comparisonType;

        public enum ComparisonType
        {
            Alpha,
            Offset
        }

        /// <summary>
        /// Both arguments must be SceneryBase instances. Any other type raises ArgumentException
        /// before any comparison runs, and so does null, because the is test is false for null.
        /// </summary>
        public Int32 Compare( Object x, Object y )
        {
            SceneryBase alpha;
            if (x is SceneryBase)
                alpha = x as SceneryBase;
            else
                throw new ArgumentException("Object is not of type SceneryBase");

            SceneryBase beta;
            if (y is SceneryBase)
                beta = y as SceneryBase;
            else
                throw new ArgumentException("Object is not of type SceneryBase");

            // SceneryBase.CompareTo decides the order for the current mode; this method only
            // checks the types and forwards the call.
            return alpha.CompareTo(beta, this.comparisonType);
        }

        public ComparisonType CompareType
        {
            get
            {
                return this.comparisonType;
            }
            set
            {
                this.comparisonType = value;
            }
        }
    }


    [Serializable()]
    [ProtoContract]
    public class BiasXYZ : SceneryBase
    {
        #region Declarations

        /// <summary>
        /// Protobuf tag numbers identify fields in stored data, so renumbering them stops objects
        /// serialized earlier from reading back into the same fields.
        /// </summary>
        [ProtoMember(1)]
        private FSDimension biasX;
        [ProtoMember(2)]
        private FSDimension biasY;
        [ProtoMember(3)]
        private FSDimension biasZ;

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor used when a new instance of a BIASXYZ is created.
        /// </summary>
        public BiasXYZ( string objectName, byte[] rawData, int offset, SceneryBase parent )
        {
            // Only parent and offset are taken from the arguments here; the setup shared with the
            // parameterless constructor is done by constructor.
            this.parent = parent;
            this.offset = offset;
            this.constructor(objectName);
        }

        /// <summary>
        /// Constructor used when a new instance of a BIASXYZ is created.
        /// </summary>
        public BiasXYZ()
        {
            this.constructor(string.Empty);
        }

        private void constructor(string objectName)
        {
            this.type = SceneryObjectType.BiasXYZ;
            // An empty objectName falls back to the enum name, so new BiasXYZ() is named
            // "BiasXYZ". A null name does not equal string.Empty and is stored as null.
            if (objectName != string.Empty) this.name = objectName; else this.name = this.type.ToString();
            this.compiler = FSCompiler.BGLComp;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The property reads and writes the FSDimension's Value, while Code writes its Meters, so
        /// the two are separate members of the same dimension.
        /// </summary>
        [Category("Dimensions")]
        public double BiasX
        {
            get
            {
                return this.biasX.Value;
            }
            set
            {
                this.biasX.Value = value;
            }
        }

        [Category("Dimensions")]
        public double BiasY
        {
            get
            {
                return this.biasY.Value;
            }
            set
            {
                this.biasY.Value = value;
            }
        }

        [Category("Dimensions")]
        public double BiasZ
        {
            get
            {
                return this.biasZ.Value;
            }
            set
            {
                this.biasZ.Value= value;
            }
        }
        #endregion

        #region Methods
        public override string Code(FileType fileType)
        {
            // A skipped object adds nothing to the generated source.
            if (this.skipCompile)
                return string.Empty;
            else
            {
                XmlCode xml = new XmlCode(false);
                xml.OpenElement("BiasXYZ");
                // biasX and biasY go through Attribute with a false flag, while biasZ is passed to
                // CloseElement. Keep this order so that the closing call comes last.
                xml.Attribute("biasX", this.biasX.Meters, false);
                xml.Attribute("biasY", this.biasY.Meters, false);
                xml.CloseElement("biasZ", this.biasZ.Meters);
                return xml.Output;
            }
        }

        public override void Decompile(byte[] rawData)
        {
            base.Decompile(rawData);
        }
        #endregion

    }
}
