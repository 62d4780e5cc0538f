/*
 * Represents a marker record with a position, heading, ident, region and marker type. The parser
 * fills these from the binary record and registers byte-range descriptions for display, and Code
 * writes them back as a Marker XML element unless the object is skipped. Do, Undo and Redo keep a
 * snapshot in currentState and move snapshots between the inherited undo and redo stacks through
 * SaveState and RestoreState, cascading to child items first. GenerateView and
 * ProcessOnMultiEditSetValue fill and apply the Lister and MultiEdit property grids. Serialize,
 * IsDuplicateOf and Key give a pipe-delimited line, a duplicate test and a text key for the
 * marker.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    using ProtoBuf;
    using WelnoVex.Flightsim.Common;
    using WelnoVex.Flightsim.Enumerations;
    using WelnoVex.Flightsim.Helpers;
    using WelnoVex.Flightsim.Scenery.SceneryFile;
    using WelnoVex.Flightsim.Scenery;
    using WelnoVex.Flightsim.Types;
    using System;
    using System.Globalization;
    using System.IO;
    using System.ComponentModel;
    using PropertyBagLib;
    using WelnoVex.General;

    [ProtoContract, Serializable]
    public class Marker : SceneryBase
    {
        #region Fields

        [ProtoMember(1)]
        MarkerType markerType;
        /// <summary>
        /// Snapshot used by undo and redo. It has no ProtoMember attribute, so it is not part of
        /// the protobuf contract.
        /// </summary>
        private Marker currentState;
        [ProtoMember(2)]
        private FSIdent ident = new FSIdent(true);
        [ProtoMember(3)]
        private FSRegion region = new FSRegion();

        #endregion

        #region Constructors

        public Marker(string objectName, byte[] rawdata, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            this.constructor(objectName);
            // An array of length 0 or 1 skips parsing.
            if ( rawdata.Length > 1 )
            {
                this.Decompile(rawdata);
            }
        }

        public Marker()
        {
            this.constructor(string.Empty);
        }

        private void constructor(string objectName)
        {
            this.type = SceneryObjectType.Marker;
            this.name = (objectName != string.Empty) 
                ? objectName 
                : this.type.ToString();
            this.compiler = FSCompiler.BGLComp;
            this.canCompile = true;
        }
        #endregion

        #region Overridden Methods

        /// <summary>
        /// Children record their own state first. Then this marker's snapshot is pushed, and the
        /// redo stack is cleared because a new action makes the undone ones unreachable.
        /// </summary>
        public override void Do(bool cascade)
        {
            foreach (SceneryBase item in this.items)
            {
                item.Do(true);
            }
            this.SaveState();
            this.undoStack.Push(this.currentState);
            this.redoStack.Clear();
        }

        public override void Undo(bool cascade)
        {
            // With nothing to undo, the method returns before touching the children or the
            // snapshot.
            if (this.undoStack.Count <= 0)
            {
                return;
            }

            foreach (SceneryBase item in this.items)
            {
                item.Undo(true);
            }
            // The present state is captured and pushed for Redo before the previous snapshot is
            // popped and applied.
            this.SaveState();
            this.redoStack.Push(this.currentState);
            this.currentState = (Marker)this.undoStack.Pop();
            this.RestoreState();
        }

        public override void Redo(bool cascade)
        {
            if (this.redoStack.Count <= 0)
            {
                return;
            }
            foreach (SceneryBase item in this.items)
            {
                item.Redo(true);
            }
            this.SaveState();
            // Mirrors Undo: the present state goes onto the undo stack before the redo snapshot is
            // popped and applied.
            this.undoStack.Push(this.currentState);
            this.currentState = (Marker)this.redoStack.Pop();
            this.RestoreState();
        }

        public override void SaveState()
        {
            // The nested initializers set Meters and Decimal on the new marker's own objects
            // instead of sharing this marker's w, latitude and longitude. Ident and region are
            // carried over as strings through their properties.
            this.currentState = new Marker
            {
                w = { Meters = this.w.Meters }, 
                latitude = { Decimal = this.latitude.Decimal }, 
                longitude = { Decimal = this.longitude.Decimal }, 
                ManualLocationEdit = this.ManualLocationEdit, 
                heading = this.heading, 
                Ident = this.Ident, 
                Region = this.Region, 
                MarkerType = this.MarkerType
            };
            // Inherited fields are copied by SaveCommonItems, which RestoreCommonItems reverses.
            this.SaveCommonItems(this.currentState);
        }

        public override void RestoreState()
        {
            this.w.Meters = this.currentState.w.Meters;
            this.latitude.Decimal = this.currentState.latitude.Decimal;
            this.longitude.Decimal = this.currentState.longitude.Decimal;
            this.ManualLocationEdit = this.currentState.ManualLocationEdit;
            this.heading = this.currentState.heading;
            this.Ident = this.currentState.Ident;
            this.Region = this.currentState.Region;
            this.MarkerType = this.currentState.MarkerType;
            this.RestoreCommonItems(this.currentState);
        }

        public override void GenerateView(string viewName)
        {
            // Matching ignores case, and an unknown view name does nothing.
            switch (viewName.ToUpper())
            {
                case "LISTER":
                    this.GenerateListerView();
                    break;
                case "MULTIEDIT":
                    this.GenerateMultiEditView();
                    break;
                default:
                    break;
            }
        }

        private void GenerateMultiEditView()
        {
            FSPropertiesView multiView = this.GetView("MultiEdit");
            multiView.Properties.Clear();
            multiView.SceneryObject = this;
            string property = "Comment";
            multiView.AddProperty(FSPropertySpecDictionary.GetPropertySpec(property));
            multiView[property] = this.Comment;
            property = "ForceSkipCompile";
            multiView.AddProperty(FSPropertySpecDictionary.GetPropertySpec(property));
            multiView[property] = this.ForceSkipCompile;
            // The ULock row is offered only when the lock is None or User. LockStatusNU is parsed
            // from the LockStatus name, so both enums must share those member names.
            if (this.LockStatus == LockStatus.None || this.LockStatus == LockStatus.User)
            {
                property = "ULock";
                multiView.AddProperty(FSPropertySpecDictionary.GetPropertySpec(property));
                multiView[property] = Enum.Parse(typeof(LockStatusNU),this.LockStatus.ToString());
            }
        }

        private void GenerateListerView()
        {
            FSPropertiesView view = this.GetView("Lister");
            view.Properties.Clear();
            view.SceneryObject = this;
            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("NavTypeS"));
            // The nav type column is fixed text, and the Name column shows the marker type.
            view["NavTypeS"] = "MARKER";
            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Ident"));
            view["Ident"] = this.Ident;
            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Name"));
            view["Name"] = this.MarkerType.ToString();
            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("LockStatus"));
            view["LockStatus"] = this.LockStatus;
            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Comment"));
            view["Comment"] = this.Comment;
            var property = "ForceSkipCompile";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(property));
            // The Lister view shows this value as text through YesNo, while MultiEdit holds the
            // bool itself.
            view[property] = this.ForceSkipCompile.YesNo();
        }


        protected override void ProcessOnMultiEditSetValue(object sender, PropertySpecEventArgs e)
        {
            // The base handling runs first. Then the three rows that MultiEdit adds are written
            // back, and any other property name is left to the base.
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
                    var value =(LockStatusNU)e.Value;
                    // Converted by member name, which reverses the conversion done when the
                    // MultiEdit row is set up.
                    this.LockStatus = (LockStatus)Enum.Parse(typeof(LockStatus), value.ToString());
                    break;
            }
        }

        /// <summary>
        /// Return the XML representation of the object.
        /// </summary>
        /// <returns></returns>
        public override string Code(WelnoVex.Flightsim.Scenery.SceneryFile.FileType fileType)
        {
            // ForceSkipCompile is checked before the stock test, and skipCompile is left unchanged
            // when it applies.
            if (ForceSkipCompile) return string.Empty;
            // A stock marker not changed from stock is skipped. It is written only when
            // GenerateXmlForInfo is on, and then behind an XML comment saying it is not being
            // compiled.
            skipCompile = (IsStock && !StockStatus.ChangedFromStock);
            if (skipCompile && !FSEnvironment.GenerateXmlForInfo)
                return string.Empty;
            var xml = new XmlCode(false);
            if (skipCompile)
                xml.Include(string.Format("<!-- STOCK DISPLAY ITEM NOT BEING COMPILED -->{0}",
                    System.Environment.NewLine));

            xml.OpenElement("Marker");
            xml.Attribute("region", this.region.ID, true);
            xml.Attribute("ident", this.ident.ID, true);

            xml.Attribute("lat", this.latitude.Decimal,false);
            xml.Attribute("lon", this.longitude.Decimal, false);
            xml.Attribute("alt", this.w.Value, FSAltitude.Format, false);
            xml.Attribute("type",this.markerType.ToString(),false);
            xml.Attribute("heading", this.heading, false);
            xml.CloseElement();
            return xml.Output;
        }

        /// <summary>
        /// Decompiles the binary record of this object
        /// </summary>
        /// <param name="rawdata"></param>
        public override void Decompile(byte[] rawdata)
        {
            base.Decompile(rawdata);

            // The 16-bit heading at byte 5 is scaled by 360 / 65280; a raw value of 16320 gives
            // 16320 * 360 / 65280 = 90 degrees.
            this.heading = BitConverter.ToUInt16(rawdata, 5) * 360d / 65280d;
            this.markerType = (MarkerType)rawdata[7];
            this.longitude.Bgl = BitConverter.ToInt32(rawdata, 8);	//byte 8 to 11
            this.latitude.Bgl = BitConverter.ToInt32(rawdata, 12);		//byte 12 to 15
            this.w.Bgl = BitConverter.ToInt32(rawdata, 16);		//byte 16-19
            this.ident.Bgl = BitConverter.ToUInt32(rawdata, 20);
            this.region.Bgl = BitConverter.ToInt16(rawdata, 24);	

            // Replaces the name given to the constructor with MARKER plus the type name.
            name = "MARKER " + markerType.ToString();

            // Each entry records a field's name, byte offset, width and display text; bytes 4 and
            // 26 are listed with ?? as their value.
            AddBglProperty("id", 0, DataType.Word, this.bglID.ToString());
            AddBglProperty("size", 2, DataType.Word, RecordSize.ToString());
            AddBglProperty("unknown1", 4, DataType.Byte, "??");
            AddBglProperty("heading", 5, DataType.Word, FSFormat.Angle(heading));
            AddBglProperty("type", 7, DataType.Byte, this.markerType.ToString());
            AddBglProperty("longitude", 8, DataType.DWord, this.longitude.DDM);
            AddBglProperty("latitude", 12, DataType.DWord, this.latitude.DDM);
            AddBglProperty("altitude", 16, DataType.DWord, FSFormat.AltitudeFeet(this.w));
            AddBglProperty("ident", 20, DataType.DWord, this.ident.ID);
            AddBglProperty("region", 24, DataType.Word, this.region.ID);
            AddBglProperty("unknown", 26, DataType.Word, "??");
        }
        #endregion

        #region Public Methods
        
        public string Serialize(FileInfo fileInfo)
        {
            // Builds eleven fields: a type letter, latitude and longitude with invariant-culture
            // decimals, fixed text, the ident, the marker type, a constant, an empty field, two
            // path parts, and a trailing empty field, so the joined line ends in a pipe.
            var fields = new string[] {
                "M", latitude.Decimal.ToString(CultureInfo.InvariantCulture), 
                longitude.Decimal.ToString(CultureInfo.InvariantCulture),
                "MARKER", ident.ID, markerType.ToString(), "75", string.Empty,
                null, null, null
            };
            // Only backslash splits the path. For D:\A\B\C\x.bgl the two path fields become B and
            // x.bgl, the folder two levels above the file and the file name.
            var splitName = fileInfo.FullName.Split(new char[] { '\\' });
            int length = splitName.Length;
            
            fields[8] = splitName[length - 3];
            fields[9] = splitName[length - 1];
            fields[10] = string.Empty;
            return string.Join("|", fields);          
        } 

        public override bool IsDuplicateOf(SceneryBase comparedTo)
        {
            // The type test comes first so the cast below cannot fail. A marker counts as a
            // duplicate when it lies within FSGlobal.CoLocatedOffsetAllowed and has the same
            // marker type, whatever its ident or region.
            if (comparedTo.Type != SceneryObjectType.Marker) return false;
            if (!this.IsCoLocatedWith(comparedTo, FSGlobal.CoLocatedOffsetAllowed)) return false;
            var compared = (Marker)comparedTo;
            return (compared.MarkerType == this.MarkerType);
        }

        public override bool ShowInProjectTree()
        {
            // Stock markers are kept out of the project tree.
            return !this.IsStock;
        }

        public void DeSerialize(string input)
        {}
        #endregion

        #region Properties

        [Category("Object Parameters"), Description("Heading of Marker defined in degrees")]
        public double Heading
        {
            get
            {
                return this.heading;
            }
            set
            {
                this.heading = value;
            }
        }

        [Category("Object Parameters"), Description("Marker Type")]
        public MarkerType MarkerType
        {
            get
            {
                return this.markerType;
            }
            set
            {
                this.markerType = value;
            }
        }
        [Category("Location"), Description("Latitude of Marker")]
        public string Latitude
        {
            get
            {
                return this.latitude.Value;
            }
            set
            {
                this.latitude.Value = value;
            }
        }
        [Category("Location"), Description("Longitude of Marker")]
        public string Longitude
        {
            get
            {
                return this.longitude.Value;
            }
            set
            {
                this.longitude.Value = value;
            }
        }
        [Category("Location"), Description("Altitude of Marker")]
        public double Altitude
        {
            // Reads and writes w.Value, the same value Code writes as alt.
            get
            {
                return this.w.Value;
            }
            set
            {
                this.w.Value = value;
            }
        }
        [Category("Location")]
        public string Ident
        {
            get
            {
                return this.ident.ID;
            }
            set
            {
                this.ident.ID = value;
            }
        }
        [Category("Location")]
        public string Region
        {
            get
            {
                // A null region is replaced with a new one and reported as empty, so later reads
                // and the setter find an object.
                if (this.region == null)
                {
                    this.region = new FSRegion();
                    return string.Empty;
                }
                else return this.region.ID;
            }
            set
            {
                if (this.region == null)
                {
                    this.region = new FSRegion();
                }
                this.region.ID = value;
            }
        }

        public string Key
        {
            get
            {
                // The key is M, then the marker type name, then latitude and longitude from
                // Position to six decimals; latitude 51.5 and longitude -0.25 give 51.500000 and
                // -000.250000.
                return string.Format("M{0}{1}{2}", this.MarkerType,
                    this.Position.Latitude.Decimal.ToString("00.000000"),
                    this.Position.Longitude.Decimal.ToString("000.000000"));
            }
        }
        #endregion

    }
}
