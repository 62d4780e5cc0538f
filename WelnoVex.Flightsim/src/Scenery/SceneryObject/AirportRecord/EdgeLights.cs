/*
 * Models an airport edge-lights scenery record whose only content is a list of child items,
 * normally vertices. Its XML output is an EdgeLights element wrapping each child's code in list
 * order. Undo and redo work by snapshots: SaveState copies position, width, heading, the two
 * counts and the child references into a new EdgeLights held in currentState, and RestoreState
 * copies them back. Do, Undo and Redo first cascade to every child, then move snapshots between
 * undoStack and redoStack. A property bag exposes Comment, lock status and ForceSkipCompile for
 * multi-editing, and edits flow back through ProcessOnMultiEditSetValue.
 */
using System;
using System.Linq;

using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryElement;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
    [Serializable]
    [ProtoBuf.ProtoContract]
    public class EdgeLights : SceneryBase
    {
        /// <summary>
        /// Holds the latest snapshot: SaveState fills it, the stacks store it, and RestoreState
        /// reads from it.
        /// </summary>
        private EdgeLights currentState;

        [ProtoBuf.ProtoMember(1)] private int edgeCount;
        [ProtoBuf.ProtoMember(2)] private int vertexCount;

        /// <summary>
        /// Shared setup for both constructors; an empty objectName falls back to the type's name,
        /// for example "EdgeLights".
        /// </summary>
        private void constructor(string objectName)
        {
            type = Enumerations.SceneryObjectType.EdgeLights;
            if (objectName != string.Empty)
                name = objectName;
            else
                name = type.ToString();
            compiler = FSCompiler.BGLComp;
        }

        public EdgeLights()
        {
            constructor(string.Empty);
        }

        #region Public Constructors
        public EdgeLights(string objectName, byte[] rawData, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;

            constructor(objectName);
            if (rawData.Length > 1) Decompile(rawData);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Children act first, with cascade true whatever was passed. Clearing redoStack afterwards
        /// means a new action discards any redo history.
        /// </summary>
        public override void Do(bool cascade)
        {
            foreach (var sceneryBase in items)
                sceneryBase.Do(true);
            SaveState();
            undoStack.Push(currentState);
            redoStack.Clear();
        }

        public override void Undo(bool cascade)
        {
            if (undoStack.Count <= 0) return;
            foreach (SceneryBase sceneryBase in items)
                sceneryBase.Undo(true);
            // The present state is captured and pushed onto redoStack before the undo snapshot is
            // popped, so Redo can return to it.
            SaveState();
            redoStack.Push(currentState);
            currentState = (EdgeLights)undoStack.Pop();
            RestoreState();
        }

        public override void Redo(bool cascade)
        {
            if (redoStack.Count <= 0) return;
            foreach (SceneryBase sceneryBase in items)
                sceneryBase.Redo(true);
            // Mirrors Undo: the present state goes onto undoStack and the popped redo snapshot
            // becomes current.
            SaveState();
            undoStack.Push(currentState);
            currentState = (EdgeLights)redoStack.Pop();
            RestoreState();
        }

        public override void SaveState()
        {
            // A fresh instance per call keeps stack entries distinct. The child objects themselves
            // are shared by reference, not copied.
            currentState = new EdgeLights();
            currentState.w.Meters = w.Meters;
            currentState.latitude.Decimal = latitude.Decimal;
            currentState.longitude.Decimal = longitude.Decimal;
            currentState.heading = heading;
            currentState.vertexCount = vertexCount;
            currentState.edgeCount = edgeCount;
            SaveCommonItems(currentState);
            foreach (SceneryBase sceneryBase in Items)
                currentState.Items.Add(sceneryBase);
        }

        public override void RestoreState()
        {
            w.Meters = currentState.w.Meters;
            latitude.Decimal = currentState.latitude.Decimal;
            longitude.Decimal = currentState.longitude.Decimal;
            heading = currentState.heading;
            vertexCount = currentState.vertexCount;
            edgeCount = currentState.edgeCount;
            RestoreCommonItems(currentState);
            // Clearing first makes the live list match the snapshot exactly, with no duplicates or
            // leftovers.
            items.Clear();
            foreach (SceneryBase sceneryBase in currentState.Items)
                items.Add(sceneryBase);
        }

        public override void GenerateView(string viewName)
        {
            // Matching ignores case; any other view name does nothing.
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

        #endregion

        #region Private Methods
        private void GenerateMultiEditView()
        {
            var propertyBag = GetView("MultiEdit");
            // The same bag is reused, so old properties are cleared before the three are added
            // again.
            propertyBag.Properties.Clear();
            propertyBag.SceneryObject = this;
            var propertyName = "Comment";
            propertyBag.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            propertyBag[propertyName] = Comment;
            propertyName = "ULock";
            propertyBag.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            // Converts between the two lock enums by member name; Enum.Parse throws if the name is
            // missing from LockStatusNU.
            propertyBag[propertyName] = (LockStatusNU)Enum.Parse(typeof(LockStatusNU), LockStatus.ToString());
            propertyName = "ForceSkipCompile";
            propertyBag.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            propertyBag[propertyName] = ForceSkipCompile;
        }

        private void GenerateListerView()
        {
        }
        #endregion

        #region Override Mothods

        protected override void ProcessOnMultiEditSetValue(object sender, PropertyBagLib.PropertySpecEventArgs e)
        {
            // Base handling runs before this object's own fields are updated.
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
                    var lockStatus = (LockStatusNU)e.Value;
                    LockStatus = (LockStatus)Enum.Parse(typeof(LockStatus), lockStatus.ToString());
                    break;
            }
        }

        public override string Code(FileType fileType)
        {
            // Either skip flag yields an empty string, so the object and all its children drop out
            // of the output.
            if (ForceSkipCompile)
            {
                return string.Empty;
            }
            if (skipCompile)
            {
                return string.Empty;
            }
            var xmlCode = new XmlCode(false);
            xmlCode.Include("<EdgeLights>");
            foreach (var s in items)
            {
                xmlCode.Include(s.Code(fileType));
            }
            xmlCode.CloseElement("EdgeLights");
            return xmlCode.Output;
        }

        public override void Decompile(byte[] rawData)
        {
        }


        #endregion
        public void AddVertexList(System.Collections.ArrayList vertexList)
        {
            // Each element is cast to Vertex, so a non-Vertex entry throws InvalidCastException.
            foreach (Vertex vertex in vertexList)
            {
                items.Add(vertex);
            }
        }
        public override bool InsideBox(FSRectangle box)
        {
            // Every child's position must lie inside the box; an empty items list gives true,
            // since All is true on no elements.
            return items.All(vertex => FSMath.PointInsideFSRectangle(vertex.Position, box));
        }

    }
}
