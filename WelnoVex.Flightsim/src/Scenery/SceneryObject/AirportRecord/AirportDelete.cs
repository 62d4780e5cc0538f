/*
 * Models an airport deletion record as a set of on/off flags, each selecting one kind of airport
 * element to remove. The flags are filled either by parsing a raw record, where they sit in one
 * 16-bit word at byte offset 6, or through the public properties. Code then turns them back into a
 * DeleteAirport XML element. Parsing also registers each field with AddBglProperty, giving its
 * byte offset, data type and bit range. The version string passed in decides whether the four
 * extra flags and the three trailing count bytes are read.
 */
#region Using Directives

using System;
using System.ComponentModel;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.General;

#endregion Using Directives

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
    [ProtoBuf.ProtoContract]
    [Serializable]
    public class AirportDelete : SceneryBase
    {
        #region Global Variables

        /// <summary>
        /// ProtoMember tags 1 to 12 identify these fields in the protobuf stream, so renumbering
        /// them stops earlier serialized data from loading into the right fields.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        private bool deleteApproaches;
        [ProtoBuf.ProtoMember(2)]
        private bool deleteApronLights;
        [ProtoBuf.ProtoMember(3)]
        private bool deleteAprons;
        [ProtoBuf.ProtoMember(4)]
        private bool deleteFrequencies;
        [ProtoBuf.ProtoMember(5)]
        private bool deleteHelipads;
        [ProtoBuf.ProtoMember(6)]
        private bool deleteRunways;
        [ProtoBuf.ProtoMember(7)]
        private bool deleteStarts;
        [ProtoBuf.ProtoMember(8)]
        private bool deleteTaxiways;

        [ProtoBuf.ProtoMember(9)]
        private bool deleteBlastFences;
        [ProtoBuf.ProtoMember(10)]
        private bool deleteBoundaryFences;
        [ProtoBuf.ProtoMember(11)]
        private bool deleteJetways;
        [ProtoBuf.ProtoMember(12)]
        private bool deleteControlTowers;

        /// <summary>
        /// These counts carry no ProtoMember tag, so they are not protobuf-serialized. They are
        /// only filled when parsing "FS9" data and are only shown as BGL properties, never written
        /// by Code.
        /// </summary>
        private int runwayCount;
        private int startCount;
        private int frequencyCount;

        #endregion Global Variables

        #region Constructors

        /// <summary>
        /// Sets parent and offset before parsing, so that base parsing and AddBglProperty run on an
        /// initialised object. A rawData of one byte or fewer skips parsing and leaves every flag
        /// false.
        /// </summary>
        public AirportDelete(string objectName, byte[] rawData, string fsVersion, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);
            if (rawData.Length > 1)
                Decompile(rawData, fsVersion);
        }

        public AirportDelete()
        {
            constructor(string.Empty);
        }

        /// <summary>
        /// An empty objectName falls back to the enum's name, so AirportDelete() ends up named
        /// "DeleteAirport".
        /// </summary>
        private void constructor(string objectName)
        {
            type = SceneryObjectType.DeleteAirport;
            compiler = FSCompiler.BGLComp;
            name = objectName != string.Empty ? objectName : type.ToString();
        }

        #endregion Constructors

        #region Overridden Methods

        /// <summary>
        /// Returns an empty string when skipCompile is set. Otherwise the seven base flags are
        /// always written, the four tower, jetway and fence flags only when FSEnvironment.FsxBased
        /// is true, and the approaches flag last.
        /// </summary>
        public override string Code(FileType fileType)
        {
            if (skipCompile)
                return string.Empty;

            XmlCode code = new XmlCode(false);
            code.OpenElement("DeleteAirport");
            code.Attribute("deleteAllRunways", deleteRunways, false);
            code.Attribute("deleteAllStarts", deleteStarts, false);
            code.Attribute("deleteAllHelipads", deleteHelipads, false);
            code.Attribute("deleteAllFrequencies", deleteFrequencies, false);
            code.Attribute("deleteAllTaxiways", deleteTaxiways, false);
            code.Attribute("deleteAllAprons", deleteAprons, false);
            code.Attribute("deleteAllApronLights", deleteApronLights, false);
            if (FSEnvironment.FsxBased)
            {
                code.Attribute("deleteAllControlTowers", deleteControlTowers, false);
                code.Attribute("deleteAllJetways", deleteJetways, false);
                code.Attribute("deleteAllBoundaryFences", deleteBoundaryFences, false);
                code.Attribute("deleteAllBlastFences", deleteBlastFences, false);
            }
            // When a parent exists, the stored approaches flag is overwritten by whether that
            // airport has approaches, so a value set through DeleteApproaches only survives with
            // no parent. The parent must be an Airport, or the cast throws InvalidCastException.
            if (Parent != null)
                DeleteApproaches = FSUtil.AirportHasApproaches((Airport)Parent);
            // The approaches attribute goes through CloseElement instead of Attribute, which makes
            // it the final attribute of the element.
            code.CloseElement("deleteAllApproaches", DeleteApproaches);
            return code.Output;
        }

        /// <summary>
        /// Base parsing runs first because the "id" and "size" properties below read BglID and
        /// recordSize. All flags come from the same word at offset 6, with the position passed to
        /// Flags.Get matching the bit range given to the matching AddBglProperty call.
        /// </summary>
        public override void Decompile(byte[] rawData, string fsVersion)
        {
            base.Decompile(rawData);
            Flags flag = new Flags();
            ushort airportFlags = BitConverter.ToUInt16(rawData, 6);
            deleteApproaches = flag.Get(airportFlags, 0);
            deleteApronLights = flag.Get(airportFlags, 1);
            deleteAprons = flag.Get(airportFlags, 2);
            deleteFrequencies = flag.Get(airportFlags, 3);
            deleteHelipads = flag.Get(airportFlags, 4);
            deleteRunways = flag.Get(airportFlags, 5);
            deleteStarts = flag.Get(airportFlags, 6);
            deleteTaxiways = flag.Get(airportFlags, 7);
            AddBglProperty("id", 0, DataType.Word, FSFormat.HexData(BglID));
            AddBglProperty("size", 2, DataType.DWord, recordSize.ToString());
            AddBglProperty("AllApproaches", 6, DataType.PackedWord, 0, 0, deleteApproaches.ToString());
            AddBglProperty("AllApproachLights", 6, DataType.PackedWord, 1, 1, deleteApronLights.ToString());
            AddBglProperty("AllAprons", 6, DataType.PackedWord, 2, 2, deleteAprons.ToString());
            AddBglProperty("AllFrequencies", 6, DataType.PackedWord, 3, 3, deleteFrequencies.ToString());
            AddBglProperty("AllHelipads", 6, DataType.PackedWord, 4, 4, deleteHelipads.ToString());
            AddBglProperty("AllRunways", 6, DataType.PackedWord, 5, 5, deleteRunways.ToString());
            AddBglProperty("AllStarts", 6, DataType.PackedWord, 6, 6, deleteStarts.ToString());
            AddBglProperty("AllTaxiways", 6, DataType.PackedWord, 7, 7, deleteTaxiways.ToString());
            // Positions 8 to 11 are read only for "FSX" or "P35". For any other version string
            // these four flags keep their earlier values and no BGL properties are added for them.
            if (fsVersion == "FSX" || fsVersion == "P35")
            {
                deleteBlastFences = flag.Get(airportFlags, 8);
                deleteBoundaryFences = flag.Get(airportFlags, 9);
                deleteJetways = flag.Get(airportFlags, 10);
                deleteControlTowers = flag.Get(airportFlags, 11);
                AddBglProperty("AllBlastFences", 6, DataType.PackedWord, 8, 8, deleteBlastFences.ToString());
                AddBglProperty("AllBoundaryFences", 6, DataType.PackedWord, 9, 9, deleteBoundaryFences.ToString());
                AddBglProperty("AllJetways", 6, DataType.PackedWord, 10, 10, deleteJetways.ToString());
                AddBglProperty("AllControlTowers", 6, DataType.PackedWord, 11, 11, deleteControlTowers.ToString());
            }
            // The length check guards the read of rawData[10]. Each count is a single unsigned
            // byte, so it ranges from 0 to 255.
            if (rawData.Length > 10 && (fsVersion == "FS9"))
            {
                runwayCount = rawData[8];
                startCount = rawData[9];
                frequencyCount = rawData[10];
                AddBglProperty("runwayCount", 8, DataType.Byte, runwayCount.ToString());
                AddBglProperty("startCount", 9, DataType.PackedByte, startCount.ToString());
                AddBglProperty("frequencyCount", 10, DataType.Byte, frequencyCount.ToString());
                // Byte 11 is listed with "-" as its value and is never read.
                AddBglProperty("unused", 11, DataType.Byte, "-");
            }
        }

        /// <summary>
        /// Returning false keeps this record out of the project tree.
        /// </summary>
        public override bool ShowInProjectTree()
        {
            return false;
        }

        #endregion Overridden Methods

        #region Properties

        /// <summary>
        /// The Category attribute groups all twelve flag properties under "Flags" in a property
        /// grid. Each property reads and writes its backing field directly, with no checks.
        /// </summary>
        [Category("Flags")]
        public bool DeleteApproaches
        {
            get { return deleteApproaches; }
            set { deleteApproaches = value; }
        }
        [Category("Flags")]
        public bool DeleteApronLights
        {
            get { return deleteApronLights; }
            set { deleteApronLights = value; }
        }
        [Category("Flags")]
        public bool DeleteAprons
        {
            get { return deleteAprons; }
            set { deleteAprons = value; }
        }
        [Category("Flags")]
        public bool DeleteFrequencies
        {
            get { return deleteFrequencies; }
            set { deleteFrequencies = value; }
        }
        [Category("Flags")]
        public bool DeleteHelipads
        {
            get { return deleteHelipads; }
            set { deleteHelipads = value; }
        }
        [Category("Flags")]
        public bool DeleteRunways
        {
            get { return deleteRunways; }
            set { deleteRunways = value; }
        }
        [Category("Flags")]
        public bool DeleteStarts
        {
            get { return deleteStarts; }
            set { deleteStarts = value; }
        }
        [Category("Flags")]
        public bool DeleteTaxiways
        {
            get { return deleteTaxiways; }
            set { deleteTaxiways = value; }
        }
        [Category("Flags")]
        public bool DeleteBlastFences
        {
            get { return deleteBlastFences; }
            set { deleteBlastFences = value; }
        }
        [Category("Flags")]
        public bool DeleteBoundaryFences
        {
            get { return deleteBoundaryFences; }
            set { deleteBoundaryFences = value; }
        }
        [Category("Flags")]
        public bool DeleteControlTowers
        {
            get { return deleteControlTowers; }
            set { deleteControlTowers = value; }
        }
        [Category("Flags")]
        public bool DeleteJetways
        {
            get { return deleteJetways; }
            set { deleteJetways = value; }
        }

        #endregion Properties
    }
}
