/*
 * Models an airport control tower. Its position and height are read from a BGL record and written
 * back as a Tower XML element whose form depends on whether the environment is FSX-based. Child
 * items of library-object type act as the tower's model, and on FSX their own XML is nested inside
 * the Tower element. Undo and redo use snapshots held in currentState, as other scenery objects
 * do, but child items are not stepped.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using Common = WelnoVex.Flightsim.Common;
using Helpers = WelnoVex.Flightsim.Helpers;
using SceneryFile = WelnoVex.Flightsim.Scenery.SceneryFile;
using Enumerations = WelnoVex.Flightsim.Enumerations;
using Types = WelnoVex.Flightsim.Types;

using WForms = System.Windows.Forms;

using ProtoBuf;
using StringBuilder = System.Text.StringBuilder;
using FSImageComplexity = WelnoVex.Flightsim.Enumerations.ImageComplexity;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
    [Serializable, ProtoContract]
    public class Tower : SceneryBase
    {
        /// <summary>
        /// Initialises a new instance of <see cref="Tower"/> using the supplied data.
        /// </summary>
        /// <param name="objectName"><see cref="System.String"/> The name to give the object.</param>
        /// <param name="rawData"><see cref="System.Array"/> of <see cref="System.Byte"/> In alid BGL Bytedata as read from a BGL file.</param>
        /// <param name="offset"><see cref="System.Int32"/> The offset of the object within the BGL file.</param>
        /// <param name="parent"><see cref="SceneryBase"/> The <see cref="SceneryBase"/> object which parented this object.</param>
        public Tower(string objectName, byte[] rawData, int offset, SceneryBase parent)
        {
            // Parent and offset are set before the record bytes are read. A rawData of length 0 or
            // 1 skips reading and leaves a zero position, which Code treats as no tower.
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);
            if (rawData.Length > 1) Decompile(rawData);
        }


        public Tower()
        {
            // This constructor also names the object, so snapshots built by SaveState are named
            // "Tower".
            constructor(string.Empty);
        }

        private void constructor(string objectName)
        {
            type = Enumerations.SceneryObjectType.Tower;
            if (objectName != string.Empty) name = objectName;
            else name = type.ToString();
            compiler = SceneryFile.FSCompiler.BGLComp;
        }

        #region Undo/redo
        /// <summary>
        /// Pushes a snapshot of the present state onto the undo stack and clears redo. Child items,
        /// including a model, are not stepped and cascade is not consulted.
        /// </summary>
        public override void Do(bool cascade)
        {
            SaveState();
            undoStack.Push(currentState);
            redoStack.Clear();
        }

        public override void Undo(bool cascade)
        {
            // Nothing happens when the undo stack is empty. Otherwise the present values go to the
            // redo stack before the popped snapshot is copied back in; Redo does the same in the
            // other direction.
            if (undoStack.Count > 0)
            {
                SaveState();
                redoStack.Push(currentState);
                currentState = (Tower)undoStack.Pop();
                RestoreState();
            }
        }

        public override void Redo(bool cascade)
        {
            if (redoStack.Count > 0)
            {
                SaveState();
                undoStack.Push(currentState);
                currentState = (Tower)redoStack.Pop();
                RestoreState();
            }
        }

        public override void SaveState()
        {
            // Copies position, heading, model GUID, image complexity and scale into a fresh Tower,
            // then lets SaveCommonItems handle the shared items.
            currentState = new Tower();

            currentState.w.Meters = w.Meters;
            currentState.latitude.Decimal = latitude.Decimal;
            currentState.longitude.Decimal = longitude.Decimal;
            currentState.ManualLocationEdit = ManualLocationEdit;
            currentState.heading = heading;
            currentState.towerObjectGuid = towerObjectGuid;

            currentState.towerObjectImageComplexity = towerObjectImageComplexity;
            currentState.towerObjectScale = towerObjectScale;

            SaveCommonItems(currentState);
        }

        public override void RestoreState()
        {
            w.Meters = currentState.w.Meters;
            latitude.Decimal = currentState.latitude.Decimal;
            longitude.Decimal = currentState.longitude.Decimal;
            ManualLocationEdit = currentState.ManualLocationEdit;
            heading = currentState.heading;
            towerObjectGuid = currentState.towerObjectGuid;

            towerObjectImageComplexity = currentState.towerObjectImageComplexity;
            towerObjectScale = currentState.towerObjectScale;

            RestoreCommonItems(currentState);
        }
        #endregion

        public override string Code(SceneryFile.FileType fileType)
        {
            if (skipCompile) return string.Empty;

            // <Tower lat="N48° 27' 29.00" lon="E002° 22' 32.00" alt="110.00" />
            Common.XmlCode xc = new Common.XmlCode();

            // Zero latitude and longitude together mean no tower, so the output is empty. Unlike
            // Exists, this test ignores altitude.
            if (this.longitude.Decimal == 0 && this.latitude.Decimal == 0) return xc.Output;

            if (Helpers.FSEnvironment.FsxBased)
            {
                xc.OpenElement("Tower");
                xc.Attribute("lat", latitude.Decimal);
                xc.Attribute("lon", longitude.Decimal);
                // When a model child exists, the tower's own alt is written as 0; otherwise the
                // stored height is used.
                if (HasTowerObject)
                    xc.CloseAttribute("alt", 0.0f, Types.FSAltitude.Format);
                else
                    xc.CloseAttribute("alt", w.Value, Types.FSAltitude.Format);
                #region The Tower Object
                if (HasTowerObject)
                {
                    // Every library-object child is emitted, so two such children give two nested
                    // models. The cast requires each of them to be a SceneryObject.
                    foreach (SceneryBase item in this.Items)
                        if (item.Type == Enumerations.SceneryObjectType.LibraryObject)
                        {
                            xc.Include(GetTowerObjectCode((SceneryObject)item));
                        }
                }
                #endregion
                xc.CloseElement("Tower");
            }
            else
            {
                // Other environments get a self-closing element built from raw text, always with
                // the stored altitude and never with models.
                xc.Include("<Tower");
                xc.Attribute ("lat", latitude.Decimal);
                xc.Attribute ("lon", longitude.Decimal);
                xc.Attribute ("alt", w.Value, Types.FSAltitude.Format);
                xc.Include("/>");
            }

            return xc.Output;
        }

        private string GetTowerObjectCode(SceneryObject towerObject)
        {
            // The model is always coded as XML, whatever file type the tower was asked for.
            return towerObject.Code(SceneryFile.FileType.XML);
        }

        public override void Decompile(byte[] rawData)
        {
            // Layout: longitude at 0, latitude at 4 and altitude at 8, each a 32-bit BGL value.
            // bglID is reset to 0 after base processing, and the altitude is listed in feet.
            base.Decompile(rawData);
            longitude.Bgl = BitConverter.ToInt32(rawData, 0);
            latitude.Bgl = BitConverter.ToInt32(rawData, 4);
            w.Bgl = BitConverter.ToInt32(rawData, 8);
            bglID = 0;

            // Longitude
            AddBglProperty("longitude", 0, Enumerations.DataType.DWord, longitude.DDM);

            // Tower Latitude
            AddBglProperty("latitude", 4, Enumerations.DataType.DWord, latitude.DDM);

            // Tower Altitude
            AddBglProperty("altitude", 8, Enumerations.DataType.DWord, w.Feet.ToString());
        }


        #region Properties

        /// <summary>
        /// Gets a boolean value indicating whether a tower exists.
        /// <para>This is determined by checking if any of the coordinates or the altitude are not equal to zero.</para>
        /// </summary>
        /// <seealso cref="System.Boolean"/>
        public bool Exists
        {
            get
            {
                /* This checks whether the tower coordinates are 0N 0E 0Ht */
                if (latitude.Decimal == 0.0 && longitude.Decimal == 0.0 && w.Meters == 0.0) return false;
                else return true;
            }
        }

        public bool HasTowerObject
        {
            get
            {
                // An empty item list returns false early; otherwise the first library-object child
                // returns true.
                if (Items.Count == 0) return false;
                foreach (SceneryBase item in Items)
                    if (item.Type == Enumerations.SceneryObjectType.LibraryObject)
                        return true;
                return false;
            }
        }
        [Category("Location")]
        public String Latitude
        {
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
        public Double Altitude
        {
            get { return w.Value; }
            set { w.Value = value; }
        }

        public Guid TowerObjectGuid
        {
            get { return towerObjectGuid; }
            set { towerObjectGuid = value; }
        }
        public Double TowerObjectHeading
        {
            get { return towerObjectHeading; }
            set { towerObjectHeading = value; }
        }
        public FSImageComplexity TowerObjectImageComplexity
        {
            get { return towerObjectImageComplexity; }
            set { towerObjectImageComplexity = value; }
        }
        public Double TowerObjectScale
        {
            get { return towerObjectScale; }
            set { towerObjectScale = value; }
        }

        #endregion

        /// <summary>
        /// Protobuf numbers 1 to 5 identify these fields in serialized data and must stay stable.
        /// This stored flag is separate from the HasTowerObject property, which checks child items
        /// instead.
        /// </summary>
        [ProtoMember(1)]
        private bool hasTowerObject;
        [ProtoMember(2)]
        private Guid towerObjectGuid;
        [ProtoMember(3)]
        private Double towerObjectHeading;
        [ProtoMember(4)]
        private FSImageComplexity towerObjectImageComplexity;
        [ProtoMember(5)]
        private Double towerObjectScale;
        /// <summary>
        /// Latest undo/redo snapshot. It has no ProtoMember, so protobuf serialization does not
        /// keep it.
        /// </summary>
        private Tower currentState;
    }
}
