/*
 * Models a line scenery shape built from child Vertex items, with undo/redo that cascades into
 * those vertices, property-grid views, and XML output for the Shp2Vec compiler. Do, Undo and Redo
 * first run the same operation on each vertex. SaveState then keeps references to those vertices
 * alongside the tag GUID and altitude. Code writes one XML element named by typeCodeName, adds
 * fixed lane data for "freeway", and lists each vertex as longitude,latitude,altitude at the shape
 * altitude. Unlike the polygon form, the coordinate list is not closed back to its first point,
 * and the output does not depend on the target version.
 */
#region Using directives
using System;
using System.Linq;

using PropertyBagLib;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Interface;
using ProtoBuf;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;
#endregion

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
        [Serializable()]
        [ProtoContract()]
        public class ShapeVector: SceneryBase
        {
                #region Private Class members
                /// <summary>
                /// Undo/redo snapshot slot, filled by SaveState and by the pops in Undo and Redo.
                /// It has no ProtoMember tag, so it is not serialized.
                /// </summary>
                private ShapeVector currentState;

                /// <summary>
                /// Protobuf-net tags 1 to 5 identify these fields in saved data; changing a number
                /// breaks reading data saved under the old one. This default type text is shown in
                /// the lister as TerrainType.
                /// </summary>
                [ProtoMember(1)]
                private string shapeVectorType = "Freeway Traffic";

                [ProtoMember(2)]
                private string tagName = "Freeway Traffic";

                /// <summary>
                /// Used as the XML element name in Code and compared with "freeway" there. It has
                /// no initializer, so it stays null until set through TypeCodeName.
                /// </summary>
                [ProtoMember(3)]
                private string typeCodeName;

                [ProtoMember(4)]
                private Guid tagGuid;

                /// <summary>
                /// Shape altitude. Code writes its Meters value on every coordinate line.
                /// </summary>
                [ProtoMember(5)]
                private FSAltitude altitude;

                private int vertexCount = 0;
                #endregion

                #region Constructors/Destructors
                public ShapeVector()
                {
                        // Passes an empty name, so the object takes its type name, "ShapeVector".
                        this.constructor(string.Empty);
                }

                private void constructor(string objectName)
                {
                        this.type = SceneryObjectType.ShapeVector;
                        this.name = (objectName != string.Empty ? objectName : this.type.ToString());
                        // Uses the same Shp2Vec compiler as the polygon shape.
                        this.compiler = FSCompiler.Shp2Vec;
                }
                #endregion

                #region Public Methods
                //What to revert to at the end of Undo and Redo operations
                public override void Do(Boolean cascade)
                {
                        // Children record their own state first, because SaveState keeps
                        // references to them rather than copies.
                        foreach (SceneryBase item in this.items)
                        {
                                item.Do(true);
                        }

                        this.SaveState();
                        // Makes this the newest undo point and discards the redo history.
                        this.undoStack.Push(this.currentState);
                        this.redoStack.Clear();
                }

                //Undo operations
                public override void Undo(Boolean cascade)
                {
                        // With nothing to undo, returns before any child is touched.
                        if (this.undoStack.Count <= 0)
                                return;

                        foreach (SceneryBase item in this.items)
                        {
                                item.Undo(true);
                        }

                        // The present state goes to redo, then the popped snapshot is applied by
                        // RestoreState.
                        this.SaveState();
                        this.redoStack.Push(this.currentState);
                        this.currentState = (ShapeVector)this.undoStack.Pop();
                        this.RestoreState();
                }

                //Redo operations
                public override void Redo(Boolean cascade)
                {
                        // Mirror of Undo. An empty redo stack makes the call a no-op for the shape
                        // and its children.
                        if (this.redoStack.Count <= 0)
                                return;

                        foreach (SceneryBase item in this.items)
                        {
                                item.Redo(true);
                        }

                        this.SaveState();
                        this.undoStack.Push(this.currentState);
                        this.currentState = (ShapeVector)this.redoStack.Pop();
                        this.RestoreState();
                }


                //Store the current state of the object
                public override void SaveState()
                {
                        // The snapshot covers the tag GUID, the altitude in meters, the common
                        // items and the item references. The type strings are not included, so
                        // undo leaves them as they are.
                        this.currentState = new ShapeVector();
                        this.currentState.tagGuid = new Guid(this.tagGuid.ToString());
                        this.currentState.altitude.Meters = this.altitude.Meters;

                        // Common items are copied before the item list is filled. RestoreState
                        // clears the live list before calling RestoreCommonItems.
                        this.SaveCommonItems(this.currentState);

                        foreach (SceneryBase item in this.Items)
                        {
                                this.currentState.Items.Add(item);
                        }
                }

                //Restore the state of the object from the current state
                public override void RestoreState()
                {
                        this.tagGuid = new Guid(this.currentState.tagGuid.ToString());
                        this.altitude.Meters = this.currentState.altitude.Meters;
                        // Emptied and refilled from the snapshot, so the list ends with exactly
                        // the snapshot's items in its order.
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
                        // View names are compared in upper case, so any casing matches. An unknown
                        // name does nothing.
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
                        // Multi-edit offers only Comment and ULock.
                        FSPropertiesView view = this.GetView("MultiEdit");
                        view.Properties.Clear();

                        view.SceneryObject = this;
                        string spec;
                        spec = "Comment";
                        view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(spec));
                        view[spec] = this.Comment;
                        spec = "ULock";
                        view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(spec));
                        // LockStatus is shown as the LockStatusNU member of the same name.
                        // Enum.Parse throws if no such member exists.
                        view[spec] = Enum.Parse(typeof(LockStatusNU), this.LockStatus.ToString());
                }

                //Property Grid View - Lister Display
                private void GenerateListerView()
                {
                        //Setup PropertyGrid
                        FSPropertiesView view = this.GetView("Lister");
                        view.Properties.Clear();
                        view.SceneryObject = this;
                        // Unlike the polygon lister, no altitude row is shown here.
                        view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("TerrainType"));
                        view["TerrainType"] = this.Type;
                        view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("TerrainTagName"));
                        view["TerrainTagName"] = this.TagName;
                        view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("LockStatus"));
                        view["LockStatus"] = this.LockStatus;
                        view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Comment"));
                        view["Comment"] = this.Comment;
                }

                //Triggered when properties are changed in the Property Grid Multiedit control
                protected override void ProcessOnMultiEditSetValue(object sender, PropertySpecEventArgs e)
                {
                        // The base handler runs before the Comment and ULock cases below.
                        base.ProcessOnMultiEditSetValue(sender, e);
                        switch (e.Property.Name)
                        {
                                case "Comment":
                                        this.Comment = ((string)e.Value);
                                        break;
                                case "ULock":
                                        LockStatusNU uLock = (LockStatusNU)e.Value;
                                        // Converts the LockStatusNU choice back to LockStatus by
                                        // name, the reverse of the multi-edit display.
                                        this.LockStatus = (LockStatus)Enum.Parse(typeof(LockStatus), uLock.ToString());
                                        break;
                        }
                }

                //Store the object state in the current file
                public override String Code(FileType fileType)
                {
                        // A skipped object yields an empty string. Otherwise the same XML is
                        // produced for every target version, and fileType is not read.
                        if (this.skipCompile == true)
                                return string.Empty;

                        XmlCode sb = new XmlCode(false);
                        sb.Include("<" + this.typeCodeName + ">");
                        sb.Include("<guid>");
                        sb.Include("{" + this.tagGuid.ToString() + "}");
                        sb.CloseElement("guid");

                        // Only the exact lower-case code "freeway" gets the fixed four lanes and
                        // direction F, because the string comparison is case-sensitive.
                        if (this.typeCodeName == "freeway")
                        {
                                sb.Include("<numberOfLanes>4</numberOfLanes>");
                                sb.Include("<trafficDirection>F</trafficDirection>");
                        }

                        sb.Include("<coordinates>");
                        // The foreach casts each item to Vertex, so Items must hold only Vertex
                        // objects.
                        foreach (Vertex vertex in this.Items)
                        {
                                // For example, longitude -122.5, latitude 47.25 and an altitude of
                                // 30 m give "-122.5,47.25,30". Every vertex uses the shape
                                // altitude, and the first point is not repeated at the end.
                                string output = vertex.Position.Longitude.Decimal.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) + ","
                                        + vertex.Position.Latitude.Decimal.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) + ","
                                        + this.altitude.Meters.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);

                                sb.Include(output);
                        }

                        sb.CloseElement("coordinates");

                        sb.CloseElement(this.typeCodeName);

                        return sb.Output;
                }

                //Does an object exist w/in a rectangular area
                public override Boolean InsideBox(FSRectangle box)
                {
                        // All stops with false at the first vertex outside box, and returns true
                        // for an empty list.
                        return this.Items.All(vertex => FSMath.PointInsideFSRectangle(vertex.Position, box));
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
                                return this.shapeVectorType;
                        }
                        set
                        {
                                this.shapeVectorType = value;
                        }
                }

                /// <summary>
                /// Changing this renames the XML element and decides whether the freeway lane
                /// elements are written.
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
                /// Goes through altitude.Value, while Code and the snapshots use altitude.Meters.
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
                #endregion
        }
}
