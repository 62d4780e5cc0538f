/*
 * Models one airport taxiway node: the byte reader fills its type, direction and coordinates from
 * a BGL record, and Code writes them back out as a TaxiwayPoint XML element. GenerateView fills
 * two editing views from the same fields, and edits made there come back through
 * ProcessOnMultiEditSetValue. Undo and redo keep whole snapshots. SaveState builds each snapshot
 * in a fresh TaxiwayPoint held in currentState, and Do, Undo and Redo move snapshots between the
 * inherited undo and redo stacks. Child items are always stepped before this point. Protobuf
 * attributes decide which fields persist when the object is serialized.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Helpers = WelnoVex.Flightsim.Helpers;
using Types = WelnoVex.Flightsim.Types;
using Enumerations = WelnoVex.Flightsim.Enumerations;
using Common = WelnoVex.Flightsim.Common;
using SceneryFile = WelnoVex.Flightsim.Scenery.SceneryFile;
using IssueHandling = WelnoVex.Flightsim.IssueHandling;

using PropertyBagLib;

using ProtoBuf;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
    [Serializable, ProtoContract]
    public class TaxiwayPoint : SceneryBase
    {

        /// <summary>
        /// Initialises a new instance of <see cref="TaxiwayPoint"/> from the supplied data.
        /// </summary>
        /// <param name="objectName"><see cref="System.String"/> The name to give the object.</param>
        /// <param name="rawData"><see cref="System.Array"/> of <see cref="System.Byte"/> In alid BGL Bytedata as read from a BGL file.</param>
        /// <param name="offset"><see cref="System.Int32"/> The offset of the object within the BGL file.</param>
        /// <param name="parent"><see cref="SceneryBase"/> The <see cref="SceneryBase"/> object which parented this object.</param>
        public TaxiwayPoint(string objectName, int indexer, byte[] rawData, int offset, SceneryBase parent)
        {
            // Parent and offset are set before the record bytes are read. The indexer becomes the
            // index and the default name suffix. A rawData of length 0 or 1 skips reading, which
            // leaves the default type, direction and coordinates.
            this.parent = parent;
            this.offset = offset;
            constructor(objectName, indexer);
            if (rawData.Length > 1) Decompile(rawData);
        }

        /// <summary>
        /// Sets no type, name or compiler. SaveState uses it for bare snapshot objects that only
        /// carry copied values.
        /// </summary>
        public TaxiwayPoint()
        {
        }

        /// <summary>
        /// An empty objectName gives a generated name. For example, indexer 12 yields "TaxiwayPoint
        /// 12" through the " ####" format, while indexer 0 prints no digits and leaves
        /// "TaxiwayPoint ". Reading record bytes later replaces either name with "TaxiwayPoint "
        /// plus the index.
        /// </summary>
        private void constructor(string objectName, int indexer)
        {
            index = indexer;
            type = Enumerations.SceneryObjectType.TaxiwayPoint;
            if (objectName != String.Empty) { name = objectName; }
            else { name = type.ToString() + indexer.ToString(" ####"); }
            compiler = SceneryFile.FSCompiler.BGLComp;
        }

        /// <summary>
        /// Records the present state as an undo point. Each child item records its own state first,
        /// then this point's snapshot is pushed and the redo history is dropped, because a new
        /// change replaces anything previously undone. The cascade argument is not consulted;
        /// children always receive true.
        /// </summary>
        public override void Do(bool cascade)
        {
            foreach (SceneryBase stated in items)
                stated.Do(true);

            SaveState();
            undoStack.Push(currentState);
            redoStack.Clear();
        }

        /// <summary>
        /// With an empty undo stack nothing happens. Otherwise children step back first. The
        /// present values are then snapshotted onto the redo stack before the popped snapshot
        /// replaces currentState and is copied into the live fields. The push must follow
        /// SaveState, because SaveState overwrites currentState.
        /// </summary>
        public override void Undo(bool cascade)
        {
            if (undoStack.Count > 0)
            {
                foreach (SceneryBase stated in items)
                    stated.Undo(true);

                SaveState();
                redoStack.Push(currentState);
                currentState = (TaxiwayPoint)undoStack.Pop();
                RestoreState();
            }
        }

        /// <summary>
        /// Mirrors Undo: the present values go to the undo stack and the popped redo snapshot
        /// becomes live. Alternating Undo and Redo therefore moves one snapshot back and forth
        /// between the two stacks.
        /// </summary>
        public override void Redo(bool cascade)
        {
            if (redoStack.Count > 0)
            {
                foreach (SceneryBase stated in items)
                    stated.Redo(true);

                SaveState();
                undoStack.Push(currentState);
                currentState = (TaxiwayPoint)redoStack.Pop();
                RestoreState();
            }
        }

        /// <summary>
        /// Copies numeric and enum values, not this object's dimension objects, into a new
        /// TaxiwayPoint, so later edits here do not alter the snapshot. SaveCommonItems then
        /// handles the shared items on the snapshot.
        /// </summary>
        public override void SaveState()
        {
            currentState = new TaxiwayPoint();

            currentState.w.Meters = w.Meters;
            currentState.latitude.Decimal = latitude.Decimal;
            currentState.longitude.Decimal = longitude.Decimal;
            currentState.ManualLocationEdit = ManualLocationEdit;
            currentState.heading = heading;

            currentState.biasX.Meters = biasX.Meters;
            currentState.biasZ.Meters = biasZ.Meters;

            currentState.direction = direction;
            currentState.index = index;
            currentState.taxipointType = taxipointType;

            SaveCommonItems(currentState);
        }

        /// <summary>
        /// Reverse of SaveState, reading each field back from currentState. It should only run once
        /// currentState holds a snapshot, which Undo and Redo ensure by popping one first.
        /// </summary>
        public override void RestoreState()
        {
            w.Meters = currentState.w.Meters;
            latitude.Decimal = currentState.latitude.Decimal;
            longitude.Decimal = currentState.longitude.Decimal;
            ManualLocationEdit = currentState.ManualLocationEdit;
            heading = currentState.heading;

            biasX.Meters = currentState.biasX.Meters;
            biasZ.Meters = currentState.biasZ.Meters;

            direction = currentState.direction;
            index = currentState.index;
            taxipointType = currentState.taxipointType;

            RestoreCommonItems(currentState);
        }

        public override void GenerateView(string viewName)
        {
            // Upper-casing makes the view name case-insensitive, so "Lister" and "lister" both
            // match. Any other name changes no view.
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


            // The property list is cleared and refilled on each call, so entries from an earlier
            // build do not linger.
            Types.FSPropertiesView me = GetView("MultiEdit");
            me.Properties.Clear ();
            me.SceneryObject = this;

            /********* Description Settings ************/
            var pn = "Comment";
            me.AddProperty(Helpers.FSPropertySpecDictionary.GetPropertySpec(pn));
            me[pn] = Comment;

            pn = "ULock";
            me.AddProperty(Helpers.FSPropertySpecDictionary.GetPropertySpec(pn));
            // Lock status is shown through LockStatusNU and converted by member name. Enum.Parse
            // throws if the current value has no same-named member there.
            me[pn] = (Enumerations.LockStatusNU)Enum.Parse(typeof(Enumerations.LockStatusNU), LockStatus.ToString ());


            // FSX-based environments offer TaxiwayPointTypeX choices and others TaxiwayPointType9.
            // ProcessOnMultiEditSetValue maps either one back to TaxiwayPointType by name.
            if (Helpers.FSEnvironment.FsxBased)
            {
                me.AddProperty(Helpers.FSPropertySpecDictionary.GetPropertySpec("TaxiPointTypeX"));
                me["TaxiPointTypeX"] = (Enumerations.TaxiwayPointTypeX)Enum.Parse (typeof (Enumerations.TaxiwayPointTypeX), PointType.ToString ());
            }
            else
            {
                me.AddProperty(Helpers.FSPropertySpecDictionary.GetPropertySpec("TaxiPointType9"));
                me["TaxiPointType9"] = (Enumerations.TaxiwayPointType9)Enum.Parse (typeof (Enumerations.TaxiwayPointType9), PointType.ToString ());
            }

            // Altitude is offered only for sloped airports, matching Code, which writes alt only
            // in that case.
            if (Helpers.FSEnvironment.AirportIsSloped)
            {
                pn = "Altitude";
                me.AddProperty(Helpers.FSPropertySpecDictionary.GetPropertySpec(pn));
                me[pn] = Altitude;
            }

            me.AddProperty(Helpers.FSPropertySpecDictionary.GetPropertySpec("Orientation"));
            me["Orientation"] =Orientation;
        }

        private void GenerateListerView()
        {
            // Same clear-and-refill pattern, but values are shown directly, without the enum
            // conversions used in the multi-edit view.
            Types.FSPropertiesView lv = GetView("Lister");
            lv.Properties.Clear();
            lv.SceneryObject = this;


            lv.Properties.Add(Helpers.FSPropertySpecDictionary.GetPropertySpec("Index"));
            lv["Index"] = Index;

            lv.Properties.Add(Helpers.FSPropertySpecDictionary.GetPropertySpec("TaxiPointType"));
            lv["TaxiPointType"] = PointType;

            lv.Properties.Add(Helpers.FSPropertySpecDictionary.GetPropertySpec("Orientation"));
            lv["Orientation"] =  Orientation;


            lv.Properties.Add(Helpers.FSPropertySpecDictionary.GetPropertySpec("Latitude"));
            lv["Latitude"] = Latitude;

            lv.Properties.Add(Helpers.FSPropertySpecDictionary.GetPropertySpec("Longitude"));
            lv["Longitude"] = Longitude;

            if (Helpers.FSEnvironment.AirportIsSloped )
            {
                string pn = "Altitude";
                lv.AddProperty(Helpers.FSPropertySpecDictionary.GetPropertySpec(pn));
                lv[pn] = Altitude;
            }

            lv.Properties.Add(Helpers.FSPropertySpecDictionary.GetPropertySpec("LockStatus"));
            lv["LockStatus"] = LockStatus ;

            lv.Properties.Add(Helpers.FSPropertySpecDictionary.GetPropertySpec("Comment"));
            lv["Comment"] = Comment;
        }

        /// <summary>
        /// Sets the value of a property on the multi-edit window from the specified property.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The property to be updated and its new value.</param>
        /// <seealso cref="Editor.ObjectLister"/>
        /// <seealso cref="Editor.MultiEditWindow"/>
        /// <seealso cref="System.Windows.Forms.Control"/>
        protected override void ProcessOnMultiEditSetValue(object sender, PropertySpecEventArgs e)
        {
            // The base handler runs first. The property name then picks the field to set, and
            // names not listed here are left to the base alone. Values arrive boxed as the enum
            // type the view used, so each cast must match the spec added in GenerateMultiEditView.
            base.ProcessOnMultiEditSetValue(sender, e);
            switch (e.Property.Name)
            {
                case "Comment": Comment = (string)e.Value; break;

                case "ULock":
                    Enumerations.LockStatusNU status = (Enumerations.LockStatusNU)e.Value;
                    // Converted by member name, so a LockStatusNU member missing from LockStatus
                    // makes Enum.Parse throw.
                    LockStatus = (Enumerations.LockStatus)Enum.Parse(typeof(Enumerations.LockStatus), status.ToString());
                    break;

                case "TaxiPointType9":
                    Enumerations.TaxiwayPointType9 type9 = (Enumerations.TaxiwayPointType9)e.Value;
                    PointType = (Enumerations.TaxiwayPointType)Enum.Parse(typeof(Enumerations.TaxiwayPointType), type9.ToString());
                    break;

                case "TaxiPointTypeX":
                    Enumerations.TaxiwayPointTypeX xtype = (Enumerations.TaxiwayPointTypeX)e.Value;
                    PointType = (Enumerations.TaxiwayPointType)Enum.Parse(typeof(Enumerations.TaxiwayPointType), xtype.ToString());
                    break;

                case "Orientation": Orientation = (Enumerations.ForwardReverse)e.Value; break;

                case "Altitude": Altitude = (Double)e.Value; break;

            }
        }

        public override string Code(SceneryFile.FileType fileType)
        {
            // <TaxiwayPoint index="244" type="Hold" orientation="Fwd" lat="N50° 58' 40.90" lon="W001° 20' 29.61" alt="710.00" />
            if (skipCompile) 
                return String.Empty;

            // Emits one element with index, type and orientation, and adds alt only on sloped
            // airports. It then writes either bias offsets or coordinates, and each branch hands
            // its final attribute to CloseElement.
            Common.XmlCode xc = new Common.XmlCode();

            xc.OpenElement ("TaxiwayPoint");

            xc.Attribute ("index", index);
            xc.Attribute ("type", this.taxipointType.ToString());
            xc.Attribute ("orientation", direction.ToString());
            if (Helpers.FSEnvironment.AirportIsSloped)
                xc.Attribute("alt", w.Value, Types.FSAltitude.Format);
            

            // A position of exactly 0,0 is treated as unset, and the biasX/biasZ offsets are
            // written instead. A point at latitude 51.2 and longitude 0 still writes lat/lon,
            // because only both being zero selects this branch.
            if (longitude.Decimal == 0 && latitude.Decimal == 0)
            {
                xc.Attribute("biasX", biasX.Value, biasX.Format);
                xc.CloseElement("biasZ", biasZ.Value, biasZ.Format);
            }
            else
            {
                xc.Attribute("lat", latitude.Decimal);
                xc.CloseElement("lon", longitude.Decimal);
            }

            return xc.Output;
        }

        /// <summary>
        /// Reads the record layout: byte 0 is the point type and byte 1 the direction. A 16-bit
        /// word at 2 is kept only for display, longitude sits at 4 and latitude at 8 as 32-bit BGL
        /// encodings, and a 16-byte record adds altitude at 12. Each field is also registered with
        /// AddBglProperty with its offset, size and display text.
        /// </summary>
        public override void Decompile(byte[] rawData)
        {
            // Type and direction are cast straight from single bytes, so a byte with no matching
            // enum member still becomes an unnamed enum value. The name is then reset from the
            // index, replacing any name given to the constructor.
            base.Decompile(rawData);
            // 00
            taxipointType = (Enumerations.TaxiwayPointType)rawData[0];
            // 01
            direction = (Enumerations.ForwardReverse)rawData[1];
            // 02
            short error = BitConverter.ToInt16(rawData, 2);
            // 04
            longitude.Bgl = BitConverter.ToInt32(rawData, 4);
            // 08
            latitude.Bgl = BitConverter.ToInt32(rawData, 8);

            /* CALCULATED FIELDS */
            // Name
            name = "TaxiwayPoint " + index.ToString();

            #region BGL PROPERTIES

            // Name
            AddBglProperty("name", name);

            // TT
            AddBglProperty("type", 0, Enumerations.DataType.Byte, this.taxipointType.ToString());

            // DR
            AddBglProperty("direction", 1, Enumerations.DataType.Byte, direction.ToString());

            // WW
            AddBglProperty("unknown", 2, Enumerations.DataType.Word, Helpers.FSFormat.HexData(error));

            // LL
            AddBglProperty("longitude", 4, Enumerations.DataType.DWord, longitude.DDM);

            // LA
            AddBglProperty("latitude", 8, Enumerations.DataType.DWord, latitude.DDM);


            // Only 16-byte records carry altitude. Shorter records leave w at its existing value,
            // and Code on a sloped airport writes that value.
            if (recordSize == 16) // FSX
            {
                w.Bgl = BitConverter.ToInt32(rawData, 12);
                AddBglProperty("altitude", 12, Enumerations.DataType.DWord, Helpers.FSFormat.AltitudeFeet(w));
            }

            #endregion


        }

        /// <summary>
        /// Determine if a point is on the object.
        /// </summary>
        /// <param name="point"><see cref="Types.FSPoint"/></param>
        /// <returns>The result of the base implementation.</returns>
        public override bool PointOnObject(Types.FSPoint point)
        {
            // Hit testing is left entirely to SceneryBase.
            return base.PointOnObject(point);
        }

        public override IssueHandling.Validators.IObjectValidator Validator()
        {
            // Issues are checked by a TaxipointValidator bound to this object and its current
            // Index.
            return new IssueHandling.Validators.TaxipointValidator(this, Enumerations.SceneryObjectType.TaxiwayPoint, Index);
        }

        #region Properties

        public bool HoldShortLimitError
        {
            get { return this.holdShortLimitError; }
            set { this.holdShortLimitError = value; }
        }
        [Category("Description")]
        public Enumerations.TaxiwayPointType PointType
        {
            get { return taxipointType; }
            set { taxipointType = value; }
        }
        [Category("Description")]
        public Enumerations.ForwardReverse Orientation
        {
            get { return direction; }
            set { direction = value; }
        }

        [Category("Location")]
        public String Latitude
        {
            // Latitude and Longitude expose the text form, while Code and snapshots use the
            // Decimal form of the same values.
            get { return latitude.Value; }
            set { latitude.Value = value; }
        }
        [Category("Location")]
        public String Longitude
        {
            get { return longitude.Value; }
            set { longitude.Value = value; }
        }

        [Category("Location")]
        public Double BiasX
        {
            get { return biasX.Value; }
            set { biasX.Value = value; }
        }
        [Category("Location"), DisplayName("BiasY [P5]")]
        public Double BiasY
        {
            get { return biasY.Value; }
            set { biasY.Value = value; }
        }
        [Category("Location")]
        public Double BiasZ
        {
            get { return biasZ.Value; }
            set { biasZ.Value = value; }
        }
        [Category("Location"), DisplayName("Altitude [P5]")]
        public Double Altitude
        {
            // Altitude lives in the w field, which the reader fills from offset 12 and Code writes
            // as alt.
            get { return w.Value; }
            set { w.Value = value; }
        }

        [Category("Object")]
        public Int32 Index { get { return index; } set { index = value; } }

        [Browsable(false)]
        public Double DecimalLat { get { return Math.Abs(latitude.Decimal); } }

        [Browsable(false)]
        public Double DecimalLon { get { return Math.Abs(longitude.Decimal); } }

        #endregion

        #region FIELDS

        /// <summary>
        /// Protobuf field numbers identify each member in serialized data, so they must stay
        /// unchanged. biasY uses 8 although it is declared second.
        /// </summary>
        [ProtoMember(1)]
        private Types.FSDimension biasX;
        [ProtoMember(8)]
        private Types.FSDimension biasY;
        [ProtoMember(2)]
        private Types.FSDimension biasZ;
        [ProtoMember(3)]
        private Enumerations.ForwardReverse direction;
        [ProtoMember(4)]
        private bool holdShortLimitError;
        [ProtoMember(5)]
        private int index;
        [ProtoMember(6)]
        private Enumerations.TaxiwayPointType taxipointType;
        public Color DrawColor { get; set; }
        /// <summary>
        /// DrawColor has no ProtoMember of its own, so this private property carries it as a
        /// fixed-size 32-bit ARGB integer, and reading rebuilds it with Color.FromArgb.
        /// </summary>
        [ProtoMember(7, DataFormat = DataFormat.FixedSize)]
        private Int32 colorSerialized
        {
            get { return this.DrawColor.ToArgb(); }
            set { this.DrawColor = Color.FromArgb(value); }
        }
        /// <summary>
        /// Latest undo/redo snapshot. It has no ProtoMember, so protobuf serialization does not
        /// keep it.
        /// </summary>
        private TaxiwayPoint currentState;

        #endregion
    }
}
