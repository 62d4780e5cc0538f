using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryFile
{
    /// <summary>
    /// NEW is the last member, at 3.
    /// </summary>
    public enum FileType
    {
        BGL,
        XML,
        SDE,
        NEW
    }

    /// <summary>
    /// Defines the general structure of each section header in a BGL file.
    /// </summary>
    [Serializable]
    public struct GeneralSectionHeader
    {
        // 4-byte integer
        public int sectionID;
        /// <summary>
        /// Each field is a 4-byte int. sectionSize must be a multiple of 4.
        /// </summary>
        public int recordCount;
        public int sectionOffset; // where the section headers begin
        public int sectionSize;   // must be a multiple of 4
    }

    /// <summary>
    /// A compiled scenery (BGL) file read into scenery objects. The file is read on first use:
    /// header, section pointers and subsection entries; Decompile then builds one object per record
    /// of the wanted sections, each with its absolute file offset and this file as parent. A file
    /// that is not a BGL or is cut short is reported through LogEntry and yields no objects.
    /// </summary>
    [Serializable, ProtoContract]
    public class SceneryFile : SceneryBase
    {
        #region Data Members

        private const int headerSize = 56;
        private const int sectionPointerSize = 20;

        private FileInfo fileInfo;
        private List<SectionPointer> sections;
        private List<FSNameRecord> nameRecords = new List<FSNameRecord>();
        private bool skipPostProcess;

        #endregion

        #region Constructors

        public SceneryFile()
        {
            constructor(string.Empty);
        }

        /// <summary>
        /// Only BGL files are read; the file itself is opened on the first call that needs it.
        /// </summary>
        public SceneryFile(string fileName, FileType fileType)
        {
            fileInfo = new FileInfo(fileName);
            constructor(fileInfo.Name);
        }

        private void constructor(string objectName)
        {
            type = SceneryObjectType.SceneryFile;
            Constructor(objectName);
            compiler = FSCompiler.BGLComp;
        }

        #endregion

        #region Events

        /// <summary>
        /// One line per section read and per error found; Level is the indent depth.
        /// </summary>
        [field: NonSerialized]
        public event LogEventHandler LogEntry;

        /// <summary>
        /// Raised before each section is read: Value counts the sections, Status names the section.
        /// </summary>
        [field: NonSerialized]
        public event ProgressHandler Progress;

        private void OnLogEntry(int level, string message)
        {
            if (LogEntry != null)
                LogEntry(this, new LogEventArgs { Level = level, Message = message });
        }

        private void OnProgress(int value, string status)
        {
            if (Progress != null)
                Progress(this, new ProgressEventArgs { Title = name, Minimum = 0, Maximum = sections.Count, Value = value, Status = status });
        }

        #endregion

        #region Public Properties

        public FileInfo FileInfo
        {
            get { return fileInfo; }
        }

        /// <summary>
        /// The ICAO entries of the name list sections read by the last Decompile. Each Decompile
        /// hands out a new list, so a caller looping over this one may decompile again.
        /// </summary>
        public List<FSNameRecord> NameRecords
        {
            get { return nameRecords; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// True when the file holds an airport section. Only the header and the section pointers
        /// are read.
        /// </summary>
        public bool ContainsAirports()
        {
            if (!ReadSections())
                return false;
            foreach (SectionPointer section in sections)
            {
                if (section.SectionType == SceneryElementID.Airport)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Replaces Items and NameRecords with the objects of the sections the decompile type asks
        /// for: Full reads every section with a decoder, AirportScan the name lists, SceneryObjects
        /// the scenery objects and exclusion rectangles, Models the model data. A Full decompile
        /// then post-processes the objects unless SkipPostProcess was called.
        /// </summary>
        public void Decompile(DecompileType decompileType)
        {
            items.Clear();
            nameRecords = new List<FSNameRecord>();
            if (!ReadSections())
                return;
            for (int i = 0; i < sections.Count; i++)
            {
                SectionPointer section = sections[i];
                OnProgress(i, section.SectionType.ToString());
                if (!Wanted(section.SectionType, decompileType))
                    continue;
                OnLogEntry(1, string.Format("{0}: {1} subsection(s)", section.SectionType, section.subSectionCount));
                foreach (GeneralSectionHeader subsection in section.mySections)
                    ReadSubsection(section.SectionType, subsection);
            }
            if (decompileType == DecompileType.Full && !skipPostProcess)
                PostProcess();
        }

        /// <summary>
        /// Reads the name lists of the given file (this file from now on). An unreadable file or a
        /// bad header gives an empty list.
        /// </summary>
        public List<FSNameRecord> DecompileAirportsList(string fileName)
        {
            if (fileInfo == null || fileInfo.FullName != Path.GetFullPath(fileName))
            {
                fileInfo = new FileInfo(fileName);
                RawData = null;
                sections = null;
            }
            Decompile(DecompileType.AirportScan);
            return nameRecords;
        }

        /// <summary>
        /// The first decompiled airport with this ident (any case), or null.
        /// </summary>
        public Airport GetSingleAirport(string icao)
        {
            foreach (SceneryBase item in items)
            {
                if (item.Type == SceneryObjectType.Airport && string.Equals(((Airport)item).ICAO, icao, StringComparison.OrdinalIgnoreCase))
                    return (Airport)item;
            }
            return null;
        }

        /// <summary>
        /// Full decompiles then leave the objects as read: no ILS, runway or navaid is moved and
        /// no global slot is set.
        /// </summary>
        public void SkipPostProcess()
        {
            skipPostProcess = true;
        }

        /// <summary>
        /// The taxi name at this index in the airports' taxi name lists; empty when there is none.
        /// A file with several airports answers from the first airport that has the index.
        /// </summary>
        public string GetTaxiNameFromIndex(int index)
        {
            foreach (TaxiwayName taxiName in TaxiNames())
            {
                if (taxiName.Index == index)
                    return taxiName.TaxiName;
            }
            return string.Empty;
        }

        /// <summary>
        /// The index of this taxi name, or -1 (the index of runway paths) when no airport has it.
        /// </summary>
        public int GetTaxiNameIndexFromName(string taxiName)
        {
            foreach (TaxiwayName name in TaxiNames())
            {
                if (name.TaxiName == taxiName)
                    return name.Index;
            }
            return -1;
        }

        /// <summary>
        /// Drops the file's bytes (RawData), its section table and the decompiled objects.
        /// </summary>
        public override void Dispose()
        {
            sections = null;
            nameRecords = new List<FSNameRecord>();
            base.Dispose();
        }

        #endregion

        #region BGL Reading

        /// <summary>
        /// Loads the file and its section table once. Returns false, after a log entry, when the
        /// file cannot be read, its header is not a BGL header, or the table runs past the end.
        /// </summary>
        private bool ReadSections()
        {
            if (sections != null)
                return true;
            try
            {
                RawData = File.ReadAllBytes(fileInfo.FullName);
            }
            catch (Exception exc)
            {
                return Fail(exc.Message);
            }
            if (RawData.Length < headerSize)
                return Fail("file shorter than a BGL header");
            if (BitConverter.ToInt16(RawData, 0) != 513)
                return Fail("incorrect header ID");
            if (BitConverter.ToInt16(RawData, 2) != 6546)
                return Fail("incorrect bgl version");
            if (BitConverter.ToInt32(RawData, 4) != headerSize)
                return Fail("incorrect header size");
            int sectionCount = BitConverter.ToInt32(RawData, 20);
            if (sectionCount < 0 || sectionCount > (RawData.Length - headerSize) / sectionPointerSize)
                return Fail("incorrect section count");

            List<SectionPointer> pointers = new List<SectionPointer>();
            for (int pos = headerSize; pointers.Count < sectionCount; pos += sectionPointerSize)
            {
                SectionPointer section = new SectionPointer
                {
                    SectionType = (SceneryElementID)BitConverter.ToInt32(RawData, pos),
                    SectionID = BitConverter.ToInt32(RawData, pos + 4),
                    subSectionCount = BitConverter.ToInt32(RawData, pos + 8),
                    sectionOffset = BitConverter.ToInt32(RawData, pos + 12),
                    sectionSize = BitConverter.ToInt32(RawData, pos + 16)
                };
                // The flag gives 16-byte subsection entries, or 20-byte ones (terrain) whose cell
                // id takes two dwords; count, offset and size are the last three dwords of both.
                int entrySize = ((section.SectionID & 0x10000) | 0x40000) >> 14;
                if (section.subSectionCount < 0 || section.sectionOffset < 0
                    || section.sectionOffset + (long)section.subSectionCount * entrySize > RawData.Length)
                    return Fail(string.Format("section {0} runs past the end of the file", section.SectionType));
                for (int i = 0; i < section.subSectionCount; i++)
                {
                    int entry = section.sectionOffset + i * entrySize + entrySize - 12;
                    GeneralSectionHeader subsection = new GeneralSectionHeader
                    {
                        sectionID = (int)section.SectionType,
                        recordCount = BitConverter.ToInt32(RawData, entry),
                        sectionOffset = BitConverter.ToInt32(RawData, entry + 4),
                        sectionSize = BitConverter.ToInt32(RawData, entry + 8)
                    };
                    if (subsection.sectionOffset < 0 || subsection.sectionSize < 0
                        || (long)subsection.sectionOffset + subsection.sectionSize > RawData.Length)
                        return Fail(string.Format("section {0} data runs past the end of the file", section.SectionType));
                    section.mySections.Add(subsection);
                }
                pointers.Add(section);
            }
            sections = pointers;
            return true;
        }

        private bool Fail(string reason)
        {
            OnLogEntry(0, string.Format("{0}: {1}", name, reason));
            sections = new List<SectionPointer>();
            return false;
        }

        private static bool Wanted(SceneryElementID section, DecompileType decompileType)
        {
            switch (decompileType)
            {
                case DecompileType.AirportScan:
                    return section == SceneryElementID.NameList;
                case DecompileType.SceneryObjects:
                    return section == SceneryElementID.SceneryObject || section == SceneryElementID.Exclusion;
                case DecompileType.Models:
                    return section == SceneryElementID.ModelData;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Cuts the subsection's data into records the way its section lays them out and adds the
        /// object built from each. Sections without a decoder are skipped.
        /// </summary>
        private void ReadSubsection(SceneryElementID section, GeneralSectionHeader subsection)
        {
            int pos = subsection.sectionOffset;
            int end = pos + subsection.sectionSize;
            switch (section)
            {
                case SceneryElementID.Airport:
                case SceneryElementID.VorIls:
                case SceneryElementID.Ndb:
                case SceneryElementID.Marker:
                case SceneryElementID.Boundary:
                case SceneryElementID.Waypoint:
                case SceneryElementID.Geopol:
                case SceneryElementID.Tacan:
                case SceneryElementID.NameList:
                case SceneryElementID.SceneryObject:
                    // Records carry their own size after the word id: a word for scenery objects,
                    // a dword for the others.
                    for (int i = 0; i < subsection.recordCount && pos < end; i++)
                    {
                        int size = end - pos < 6 ? 0 : section == SceneryElementID.SceneryObject
                            ? BitConverter.ToUInt16(RawData, pos + 2) : BitConverter.ToInt32(RawData, pos + 2);
                        if (size < 6 || size > end - pos)
                        {
                            OnLogEntry(0, string.Format("{0}: {1} record at offset {2} has an invalid size", name, section, pos));
                            return;
                        }
                        Add(section, BitConverter.ToInt16(RawData, pos), pos, size);
                        pos += size;
                    }
                    break;
                case SceneryElementID.Exclusion:
                case SceneryElementID.Timezone:
                    // Fixed-size records without a header: 20 bytes for exclusions.
                    int recordSize = subsection.recordCount > 0 ? subsection.sectionSize / subsection.recordCount : 0;
                    for (int i = 0; i < subsection.recordCount; i++, pos += recordSize)
                        Add(section, 0, pos, recordSize);
                    break;
                case SceneryElementID.ModelData:
                    // An index of {GUID, offset from the data start, size} entries, 24 bytes each.
                    for (int i = 0; i < subsection.recordCount && pos + 24 <= end; i++, pos += 24)
                    {
                        int modelOffset = subsection.sectionOffset + BitConverter.ToInt32(RawData, pos + 16);
                        int modelSize = BitConverter.ToInt32(RawData, pos + 20);
                        if (modelOffset < subsection.sectionOffset || modelSize < 0 || modelSize > end - modelOffset)
                        {
                            OnLogEntry(0, string.Format("{0}: model at index offset {1} lies outside its section", name, pos));
                            return;
                        }
                        Model model = (Model)Add(section, 0, modelOffset, modelSize);
                        if (model != null && model.Guid == Guid.Empty)
                            model.Guid = new Guid(ByteArray.Get(RawData, pos, 16));
                    }
                    break;
                default:
                    OnLogEntry(1, string.Format("{0}: section not decoded", section));
                    break;
            }
        }

        /// <summary>
        /// Builds the object of one record and adds it to Items. A record its decoder cannot read
        /// is logged and left out; null is returned for it.
        /// </summary>
        private SceneryBase Add(SceneryElementID section, int id, int pos, int size)
        {
            byte[] data = ByteArray.Get(RawData, pos, size);
            SceneryBase item;
            try
            {
                switch (section)
                {
                    case SceneryElementID.Timezone: item = new SceneryObject.TimeZone(string.Empty, data, pos, this); break;
                    case SceneryElementID.NameList:
                        NameList nameList = new NameList(string.Empty, data);
                        nameList.Parent = this;
                        foreach (FSNameRecord record in nameList.NameRecords)
                        {
                            record.FileData = fileInfo;
                            nameRecords.Add(record);
                        }
                        item = nameList;
                        break;
                    case SceneryElementID.SceneryObject:
                        item = NewSceneryObject(id, data, pos);
                        break;
                    default:
                        // ObjectFactory builds the other sections' objects by their type names.
                        item = ObjectFactory.New(section == SceneryElementID.VorIls ? "Vor"
                            : section == SceneryElementID.Exclusion ? "ExclusionRectangle" : section.ToString(), string.Empty, data, pos, this);
                        break;
                }
            }
            catch (Exception exc)
            {
                OnLogEntry(0, string.Format("{0}: {1} record at offset {2} not read: {3}", name, section, pos, exc.Message));
                return null;
            }
            items.Add(item);
            return item;
        }

        /// <summary>
        /// Section 0x25 holds several record kinds, told apart by the record id.
        /// </summary>
        private SceneryBase NewSceneryObject(int id, byte[] data, int pos)
        {
            switch (id)
            {
                case 1: case 2: case 3: case 4: case 7: case 8:
                case 10: case 11: case 12: case 13: case 16: case 17:
                    return new SceneryObject.SceneryObject(string.Empty, id, data, pos, this);
                case 5: case 14: case 19:
                    return ObjectFactory.New("TaxiwaySigns", string.Empty, data, pos, this);
                case 18:
                    return ObjectFactory.New("ExtrusionBridge", string.Empty, data, pos, this);
                default:
                    return ObjectFactory.New("Unknown", string.Empty, data, pos, this);
            }
        }

        #endregion

        #region Post Process

        /// <summary>
        /// Puts the objects where the rest of the library looks for them: runways and terminal
        /// NDBs and waypoints in their airport's Items, ILS records under the runway whose ILS
        /// ident they carry (the others are marked orphan and stay in the file), the names of the
        /// name list on the airports, the airports' taxi points and parkings in the global
        /// dictionaries, and this file in the global scenery file slots.
        /// </summary>
        private void PostProcess()
        {
            List<Airport> airports = new List<Airport>();
            foreach (SceneryBase item in items)
            {
                if (item.Type == SceneryObjectType.Airport)
                    airports.Add((Airport)item);
            }
            FSEnvironment.TaxipointDictionary = new Dictionary<int, TaxiwayPoint>();
            FSEnvironment.ParkingDictionary = new Dictionary<int, TaxiwayParking>();
            foreach (Airport airport in airports)
            {
                airport.Items.AddRange(airport.Runways);
                FSNameRecord record = nameRecords.Find(r => r.Icao == airport.ICAO);
                if (record != null)
                {
                    airport.Region = record.Region;
                    airport.Country = record.Country;
                    airport.State = record.State;
                    airport.City = record.City;
                }
                foreach (SceneryBase child in airport.Items)
                {
                    foreach (SceneryBase point in child.Items)
                    {
                        if (point.Type == SceneryObjectType.TaxiwayPoint)
                            FSEnvironment.TaxipointDictionary[((TaxiwayPoint)point).Index] = (TaxiwayPoint)point;
                        else if (point.Type == SceneryObjectType.TaxiwayParking)
                            FSEnvironment.ParkingDictionary[((TaxiwayParking)point).Index] = (TaxiwayParking)point;
                    }
                }
            }
            foreach (SceneryBase item in items.ToArray())
            {
                SceneryBase owner = null;
                if (item.Type == SceneryObjectType.Ils)
                    owner = AttachIls((Vor)item, airports);
                else if (item.Type == SceneryObjectType.Ndb)
                    owner = AirportOf(((Ndb)item).Airport, airports);
                else if (item.Type == SceneryObjectType.Waypoint)
                    owner = AirportOf(((Waypoint)item).AirportIdent, airports);
                if (owner == null)
                    continue;
                if (item.Type != SceneryObjectType.Ils)
                    owner.Items.Add(item);
                item.Parent = owner;
                items.Remove(item);
            }
            FSEnvironment.SceneryFile = this;
            FSGlobal.SceneryFile = this;
        }

        private static Airport AirportOf(string icao, List<Airport> airports)
        {
            return string.IsNullOrEmpty(icao) ? null : airports.Find(a => a.ICAO == icao);
        }

        /// <summary>
        /// Adds the ILS to the runway of its airport that names it as primary or secondary ILS and
        /// returns that runway; an ILS no runway names is marked orphan and null is returned.
        /// </summary>
        private static Runway AttachIls(Vor ils, List<Airport> airports)
        {
            foreach (Airport airport in airports)
            {
                if (airport.ICAO != ils.AirportID)
                    continue;
                foreach (Runway runway in airport.Runways)
                {
                    if (runway.PrimaryILSIdent != ils.Ident && runway.SecondaryILSIdent != ils.Ident)
                        continue;
                    ils.End = runway.PrimaryILSIdent == ils.Ident ? "PRIMARY" : "SECONDARY";
                    runway.AddILS(ils);
                    return runway;
                }
            }
            ils.IlsIsOrphan = true;
            return null;
        }

        /// <summary>
        /// The taxi names of every decompiled airport, in file order.
        /// </summary>
        private IEnumerable<TaxiwayName> TaxiNames()
        {
            foreach (SceneryBase airport in items)
            {
                if (airport.Type != SceneryObjectType.Airport)
                    continue;
                foreach (SceneryBase child in airport.Items)
                {
                    if (child.Type != SceneryObjectType.TaxiwayNames)
                        continue;
                    foreach (SceneryBase taxiName in child.Items)
                        yield return (TaxiwayName)taxiName;
                }
            }
        }

        #endregion
    }
}
