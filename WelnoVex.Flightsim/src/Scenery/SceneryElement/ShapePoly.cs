/*
 * Models a polygon scenery shape built from child Vertex items, with undo/redo that cascades into
 * those vertices, property-grid views, and text output for the Shp2Vec compiler. Code picks
 * between an Area16N text block for FS9 and an XML element for other target versions. The XML form
 * writes each vertex as longitude,latitude,altitude and repeats the first vertex to close the
 * ring. SaveState snapshots share the item objects with the live shape, so the Do, Undo and Redo
 * overrides first run the same operation on each vertex. The Ts* members needed by ITSObject all
 * read one shared string array.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Text;

using PropertyBagLib;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Common;
using System.Windows.Forms;
using WelnoVex.Flightsim.Interface;
using ProtoBuf;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Types;
using WelnoVex.General;
using WelnoVex.Flightsim.Scenery.SceneryObject;
#endregion

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
        [Serializable()]
        [ProtoContract()]
        public class ShapePoly: SceneryBase, ITSObject
        {
                #region Private Class members
                /// <summary>
                /// Undo/redo snapshot slot, filled by SaveState and by the pops in Undo and Redo.
                /// It carries no ProtoMember tag, so it is not part of the protobuf contract.
                /// </summary>
                private ShapePoly currentState;

                /// <summary>
                /// ProtoMember tags 1 to 7 identify these fields in protobuf-net data. Renumbering
                /// them would make earlier saved data read into the wrong fields. This default type
                /// text is shown in the lister row TerrainType.
                /// </summary>
                [ProtoMember(1)]
                private string shapePolyType = "Airport Background";

                /// <summary>
                /// Default tag name, shown in the lister as TerrainTagName.
                /// </summary>
                [ProtoMember(2)]
                private string tagName = "Exclude AutoGen";

                /// <summary>
                /// Used verbatim as the XML element name wrapping the FSX output, for example
                /// &lt;airportBounds&gt; ... &lt;/airportBounds&gt;.
                /// </summary>
                [ProtoMember(3)]
                private string typeCodeName = "airportBounds";

                /// <summary>
                /// Written inside &lt;guid&gt; by CodeFsx and wrapped in braces there, since
                /// Guid.ToString() gives the hyphenated form without them.
                /// </summary>
                [ProtoMember(4)]
                private Guid tagGuid;

                /// <summary>
                /// Shape-wide altitude. Code writes its Meters value for every point unless
                /// EditIndividualPoints is set. The FS9 form uses it as the single Elevation.
                /// </summary>
                [ProtoMember(5)]
                private FSAltitude altitude;

                /// <summary>
                /// When true, CodeFsx takes each vertex's own Altitude instead of the shape-wide
                /// value.
                /// </summary>
                [ProtoMember(6)]
                private bool editIndividualPoints = false;

                /// <summary>
                /// Backing array for TsAllData, TsPrivateData and TsConfirmEditData. All three
                /// return this same array, so a change through one is visible through the others.
                /// </summary>
                [ProtoMember(7)]
                private string[] tsAllData;

                private int vertexCount = 0;

                #endregion

                #region Constructors/Destructors
                public ShapePoly()
                {
                        // Passes an empty name, so the object is named after its type.
                        this.constructor(string.Empty);
                }

                private void constructor(string objectName)
                {
                        this.type = SceneryObjectType.ShapePoly;
                        // An empty objectName falls back to the enum name, giving "ShapePoly".
                        this.name = (objectName != string.Empty ? objectName : this.type.ToString());
                        this.compiler = FSCompiler.Shp2Vec;
                        // Ten null slots are allocated up front, which makes IsValid true for a
                        // newly made object.
                        this.tsAllData = new string[10];
                }
                #endregion

                #region Public Methods
                //What to revert to at the end of Undo and Redo operations
                public override void Do(Boolean cascade)
                {
                        // Each child vertex records its own state first. SaveState below stores
                        // the item references, not copies, so the children's own stacks are what
                        // hold their positions.
                        foreach (SceneryBase item in this.items)
                        {
                                item.Do(true);
                        }

                        this.SaveState();
                        // Pushing the snapshot and clearing redo makes this the newest undo point
                        // and drops any redo history.
                        this.undoStack.Push(this.currentState);
                        this.redoStack.Clear();
                }

                //Undo operations
                public override void Undo(Boolean cascade)
                {
                        // An empty undo stack returns before the children are touched, so the
                        // shape and its vertices stay in step.
                        if (this.undoStack.Count <= 0)
                                return;

                        // Children are undone with cascade true before the shape's own snapshot is
                        // taken and swapped.
                        foreach (SceneryBase item in this.items)
                        {
                                item.Undo(true);
                        }

                        // The present state, including the present item list, goes to redo. The
                        // popped snapshot is then applied by RestoreState, which also rebuilds the
                        // item list.
                        this.SaveState();
                        this.redoStack.Push(this.currentState);
                        this.currentState = (ShapePoly)this.undoStack.Pop();
                        this.RestoreState();
                }

                //Redo operations
                public override void Redo(Boolean cascade)
                {
                        // Same sequence as Undo with the stacks swapped. An empty redo stack
                        // leaves the shape and its children unchanged.
                        if (this.redoStack.Count <= 0)
                                return;

                        foreach (SceneryBase item in this.items)
                        {
                                item.Redo(true);
                        }

                        this.SaveState();
                        this.undoStack.Push(this.currentState);
                        this.currentState = (ShapePoly)this.redoStack.Pop();
                        this.RestoreState();
                }


                //Store the current state of the object
                public override void SaveState()
                {
                        // The snapshot records the tag GUID, the shape altitude in meters, the
                        // item references and whatever SaveCommonItems copies. The type strings,
                        // EditIndividualPoints and TsAllData are not part of it, so undo does not
                        // revert them.
                        this.currentState = new ShapePoly();
                        this.currentState.tagGuid = new Guid(this.tagGuid.ToString());
                        this.currentState.altitude.Meters = this.altitude.Meters;

                        foreach (SceneryBase item in this.Items)
                        {
                                // Adds the same item objects to the snapshot's list; the vertices
                                // themselves are not cloned.
                                this.currentState.Items.Add(item);
                        }

                        this.SaveCommonItems(this.currentState);
                }

                //Restore the state of the object from the current state
                public override void RestoreState()
                {
                        this.tagGuid = new Guid(this.currentState.tagGuid.ToString());
                        this.altitude.Meters = this.currentState.altitude.Meters;
                        // The live list is emptied before RestoreCommonItems and refilled
                        // afterwards from the snapshot. It ends with exactly the snapshot's items,
                        // in the snapshot's order.
                        this.items.Clear();

                        this.RestoreCommonItems(this.currentState);

                        foreach (SceneryBase item in this.currentState.Items)
                        {
                                this.items.Add(item);
                        }
                }

                //Show user data in property grid views
                public override void GenerateView(string viewName)
                {
                        // Upper-cased before matching, so any casing of "Lister" or "MultiEdit"
                        // works. Other names do nothing.
                        switch (viewName.ToUpper())
                        {
                                case "LISTER":
                                        this.GenerateListerView();
                                        break;
                                case "MULTIEDIT":
                                        this.GenerateMultiEditView();
                                        break;
                        }
                }

                //Property Grid View - Multiedit Display
                private void GenerateMultiEditView()
                {
                        // Only Comment and ULock are offered for multi-edit. The shape's type, tag
                        // and altitude appear only in the lister view.
                        FSPropertiesView view = this.GetView("MultiEdit");
                        view.Properties.Clear();

                        view.SceneryObject = this;
                        string spec;
                        spec = "Comment";
                        view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(spec));
                        view[spec] = this.Comment;
                        spec = "ULock";
                        view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(spec));
                        // LockStatus is mapped by member name into LockStatusNU. Enum.Parse throws
                        // if a name has no counterpart.
                        view[spec] = Enum.Parse(typeof(LockStatusNU), this.LockStatus.ToString());
                }

                //Property Grid View - Lister Display
                private void GenerateListerView()
                {
                        //Setup PropertyGrid
                        FSPropertiesView view = this.GetView("Lister");
                        // Cleared on each call so that repeated calls do not stack duplicate rows.
                        view.Properties.Clear();
                        view.SceneryObject = this;
                        view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("TerrainType"));
                        view["TerrainType"] = this.Type;
                        view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("TerrainTagName"));
                        view["TerrainTagName"] = this.TagName;
                        view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Altitude"));
                        // This row reads the Altitude property, which goes through altitude.Value,
                        // while Code writes altitude.Meters.
                        view["Altitude"] = this.Altitude;
                        view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("EditIndividualPoints"));
                        // Shown as a yes/no value through the YesNo extension rather than as the
                        // raw bool.
                        view["EditIndividualPoints"] = this.EditIndividualPoints.YesNo();
                        view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("LockStatus"));
                        view["LockStatus"] = this.LockStatus;
                        view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Comment"));
                        view["Comment"] = this.Comment;
                }

                //Triggered when properties are changed in the Property Grid Multiedit control
                protected override void ProcessOnMultiEditSetValue(object sender, PropertySpecEventArgs e)
                {
                        // Base handling runs first. This switch then applies Comment and ULock
                        // edits, the reverse of the conversions in GenerateMultiEditView.
                        base.ProcessOnMultiEditSetValue(sender, e);
                        switch (e.Property.Name)
                        {
                                case "Comment":
                                        this.Comment = ((string)e.Value);
                                        break;
                                case "ULock":
                                        LockStatusNU uLock = (LockStatusNU)e.Value;
                                        // Converts the LockStatusNU choice back to LockStatus by
                                        // member name.
                                        this.LockStatus = (LockStatus)Enum.Parse(typeof(LockStatus), uLock.ToString());
                                        break;
                        }
                }

                //Store the object state in the current file
                public override String Code(FileType fileType)
                {
                        // A skipped object produces an empty string and adds nothing to the
                        // output. fileType is not consulted.
                        if (this.skipCompile == true)
                                return string.Empty;

                        // The target version set in FSEnvironment decides the format: FS9 gets the
                        // Area16N text block, and any other version gets the XML form.
                        if (FSEnvironment.TargetVersion == FSVersion.FS9)
                                return this.CodeFs9();
                        else
                                return this.CodeFsx();
                }

                private string CodeFs9()
                {
                        StringBuilder sb = new StringBuilder();

                        // Output begins with a blank line, then the Area16N header and an
                        // Elevation line. That line holds the shape altitude in meters with
                        // invariant formatting, so 12.5 prints as 12.5 in every locale.
                        sb.AppendLine(string.Empty);
                        sb.AppendLine("Area16N");
                        sb.AppendLine("Elevation ( " + this.altitude.Meters.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
                        // Points are written in the order FSUtil.CounterClockList returns for the
                        // items, which need not be the Items order.
                        List<FSPoint> points = FSUtil.CounterClockList(items);

                        foreach (FSPoint point in points)
                        {
                                // Each point line is five spaces, the latitude, a space, then the
                                // longitude. For example, latitude 47.25 and longitude -122.5 give
                                // "     47.25 -122.5". This is latitude first, the opposite of
                                // CodeFsx.
                                sb.AppendLine("     " + point.Latitude.Decimal.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) + " "
                                        + point.Longitude.Decimal.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
                        }

                        // Closes the Elevation parenthesis opened above, then ends the block with
                        // END16.
                        sb.AppendLine(")");
                        sb.AppendLine("END16");

                        return sb.ToString();
                }

                private string CodeFsx()
                {
                        // Builds
                        // <typeCodeName><guid>{guid}</guid><coordinates>...</coordinates></typeCodeName>,
                        // with each coordinate included as its own line.
                        XmlCode sb = new XmlCode(false);
                        sb.Include("<" + this.typeCodeName + ">");
                        sb.Include("<guid>");
                        sb.Include("{" + this.tagGuid.ToString() + "}");
                        sb.CloseElement("guid");

                        sb.Include("<coordinates>");

                        string output = string.Empty;
                        // The foreach casts every item to Vertex, so Items must hold only Vertex
                        // objects or an InvalidCastException is thrown.
                        foreach (Vertex vertex in this.Items)
                        {
                                // Each line is longitude,latitude,altitude. For example, longitude
                                // -122.5, latitude 47.25 and a shape altitude of 100 m give
                                // "-122.5,47.25,100".
                                output = vertex.Position.Longitude.Decimal.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) + ","
                                        + vertex.Position.Latitude.Decimal.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) + ",";

                                if (this.EditIndividualPoints)
                                {
                                        // In meter mode the vertex altitude is written as stored;
                                        // otherwise it is divided by FSConvert.FeetPerMeter before
                                        // writing.
                                        if (DefinedUnits.Altitude == AltitudeUnits.Meters)
                                                output = output + vertex.Altitude.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                                        else
                                                output = output + (vertex.Altitude / FSConvert.FeetPerMeter).ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                                }
                                else
                                {
                                        // Without per-point editing, every line repeats the shape
                                        // altitude in meters.
                                        output = output + this.altitude.Meters.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                                }

                                sb.Include(output);
                        }

                        // The first vertex is written once more after the loop, so the coordinate
                        // list ends where it began. This reads Items[0], so Items must hold at
                        // least one vertex.
                        output = this.Items[0].Position.Longitude.Decimal.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) + ","
                                        + this.Items[0].Position.Latitude.Decimal.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) + ",";

                        if (this.EditIndividualPoints)
                        {
                                // Items[0] is cast to Vertex to read its own altitude, with the
                                // same unit handling as in the loop.
                                Vertex v = (Vertex)this.Items[0];

                                if (DefinedUnits.Altitude == AltitudeUnits.Meters)
                                        output = output + v.Altitude.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                                else
                                        output = output + (v.Altitude / FSConvert.FeetPerMeter).ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        }
                        else
                        {
                                output = output + this.altitude.Meters.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        }

                        sb.Include(output);

                        // Elements close in reverse of their opening order: coordinates first,
                        // then the typeCodeName element.
                        sb.CloseElement("coordinates");

                        sb.CloseElement(this.typeCodeName);

                        return sb.Output;
                }

                //Does an object exist w/in a rectangular area
                public override Boolean InsideBox(FSRectangle box)
                {
                        // Returns false at the first item whose position lies outside box. An
                        // empty Items list returns true.
                        foreach (SceneryBase item in this.Items)
                        {
                                if (FSMath.PointInsideFSRectangle(item.Position, box) == false)
                                        return false;
                        }

                        return true;
                }

                public DataObject SerializeForTsCreate()
                {
                        return new DataObject();
                }

                public DataObject SerializeForTsEdit()
                {
                        return new DataObject();
                }

                public DataObject SerializeForTsUpdate()
                {
                        return new DataObject();
                }

                public void DeSerializeFromTsEditor(DataObject data)
                {
                }

                public void DeSerializeFromImport(DataObject data)
                {
                }
                #endregion

                #region Public Properties
                public Guid TagGuid
                {
                        get
                        {
                                return this.tagGuid;
                        }
                        set
                        {
                                this.tagGuid = value;
                        }
                }

                public string TagName
                {
                        get
                        {
                                return this.tagName;
                        }
                        set
                        {
                                this.tagName = value;
                        }
                }

                public string Type
                {
                        get
                        {
                                return this.shapePolyType;
                        }
                        set
                        {
                                this.shapePolyType = value;
                        }
                }

                /// <summary>
                /// Changing this renames the XML element that CodeFsx writes around the output.
                /// </summary>
                public string TypeCodeName
                {
                        get
                        {
                                return this.typeCodeName;
                        }
                        set
                        {
                                this.typeCodeName = value;
                        }
                }

                /// <summary>
                /// Reads and writes altitude.Value, while Code and the undo snapshots use
                /// altitude.Meters.
                /// </summary>
                public double Altitude
                {
                        get
                        {
                                return this.altitude.Value;
                        }
                        set
                        {
                                this.altitude.Value = value;
                        }
                }

                public bool EditIndividualPoints
                {
                        get
                        {
                                return this.editIndividualPoints;
                        }
                        set
                        {
                                this.editIndividualPoints = value;
                        }
                }

                public string[] TsAllData
                {
                        get
                        {
                                return this.tsAllData;
                        }
                        set
                        {
                                this.tsAllData = value;
                        }
                }

                /// <summary>
                /// Returns the same array as TsAllData, not a copy.
                /// </summary>
                public string[] TsPrivateData
                {
                        get
                        {
                                return this.tsAllData;
                        }
                }

                /// <summary>
                /// Also returns the TsAllData array itself.
                /// </summary>
                public string[] TsConfirmEditData
                {
                        get
                        {
                                return this.tsAllData;
                        }
                }

                /// <summary>
                /// Only checks the array for null; the contents of the slots are not examined.
                /// </summary>
                public bool IsValid
                {
                        get
                        {
                                return this.tsAllData != null;
                        }
                }
                #endregion
        }
}
