using System;
using System.Collections.Generic;
using System.Windows.Forms;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.IssueHandling;
using WelnoVex.Flightsim.IssueHandling.Validators;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Helpers;
using System.Globalization;

using WelnoVex.General;
using System.IO;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    /// <summary>
    /// Only fields marked ProtoMember (tags 1 to 9) go through protobuf serialisation, so the undo
    /// snapshot in currentState is never written out.
    /// </summary>
    [Serializable()]
    [ProtoBuf.ProtoContract]
    public class Ndb : SceneryBase
    {
        /// <summary>
        /// Stored as an integer in thousandths of the value shown through Frequency; for example
        /// 350000 here reads back as 350.0.
        /// </summary>
        [ProtoBuf.ProtoMember(3)]
        private int frequency;
        [ProtoBuf.ProtoMember(4)]
        private FSMagVar magvar;
        [ProtoBuf.ProtoMember(6)]
        private NDBType ndbType;
        [ProtoBuf.ProtoMember(7)]
        private bool onAirport = false;
        [ProtoBuf.ProtoMember(8)]
        private FSDistance range;
        /// <summary>
        /// Holds the snapshot made by SaveState, or the one just popped from a stack, that
        /// RestoreState copies back; it must be set before RestoreState runs.
        /// </summary>
        private Ndb currentState;

        
        /// <summary>
        /// Shared setup for both constructors; an empty objectName falls back to the type's enum
        /// name, and the object is marked compilable with BGLComp.
        /// </summary>
        private void constructor(string objectName)
        {
            type = SceneryObjectType.Ndb;
            name = !(objectName == string.Empty) ? objectName : type.ToString();
            compiler = FSCompiler.BGLComp;
            canCompile = true;
        }

        [ProtoBuf.ProtoMember(1)]
        private readonly FSIdent airportIdent = new FSIdent(false);
        [ProtoBuf.ProtoMember(2)]
        private readonly FSIdent ndbIdent = new FSIdent(true);
        
        [ProtoBuf.ProtoMember(5)]
        private string ndbName = string.Empty;
        [ProtoBuf.ProtoMember(9)]
        private FSRegion regionIdent = new FSRegion();

        /// <summary>
        /// Create a new BGL based NDB
        /// </summary>
        /// <param name="objectName">Name of the NDB Object</param>
        /// <param name="rawdata">BGL Code for decompile</param>
        /// <param name="offset">Offset in file</param>
        /// <param name="parent">Parent element of NDB</param>
        public Ndb(string objectName, byte[] rawdata, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;

            constructor(objectName);

            // Arrays of zero or one byte skip decoding and leave the defaults; a longer array must
            // still hold at least 40 bytes, or the reads below throw outside the try block.
            if (rawdata.Length > 1)
                Decompile(rawdata);
        }

        /// <summary>
        /// Create a new NDB
        /// </summary>
        public Ndb()
        {
            constructor(string.Empty);
        }

        #region Undo/Redo

        /// <summary>
        /// The cascade flag is not read here; children always record their own state first, then
        /// this object's snapshot goes onto the undo stack. Redo history is cleared because a new
        /// action makes it stale.
        /// </summary>
        public override void Do(bool cascade)
        {
            foreach (SceneryBase o in items)
            {
                o.Do(true);
            }

            this.SaveState();
            undoStack.Push(currentState);
            redoStack.Clear();
        }

        /// <summary>
        /// The present state goes onto the redo stack before the previous snapshot is popped and
        /// restored, so Redo can return to it. An empty undo stack does nothing, and children are
        /// left untouched in that case too.
        /// </summary>
        public override void Undo(bool cascade)
        {
            if (undoStack.Count > 0)
            {
                foreach (SceneryBase o in items)
                {
                    o.Undo(true);
                }

                this.SaveState();
                redoStack.Push(currentState);

                currentState = (Ndb)undoStack.Pop();
                this.RestoreState();
            }
        }

        /// <summary>
        /// Mirror of Undo: the present state goes onto the undo stack, then the most recent redo
        /// snapshot is restored.
        /// </summary>
        public override void Redo(bool cascade)
        {
            if (redoStack.Count > 0)
            {
                foreach (SceneryBase o in items)
                {
                    o.Redo(true);
                }

                this.SaveState();
                undoStack.Push(currentState);

                currentState = (Ndb)redoStack.Pop();
                this.RestoreState();
            }
        }

        /// <summary>
        /// Save the u/r state
        /// </summary>
        public override void SaveState()
        {
            // The snapshot is a new Ndb built by the parameterless constructor and filled through
            // the public properties. Airport and OnAirport are not copied, so undo and redo leave
            // them as they are.
            currentState = new Ndb();
            currentState.w.Meters = this.w.Meters;  //u/r
            currentState.latitude.Decimal = this.latitude.Decimal;  //u/r 
            currentState.longitude.Decimal = this.longitude.Decimal;    //u/r
            currentState.ManualLocationEdit = this.ManualLocationEdit; //u/r
            currentState.heading = this.heading;
            currentState.Frequency = this.Frequency;    //u/r
            currentState.MagVar = this.MagVar;          //u/r
            currentState.Ident = this.Ident;    //u/r
            currentState.NdbName = this.NdbName;    //u/r
            currentState.NdbType = this.NdbType;    //u/r
            currentState.Range = this.Range;            //u/r
            currentState.Region = this.Region;          //u/r

            SaveCommonItems(currentState);
        }
        /// <summary>
        /// restore the u/r state
        /// </summary>
        public override void RestoreState()
        {

            // Every value set by SaveState is copied back in the same order, then the base class
            // restores its shared items.
            w.Meters = currentState.w.Meters;
            latitude.Decimal = currentState.latitude.Decimal;
            longitude.Decimal = currentState.longitude.Decimal;
            ManualLocationEdit = currentState.ManualLocationEdit;
            heading = currentState.heading;
            Frequency = currentState.Frequency;
            MagVar = currentState.MagVar;
            Ident = currentState.Ident;
            NdbName = currentState.NdbName;
            NdbType = currentState.NdbType;
            Range = currentState.Range;
            Region = currentState.Region;

            RestoreCommonItems(currentState);
        }

        #endregion

        public override void GenerateView(string viewName)
        {
            // The view name is matched case-insensitively; any name other than the two listed
            // leaves all views unchanged.
            switch (viewName.ToUpper())
            {
                case "LISTER":
                    GenerateListerView();
                    break;
                case "MULTIEDIT":
                    GenerateMultiEditView();
                    break;
            }
        }

        private void GenerateMultiEditView()
        {
            // The property list is cleared first, so calling this again rebuilds the view instead
            // of adding duplicate entries.
            FSPropertiesView view = GetView("MultiEdit");
            view.Properties.Clear();
            view.SceneryObject = this;

            string key = "Comment";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(key));
            view[key] = Comment;

            key = "ForceSkipCompile";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(key));
            view[key] = ForceSkipCompile;

            // The lock selector is offered only for None or User locks. The value is carried
            // across to LockStatusNU by member name, so the two enums must share those names.
            if (LockStatus == LockStatus.None || LockStatus == LockStatus.User)
            {
                key = "ULock";
                view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(key));
                view[key] = Enum.Parse(typeof(LockStatusNU), LockStatus.ToString());
            }
        }

        private void GenerateListerView()
        {
            FSPropertiesView view = GetView("Lister");
            view.Properties.Clear();
            view.SceneryObject = this;

            // Read-only summary row; the navaid type is a fixed "NDB" label, and ForceSkipCompile
            // is shown as yes/no text rather than a bool.
            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("NavTypeS"));
            view["NavTypeS"] = "NDB";

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Ident"));
            view["Ident"] = Ident;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Name"));
            view["Name"] = NdbName;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("AirportID"));
            view["AirportID"] = Airport;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("LockStatus"));
            view["LockStatus"] = LockStatus;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Comment"));
            view["Comment"] = this.Comment;

            string property = "ForceSkipCompile";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(property));
            view[property] = this.ForceSkipCompile.YesNo();
        }

        protected override void ProcessOnMultiEditSetValue(object sender, PropertyBagLib.PropertySpecEventArgs e)
        {
            // The base class handles the event first; only the three multi-edit keys are applied
            // here, and any other name is ignored.
            base.ProcessOnMultiEditSetValue(sender, e);

            switch (e.Property.Name)
            {
                case "ForceSkipCompile":
                    this.ForceSkipCompile = (bool)e.Value;
                    break;
                case "Comment":
                    this.Comment = (string)e.Value;
                    break;
                case "ULock":
                    // Converted back to LockStatus by name, the reverse of the mapping in
                    // GenerateMultiEditView.
                    LockStatusNU l = (LockStatusNU)e.Value;
                    LockStatus = (LockStatus)Enum.Parse(typeof(LockStatus), l.ToString());
                    break;
            }
        }

        /// <summary>
        /// Produce the source code for the object.
        /// </summary>
        /// <param name="fileType">Type of code to be created.</param>
        /// <returns>Code for the sceneryobject.</returns>
        public override string Code(FileType fileType)
        {
            // A forced skip returns no code at all, whatever the stock status or the info setting.
            if (this.ForceSkipCompile)
                return string.Empty;

            // Stock objects that have not changed from stock are skipped. When GenerateXmlForInfo
            // is set, they are still written, with a leading XML comment marking them as not
            // compiled.
            skipCompile = (this.IsStock && !this.StockStatus.ChangedFromStock);

            if (skipCompile && !FSEnvironment.GenerateXmlForInfo)
                return string.Empty;

            XmlCode xmlCode = new XmlCode(false);

            if (skipCompile)
                xmlCode.Include("<!-- STOCK DISPLAY ITEM NOT BEING COMPILED -->" + Environment.NewLine);

            xmlCode.OpenElement("Ndb");
            xmlCode.Attribute("lat", latitude.Decimal, false);
            xmlCode.Attribute("lon", longitude.Decimal, false);
            xmlCode.Attribute("alt", w.Value, FSAltitude.Format, false);
            xmlCode.Attribute("type", ndbType.ToString(), false);
            // The thousandths value is scaled back and zero-padded; for example 350000 becomes
            // "0350.00".
            xmlCode.Attribute("frequency", frequency / 1000.0, "0000.00", false);
            xmlCode.Attribute("range", range.Value, range.Format, true);
            xmlCode.Attribute("magvar", magvar.Degrees, false);
            xmlCode.Attribute("region", Region, true);
            xmlCode.Attribute("ident", ndbIdent.ID, false);
            xmlCode.CloseAttribute("name", ndbName);

            // Child objects' code is nested inside the Ndb element before it is closed.
            foreach (SceneryBase sceneryObject in items)
                xmlCode.Include(sceneryObject.Code(fileType));

            xmlCode.CloseElement("Ndb");

            return xmlCode.Output;
        }

        /// <summary>
        /// Turn BGL code into sceneryobject properties.
        /// </summary>
        /// <param name="rawData">Source code for this object.</param>
        public override void Decompile(byte[] rawData)
        {
            // Field layout by byte offset: type word at 6, frequency at 8, longitude, latitude and
            // altitude at 12, 16 and 20, range and magvar floats at 24 and 28, ident at 32, and a
            // packed word at 36.
            base.Decompile(rawData);

            recordSize = BitConverter.ToInt32(rawData, 2);
            ndbType = (NDBType)BitConverter.ToInt16(rawData, 6);
            frequency = BitConverter.ToInt32(rawData, 8);

            longitude.Bgl = BitConverter.ToInt32(rawData, 12);
            latitude.Bgl = BitConverter.ToInt32(rawData, 16);
            w.Bgl = BitConverter.ToInt32(rawData, 20);
            range.Bgl = BitConverter.ToSingle(rawData, 24);

            magvar.Bgl = BitConverter.ToSingle(rawData, 28);
            ndbIdent.Bgl = BitConverter.ToUInt32(rawData, 32);

            UInt32 buffer = BitConverter.ToUInt32(rawData, 36);
            // One 32-bit word at offset 36 carries two values: bits 0 to 10 hold the region and
            // bits 11 to 31 the airport ident.
            regionIdent.Bgl = (int)BitMath.Unpack(buffer, 0, 10);
            airportIdent.Bgl = BitMath.Unpack(buffer, 11, 31);

            // When enabled, each decoded field is also recorded with its offset and data type so
            // the raw record can be shown field by field.
            if (FSUtil.AddBglProperties)
            {
                this.AddBglProperty("id", 0, DataType.Word, FSFormat.HexData(this.bglID));
                this.AddBglProperty("size", 2, DataType.DWord, this.recordSize.ToString());

                this.AddBglProperty("type", 6, DataType.Word, this.ndbType.ToString());
                this.AddBglProperty("frequency", 8, DataType.DWord, this.frequency.ToString());
                this.AddBglProperty("longitude", 12, DataType.DWord, this.longitude.DDM);
                this.AddBglProperty("latitude", 16, DataType.DWord, this.latitude.DDM);
                this.AddBglProperty("altitude", 20, DataType.DWord, FSFormat.AltitudeFeet(this.w));
                this.AddBglProperty("range", 24, DataType.Float, this.range.NauticalMiles.ToString() + "NM");
                this.AddBglProperty("magVar", 28, DataType.Float, FSFormat.Angle(this.magvar.Degrees));
                this.AddBglProperty("ident", 32, DataType.DWord, this.ndbIdent.ID);
                this.AddBglProperty("region", 36, DataType.PackedDWord, 0, 10, this.regionIdent.ID);
                this.AddBglProperty("airportIdent", 36, DataType.PackedDWord, 11, 31, this.airportIdent.ID);
            }

            // An optional name subrecord may follow at offset 40. The empty catch covers records
            // that end before it, or names that run past the array, leaving ndbName and name as
            // they were.
            try
            {
                if (BitConverter.ToUInt16(rawData, 40) == (ushort)AirportRecord.AirportElementID.Name)
                {
                    // The stored size includes the 6-byte subrecord header (2-byte id plus 4-byte
                    // size). A size of 14 therefore gives 8 name bytes starting at 46, and a size
                    // of 6 or less gives an empty name.
                    int len = BitConverter.ToInt32(rawData, 42) - 6;
                    ndbName = len > 0 ? FSConvert.Bytes2String(rawData, 46, len) : string.Empty;
                    // Only a decoded name subrecord replaces the object name with "NDB <ident>
                    // <name>"; otherwise the name from the constructor stays.
                    name = "NDB " + this.ndbIdent.ID + " " + this.ndbName;

                    if (FSUtil.AddBglProperties)
                    {
                        this.AddBglProperty("Name", string.Empty);
                        this.AddBglProperty("  id", 40, DataType.Word, "25 (19)");
                        this.AddBglProperty("  size", 42, DataType.DWord, len.ToString());
                        this.AddBglProperty("  name", 46, DataType.String, ByteArray.Get(rawData, 46, len), ndbName);
                    }
                }
            }
            catch { }
        }

        
        #region Serialisation

        /// <summary>
        /// Create a serialised object.
        /// </summary>
        /// <param name="fileInfo">File Info used to reference the layer & package of the SceneryObject.</param>
        /// <returns>A serialised version of the SceneryObject.</returns>
        public string Serialize(FileInfo fileInfo)
        {
            // Eleven fields are joined with "|" in a fixed order; numbers use the invariant
            // culture so the decimal separator does not depend on locale.
            string[] fields = new string[11];
            fields[0] = this.regionIdent.ID; // Region.
            fields[1] = this.latitude.Decimal.ToString(CultureInfo.InvariantCulture); // Latitude.
            fields[2] = this.longitude.Decimal.ToString(CultureInfo.InvariantCulture); // Longitude.
            fields[3] = "NDB"; // Text.
            fields[4] = this.Ident; // Id.
            fields[5] = this.NdbName; //Name.
            fields[6] = this.Frequency.ToString(CultureInfo.InvariantCulture); // Value.
            fields[7] = this.Airport; // Associated Airport.

            // The path is split on backslashes. The package is the third-from-last part and the
            // layer is the last part, so "...\Pkg\scenery\x.bgl" gives "Pkg" and "x.bgl". A path
            // with fewer than three parts throws.
            string[] pathParts = fileInfo.FullName.Split(new char[] { '\\' });
            int partCount = pathParts.Length;
            fields[8] = pathParts[partCount - 3]; // Package.
            fields[9] = pathParts[partCount - 1]; // Layer.
            fields[10] = string.Empty; // Complex String.

            return string.Join("|", fields);
        }

        /// <summary>
        /// Read the elements from a serialised object and configure this object.
        /// </summary>
        /// <param name="input">Serialised version of the object.</param>
        public void DeSerialize(string input)
        {  
        }

        #endregion

        /// <summary>
        /// Determine if this object should show in project tree.
        /// </summary>
        /// <returns>True if project tree should display this entity.</returns>
        public override bool ShowInProjectTree()
        {
            // Hidden when compilation is skipped or when it sits directly under a scenery file;
            // this reads parent, so parent must be set.
            if (this.SkipCompile)
                return false;

            if (this.parent.Type == SceneryObjectType.SceneryFile)
                return false;

            return true;
        }

        /// <summary>
        /// Determine if given element trips Duplicate issue.
        /// </summary>
        /// <param name="comparedTo">Element to compare to.</param>
        /// <returns>True if items duplicated</returns>
        public override bool IsDuplicateOf(SceneryBase comparedTo)
        {
            // Two NDBs are duplicates only when both region and ident match, ignoring case; for
            // example "ab" in "K2" matches "AB" in "k2".
            if (comparedTo.Type != SceneryObjectType.Ndb)
                return false;

            Ndb ndb = (Ndb)comparedTo;

            if (ndb.Region.ToUpper() != this.Region.ToUpper())
                return false;

            return ndb.Ident.ToUpper() == this.Ident.ToUpper();
        }

        /// <summary>
        /// Retrieves a validator for the NDB element.
        /// </summary>
        /// <returns>Validator for NDBs.</returns>
        public override IObjectValidator Validator()
        {
            // Unchanged stock objects get no validator, so callers must handle a null result.
            if (this.IsStock && !this.StockStatus.ChangedFromStock)
                return null;

            return new NdbValidator(Type, this, Ident, Frequency, ndbName, Key, this.Airport);
        }

        /// <summary>
        /// Fix an issue for this element.
        /// </summary>
        /// <param name="fault">Element to be fixed.</param>
        public override void FixIssue(FSIssue fault)
        {
            // Faults that belong to another element are ignored. For this element the status is
            // set to Fixed after the switch, even for an index that has no case here.
            if (fault.SceneryElement != this)
                return;

            switch (fault.Index)
            {
                case FSIssueIndex.NdbFrequencyRangeError:
                    // Resets to 100 through the property, which stores 100000.
                    Frequency = 100;
                    break;
                case FSIssueIndex.NdbNameTooLong:
                    // Truncates to 48 characters; the ident case below truncates to 5.
                    NdbName = NdbName.Substring(0, 48);
                    break;
                case FSIssueIndex.NdbIdentTooLong:
                    Ident = Ident.Substring(0, 5);
                    break;
                case FSIssueIndex.NdbMagVarRangeError:
                    // Replaces the variation with that of FSUtil.CurrentAirport.
                    MagVar = FSUtil.CurrentAirport.MagVar;
                    break;
                case FSIssueIndex.DuplicateNdb:
                    // Resolves a duplicate by removing this object from its parent's items.
                    Parent.Items.Remove(this);
                    break;
            }

            fault.Status = IssueStatus.Fixed;
        }

        #region Public Properties

        /// <summary>
        /// NDB Type
        /// </summary>
        public NDBType NdbType
        {
            get { return this.ndbType; }
            set { this.ndbType = value; }
        }

        /// <summary>
        /// NDB Frequency
        /// </summary>
        public double Frequency
        {
            get { return (double)frequency / 1000; }
            // The cast truncates toward zero rather than rounding, so any part finer than one
            // thousandth is dropped.
            set { frequency = (int)(value * 1000); }
        }

        #region Altitude, Longitude, Latitude

        /// <summary>
        /// Longitude of NDB
        /// </summary>
        public string Longitude
        {
            get { return longitude.Value; }
            set { longitude.Value = value; }
        }

        /// <summary>
        /// Latitude of NDB
        /// </summary>
        public string Latitude
        {
            get { return latitude.Value; }
            set { latitude.Value = value; }
        }

        /// <summary>
        /// Altitude of NDB
        /// </summary>
        public double Altitude
        {
            get { return w.Value; }
            set { w.Value = value; }
        }

        #endregion

        /// <summary>
        /// Range of NDB transmission
        /// </summary>
        public double Range
        {
            get { return range.Value; }
            set { range.Value = value; }
        }

        /// <summary>
        /// Magnetic Variation of NDB
        /// </summary>
        public double MagVar
        {
            get { return magvar.Degrees; }
            set { magvar.Degrees = value; }
        }

        #region Ident, Region, Airport, Name

        /// <summary>
        /// Identifier of the NDB
        /// </summary>
        public string Ident
        {
            get { return ndbIdent.ID; }
            set { ndbIdent.ID = value; }
        }

        /// <summary>
        /// Region of NDB
        /// </summary>
        public string Region
        {
            get
            {
                // A null regionIdent, for example after it was left unset by serialisation, is
                // replaced with a fresh FSRegion, and an empty region is returned.
                if (regionIdent == null)
                {
                    regionIdent = new FSRegion();
                    return string.Empty;
                }
                else
                    return regionIdent.ID;

            }
            set
            {
                // The setter also recreates a missing FSRegion, so assigning a region never hits a
                // null reference.
                if (regionIdent == null)
                    regionIdent = new FSRegion();

                regionIdent.ID = value;
            }
        }

        /// <summary>
        /// Airport if this is an onboard NDB
        /// </summary>
        public string Airport
        {
            get { return airportIdent.ID; }
            set { airportIdent.ID = value; }
        }

        /// <summary>
        /// Name of NDB
        /// </summary>
        public string NdbName
        {
            get { return ndbName; }
            set { ndbName = value; }
        }

        #endregion

        /// <summary>
        /// Indicator if this NDB is on an airport or not.
        /// </summary>
        public bool OnAirport
        {
            get { return onAirport; }
            set { onAirport = value; }
        }

        /// <summary>
        /// The lookup key is "N" followed by region and ident; region "K2" with ident "ABC" gives
        /// "NK2ABC". Validator passes this key to NdbValidator.
        /// </summary>
        public string Key
        {
            get { return string.Format("N{0}{1}", this.Region, this.Ident); }
        }
        #endregion
    }
}
