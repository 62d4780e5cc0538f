using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.IssueHandling.Validators;
using WelnoVex.Flightsim.Scenery;
using WelnoVex.Flightsim.Scenery.SceneryElement;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Types;
using WelnoVex.General;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
    [Serializable]
    [ProtoBuf.ProtoContract]
    public class Apron : SceneryBase
    {
        /// <summary>
        /// Snapshot slot that hides the inherited field of the same name, so the casts in Undo and
        /// Redo and the field copies in RestoreState work on a full Apron. It has no ProtoMember
        /// tag, so protobuf does not write it.
        /// </summary>
        private new Apron currentState;

        [ProtoBuf.ProtoMember(1)]
        private bool drawDetail;
        [ProtoBuf.ProtoMember(2)]
        private bool drawSurface;
        [ProtoBuf.ProtoMember(3)]
        private RunwaySurface surface;
        [ProtoBuf.ProtoMember(4)]
        private PathFlattenType flatten;
        [ProtoBuf.ProtoMember(5)]
        private PathSurfaceQueryType surfaceQuery;

        /// <summary>
        /// Count read from the binary record and kept in snapshots; the lister view shows
        /// items.Count instead. It has no ProtoMember tag, so protobuf does not serialize it.
        /// </summary>
        private int vertexCount;
        private readonly Flags flags = new Flags();

        public Apron()
        {
            constructor(string.Empty);
        }

        public Apron(string objectName, byte[] rawData, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);
            if (rawData.Length > 1)
            {
                Decompile(rawData);
            }
        }

        private void constructor(string objectName)
        {
            type = SceneryObjectType.Apron;
            // An empty objectName falls back to the type name, so a default-built apron is named
            // after SceneryObjectType.Apron.
            name = (objectName != string.Empty) ? objectName : type.ToString();
            compiler = FSCompiler.BGLComp;
        }

        #region 'Undo|Redo'

        /// <summary>
        /// Children are pushed first, so each vertex records its own snapshot before the apron
        /// records the list that refers to them. Clearing the redo stack drops any redo branch once
        /// a new change is committed.
        /// </summary>
        public override void Do(bool cascade)
        {
            foreach (SceneryBase item in items)
                item.Do(true);

            SaveState();
            undoStack.Push(currentState);
            redoStack.Clear();
        }
        
        public override void Undo(bool cascade)
        {
            // With an empty undo stack the call returns before cascading, so the children are not
            // touched either.
            if (undoStack.Count <= 0) // nothing to undo
                return;

            foreach (SceneryBase item in items)
                item.Undo(true);

            // The current state is saved and pushed to the redo stack before the older snapshot is
            // popped, which lets Redo step forward again. RestoreState then copies that snapshot
            // back into the live fields.
            SaveState();
            redoStack.Push(currentState);
            currentState = (Apron)undoStack.Pop();
            RestoreState();
        }

        public override void Redo(bool cascade)
        {
            if (redoStack.Count <= 0) // nothing to redo
                return;

            foreach (SceneryBase item in items)
                item.Redo(true);

            // Mirrors Undo: the present state goes back onto the undo stack before the redo
            // snapshot is applied.
            SaveState();
            undoStack.Push(currentState);
            currentState = (Apron)redoStack.Pop();
            RestoreState();
        }

        public override void SaveState()
        {
            // The snapshot is a new Apron made by the parameterless constructor. The nested
            // initializers such as w = {Meters = ...} assign into the snapshot's own w, latitude
            // and longitude objects rather than replacing them.
            currentState = new Apron
            {
                w = {Meters = w.Meters},
                latitude = {Decimal = latitude.Decimal},
                longitude = {Decimal = longitude.Decimal},
                heading = heading,
                drawDetail = drawDetail,
                drawSurface = drawSurface,
                surface = surface,
                flatten = flatten,
                surfaceQuery = surfaceQuery,
                vertexCount = vertexCount
            };

            SaveCommonItems(currentState);

            // Only references to the child vertices are added to the snapshot's list. Their own
            // values are stored by each vertex's own Do and Undo, which the cascade runs.
            foreach (SceneryBase vertex in Items)
                currentState.Items.Add(vertex);
        }

        public override void RestoreState()
        {
            // Restoring data fields.
            w.Meters = currentState.w.Meters;
            latitude.Decimal = currentState.latitude.Decimal;
            longitude.Decimal = currentState.longitude.Decimal;
            heading = currentState.heading;
            drawDetail = currentState.drawDetail;
            drawSurface = currentState.drawSurface;
            surface = currentState.surface;
            flatten = currentState.flatten;
            surfaceQuery = currentState.surfaceQuery;
            vertexCount = currentState.vertexCount;
            RestoreCommonItems(currentState);

            // The live list is rebuilt from the snapshot, so vertices added or removed since that
            // snapshot are put back or dropped.
            items.Clear();
            foreach (SceneryBase item in currentState.Items)
                items.Add(item);
        }

        #endregion

        #region 'Views'

        public override void GenerateView(string viewName)
        {
            // Matching ignores case, so "lister" and "Lister" both work. Any other view name does
            // nothing.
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
            FSPropertiesView view = GetView("MultiEdit");
            view.Properties.Clear();

            #region 'Description category'

            view.SceneryObject = this;

            string propertyName = "Comment";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            view[propertyName] = Comment;

            propertyName = "ForceSkipCompile";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            view[propertyName] = ForceSkipCompile;

            propertyName = "ULock";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            // The view shows a LockStatusNU value made by matching enum member names, and
            // ProcessOnMultiEditSetValue converts it back the same way. Both enums therefore need
            // a member with the same name for each value, or Enum.Parse throws.
            view[propertyName] = (LockStatusNU) Enum.Parse(typeof (LockStatusNU), LockStatus.ToString());

            propertyName = "DrawSurface";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            view[propertyName] = DrawSurface;

            propertyName = "Surface";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            view[propertyName] = Surface;

            // DrawDetail is offered only in FSX-based environments, which matches the fact that
            // Code always writes drawDetail.
            if (FSEnvironment.FsxBased)
            {
                propertyName = "DrawDetail";
                view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
                view[propertyName] = DrawDetail;
            }

            #endregion

            #region 'Location category'

            // Altitude, flatten and surface-query rows appear only when sloped airports are
            // enabled, the same condition under which Code writes the alt, flatten and
            // surfaceQuery attributes.
            if (FSEnvironment.AirportIsSloped)
            {
                propertyName = "Altitude";
                view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
                view[propertyName] = Altitude;

                view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathFlattenType"));
                view["PathFlattenType"] = Flatten;

                view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathSurfaceQueryType"));
                view["PathSurfaceQueryType"] = SurfaceQuery;
            }

            #endregion
        }

        private void GenerateListerView()
        {
            FSPropertiesView view = GetView("Lister");
            view.Properties.Clear();

            #region 'Description category'

            view.SceneryObject = this;

            string propertyName = "Surface";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            view[propertyName] = Surface;

            propertyName = "DrawSurfaceYN";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            // The lister shows flags as yes/no text through YesNo, while the multi-edit view
            // passes the raw bools so they can be edited.
            view[propertyName] = DrawSurface.YesNo();

            if (FSEnvironment.FsxBased)
            {
                propertyName = "DrawDetailYN";
                view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
                view[propertyName] = DrawDetail.YesNo();
            }

            propertyName = "VertexCount";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            // The row shows the current child count, so it follows vertex edits rather than the
            // count read from the file.
            view[propertyName] = items.Count;

            propertyName = "LockStatus";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            view[propertyName] = LockStatus;

            propertyName = "Comment";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            view[propertyName] = Comment;

            propertyName = "ForceSkipCompile";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            view[propertyName] = ForceSkipCompile.YesNo();

            #endregion

            #region 'Location category'

            if (FSEnvironment.AirportIsSloped)
            {
                propertyName = "Altitude";
                view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
                view[propertyName] = Altitude;

                view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathFlattenType"));
                view["PathFlattenType"] = Flatten;

                view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathSurfaceQueryType"));
                view["PathSurfaceQueryType"] = SurfaceQuery;
            }

            #endregion
        }

        protected override void ProcessOnMultiEditSetValue(object sender, PropertyBagLib.PropertySpecEventArgs e)
        {
            // The base handler runs first; the switch then writes each known property back through
            // its setter. Property names that are not listed are ignored here.
            base.ProcessOnMultiEditSetValue(sender, e);

            switch (e.Property.Name)
            {
                case "Surface":
                    Surface = (RunwaySurface) e.Value;
                    break;
                case "DrawSurface":
                    DrawSurface = (bool) e.Value;
                    break;
                case "DrawDetail":
                    DrawDetail = (bool) e.Value;
                    break;
                case "ForceSkipCompile":
                    ForceSkipCompile = (bool) e.Value;
                    break;
                case "Comment":
                    Comment = (string) e.Value;
                    break;
                case "ULock":
                    var ls = (LockStatusNU) e.Value;
                    // Reverses the name-based mapping made in GenerateMultiEditView.
                    LockStatus = (LockStatus) Enum.Parse(typeof (LockStatus), ls.ToString());
                    break;
                case "Altitude":
                    Altitude = (double) e.Value;
                    break;
                case "PathFlattenType":
                    Flatten = (PathFlattenType) e.Value;
                    break;
                case "PathSurfaceQueryType":
                    SurfaceQuery = (PathSurfaceQueryType) e.Value;
                    break;
            }
        }

        #endregion

        public override string Code(FileType fileType)
        {
            // Either skip flag makes the apron, and with it all its vertices, produce no output.
            if (ForceSkipCompile)
                return string.Empty;

            if (skipCompile)
                return string.Empty;

            var code = new XmlCode(false);

            code.OpenElement("Apron");

            // Attributes are written in this order: surface, then the slope attributes when
            // enabled, then drawSurface. CloseAttribute on drawDetail ends the opening tag so the
            // vertices' output can be nested inside the element.
            code.Attribute("surface", surface.ToString(), false);

            if (FSEnvironment.AirportIsSloped)
            {
                // The altitude is written from w.Value in FSAltitude.Format, the same value that
                // the Altitude property reads and writes.
                code.Attribute("alt", w.Value, FSAltitude.Format, false);
                code.Attribute("flatten", flatten.ToString(), false);
                code.Attribute("surfaceQuery", surfaceQuery.ToString(), false);
            }

            code.Attribute("drawSurface", drawSurface, false);
            code.CloseAttribute("drawDetail", drawDetail);


            // Each vertex writes its own code for the same fileType, in list order, so the
            // polygon's vertex order is kept.
            foreach (SceneryBase item in items)
                code.Include(item.Code(fileType));


            code.CloseElement("Apron");
            return code.Output;
        }

        public override void Decompile(byte[] rawData)
        {
            base.Decompile(rawData);

            // Layout of the first record: id word at 0, size at 2, surface byte at 6, vertex count
            // word at 7, then 8-byte vertices from 9. For example, 4 vertices lie at 9, 17, 25 and
            // 33 and take 32 bytes.
            int bglId = BitConverter.ToInt16(rawData, 0);
            recordSize = BitConverter.ToInt16(rawData, 2);
            var loSurface = rawData[6];
            // Raw surface codes 5 and 6 are stored as GRASS, and 10 and 11 as CEMENT. Any other
            // byte is cast to RunwaySurface unchanged.
            if (loSurface == 5)
                loSurface = (byte)RunwaySurface.GRASS;

            if (loSurface == 6)
                loSurface = (byte)RunwaySurface.GRASS;

            if (loSurface == 10)
                loSurface = (byte)RunwaySurface.CEMENT;

            if (loSurface == 11)
                loSurface = (byte)RunwaySurface.CEMENT;

            surface = (RunwaySurface) loSurface;
            var vertexSize = 8;
            vertexCount = BitConverter.ToInt16(rawData, 7);
            var vertexOffset = 9;

            AddBglProperty("Record 1 ------", "");
            AddBglProperty("  id", 0, DataType.Word, bglId.HexData());
            AddBglProperty("  size", 2, DataType.DWord, recordSize.ToString());
            AddBglProperty("  surface", 6, DataType.Byte, surface.ToString());

            var indexVertexCount = 7;
            // A sloped record has a different layout: a slope byte at 7, 16 bytes at 8, a 32-bit
            // altitude at 24, the vertex count at 28 and vertices from 30. The count read at 7
            // above is therefore replaced.
            if (bglId == (int)AirportElementID.P35Apron) // Sloped
            {
                GetSlopeProperties(rawData);
                indexVertexCount = 28;
                vertexCount = BitConverter.ToInt16(rawData, indexVertexCount);
                vertexOffset = 30;

                w.Bgl = BitConverter.ToInt32(rawData, 24);
                AddBglProperty("  new:unknown", 8, DataType.ByteArray, ByteArray.Get(rawData, 8, 16), "Material Set GUID??");
                AddBglProperty("  altitude", 24, DataType.DWord, w.AltitudeFeet());
            }

            AddBglProperty("  vertexCount", indexVertexCount, DataType.Word, vertexCount.ToString());

            int vertexDataStart = vertexOffset;

            for (int i = 0; i < vertexCount; i++)
            {
                // Each vertex receives its own 8 bytes and its absolute position offset +
                // vertexOffset. With offset 100 in a plain record, vertex 1 starts at 117.
                var v = new Vertex("Vertex " + i.ToString("000"), ByteArray.Get(rawData, vertexOffset, vertexSize), offset + vertexOffset, this);
                items.Add(v);
                vertexOffset += 8;
            }

            AddBglProperty("  vertexData", vertexDataStart, DataType.ByteArray, ByteArray.Get(rawData, vertexDataStart, vertexCount*8), vertexCount + " vertex");

            // The 32-bit value at 2 is used as the start of the second record. The flag byte sits
            // 7 bytes into that record: bit 0 is drawSurface, bit 1 is drawDetail, and bits 2 to 7
            // are listed as unused.
            int subRecordOffset = BitConverter.ToInt32(rawData, 2);
            short fsRecordId = BitConverter.ToInt16(rawData, subRecordOffset);
            var subRecordSize = BitConverter.ToInt16(rawData, subRecordOffset + 2);

            drawSurface = flags.Get(rawData[subRecordOffset + 7], 0);
            drawDetail = flags.Get(rawData[subRecordOffset + 7], 1);
           
            AddBglProperty("Record 2 ------", "-----------");
            AddBglProperty("  id", subRecordOffset, DataType.Word, fsRecordId.HexData());
            AddBglProperty("  size", subRecordOffset + 2, DataType.DWord, subRecordSize.ToString());
            AddBglProperty("  surface", subRecordOffset + 6, DataType.Byte, surface.ToString());
            AddBglProperty("  drawSurface", subRecordOffset + 7, DataType.PackedByte, 0, 0, DrawSurface.ToString());
            AddBglProperty("  drawDetail", subRecordOffset + 7, DataType.PackedByte, 1, 1, drawDetail.ToString());
            AddBglProperty("  unused", subRecordOffset + 7, DataType.PackedByte, 2, 7, "-");
            
            // The id of the second record decides where its counts sit: at +8 and +10 for Apron2,
            // or after a 16-byte material GUID at +24 and +26 for 0x41. P35Apron2 adds an altitude
            // slot, putting the counts at +28 and +30. These counts are only listed for display
            // and are not used to build items; other ids add no further rows.
            switch (fsRecordId)
            {
                case (short)AirportElementID.Apron2:
                    var vertexCount30 = BitConverter.ToInt16(rawData, subRecordOffset + 8);
                    var triangleCount30 = BitConverter.ToInt16(rawData, subRecordOffset + 10);

                    AddBglProperty("  vertexCount", subRecordOffset + 8, DataType.Word, vertexCount30.ToString());
                    AddBglProperty("  triangleCount", subRecordOffset + 10, DataType.Word, triangleCount30.ToString());

                    break;
                case 0x41:
                    var materialSet41 = new Guid(ByteArray.Get(rawData, subRecordOffset + 8, 16));
                    AddBglProperty("  materialSet", subRecordOffset + 8, DataType.Guid, materialSet41.ToString());

                    var vertexCount41 = BitConverter.ToInt16(rawData, subRecordOffset + 24);
                    var triangleCount41 = BitConverter.ToInt16(rawData, subRecordOffset + 26);

                    AddBglProperty("  vertexCount", subRecordOffset + 24, DataType.Word, vertexCount41.ToString());
                    AddBglProperty("  triangleCount", subRecordOffset + 26, DataType.Word, triangleCount41.ToString());

                    break;

                case (short)AirportElementID.P35Apron2:
                    var materialSetB0 = new Guid(ByteArray.Get(rawData, subRecordOffset + 8, 16));
                    AddBglProperty("  materialSet", subRecordOffset + 8, DataType.Guid, materialSetB0.ToString());
                    // The altitude shown here is the value already taken from the first record;
                    // these bytes are not read again.
                    AddBglProperty("  altitude", subRecordOffset + 24, DataType.DWord, w.AltitudeFeet());

                    var fsVertexCount = BitConverter.ToInt16(rawData, subRecordOffset + 28);
                    var fsTriangleCount = BitConverter.ToInt16(rawData, subRecordOffset + 30);
                    AddBglProperty("  vertexCount", subRecordOffset + 28, DataType.Word, fsVertexCount.ToString());
                    AddBglProperty("  triangleCount", subRecordOffset + 30, DataType.Word, fsTriangleCount.ToString());

                    break;
            }

            AddBglProperty(Environment.NewLine + "Vertex & Triangle data", "------");
            AddBglProperty("this is not reliable", "");
        }

        /// <summary>
        /// The slope byte holds two settings. Its low value 0, 1 or 2 selects flatten DEFAULT, NONE
        /// or FLATTEN, and adding 0, 8 or 16 selects surfaceQuery DEFAULT, NONE or
        /// ELEVATION_AND_TYPE. For example, 17 = 16 + 1 gives NONE with ELEVATION_AND_TYPE.
        /// </summary>
        private void GetSlopeProperties(byte[] rawData)
        {
            byte pathStatusType = rawData[7];

            switch (pathStatusType)
            {
                case 0:
                    flatten = PathFlattenType.DEFAULT;
                    surfaceQuery = PathSurfaceQueryType.DEFAULT;
                    break;
                case 8:
                    flatten = PathFlattenType.DEFAULT;
                    surfaceQuery = PathSurfaceQueryType.NONE;
                    break;
                case 16:
                    flatten = PathFlattenType.DEFAULT;
                    surfaceQuery = PathSurfaceQueryType.ELEVATION_AND_TYPE;
                    break;
                case 1:
                    flatten = PathFlattenType.NONE;
                    surfaceQuery = PathSurfaceQueryType.DEFAULT;
                    break;
                case 9:
                    flatten = PathFlattenType.NONE;
                    surfaceQuery = PathSurfaceQueryType.NONE;
                    break;
                case 17:
                    flatten = PathFlattenType.NONE;
                    surfaceQuery = PathSurfaceQueryType.ELEVATION_AND_TYPE;
                    break;
                case 2:
                    flatten = PathFlattenType.FLATTEN;
                    surfaceQuery = PathSurfaceQueryType.DEFAULT;
                    break;
                case 10:
                    flatten = PathFlattenType.FLATTEN;
                    surfaceQuery = PathSurfaceQueryType.NONE;
                    break;
                case 18:
                    flatten = PathFlattenType.FLATTEN;
                    surfaceQuery = PathSurfaceQueryType.ELEVATION_AND_TYPE;
                    break;
                // Values 3 to 7, and any value not listed, leave both settings as they were; on a
                // freshly built apron those are the enum defaults.
                case 3:
                    break;
                case 4:
                    break; 
                case 5:
                    break; 
                case 6:
                    break; 
                case 7:
                    break; 
            }

            // Both rows point at byte 7 because both settings come from that single byte.
            AddBglProperty("  flatten", 7, DataType.Byte, flatten.ToString());
            AddBglProperty("  surfaceQuery", 7, DataType.Byte, surfaceQuery.ToString());
        }

        public override bool PointOnObject(FSPoint point)
        {
            // The polygon is built from vertex positions in list order, so reordering the children
            // changes the outline that is tested.
            var points = new List<FSPoint>();

            foreach (SceneryBase item in Items)
                points.Add(item.Position);

            return FSMath.PointInsidePoly(point, points.ToArray());
        }

        public override bool InsideBox(FSRectangle box)
        {
            // True only if every vertex lies inside the box. With no vertices, Enumerable.All
            // returns true.
            return items.All(vertex => FSMath.PointInsideFSRectangle(vertex.Position, box));
        }

        public override IObjectValidator Validator()
        {
            return new ApronValidator(this, Type);
        }

        #region 'Properties'

        public RunwaySurface Surface
        {
            get { return surface; }
            set { surface = value; }
        }

        public bool DrawSurface
        {
            get { return drawSurface; }
            set { drawSurface = value; }
        }

        public bool DrawDetail
        {
            get { return drawDetail; }
            set { drawDetail = value; }
        }

        /// <summary>
        /// Stored in the property bag rather than in a field; SetupPropertyBag runs before each
        /// access. An unset value reads as an empty string.
        /// </summary>
        public string MaterialSet
        {
            get
            {
                SetupPropertyBag();
                return PropertyBag.GetValue("MaterialSet", string.Empty);
            }
            set
            {
                SetupPropertyBag();
                PropertyBag.SetValue("MaterialSet", value);
            }
        }

        [Category("Description")]
        [DisplayName("Flatten [P5]")]
        public PathFlattenType Flatten
        {
            get { return flatten; }
            set { flatten = value; }
        }

        [Category("Description")]
        [DisplayName("SurfaceQuery [P5]")]
        public PathSurfaceQueryType SurfaceQuery
        {
            get { return surfaceQuery; }
            set { surfaceQuery = value; }
        }

        [Category("Location")]
        [DisplayName("Altitude [P5]")]
        public double Altitude
        {
            // Reads and writes w.Value, the same altitude that Code writes and that the sloped
            // record loads through w.Bgl.
            get { return w.Value; }
            set { w.Value = value; }
        }

        #endregion
    }
}
