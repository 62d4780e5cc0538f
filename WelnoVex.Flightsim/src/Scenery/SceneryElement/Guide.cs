/*
 * Defines several scenery element classes built on SceneryBase. Guide and PositionMarker handle
 * undo and redo with stacks of snapshot objects. Do, Undo and Redo each call SaveState to capture
 * the current fields into a new instance. Undo and Redo also pop the opposite stack and copy that
 * snapshot back with RestoreState. GenerateView fills a Lister or MultiEdit property view, and
 * ProcessOnMultiEditSetValue writes edited values back. BiasVertex, AltitudeSampleLocation and Arc
 * decode fields from a raw byte buffer of more than one byte and emit one XML element from Code,
 * while DMEArcSurrogate copies DMEArc fields in and out.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;


using PropertyBagLib;

using ProtoBuf;

using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Interface;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
    #region Guide
    /// <summary>
    /// Guide element holding length, width, tick spacing, display color and end-bar and approach
    /// flags. Protobuf serializes the numbered members. The color travels through
    /// DisplayColorSerialized, and currentState is not serialized.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class Guide : SceneryBase
    {
        #region Internal variables
        [ProtoMember(1)]
        FSDimension length;
        [ProtoMember(2)]
        FSDimension width;
        [ProtoMember(3)]
        int majorTick;
        [ProtoMember(4)]
        int minorTick;
        Color displayColor;
        [ProtoMember(5)]
        bool noEndBars;
        /// <summary>
        /// Snapshot slot for undo and redo. SaveState replaces it with a fresh Guide, and Undo or
        /// Redo replace it with the popped entry just before RestoreState copies it back into the
        /// fields.
        /// </summary>
        Guide currentState;
        [ProtoMember(6)]
        bool approachGuide;
        #endregion

        #region Serialization
        /// <summary>
        /// Gives protobuf the color as one 32-bit ARGB integer, written as four fixed bytes
        /// whatever its value. The setter rebuilds the Color from that integer, so a named color
        /// comes back as an unnamed color with the same ARGB.
        /// </summary>
        [ProtoMember(7, DataFormat = DataFormat.FixedSize)]
        int DisplayColorSerialized
        {
            get
            {
                return DisplayColor.ToArgb();
            }
            set
            {
                DisplayColor = Color.FromArgb(value);
            }
        }
        #endregion

        #region Constructors
        public Guide()
        {
            constructor(string.Empty);
        }

        /// <summary>
        /// Heading is assigned to the field here, not through the Heading setter, so no 0-360
        /// wrapping happens: a heading of -90 stays -90.
        /// </summary>
        public Guide(double length, double heading)
        {
            constructor(string.Empty);
            this.heading = heading;
            this.length.Value = length;
        }

        void constructor(string objectName)
        {
            this.type = SceneryObjectType.Guide;
            Constructor(objectName);
        }
        #endregion

        #region IChange
        /// <summary>
        /// Pushes the state as it is now onto the undo stack and empties the redo stack. A new edit
        /// made after an undo therefore drops the undone states.
        /// </summary>
        public override void Do(bool cascade)
        {
            SaveState();
            undoStack.Push(currentState);
            redoStack.Clear();
        }

        /// <summary>
        /// The present state goes onto the redo stack before the popped snapshot is applied, so
        /// Redo can return to it. With an empty undo stack nothing changes.
        /// </summary>
        public override void Undo(bool cascade)
        {
            if (undoStack.Count <= 0) return;
            SaveState();
            redoStack.Push(currentState);
            currentState = (Guide)undoStack.Pop();
            RestoreState();
        }

        /// <summary>
        /// Mirror of Undo: the present state goes back onto the undo stack, then the popped redo
        /// snapshot is applied.
        /// </summary>
        public override void Redo(bool cascade)
        {
            if (redoStack.Count <= 0) return;
            SaveState();
            undoStack.Push(currentState);
            currentState = (Guide)redoStack.Pop();
            RestoreState();
        }

        public override void SaveState()
        {
            // The nested initializers set Decimal on the latitude and longitude objects the new
            // Guide already holds, so coordinates are copied by value. Ticks pass through the
            // setters while the new instance's fields are still zero. MajorTick is set first, so
            // MinorTick is then capped only by the major value: ticks 10/5 are captured as 10/5.
            currentState = new Guide
            {
                latitude = { Decimal = latitude.Decimal },
                longitude = { Decimal = longitude.Decimal },
                heading = heading,
                Length = this.Length,
                MajorTick = this.MajorTick,
                MinorTick = this.MinorTick,
                NoEndBars = noEndBars,
                DisplayColor = displayColor
            };

            // Base items go into the same snapshot object, so RestoreState can read them back from
            // currentState.
            base.SaveCommonItems(currentState);
        }

        public override void RestoreState()
        {
            latitude.Decimal = currentState.latitude.Decimal;
            longitude.Decimal = currentState.longitude.Decimal;
            // Heading is assigned to the field, skipping setter normalization; it came from the
            // field, so it comes back unchanged.
            heading = currentState.heading;
            // The tick fields are copied directly, so the setters' clamping against each other
            // cannot change the snapshot values; going from ticks 10/5 back to 3/1 yields 3/1.
            this.Length = currentState.Length;
            this.majorTick = currentState.majorTick;
            this.minorTick = currentState.minorTick;
            this.NoEndBars = currentState.NoEndBars;
            this.DisplayColor = currentState.DisplayColor;

            base.RestoreCommonItems(currentState);
        }
        #endregion

        #region Views
        /// <summary>
        /// Matches the view name in upper case, so "lister" and "Lister" both work. Any other name
        /// does nothing, and a null name throws on ToUpper.
        /// </summary>
        public override void GenerateView(string viewName)
        {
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

        /// <summary>
        /// Rebuilds the MultiEdit view from an empty property list with Comment, ULock and Heading,
        /// and links the view back to this object.
        /// </summary>
        void GenerateMultiEditView()
        {
            FSPropertiesView view = this.GetView("MultiEdit");

            view.Properties.Clear();

            view.SceneryObject = this;

            string propertyName = "Comment";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            view[propertyName] = this.Comment;

            propertyName = "ULock";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            // Converts LockStatus to LockStatusNU by member name, so every LockStatus name must
            // exist in LockStatusNU or Enum.Parse throws.
            view[propertyName] = Enum.Parse(typeof(LockStatusNU), this.LockStatus.ToString());

            propertyName = "Heading";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            // Display only: a heading of 123.456 shows as 123.5.
            view[propertyName] = Math.Round(Heading, 1);
        }

        void GenerateListerView()
        {
            // The view is cleared first, so each call lists one set of entries.
            FSPropertiesView view = this.GetView("Lister");
            view.Properties.Clear();

            view.SceneryObject = this;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Latitude"));
            view["Latitude"] = this.Latitude;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Longitude"));
            view["Longitude"] = this.Longitude;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("LockStatus"));
            view["LockStatus"] = this.LockStatus;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Comment"));
            view["Comment"] = this.Comment;
        }

        /// <summary>
        /// The base handler runs first, then the property name picks which field to update. The
        /// casts unbox e.Value to the exact type, so Heading must arrive as a boxed double; a boxed
        /// float or int would throw InvalidCastException.
        /// </summary>
        protected override void ProcessOnMultiEditSetValue(object sender, PropertySpecEventArgs e)
        {
            base.ProcessOnMultiEditSetValue(sender, e);
            switch (e.Property.Name)
            {
                case "SkipCompile":
                    this.SkipCompile = (bool)e.Value;
                    break;
                case "Comment":
                    this.Comment = (string)e.Value;
                    break;
                case "ULock":
                    LockStatusNU uLock = (LockStatusNU)e.Value;
                    // Reverses the by-name conversion used when the ULock entry was built.
                    this.LockStatus = (LockStatus)Enum.Parse(typeof(LockStatus), uLock.ToString());
                    break;
                case "Heading":
                    // Goes through the Heading setter, so an edited value such as 370 is stored as
                    // 10.
                    this.Heading = (double)e.Value;
                    break;
            }
        }
        #endregion

        #region Project tree wanter
        public override bool ShowInProjectTree()
        {
            return true;
        }
        #endregion

        #region Properties
        public string Latitude
        {
            get
            {
                return latitude.Value;
            }
            set { latitude.Value = value; }
        }
        public string Longitude
        {
            get
            {
                return longitude.Value;
            }
            set { longitude.Value = value; }
        }
        public double Length
        {
            get
            {
                return length.Value;
            }
            set { length.Value = value; }
        }
        public double Width
        {
            get
            {
                return width.Value;
            }
            set { width.Value = value; }
        }
        public double Heading
        {
            get
            {
                return heading;
            }
            // Applies a single wrap: 370 becomes 10 and -30 becomes 330, but -400 becomes -40. 360
            // itself is kept.
            set
            {
                heading = value;
                if (heading < 0) // normalize the value to 0 - 360
                    heading += 360;
                if (heading > 360)
                    heading -= 360;
            }
        }
        /// <summary>
        /// Major is never stored below the current minor: with minor 5, setting 3 stores 5. Because
        /// each setter clamps against the other, order matters when changing both. Going from 3/1
        /// to 10/5 works if major is set first. Setting minor 5 first while major is 3 stores minor
        /// 3 and ends at 10/3.
        /// </summary>
        public int MajorTick
        {
            get { return majorTick; }
            set
            {
                majorTick = value;
                if (majorTick < minorTick)
                    majorTick = minorTick;
            }
        }
        /// <summary>
        /// Capped at the current major tick: with major 4, setting 6 stores 4.
        /// </summary>
        public int MinorTick
        {
            get { return minorTick; }
            set
            {
                minorTick = value;
                if (minorTick > majorTick)
                    minorTick = majorTick;
            }
        }
        public Color DisplayColor
        {
            get
            {
                return displayColor;
            }
            set { displayColor = value; }
        }
        /// <summary>
        /// Set True to create an Approach Guide. 
        /// </summary>
        public bool ApproachGuide
        {
            get
            {
                return approachGuide;
            }
            set
            {
                approachGuide = value;
            }
        }
        public bool NoEndBars
        {
            get { return noEndBars; }
            set { noEndBars = value; }
        }
        #endregion
    }
    #endregion

    #region PositionMarker
    /// <summary>
    /// Marker carrying only a location plus base items. Its constructor assigns type, name and
    /// compiler directly.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class PositionMarker : SceneryBase
    {
        #region Internal variables
        /// <summary>
        /// Snapshot slot for undo and redo, replaced by SaveState and by the entry popped in Undo
        /// or Redo.
        /// </summary>
        PositionMarker currentState;
        #endregion

        #region Constructors
        public PositionMarker()
        {
            this.type = SceneryObjectType.PositionMarker;
            this.name = "Position Marker";
            this.compiler = FSCompiler.BGLComp;
        }
        #endregion

        #region IChange
        /// <summary>
        /// Same stack pattern as Guide: record the present state and discard redo history.
        /// </summary>
        public override void Do(bool cascade)
        {
            SaveState();
            undoStack.Push(currentState);
            redoStack.Clear();
        }

        /// <summary>
        /// Present state goes to the redo stack, then the popped snapshot is applied; an empty undo
        /// stack leaves everything unchanged.
        /// </summary>
        public override void Undo(bool cascade)
        {
            if (undoStack.Count <= 0) return;
            SaveState();
            redoStack.Push(currentState);
            currentState = (PositionMarker)undoStack.Pop();
            RestoreState();
        }

        /// <summary>
        /// Present state returns to the undo stack before the popped redo snapshot is applied.
        /// </summary>
        public override void Redo(bool cascade)
        {
            if (redoStack.Count <= 0) return;
            SaveState();
            undoStack.Push(currentState);
            currentState = (PositionMarker)redoStack.Pop();
            RestoreState();
        }

        /// <summary>
        /// The snapshot holds just the coordinates, copied through Decimal into the new marker's
        /// own objects, plus what SaveCommonItems adds.
        /// </summary>
        public override void SaveState()
        {
            currentState = new PositionMarker
            {
                latitude = { Decimal = latitude.Decimal },
                longitude = { Decimal = longitude.Decimal }
            };

            base.SaveCommonItems(currentState);
        }

        public override void RestoreState()
        {
            latitude.Decimal = currentState.latitude.Decimal;
            longitude.Decimal = currentState.longitude.Decimal;

            base.RestoreCommonItems(currentState);
        }
        #endregion

        #region Views
        public override void GenerateView(string viewName)
        {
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

        /// <summary>
        /// Like Guide's MultiEdit view without Heading: Comment and ULock only, with ULock
        /// converted by enum member name.
        /// </summary>
        void GenerateMultiEditView()
        {
            FSPropertiesView view = this.GetView("MultiEdit");

            view.Properties.Clear();

            view.SceneryObject = this;

            string propertyName = "Comment";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            view[propertyName] = this.Comment;

            propertyName = "ULock";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            view[propertyName] = Enum.Parse(typeof(LockStatusNU), this.LockStatus.ToString());
        }

        /// <summary>
        /// Clears the Lister view first, so repeated calls don't duplicate entries.
        /// </summary>
        void GenerateListerView()
        {
            FSPropertiesView view = this.GetView("Lister");
            view.Properties.Clear();

            view.SceneryObject = this;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Latitude"));
            view["Latitude"] = this.Latitude;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Longitude"));
            view["Longitude"] = this.Longitude;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("LockStatus"));
            view["LockStatus"] = this.LockStatus;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Comment"));
            view["Comment"] = this.Comment;
        }

        /// <summary>
        /// The base handler runs first. Each case unboxes e.Value to the exact type named in its
        /// cast.
        /// </summary>
        protected override void ProcessOnMultiEditSetValue(object sender, PropertySpecEventArgs e)
        {
            base.ProcessOnMultiEditSetValue(sender, e);
            switch (e.Property.Name)
            {
                case "SkipCompile":
                    this.SkipCompile = (bool)e.Value;
                    break;
                case "Comment":
                    this.Comment = (string)e.Value;
                    break;
                case "ULock":
                    LockStatusNU uLock = (LockStatusNU)e.Value;
                    this.LockStatus = (LockStatus)Enum.Parse(typeof(LockStatus), uLock.ToString());
                    break;
            }
        }
        #endregion

        #region Project tree wanter
        public override bool ShowInProjectTree()
        {
            return true;
        }
        #endregion

        #region Properties
        public string Latitude
        {
            get
            {
                return latitude.Value;
            }
            set { latitude.Value = value; }
        }
        public string Longitude
        {
            get
            {
                return longitude.Value;
            }
            set { longitude.Value = value; }
        }
        #endregion
    }
    #endregion

    #region DMEArcSurrogate
    /// <summary>
    /// Holds a DMEArc's identifiers, distance and radial in its own wrapper objects. GetData builds
    /// a new DMEArc from them rather than returning the one passed in.
    /// </summary>
    [Serializable]
    public class DMEArcSurrogate : ISurrogate
    {
        FSIdent ident = new FSIdent(true);
        FSRegion region = new FSRegion();
        FSIdent airportIdent = new FSIdent(false);
        FSDistance distance = new FSDistance();

        /// <summary>
        /// Reads the arc's public properties and stores them through this object's own ident,
        /// region and distance objects.
        /// </summary>
        public DMEArcSurrogate(DMEArc arc) // get data from object
        {
            Ident = arc.Ident;
            Region = arc.Region;
            AirportIdent = arc.AirportIdent;
            Distance = arc.Distance;
            Radial = arc.Radial;
        }

        /// <summary>
        /// Populates a new DMEArc through its public setters; any DMEArc state outside these five
        /// properties keeps its defaults.
        /// </summary>
        public SceneryBase GetData()
        {
            return new DMEArc
            {
                Ident = this.Ident,
                Region = this.Region,
                AirportIdent = this.AirportIdent,
                Distance = this.Distance,
                Radial = this.Radial
            };
        }

        [Category("DMEArc")]
        public string Ident
        {
            get
            {
                return ident.ID;
            }
            set { ident.ID = value; }
        }

        [Category("DMEArc")]
        public string AirportIdent
        {
            get
            {
                return airportIdent.ID;
            }
            set { airportIdent.ID = value; }
        }

        [Category("DMEArc")]
        public string Region
        {
            get
            {
                return region.ID;
            }
            set { region.ID = value; }
        }

        /// <summary>
        /// Plain stored value with no wrapper, unlike the other four properties.
        /// </summary>
        [Category("DMEArc")]
        public float Radial { get; set; }

        [Category("DMEArc")]
        public double Distance
        {
            get
            {
                return distance.Value;
            }
            set { distance.Value = value; }
        }
    }

    #endregion

    #region BiasVertex
    /// <summary>
    /// Vertex holding X and Z bias distances.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class BiasVertex : SceneryBase
    {
        #region Variables
        [ProtoMember(1)]
        FSDimension biasX;
        [ProtoMember(2)]
        FSDimension biasZ;
        #endregion
        #region Constructors
        /// <summary>
        /// A buffer of zero or one byte skips decoding and leaves the biases unset by this class,
        /// and a null buffer throws on the Length check. Parent and offset are assigned before the
        /// setup and decoding steps run.
        /// </summary>
        public BiasVertex(string objectName, byte[] rawData, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;

            constructor(objectName);

            if (rawData.Length > 1)
                Decompile(rawData);
        }

        public BiasVertex()
        {
            constructor(string.Empty);
        }

        void constructor(string objectName)
        {
            this.type = SceneryObjectType.BiasVertex;
            Constructor(objectName);
            this.compiler = FSCompiler.BGLComp;
        }
        #endregion

        #region Code and Decompile
        /// <summary>Compile thing.</summary>
        public override string Code(FileType fileType)
        {
            // A skipped element yields an empty string, so callers that concatenate output get
            // nothing for it.
            if (skipCompile) return string.Empty;

            // The last attribute, biasZ, is passed to CloseElement rather than to Attribute. Both
            // values are written with their own Format.
            XmlCode xml = new XmlCode(false);
            xml.OpenElement("Vertex");
            xml.Attribute("biasX", biasX.Value, biasX.Format, false);
            xml.CloseElement("biasZ", biasZ.Value, biasZ.Format);
            return xml.Output;
        }

        /// <summary>
        /// Decompile the object
        /// </summary>
        /// <param name="rawData">The byte array to decompile.</param>
        public override void Decompile(byte[] rawData)
        {
            // Bytes 0-3 hold biasX and bytes 4-7 biasZ, as floats in the machine's byte order,
            // stored in meters. A buffer shorter than 8 bytes throws here, even though the
            // constructor decodes any buffer longer than one byte.
            base.Decompile(rawData);

            biasX.Meters = BitConverter.ToSingle(rawData, 0);
            biasZ.Meters = BitConverter.ToSingle(rawData, 4);
        }
        #endregion

        #region Properties
        public double BiasX
        {
            get
            {
                return biasX.Value;
            }
            set { biasX.Value = value; }
        }

        public double BiasZ
        {
            get
            {
                return biasZ.Value;
            }
            set { biasZ.Value = value; }
        }
        #endregion
    }
    #endregion

    #region AltitudeSampleLocation
    /// <summary>
    /// Location-only element: decodes a coordinate pair from the buffer and writes it as lat and
    /// lon attributes.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class AltitudeSampleLocation : SceneryBase
    {
        #region Constructors
        public AltitudeSampleLocation(string objectName, byte[] rawData, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;

            constructor(objectName);

            if (rawData.Length > 1)
                Decompile(rawData);
        }

        public AltitudeSampleLocation()
        {
            constructor(string.Empty);
        }

        private void constructor(string objectName)
        {
            this.type = SceneryObjectType.AltitudeSampleLocation;
            Constructor(objectName);
            this.compiler = FSCompiler.BGLComp;
        }
        #endregion

        #region Code and Decompile
        /// <summary>Compile thing.</summary>
        public override string Code(FileType fileType)
        {
            // A skipped element produces an empty string.
            if (skipCompile) return string.Empty;

            XmlCode xml = new XmlCode(false);
            xml.OpenElement("AltitudeSampleLocation");
            xml.Attribute("lat", latitude.Value, false);
            xml.CloseElement("lon", longitude.Value);
            return xml.Output;
        }

        /// <summary>
        /// Decompile the object
        /// </summary>
        /// <param name="rawData">The byte array to decompile.</param>
        public override void Decompile(byte[] rawData)
        {
            base.Decompile(rawData);

            // Longitude comes first in the buffer (bytes 0-3) and latitude second (4-7), the
            // reverse of the XML attribute order. Each is a 32-bit integer stored through the Bgl
            // property, so at least 8 bytes are needed.
            longitude.Bgl = BitConverter.ToInt32(rawData, 0);
            latitude.Bgl = BitConverter.ToInt32(rawData, 4);
        }
        #endregion

        #region Properties
        [Category("Location")]
        public string Latitude
        {
            get
            {
                return latitude.Value;
            }
            set { latitude.Value = value; }
        }
        [Category("Location")]
        public string Longitude
        {
            get
            {
                return longitude.Value;
            }
            set { longitude.Value = value; }
        }
        #endregion
    }
    #endregion

    #region Arc
    /// <summary>
    /// Arc point with a rotation type, an index and a position. Only the position comes from raw
    /// bytes; rotation and index keep their defaults unless set through the properties.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class Arc : SceneryBase
    {
        #region Variables
        [ProtoMember(1)]
        Rotation rotationType;
        [ProtoMember(2)]
        int index;
        #endregion
        #region Constructors
        public Arc(string objectName, byte[] rawData, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;

            constructor(objectName);

            if (rawData.Length > 1)
                Decompile(rawData);
        }

        public Arc()
        {
            constructor(string.Empty);
        }

        void constructor(string objectName)
        {
            this.type = SceneryObjectType.Arc;
            Constructor(objectName);
            this.compiler = FSCompiler.BGLComp;
        }
        #endregion

        #region Code and Decompile
        /// <summary>Compile thing.</summary>
        public override string Code(FileType fileType)
        {
            if (skipCompile) return string.Empty;

            XmlCode xml = new XmlCode(false);
            xml.OpenElement("Arc");
            // Writes the enum member name of the rotation type, not its numeric value.
            xml.Attribute("type", rotationType.ToString(), false);
            xml.Attribute("index", index, false);
            xml.Attribute("lat", latitude.Value, false);
            xml.CloseElement("lon", longitude.Value);
            return xml.Output;
        }

        /// <summary>
        /// Decompile the object
        /// </summary>
        /// <param name="rawData">The byte array to decompile.</param>
        public override void Decompile(byte[] rawData)
        {
            base.Decompile(rawData);

            // The position starts at byte 2: latitude is read from bytes 2-5 and longitude from
            // 6-9, so the buffer needs at least 10 bytes. Bytes 0-1 are not read here.
            latitude.Bgl = BitConverter.ToInt32(rawData, 2);
            longitude.Bgl = BitConverter.ToInt32(rawData, 6);
        }
        #endregion

        #region Properties
        [Category("Description")]
        public int Index
        {
            get { return index; }
            set { index = value; }
        }
        [Category("Description")]
        public string Latitude
        {
            get
            {
                return latitude.Value;
            }
            set { latitude.Value = value; }
        }
        [Category("Description")]
        public string Longitude
        {
            get
            {
                return longitude.Value;
            }
            set { longitude.Value = value; }
        }
        public Rotation Rotation
        {
            get { return rotationType; }
            set { rotationType = value; }
        }
        #endregion
    }
    #endregion
}
