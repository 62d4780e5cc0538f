using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using ProtoBuf;
using PropertyBagLib;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.IssueHandling.Validators;
using WelnoVex.Flightsim.Scenery.SceneryElement;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    /// <summary>
    /// Base of every scenery object: the common fields that the decoders fill, the child list, the
    /// undo and redo stacks, the BGL layout notes, the property views and the default behaviour that
    /// the object classes override.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [ProtoInclude((int)ProtoBufInclude.Airport, typeof(Airport))]
    [ProtoInclude((int)ProtoBufInclude.AirportDelete, typeof(AirportDelete))]
    [ProtoInclude((int)ProtoBufInclude.AltitudeSampleLocation, typeof(AltitudeSampleLocation))]
    [ProtoInclude((int)ProtoBufInclude.Approach, typeof(Approach))]
    [ProtoInclude((int)ProtoBufInclude.ApproachLights, typeof(ApproachLight))]
    [ProtoInclude((int)ProtoBufInclude.Apron, typeof(Apron))]
    [ProtoInclude((int)ProtoBufInclude.ApronEdgeLightCollection, typeof(ApronEdgeLightCollection))]
    [ProtoInclude((int)ProtoBufInclude.Arc, typeof(Arc))]
    [ProtoInclude((int)ProtoBufInclude.AttachedObject, typeof(AttachedObject))]
    [ProtoInclude((int)ProtoBufInclude.Background, typeof(BackGroundImage))]
    [ProtoInclude((int)ProtoBufInclude.Beacon, typeof(Beacon))]
    [ProtoInclude((int)ProtoBufInclude.BiasVertex, typeof(BiasVertex))]
    [ProtoInclude((int)ProtoBufInclude.BiasXYZ, typeof(BiasXYZ))]
    [ProtoInclude((int)ProtoBufInclude.Boundary, typeof(Boundary))]
    [ProtoInclude((int)ProtoBufInclude.BoundaryStart, typeof(BoundaryStart))]
    [ProtoInclude((int)ProtoBufInclude.Circle, typeof(Circle))]
    [ProtoInclude((int)ProtoBufInclude.Com, typeof(Com))]
    [ProtoInclude((int)ProtoBufInclude.Comment, typeof(Comment))]
    [ProtoInclude((int)ProtoBufInclude.CustomGroundLine, typeof(CustomGroundLine))]
    [ProtoInclude((int)ProtoBufInclude.CustomGroundPoly, typeof(CustomGroundPoly))]
    [ProtoInclude((int)ProtoBufInclude.DME, typeof(DME))]
    [ProtoInclude((int)ProtoBufInclude.DmeArc, typeof(DMEArc))]
    [ProtoInclude((int)ProtoBufInclude.DeleteFrequency, typeof(DeleteFrequency))]
    [ProtoInclude((int)ProtoBufInclude.DeleteRunway, typeof(DeleteRunway))]
    [ProtoInclude((int)ProtoBufInclude.DeleteStart, typeof(DeleteStart))]
    [ProtoInclude((int)ProtoBufInclude.EdgeLights, typeof(EdgeLights))]
    [ProtoInclude((int)ProtoBufInclude.Effect, typeof(Effect))]
    [ProtoInclude((int)ProtoBufInclude.ExclusionRectangle, typeof(ExclusionRectangle))]
    [ProtoInclude((int)ProtoBufInclude.ExtrusionBridge, typeof(ExtrusionBridge))]
    [ProtoInclude((int)ProtoBufInclude.Fence, typeof(Fence))]
    [ProtoInclude((int)ProtoBufInclude.FlatRoofBuilding, typeof(FlatRoofBuilding))]
    [ProtoInclude((int)ProtoBufInclude.FuelTrigger, typeof(FuelTrigger))]
    [ProtoInclude((int)ProtoBufInclude.Geopol, typeof(Geopol))]
    [ProtoInclude((int)ProtoBufInclude.GlideSlope, typeof(GlideSlope))]
    [ProtoInclude((int)ProtoBufInclude.Guide, typeof(Guide))]
    [ProtoInclude((int)ProtoBufInclude.Helipad, typeof(Helipad))]
    [ProtoInclude((int)ProtoBufInclude.HelperShape, typeof(HelperShape))]
    [ProtoInclude((int)ProtoBufInclude.Jetway, typeof(Jetway))]
    [ProtoInclude((int)ProtoBufInclude.Leg, typeof(Leg))]
    [ProtoInclude((int)ProtoBufInclude.LibraryObject, typeof(LibraryObject))]
    [ProtoInclude((int)ProtoBufInclude.Line, typeof(Line))]
    [ProtoInclude((int)ProtoBufInclude.Marker, typeof(Marker))]
    [ProtoInclude((int)ProtoBufInclude.Model, typeof(Model))]
    [ProtoInclude((int)ProtoBufInclude.MultiSidedBuilding, typeof(MultiSidedBuilding))]
    [ProtoInclude((int)ProtoBufInclude.NameList, typeof(NameList))]
    [ProtoInclude((int)ProtoBufInclude.Ndb, typeof(Ndb))]
    [ProtoInclude((int)ProtoBufInclude.Group, typeof(ObjectGroup))]
    [ProtoInclude((int)ProtoBufInclude.Origin, typeof(Origin))]
    [ProtoInclude((int)ProtoBufInclude.PeakedRoofBuilding, typeof(PeakedRoofBuilding))]
    [ProtoInclude((int)ProtoBufInclude.PolylineObjectPlacement, typeof(PolylineObjectPlacement))]
    [ProtoInclude((int)ProtoBufInclude.PolylinePoint, typeof(PolylinePoint))]
    [ProtoInclude((int)ProtoBufInclude.PositionMarker, typeof(PositionMarker))]
    [ProtoInclude((int)ProtoBufInclude.PyramidalBuilding, typeof(PyramidalBuilding))]
    [ProtoInclude((int)ProtoBufInclude.RidgeRoofBuilding, typeof(RidgeRoofBuilding))]
    [ProtoInclude((int)ProtoBufInclude.Route, typeof(Route))]
    [ProtoInclude((int)ProtoBufInclude.Runway, typeof(Runway))]
    [ProtoInclude((int)ProtoBufInclude.RunwayExtension, typeof(RunwayExtension))]
    [ProtoInclude((int)ProtoBufInclude.RunwayLights, typeof(RunwayLights))]
    [ProtoInclude((int)ProtoBufInclude.RunwayMarkings, typeof(RunwayMarkings))]
    [ProtoInclude((int)ProtoBufInclude.RunwayStart, typeof(RunwayStart))]
    [ProtoInclude((int)ProtoBufInclude.SceneryFile, typeof(Scenery.SceneryFile.SceneryFile))]
    [ProtoInclude((int)ProtoBufInclude.SceneryObject, typeof(SceneryObject))]
    [ProtoInclude((int)ProtoBufInclude.Services, typeof(Services))]
    [ProtoInclude((int)ProtoBufInclude.ShapePoly, typeof(ShapePoly))]
    [ProtoInclude((int)ProtoBufInclude.ShapeVector, typeof(ShapeVector))]
    [ProtoInclude((int)ProtoBufInclude.SlantRoofBuilding, typeof(SlantRoofBuilding))]
    [ProtoInclude((int)ProtoBufInclude.Start, typeof(Start))]
    [ProtoInclude((int)ProtoBufInclude.Tacan, typeof(Tacan))]
    [ProtoInclude((int)ProtoBufInclude.TaxiwayNameCollection, typeof(TaxiNameCollection))]
    [ProtoInclude((int)ProtoBufInclude.TaxiParkingCollection, typeof(TaxiParkingCollection))]
    [ProtoInclude((int)ProtoBufInclude.TaxiPathCollection, typeof(TaxiPathCollection))]
    [ProtoInclude((int)ProtoBufInclude.TaxiPointCollection, typeof(TaxiPointCollection))]
    [ProtoInclude((int)ProtoBufInclude.TaxiSignCollection, typeof(TaxiSignCollection))]
    [ProtoInclude((int)ProtoBufInclude.TaxiwayName, typeof(TaxiwayName))]
    [ProtoInclude((int)ProtoBufInclude.TaxiwayParking, typeof(TaxiwayParking))]
    [ProtoInclude((int)ProtoBufInclude.TaxiwayPath, typeof(TaxiwayPath))]
    [ProtoInclude((int)ProtoBufInclude.TaxiwayPoint, typeof(TaxiwayPoint))]
    [ProtoInclude((int)ProtoBufInclude.TaxiwaySign, typeof(TaxiwaySign))]
    [ProtoInclude((int)ProtoBufInclude.TimeZone, typeof(TimeZone))]
    [ProtoInclude((int)ProtoBufInclude.Tower, typeof(Tower))]
    [ProtoInclude((int)ProtoBufInclude.Transition, typeof(Transition))]
    [ProtoInclude((int)ProtoBufInclude.Trigger, typeof(Trigger))]
    [ProtoInclude((int)ProtoBufInclude.UnknownObject, typeof(UnknownObject))]
    [ProtoInclude((int)ProtoBufInclude.Vasi, typeof(Vasi))]
    [ProtoInclude((int)ProtoBufInclude.Vertex, typeof(Vertex))]
    [ProtoInclude((int)ProtoBufInclude.VisualModel, typeof(VisualModel))]
    [ProtoInclude((int)ProtoBufInclude.Vor, typeof(Vor))]
    [ProtoInclude((int)ProtoBufInclude.Waypoint, typeof(Waypoint))]
    [ProtoInclude((int)ProtoBufInclude.WeatherTrigger, typeof(WeatherTrigger))]
    [ProtoInclude((int)ProtoBufInclude.Windsock, typeof(Windsock))]
    public class SceneryBase : Interface.IUndoRedo, IDisposable
    {
        #region Fields

        [ProtoMember(1)]
        protected string name = string.Empty;
        [ProtoMember(2)]
        protected SceneryObjectType type = SceneryObjectType.SceneryBase;
        [ProtoMember(3)]
        protected int offset;
        [ProtoMember(4)]
        protected List<SceneryBase> items = new List<SceneryBase>();
        [ProtoMember(5)]
        protected FSLatitude latitude = new FSLatitude();
        [ProtoMember(6)]
        protected FSLongitude longitude = new FSLongitude();
        [ProtoMember(7)]
        protected FSAltitude w = new FSAltitude();
        [ProtoMember(8)]
        protected double heading;
        [ProtoMember(9)]
        protected string comment = string.Empty;
        [ProtoMember(10)]
        protected bool skipCompile;
        [ProtoMember(11)]
        protected FSCompiler compiler;
        [ProtoMember(12)]
        protected int bglID;
        [ProtoMember(13)]
        protected int recordSize;
        [ProtoMember(14)]
        protected Guid instanceID = Guid.NewGuid();
        [ProtoMember(15)]
        protected bool canCompile;
        [ProtoMember(16)]
        protected bool isSortable;
        [ProtoMember(17)]
        private LockStatus lockStatus;
        [ProtoMember(18)]
        private bool forceSkipCompile;
        [ProtoMember(19)]
        private bool manualLocationEdit;
        [ProtoMember(20)]
        private FSStockStatusRecord stockStatus = new FSStockStatusRecord();
        [ProtoMember(21)]
        private bool visible = true;

        /// <summary>
        /// Not serialized: the owner is set again by whoever builds or links the tree.
        /// </summary>
        protected SceneryBase parent;

        protected Stack<SceneryBase> undoStack = new Stack<SceneryBase>();
        protected Stack<SceneryBase> redoStack = new Stack<SceneryBase>();

        private byte[] rawData;
        private FSBoundingBox boundingBox;
        private SceneryPropertyBag propertyBag;
        private readonly List<BglProperty> bglProperties = new List<BglProperty>();

        [NonSerialized]
        private Dictionary<string, FSPropertiesView> views;

        /// <summary>
        /// Raised by OnObjectChange, e.g. when an object is created.
        /// </summary>
        [field: NonSerialized]
        public event SceneryObjectChangedHandler ObjectChanged;

        #endregion

        #region Construction

        /// <summary>
        /// An empty object of type SceneryBase; the subclasses set their type and call Constructor.
        /// </summary>
        public SceneryBase()
        {
        }

        /// <summary>
        /// Shared part of the subclass constructors, run after the type is set: an empty name falls
        /// back to the type's name.
        /// </summary>
        protected void Constructor(string objectName)
        {
            name = string.IsNullOrEmpty(objectName) ? type.ToString() : objectName;
        }

        #endregion

        #region Undo and redo

        /// <summary>
        /// Records the common items before an edit; subclasses snapshot their own values too.
        /// </summary>
        public virtual void Do(bool cascade)
        {
            if (cascade)
                foreach (SceneryBase item in items) item.Do(true);

            SceneryBase state = new SceneryBase();
            SaveCommonItems(state);
            undoStack.Push(state);
            redoStack.Clear();
        }

        /// <summary>
        /// Puts back the common items of the last Do; the present ones go onto the redo stack.
        /// </summary>
        public virtual void Undo(bool cascade)
        {
            if (undoStack.Count == 0) return;

            if (cascade)
                foreach (SceneryBase item in items) item.Undo(true);

            SceneryBase state = new SceneryBase();
            SaveCommonItems(state);
            redoStack.Push(state);
            RestoreCommonItems(undoStack.Pop());
        }

        /// <summary>
        /// Applies again what the last Undo took back.
        /// </summary>
        public virtual void Redo(bool cascade)
        {
            if (redoStack.Count == 0) return;

            if (cascade)
                foreach (SceneryBase item in items) item.Redo(true);

            SceneryBase state = new SceneryBase();
            SaveCommonItems(state);
            undoStack.Push(state);
            RestoreCommonItems(redoStack.Pop());
        }

        /// <summary>
        /// Subclasses copy their own values into a snapshot here.
        /// </summary>
        public virtual void SaveState()
        {
        }

        /// <summary>
        /// Subclasses apply their snapshot here.
        /// </summary>
        public virtual void RestoreState()
        {
        }

        /// <summary>
        /// Copies the values every object has into a snapshot.
        /// </summary>
        protected void SaveCommonItems(SceneryBase state)
        {
            state.name = name;
            state.comment = comment;
            state.lockStatus = lockStatus;
            state.forceSkipCompile = forceSkipCompile;
            state.skipCompile = skipCompile;
            state.manualLocationEdit = manualLocationEdit;
            state.stockStatus.ChangedFromStock = stockStatus.ChangedFromStock;
        }

        /// <summary>
        /// Applies the common values of a snapshot.
        /// </summary>
        protected void RestoreCommonItems(SceneryBase state)
        {
            name = state.name;
            comment = state.comment;
            lockStatus = state.lockStatus;
            forceSkipCompile = state.forceSkipCompile;
            skipCompile = state.skipCompile;
            manualLocationEdit = state.manualLocationEdit;
            stockStatus.ChangedFromStock = state.stockStatus.ChangedFromStock;
        }

        #endregion

        #region Code and decompile

        /// <summary>
        /// BGLComp XML of the object; objects with no XML of their own give nothing.
        /// </summary>
        public virtual string Code(FileType fileType)
        {
            return string.Empty;
        }

        /// <summary>
        /// Reads the record id (word at 0) that airport, navaid and boundary records start with and
        /// takes the record size from the record's own length; subclasses read the rest and may set
        /// RecordSize again.
        /// </summary>
        public virtual void Decompile(byte[] rawData)
        {
            if (rawData.Length >= 2) bglID = BitConverter.ToInt16(rawData, 0);
            recordSize = rawData.Length;
        }

        /// <summary>
        /// Decompile for records whose layout depends on the simulator version (an FSVersion value).
        /// </summary>
        public virtual void Decompile(byte[] rawData, int fsVersion)
        {
            Decompile(rawData);
        }

        /// <summary>
        /// Decompile for records whose layout depends on the simulator version name ("FS9", "FSX").
        /// </summary>
        public virtual void Decompile(byte[] rawData, string fsVersion)
        {
            Decompile(rawData);
        }

        /// <summary>
        /// Notes one field of the decoded record: its name and shown value.
        /// </summary>
        public void AddBglProperty(string name, string value)
        {
            AddBglProperty(name, -1, DataType.NA, -1, -1, null, value);
        }

        /// <summary>
        /// Notes one field of the decoded record: name, offset in the record, data type and value.
        /// </summary>
        public void AddBglProperty(string name, int offset, DataType dataType, string value)
        {
            AddBglProperty(name, offset, dataType, -1, -1, null, value);
        }

        /// <summary>
        /// Notes a packed field that takes bits startBit to endBit of the data at offset.
        /// </summary>
        public void AddBglProperty(string name, int offset, DataType dataType, int startBit, int endBit, string value)
        {
            AddBglProperty(name, offset, dataType, startBit, endBit, null, value);
        }

        /// <summary>
        /// Notes a field together with its raw bytes.
        /// </summary>
        public void AddBglProperty(string name, int offset, DataType dataType, byte[] data, string value)
        {
            AddBglProperty(name, offset, dataType, -1, -1, data, value);
        }

        private void AddBglProperty(string name, int offset, DataType dataType, int startBit, int endBit, byte[] data, string value)
        {
            bglProperties.Add(new BglProperty
            {
                Name = name, Offset = offset, DataType = dataType, StartBit = startBit, EndBit = endBit, Data = data, Value = value
            });
        }

        #endregion

        #region Views and property bag

        /// <summary>
        /// The view of that name (e.g. "Lister", "MultiEdit"), made on first use. Edits made through
        /// the MultiEdit view reach ProcessOnMultiEditSetValue.
        /// </summary>
        public FSPropertiesView GetView(string viewName)
        {
            if (views == null) views = new Dictionary<string, FSPropertiesView>(StringComparer.OrdinalIgnoreCase);

            FSPropertiesView view;
            if (!views.TryGetValue(viewName, out view))
            {
                view = new FSPropertiesView();
                SetView(viewName, view);
            }
            return view;
        }

        /// <summary>
        /// Replaces the view of that name.
        /// </summary>
        public void SetView(string viewName, FSPropertiesView view)
        {
            if (views == null) views = new Dictionary<string, FSPropertiesView>(StringComparer.OrdinalIgnoreCase);

            view.SceneryObject = this;
            if (string.Equals(viewName, "MultiEdit", StringComparison.OrdinalIgnoreCase))
            {
                view.GetValue += ProcessOnMultiEditGetValue;
                view.SetValue += ProcessOnMultiEditSetValue;
            }
            views[viewName] = view;
        }

        /// <summary>
        /// Fills the view of that name; each object class lists its own properties.
        /// </summary>
        public virtual void GenerateView(string viewName)
        {
        }

        /// <summary>
        /// Makes the views the object offers.
        /// </summary>
        public virtual void SetupViews()
        {
            GetView("Lister");
            GetView("MultiEdit");
        }

        /// <summary>
        /// Makes the property bag on first use.
        /// </summary>
        protected void SetupPropertyBag()
        {
            if (propertyBag == null) propertyBag = new SceneryPropertyBag();
        }

        /// <summary>
        /// Called before a value read through the MultiEdit view reaches the grid.
        /// </summary>
        protected virtual void ProcessOnMultiEditGetValue(object sender, PropertySpecEventArgs e)
        {
        }

        /// <summary>
        /// Called when the MultiEdit view changes a value, before the object applies it: the values
        /// before the edit go onto the undo stack, so the edit can be undone.
        /// </summary>
        protected virtual void ProcessOnMultiEditSetValue(object sender, PropertySpecEventArgs e)
        {
            Do(false);
        }

        #endregion

        #region Other virtual members

        /// <summary>
        /// Text shown for the object; by default its name.
        /// </summary>
        public virtual string DisplayText(PrintTextType textType)
        {
            return name;
        }

        /// <summary>
        /// Mends an issue found by validation; objects without fixes leave it as it is.
        /// </summary>
        public virtual void FixIssue(FSIssue fault)
        {
        }

        /// <summary>
        /// Issues of the object for the target simulator; none by default.
        /// </summary>
        public virtual List<FSIssue> Validate(FSVersion compileVersion)
        {
            return new List<FSIssue>();
        }

        /// <summary>
        /// The validator for the object; objects without checks get the default one.
        /// </summary>
        public virtual IObjectValidator Validator()
        {
            return new DefaultValidator(this, type);
        }

        /// <summary>
        /// True when comparedTo defines the same object; object classes decide.
        /// </summary>
        public virtual bool IsDuplicateOf(SceneryBase comparedTo)
        {
            return false;
        }

        /// <summary>
        /// True when the object's position lies inside the box.
        /// </summary>
        public virtual bool InsideBox(FSRectangle box)
        {
            return FSMath.PointInsideFSRectangle(Position, box);
        }

        /// <summary>
        /// True when the point is the object's position.
        /// </summary>
        public virtual bool PointOnObject(FSPoint point)
        {
            FSPoint position = Position;
            return position.Latitude.Decimal == point.Latitude.Decimal && position.Longitude.Decimal == point.Longitude.Decimal;
        }

        /// <summary>
        /// Identity of the object's kind, compared by the duplicate checks.
        /// </summary>
        public virtual string ObjectID()
        {
            return type.ToString() + " " + name;
        }

        /// <summary>
        /// Names of the properties that describe the object, separated by spaces.
        /// </summary>
        public virtual string ObjectProperties()
        {
            return string.Empty;
        }

        /// <summary>
        /// Sets every child's parent to this object, down the tree (after loading a stored tree).
        /// </summary>
        public virtual void LinkChildren()
        {
            foreach (SceneryBase item in items)
            {
                item.parent = this;
                item.LinkChildren();
            }
        }

        /// <summary>
        /// Whether the object has a node of its own in a project tree.
        /// </summary>
        public virtual bool ShowInProjectTree()
        {
            return true;
        }

        /// <summary>
        /// Heading in degrees.
        /// </summary>
        public virtual double Heading
        {
            get { return heading; }
            set { heading = value; }
        }

        /// <summary>
        /// The object's position: its latitude, longitude and altitude.
        /// </summary>
        [Browsable(false)]
        public virtual FSPoint Position
        {
            get
            {
                FSPoint point = new FSPoint(latitude.Decimal, longitude.Decimal);
                point.Altitude = w;
                return point;
            }
            set
            {
                latitude.Decimal = value.Latitude.Decimal;
                longitude.Decimal = value.Longitude.Decimal;
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Raises ObjectChanged.
        /// </summary>
        protected void OnObjectChange(ObjectChangedType changeType)
        {
            if (ObjectChanged != null)
                ObjectChanged(this, new SceneryObjectChangedEventArgs { ChangeType = changeType });
        }

        /// <summary>
        /// True when the other object stands within offsetAllowed metres of this one.
        /// </summary>
        public bool IsCoLocatedWith(SceneryBase other, double offsetAllowed)
        {
            return FSMath.Distance(Position, other.Position) <= offsetAllowed;
        }

        /// <summary>
        /// True when the object's shape is given by vertex children, whose positions then stand for
        /// the object's.
        /// </summary>
        public bool VertexBased()
        {
            return items.Count > 0 && items.All(item => item.Type == SceneryObjectType.Vertex || item.Type == SceneryObjectType.BiasVertex);
        }

        /// <summary>
        /// Orders by name (Alpha) or by file offset (Offset).
        /// </summary>
        public int CompareTo(SceneryBase other, SceneryObjectComparer.ComparisonType comparisonType)
        {
            if (comparisonType == SceneryObjectComparer.ComparisonType.Offset)
                return offset.CompareTo(other.offset);
            return string.Compare(name, other.name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Lets go of the children, the history, the views and the raw data, down the tree.
        /// </summary>
        public virtual void Dispose()
        {
            foreach (SceneryBase item in items) item.Dispose();
            items.Clear();
            undoStack.Clear();
            redoStack.Clear();
            views = null;
            rawData = null;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The child objects.
        /// </summary>
        [Browsable(false)]
        public List<SceneryBase> Items
        {
            get { return items; }
        }

        [Browsable(false)]
        public SceneryObjectType Type
        {
            get { return type; }
            set { type = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [Browsable(false)]
        public SceneryBase Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        /// <summary>
        /// Set when the user has moved the object by hand.
        /// </summary>
        [Browsable(false)]
        public bool ManualLocationEdit
        {
            get { return manualLocationEdit; }
            set { manualLocationEdit = value; }
        }

        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }

        public LockStatus LockStatus
        {
            get { return lockStatus; }
            set { lockStatus = value; }
        }

        /// <summary>
        /// The user's choice to leave the object out of the compile.
        /// </summary>
        public bool ForceSkipCompile
        {
            get { return forceSkipCompile; }
            set { forceSkipCompile = value; }
        }

        [Browsable(false)]
        public bool SkipCompile
        {
            get { return skipCompile; }
            set { skipCompile = value; }
        }

        /// <summary>
        /// Whether the object comes from the simulator's own scenery.
        /// </summary>
        [Browsable(false)]
        public bool IsStock
        {
            get { return stockStatus.IsStock; }
            set { stockStatus.IsStock = value; }
        }

        [Browsable(false)]
        public FSStockStatusRecord StockStatus
        {
            get { return stockStatus; }
        }

        [Browsable(false)]
        public bool Visible
        {
            get { return visible; }
        }

        [Browsable(false)]
        public int BglID
        {
            get { return bglID; }
        }

        [Browsable(false)]
        public int RecordSize
        {
            get { return recordSize; }
            set { recordSize = value; }
        }

        /// <summary>
        /// Text of the instance's unique id.
        /// </summary>
        [Browsable(false)]
        public string InstanceID
        {
            get { return instanceID.ToString(); }
        }

        [Browsable(false)]
        public FSBoundingBox BoundingBox
        {
            get { return boundingBox; }
            set { boundingBox = value; }
        }

        /// <summary>
        /// Extra values kept by name, made on first use.
        /// </summary>
        [Browsable(false)]
        public SceneryPropertyBag PropertyBag
        {
            get
            {
                SetupPropertyBag();
                return propertyBag;
            }
        }

        [Browsable(false)]
        public byte[] RawData
        {
            get { return rawData; }
            set { rawData = value; }
        }

        /// <summary>
        /// The decoded record's fields as AddBglProperty noted them, in record order.
        /// </summary>
        [Browsable(false)]
        public List<BglProperty> BglProperties
        {
            get { return bglProperties; }
        }

        #endregion

        /// <summary>
        /// One field of a decoded BGL record.
        /// </summary>
        [Serializable]
        public class BglProperty
        {
            public string Name { get; set; }
            /// <summary>Offset in the record, -1 when not given.</summary>
            public int Offset { get; set; }
            public DataType DataType { get; set; }
            /// <summary>First and last bit of a packed field, -1 when not packed.</summary>
            public int StartBit { get; set; }
            public int EndBit { get; set; }
            public byte[] Data { get; set; }
            public string Value { get; set; }
        }
    }
}
