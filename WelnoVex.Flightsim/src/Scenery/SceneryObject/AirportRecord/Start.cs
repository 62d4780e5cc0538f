/*
 * Models one airport start position as an editable scenery object. The byte constructor passes the
 * raw record to the parser, which fills the runway number, the packed designator and start type,
 * the coordinates, altitude and heading, and registers each field with its byte offset. Edits come
 * in through the grid handlers and the public properties. SaveState snapshots are moved between
 * the inherited undo and redo stacks by Do, Undo and Redo. Code writes the current values as a
 * Start XML element, and the validator, duplicate check and issue fixer read the same fields.
 */
using System;
using System.ComponentModel;
using WelnoVex.General;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using ProtoBuf;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.IssueHandling.Validators;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord {
    [Serializable]
    [ProtoContract]
    public class Start : SceneryBase{
        /// <summary>
        /// Snapshot used by the undo and redo logic. It is null until SaveState first runs, which
        /// is why Undo and Redo both call SaveState before they touch it.
        /// </summary>
        private Start currentState = null;

        /// <summary>
        /// Only these three values are protobuf members here; coordinates, altitude and heading are
        /// held in inherited fields.
        /// </summary>
        [ProtoMember (1)]
        private RunwayDesignator runwayDesignator;
        [ProtoMember (2)]
        private RunwayNumber runwayNumber;
        [ProtoMember (3)]
        private StartType startType;

        /// <summary>
        /// Shared setup for both constructors. An empty objectName falls back to the type's enum
        /// name, so new Start() is named after SceneryObjectType.Start.
        /// </summary>
        private void constructor(string objectName){
            this.type = SceneryObjectType.Start;
            this.name = objectName != String.Empty ? objectName : this.type.ToString();
            this.compiler = FSCompiler.BGLComp;
        }
        public Start (): base(){
            this.constructor(String.Empty);
        }
        /// <summary>
        /// Parent and offset are assigned before parsing starts. Arrays of length 0 or 1 skip
        /// parsing and keep default values, while a null array throws on Length.
        /// </summary>
        public Start (string objectName, byte[] rawData, int offset, SceneryBase parent){
            this.parent = parent;
            this.offset = offset;
            this.constructor(objectName);
            if (rawData.Length > 1) this.Decompile(rawData);
        }
        /// <summary>
        /// Each child applies its change first, then a snapshot of this object goes on the undo
        /// stack. A new action clears the redo stack, so anything undone earlier can no longer be
        /// redone.
        /// </summary>
        public override void Do(bool cascade){
            foreach (SceneryBase item in this.items){
                item.Do(true);
            }
            this.SaveState();
            this.undoStack.Push(this.currentState);
            this.redoStack.Clear();
        }
        /// <summary>
        /// Does nothing on an empty undo stack. Otherwise children undo first, the present state is
        /// snapshotted onto the redo stack, and the popped snapshot becomes currentState and is
        /// copied back into the fields.
        /// </summary>
        public override void Undo(bool cascade){
            if (this.undoStack.Count > 0){
                foreach (SceneryBase item in this.items){
                    item.Undo(true);
                }
                this.SaveState();
                this.redoStack.Push(this.currentState);
                this.currentState = (Start)this.undoStack.Pop();
                this.RestoreState();
            }
        }
        /// <summary>
        /// Mirrors Undo: children redo first, the present state goes to the undo stack, and the
        /// popped redo snapshot is applied.
        /// </summary>
        public override void Redo(bool cascade){
            if (this.redoStack.Count > 0){
                foreach (SceneryBase item in this.items){
                    item.Redo(true);
                }
                this.SaveState();
                this.undoStack.Push(this.currentState);
                this.currentState = (Start)this.redoStack.Pop();
                this.RestoreState();
            }
        }
        /// <summary>
        /// Copies every editable value into a fresh Start made by the parameterless constructor;
        /// the base helper adds the inherited items to the same snapshot.
        /// </summary>
        public override void SaveState(){
            this.currentState = new Start ();
            this.currentState.w.Meters = this.w.Meters;
            this.currentState.latitude.Decimal = this.latitude.Decimal;
            this.currentState.longitude.Decimal = this.longitude.Decimal;
            this.currentState.ManualLocationEdit = this.ManualLocationEdit;
            this.currentState.heading = this.heading;
            this.currentState.runwayDesignator = this.runwayDesignator;
            this.currentState.runwayNumber = this.runwayNumber;
            this.currentState.startType = this.startType;
            this.SaveCommonItems(this.currentState);
        }
        /// <summary>
        /// Inverse of SaveState. It assigns heading to the field directly, so the BoxBearing
        /// normalisation in the Heading setter is not applied on restore.
        /// </summary>
        public override void RestoreState(){
            this.w.Meters = this.currentState.w.Meters;
            this.latitude.Decimal = this.currentState.latitude.Decimal;
            this.longitude.Decimal = this.currentState.longitude.Decimal;
            this.ManualLocationEdit = this.currentState.ManualLocationEdit;
            this.heading = this.currentState.heading;
            this.runwayDesignator = this.currentState.runwayDesignator;
            this.runwayNumber = this.currentState.runwayNumber;
            this.startType = this.currentState.startType;
            this.RestoreCommonItems(this.currentState);
        }
        public override void GenerateView(string viewName){
            // ToUpper makes the view name case-insensitive; names other than Lister and MultiEdit
            // are ignored and build nothing.
            switch (viewName.ToUpper()){
                case "LISTER":
                    this.GenerateListerView();
                    break;
                case "MULTIEDIT":
                    this.GenerateMultiEditView();
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the MultiEdit grid on every call; clearing first keeps properties from an
        /// earlier build out of it.
        /// </summary>
        private void GenerateMultiEditView(){
            FSPropertiesView view = this.GetView("MultiEdit");
            view.Properties.Clear();
            view.SceneryObject = this;
            string str = "Comment";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(str));
            view[str] = this.Comment;
            str = "ULock";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(str));
            // Lock status is shown as LockStatusNU, converted by enum name, so each LockStatus
            // name needs a LockStatusNU member with the same name or Enum.Parse throws.
            view[str] = (LockStatusNU)Enum.Parse(typeof(LockStatusNU), this.LockStatus.ToString());
            str = "ForceSkipCompile";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(str));
            view[str] = this.ForceSkipCompile;
            str = "Heading";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(str));
            // Only the display is rounded to one decimal: a stored 87.46 shows as 87.5 while the
            // field keeps 87.46.
            view[str] = Math.Round(this.Heading, 1);
            // Altitude is offered only when the environment reports a sloped airport, here and in
            // the Lister view.
            if (FSEnvironment.AirportIsSloped){
                str = "Altitude";
                view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(str));
                view[str] = this.Altitude;
            }
            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("StartType"));
            view["StartType"] = this.StartType;
        }

        /// <summary>
        /// In the Lister row the runway appears as the combined RunwayID text, and ForceSkipCompile
        /// appears as a yes/no string rather than a bool.
        /// </summary>
        private void GenerateListerView(){
            FSPropertiesView view = this.GetView("Lister");
            view.Properties.Clear();
            view.SceneryObject = this;
            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("StartType"));
            view["StartType"] = this.StartType;
            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("StartRunwayID"));
            view["StartRunwayID"] = this.RunwayID;
            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Heading"));
            view["Heading"] = this.Heading;
            if (FSEnvironment.AirportIsSloped){
                string str = "Altitude";
                view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(str));
                view[str] = this.Altitude;
            }
            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("LockStatus"));
            view["LockStatus"] = this.LockStatus;
            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Comment"));
            view["Comment"] = this.Comment;
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec("ForceSkipCompile"));
            view["ForceSkipCompile"] = this.ForceSkipCompile.YesNo();
        }

        /// <summary>
        /// The base class handles the event first. The property name then picks which value to cast
        /// and store, and names not listed here leave this object unchanged.
        /// </summary>
        protected override void ProcessOnMultiEditSetValue(object sender, PropertyBagLib.PropertySpecEventArgs e){
            base.ProcessOnMultiEditSetValue(sender, e);
            switch (e.Property.Name){
                case "ForceSkipCompile":
                    this.ForceSkipCompile = (bool)e.Value;
                    break;
                case "Comment":
                    this.Comment = (string)e.Value;
                    break;
                case "ULock":
                    LockStatusNU lsnu = (LockStatusNU)e.Value;
                    // Reverses the display mapping by matching the chosen LockStatusNU member back
                    // to LockStatus by name.
                    this.LockStatus = (LockStatus)Enum.Parse(typeof(LockStatus), lsnu.ToString());
                    break;
                case "Heading":
                    // Goes through the Heading setter, so the entered value is passed through
                    // FSMath.BoxBearing.
                    this.Heading = (double)e.Value;
                    break;
                case "StartType":
                    this.StartType = (StartType)e.Value;
                    break;
                case "Altitude":
                    this.Altitude = (double)e.Value;
                    break;
            }
        }
        /// <summary>
        /// Returns an empty string when either skip flag is set. Otherwise it writes the heading
        /// field as stored, and the form of the runway number text depends on the enum range and
        /// the target version.
        /// </summary>
        public override string Code(FileType fileType){
            if (this.ForceSkipCompile) return String.Empty;
            if (this.skipCompile) return String.Empty;
            XmlCode code = new XmlCode(false);
            code.OpenElement("Start");
            code.Attribute("type", this.startType.ToString(), false);
            code.Attribute("lat", this.latitude.Decimal, false);
            code.Attribute("lon", this.longitude.Decimal, false);
            code.Attribute("alt", this.w.Value, FSAltitude.Format, false);
            code.Attribute("heading", this.heading, false);
            // Numbers below NORTH are written without the first character of their enum name, so
            // R00 becomes "00". NORTH and later members are written by their full name.
            if (this.runwayNumber < RunwayNumber.NORTH){
                // For an FS9 target, runway R00 is written as "0" instead of "00".
                if (FSEnvironment.TargetVersion == FSVersion.FS9 && this.runwayNumber == RunwayNumber.R00){
                    code.Attribute("number", "0", false);
                } else {
                    code.Attribute("number", this.runwayNumber.ToString().Substring(1), false);
                }
            } else {
                code.Attribute("number", this.runwayNumber.ToString(), false);
            }
            code.CloseElement("designator", this.runwayDesignator.ToString());
            return code.Output;
        }
        /// <summary>
        /// Reads a fixed layout after the base step. Byte 6 is the runway number and byte 7 holds
        /// two packed fields. Longitude, latitude and altitude are 32-bit integers at 8, 12 and 16,
        /// and the heading is a 32-bit float at 20, so the record must be at least 24 bytes long.
        /// </summary>
        public override void Decompile(byte[] rawData) {
            base.Decompile(rawData);
            this.runwayNumber = (RunwayNumber)rawData[6];
            byte desig = rawData[7];
            // Byte 7 is split by BitMath.Unpack, with range 0 to 3 for the designator and 4 to 7
            // for the start type, matching the PackedByte ranges registered below.
            this.runwayDesignator = (RunwayDesignator)BitMath.Unpack(desig, 0, 3);
            this.startType = (StartType)BitMath.Unpack(desig, 4, 7);
            // Longitude comes before latitude in the record, the reverse of the order in the XML.
            this.longitude.Bgl = BitConverter.ToInt32(rawData, 8);
            this.latitude.Bgl = BitConverter.ToInt32(rawData, 12);
            this.w.Bgl = BitConverter.ToInt32(rawData, 16);
            // Heading is assigned directly, not through the Heading setter, so an out-of-range
            // value is kept and can be reported by the validator.
            this.heading = BitConverter.ToSingle(rawData, 20);
            // The name is built only after the number and type are read, because it uses both.
            this.setName();
            // Each registration records the field's offset, data type and formatted value; id and
            // size come from values filled by the base step.
            this.AddBglProperty("id", 0, DataType.Word, this.bglID.ToString());
            this.AddBglProperty("size", 2, DataType.DWord, this.RecordSize.ToString());
            this.AddBglProperty("runwayNumber", 6, DataType.Byte, this.runwayNumber.ToString());
            this.AddBglProperty("runwayDesignator", 7, DataType.PackedByte, 0, 3, this.runwayDesignator.ToString());
            this.AddBglProperty("startType", 7, DataType.PackedByte, 4, 7, this.startType.ToString());
            this.AddBglProperty("longitude", 8, DataType.DWord, this.longitude.DDM);
            this.AddBglProperty("latitude", 12, DataType.DWord, this.latitude.DDM);
            this.AddBglProperty("altitude", 16, DataType.DWord, FSFormat.AltitudeFeet(this.w));
            this.AddBglProperty("heading", 20, DataType.Float, FSFormat.Angle(this.heading));
        }

        /// <summary>
        /// A runway start is named by runway number, for example "Start R00"; any other start type
        /// is named by its type name.
        /// </summary>
        private void setName(){
            switch (this.startType){
                case StartType.RUNWAY:
                    this.name = "Start " + this.runwayNumber.ToString();
                    break;
                default:
                    this.name = "Start " + this.startType.ToString();
                    break;
            }
        }
        /// <summary>
        /// Two starts are duplicates when number, designator and type match; position and heading
        /// are not compared. The cast throws InvalidCastException if comparedTo is not a Start.
        /// </summary>
        public override bool IsDuplicateOf(SceneryBase comparedTo){
            Start other = (Start)comparedTo;
            return other.RunwayNumber == this.RunwayNumber && other.RunwayDesignator == this.RunwayDesignator && other.StartType == this.StartType;
        }
        public override IObjectValidator Validator(){
            return new StartValidator(this, this.Type, this.StartType, this.RunwayNumber, this.RunwayDesignator, this.Heading);
        }
        /// <summary>
        /// Issues for another element are ignored. Only HeadingOutOfRange changes data, by
        /// normalising the heading with BoxBearing, but the status is set to Fixed for every index
        /// that reaches the end.
        /// </summary>
        public override void FixIssue(FSIssue issue){
            if (issue.SceneryElement != this) return;
            switch (issue.Index){
                case FSIssueIndex.HeadingOutOfRange:
                    this.Heading = FSMath.BoxBearing(this.Heading);
                    break;
            }
            issue.Status = IssueStatus.Fixed;
        }
        /// <summary>
        /// Space-separated list of this object's property names.
        /// </summary>
        public override string ObjectProperties(){
            return "RunwayNumber StartType RunwayDesignator Latitude Longitude Altitude Heading";
        }
        #region Properties
        [Category("Description")]
        [PropertyOrder (202)]
        [DisplayName("Runway Number")]
        [Description("Runway number Start is assigned to")]
        public RunwayNumber RunwayNumber {
            get { return this.runwayNumber; }
            set { this.runwayNumber = value; }
        }
        [Category("Description")]
        [PropertyOrder (201)]
        [DisplayName("Start Type")]
        [Description("Type of Start")]
        public StartType StartType {
            get { return this.startType; }
            set { this.startType = value; }
        }
        [Category("Description")]
        [PropertyOrder (203)]
        [DisplayName("Runway Designator")]
        [Description("Runway Designator part of runway number")]
        public RunwayDesignator RunwayDesignator {
            get { return this.runwayDesignator; }
            set { this.runwayDesignator = value; }
        }
        public string RunwayID{
            get{
                // Uses the same prefix stripping as Code, without the FS9 case. R00 with
                // designator NONE gives "00", and any other designator appends the first character
                // of its enum name.
                string result = this.RunwayNumber < RunwayNumber.NORTH ? this.RunwayNumber.ToString().Substring(1) : this.RunwayNumber.ToString();
                if (this.RunwayDesignator != RunwayDesignator.NONE) result += this.RunwayDesignator.ToString().Substring(0,1);
                return result;
            }
        }
        [Category("Placement")]
        [PropertyOrder (204)]
        public string Latitude {
            get { return this.latitude.Value; }
            set { this.latitude.Value = value; }
        }
        [Category("Placement")]
        [PropertyOrder (205)]
        public string Longitude {
            get { return this.longitude.Value; }
            set { this.longitude.Value = value; }
        }
        [Category("Placement")]
        [PropertyOrder (206)]
        public double Altitude {
            // Reads and writes the inherited w holder's Value, the same value Code writes as alt.
            get { return this.w.Value; }
            set { this.w.Value = value; }
        }
        [Category("Placement")]
        [PropertyOrder (207)]
        public override double Heading {
            get { return this.heading; }
            set {
                // Every assignment through this setter is normalised by FSMath.BoxBearing, the
                // same call the HeadingOutOfRange fix uses.
                this.heading = FSMath.BoxBearing(value);
            }
        }
        #endregion
    }
}
