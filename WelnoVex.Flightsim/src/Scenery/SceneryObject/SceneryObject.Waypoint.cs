using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Globalization;
using System.IO;

using Gibraltar;
using PropertyBagLib;
using WelnoVex.General;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryElement;
using WelnoVex.Flightsim.IssueHandling.Validators;
using WelnoVex.Flightsim.Helpers;


namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    [Serializable]
    [ProtoBuf.ProtoContract]
    public class Waypoint : SceneryBase
    {
        // The following members are protobuffed because they represent the waypoint itself.  Things
        // such as comments, texts, etc are not needed for transactions and thus not required for the
        // "player" binary side of the project.
        [ProtoBuf.ProtoMember(1)]
        readonly FSIdent waypointIdent = new FSIdent(true);

        [ProtoBuf.ProtoMember(2)]
        readonly FSRegion region = new FSRegion();

        [ProtoBuf.ProtoMember(3)]
        readonly FSIdent airportIdent = new FSIdent(false);

        [ProtoBuf.ProtoMember(4)]
        WaypointType waypointType;

        /// <summary>
        /// Route entry count as stored in byte 7 of the record; it is read-only through
        /// RouteEntryCount.
        /// </summary>
        [ProtoBuf.ProtoMember(5)]
        byte routeEntryCount;

        [ProtoBuf.ProtoMember(6)]
        FSMagVar magVar;

        [ProtoBuf.ProtoMember(7)]
        string routeName;

        [ProtoBuf.ProtoMember(8)]
        bool onAirport;

        /// <summary>
        /// Snapshot used by SaveState and RestoreState. Unlike the fields above, it is not a
        /// protobuf member.
        /// </summary>
        private Waypoint currentState;


        public Waypoint(string objectName, byte[] rawData, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;

            constructor(objectName);

            // Only a record longer than one byte is decoded.
            if (rawData.Length > 1) Decompile(rawData);

        }
        //Public default constructor for protobuffed object
        public Waypoint()
        {
            constructor(String.Empty);
        }

        private void constructor(string objectName)
        {
            type = SceneryObjectType.Waypoint;
            name = (objectName != string.Empty) ? objectName : type.ToString();

            compiler = FSCompiler.BGLComp;
            canCompile = true;
        }

        public override void Do(bool cascade)
        {
            foreach (SceneryBase item in items) item.Do(true);

            // Children are handled first, then this waypoint's snapshot is pushed onto the undo
            // stack and the redo history is dropped.
            SaveState();
            undoStack.Push(currentState);
            redoStack.Clear();
        }

        public override void Undo(bool cascade)
        {
            if (undoStack.Count <= 0) return;

            foreach (SceneryBase item in items) item.Undo(true);

            // The current values go to the redo stack before the older snapshot is restored. An
            // empty undo stack returns at once.
            SaveState();
            redoStack.Push(currentState);
            currentState = (Waypoint)undoStack.Pop();
            RestoreState();
        }

        public override void Redo(bool cascade)
        {
            if (redoStack.Count <= 0) return;

            foreach (SceneryBase item in items) item.Redo(true);

            SaveState();
            undoStack.Push(currentState);
            currentState = (Waypoint)redoStack.Pop();
            RestoreState();
        }

        public override void SaveState()
        {
            currentState = new Waypoint()
            {
                latitude = { Decimal = latitude.Decimal },
                longitude = { Decimal = longitude.Decimal },
                ManualLocationEdit = ManualLocationEdit,
            };

            SaveCommonItems(currentState);
        }

        public override void RestoreState()
        {
            latitude.Decimal = currentState.latitude.Decimal;
            longitude.Decimal = currentState.longitude.Decimal;
            ManualLocationEdit = currentState.ManualLocationEdit;

            RestoreCommonItems(currentState);
        }

        public override void GenerateView(string viewName)
        {

            // View names are matched regardless of case. Any name other than LISTER or MULTIEDIT
            // leaves every view unchanged.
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
            FSPropertiesView View = GetView("MultiEdit");
            // The view is cleared first so that building it again does not pile up duplicate
            // entries.
            View.Properties.Clear();

            View.SceneryObject = this;

            // Now set the common values not covered by individual objects.

            string propertyName;

            propertyName = "Comment";
            View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            View[propertyName] = Comment;

            propertyName = "ForceSkipCompile";
            View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            View[propertyName] = ForceSkipCompile;

            // The lock editor appears only when there is no lock or a user lock. The status moves
            // to LockStatusNU by enum member name, so both enums need the matching names.
            if (LockStatus == LockStatus.None || LockStatus == LockStatus.User)
            {
                propertyName = "ULock";
                View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
                View[propertyName] = Enum.Parse(typeof(LockStatusNU), LockStatus.ToString());
            }
        }

        private void GenerateListerView()
        {

            FSPropertiesView View = GetView("Lister");
            View.Properties.Clear();
            View.SceneryObject = this;

            View.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("WaypointIdent"));
            View["WaypointIdent"] = WaypointIdent;

            View.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("WaypointType"));
            View["WaypointType"] = WaypointType;

            View.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Region"));
            View["Region"] = Region;

            View.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("OnAirportYN"));
            // The lister shows OnAirport and ForceSkipCompile as yes/no text, while the multi-edit
            // view keeps ForceSkipCompile as a bool.
            View["OnAirportYN"] = OnAirport.YesNo();

            View.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("LockStatus"));
            View["LockStatus"] = LockStatus;

            View.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Comment"));
            View["Comment"] = Comment;

            String propertyName = "ForceSkipCompile";
            View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            View[propertyName] = ForceSkipCompile.YesNo();

        }

        protected override void ProcessOnMultiEditSetValue(object sender, PropertySpecEventArgs e)
        {
            // Base handling runs first. Then the three multi-edit properties are written back,
            // with ULock turned from LockStatusNU into LockStatus by name.
            base.ProcessOnMultiEditSetValue(sender, e);

            switch (e.Property.Name)
            {
                case "ForceSkipCompile":
                    ForceSkipCompile = (bool)e.Value;
                    break;

                case "Comment":
                    Comment = (string)e.Value;
                    break;

                case "ULock":
                    LockStatus = (LockStatus)Enum.Parse(typeof(LockStatus), ((LockStatusNU)e.Value).ToString());
                    break;
            }

        }

        public override string Code(FileType fileType)
        {
            if (ForceSkipCompile) return string.Empty;

            // Stock waypoints that have not been changed are not compiled. They still produce XML,
            // with a leading marker comment, when FSEnvironment.GenerateXmlForInfo is set.
            skipCompile = (IsStock && !StockStatus.ChangedFromStock);
            if (skipCompile && !FSEnvironment.GenerateXmlForInfo) return string.Empty;

            XmlCode xc = new XmlCode(false);

            if (skipCompile) xc.Include("<!-- STOCK DISPLAY ITEM NOT BEING COMPILED -->" + Environment.NewLine);

            xc.OpenElement("Waypoint");

            xc.Attribute("lat", latitude.Decimal, false);
            xc.Attribute("lon", longitude.Decimal, false);

            xc.Attribute("waypointType", waypointType.ToString(), false);
            xc.Attribute("magvar", magVar.Degrees, false);

            xc.Attribute("waypointRegion", region.ID, true);

            // The ident is written with CloseAttribute. After that the child items' code, such as
            // decoded routes, is included before the closing Waypoint tag.
            xc.CloseAttribute("waypointIdent", waypointIdent.ID);

            if (items != null)
                foreach (SceneryBase o in items)
                    xc.Include(o.Code(fileType));

            xc.CloseElement("Waypoint");

            return xc.Output;

        }

        public override void Decompile(byte[] rawData)
        {
            base.Decompile(rawData);

            // Fixed layout read here: type at byte 6, route count at 7, longitude and latitude as
            // 32-bit values at 8 and 12, and magnetic variation as a float at 16. The ident sits
            // at 20, and the DWord at 24 is shared by the region (bits 0–10) and the airport ident
            // (bits 11–31).
            waypointType = (WaypointType)(rawData[6]);   // 1 byte data
            routeEntryCount = rawData[7];     // 1 byte data
            longitude.Bgl = BitConverter.ToInt32(rawData, 8);
            latitude.Bgl = BitConverter.ToInt32(rawData, 12);
            magVar.Bgl = BitConverter.ToSingle(rawData, 16);
            waypointIdent.Bgl = BitConverter.ToUInt32(rawData, 20);      // 4 bytes data
            region.Bgl = (int)BitMath.Unpack(BitConverter.ToUInt32(rawData, 24), 0, 10);  // 11 bits: 0 - 10
            airportIdent.Bgl = BitMath.Unpack(BitConverter.ToUInt32(rawData, 24), 11, 31);
            name = "Waypoint " + waypointIdent.ID;

            // The list is created if missing so the route loop below always has somewhere to add
            // children.
            if (items == null) items = new List<SceneryBase>();

            // Each entry records a name, a byte offset, a data type and display text that match
            // the reads above. The id is shown in decimal and hex, so 34 appears as "34 (22)".
            AddBglProperty("id", 0, DataType.Word, bglID + " (" + bglID.ToString("X") + ")");
            AddBglProperty("size", 2, DataType.DWord, RecordSize.ToString());

            AddBglProperty("type", 6, DataType.Byte, waypointType.ToString());
            AddBglProperty("routeCount", 7, DataType.Byte, routeEntryCount.ToString());
            AddBglProperty("longitude", 8, DataType.DWord, longitude.DDM);
            AddBglProperty("latitude", 12, DataType.DWord, latitude.DDM);
            AddBglProperty("magVar", 16, DataType.Float, FSFormat.Angle(magVar.Degrees));
            AddBglProperty("ident", 20, DataType.DWord, waypointIdent.ID);
            AddBglProperty("waypointRegion", 24, DataType.PackedDWord, 0, 10, region.ID);
            AddBglProperty("airportIdent", 24, DataType.PackedDWord, 11, 31, airportIdent.ID);

            // With the global skip flag set, decoding stops here and the waypoint keeps no Route
            // children.
            if (FSGlobal.SkipRoutesDecompile) return;

            // Route is the only element left in the waypoint
            int start = 28;
            int finish = rawData.Length - start;

            // Routes are read as consecutive 33-byte slices starting at byte 28. Each Route gets
            // offset + start as its absolute position and this waypoint as its parent.
            while (start < finish)
            {
                Route route = new Route("", ByteArray.Get(rawData, start, 33), offset + start, this);
                items.Add(route);
                start += 33;
            }

        }

        public override IObjectValidator Validator()
        {
            // Unchanged stock waypoints get no validator, which matches Code not compiling them.
            if (IsStock && !StockStatus.ChangedFromStock) return null;
            return new WaypointValidator(Type, this, WaypointIdent, Region);
        }

        public override bool ShowInProjectTree()
        {
            return false;
        }

        public string Serialize(FileInfo fileInfo)
        {
            // Builds six pipe-separated fields: region, ident, numeric type, latitude, longitude
            // and magnetic variation. The invariant culture keeps "." as the decimal separator.
            // "##0.0" rounds to one decimal, so 3.06 becomes "3.1" and 0 becomes "0.0".
            string[] fields = new string[6];

            fields[0] = region.ID;
            fields[1] = waypointIdent.ID;
            fields[2] = ((int)waypointType).ToString();
            fields[3] = (latitude.Decimal).ToString(CultureInfo.InvariantCulture);
            fields[4] = (longitude.Decimal).ToString(CultureInfo.InvariantCulture);
            fields[5] = (magVar.Degrees).ToString("##0.0", CultureInfo.InvariantCulture);

            return string.Join("|", fields);

        }

        public void DeSerialize(string input)
        {

        }

        public override bool IsDuplicateOf(SceneryBase comparedTo)
        {
            // A match needs another waypoint with the same Key, so two waypoints with the same
            // region and ident count as duplicates whatever their position or type.
            if (comparedTo.Type != SceneryObjectType.Waypoint) return false;
            Waypoint compared = (Waypoint)comparedTo;

            return Key == compared.Key;
        }

        #region Properties

        public bool OnAirport
        {
            get { return onAirport; }
            set { onAirport = value; }
        }

        public double MagVar
        {
            get { return magVar.Degrees; }
            set { magVar.Degrees = value; }

        }

        public string WaypointIdent
        {
            get { return waypointIdent.ID; }
            set { waypointIdent.ID = StringReference.GetReference(value); }
        }

        public string RouteName
        {
            get { return routeName; }
        }

        public string Region
        {
            get { return region.ID; }
            set { region.ID = StringReference.GetReference(value); }
        }

        public int RouteEntryCount
        {
            get { return routeEntryCount; }
        }

        public string AirportIdent
        {
            get { return airportIdent.ID; }
            set { airportIdent.ID = StringReference.GetReference(value); }
        }

        public WaypointType WaypointType
        {
            get { return waypointType; }
            set { waypointType = value; }
        }

        public string Latitude
        {
            get { return latitude.Value; }
            set { latitude.Value = value; }
        }

        public string Longitude
        {
            get { return longitude.Value; }
            set { longitude.Value = value; }
        }

        public string Key
        {
            // "W" followed by region and ident, so region "K1" and ident "ABC" give "WK1ABC".
            get { return string.Format("W{0}{1}", Region, WaypointIdent); }
        }

        #endregion Properties
    }
}
