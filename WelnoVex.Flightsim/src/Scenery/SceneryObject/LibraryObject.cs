using System;
using System.ComponentModel;
using ProtoBuf;

using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    /// <summary>
    /// The library object that a SceneryObject places: the model's GUID (16 bytes at 0) and its
    /// scale (float at 16), emitted as a LibraryObject XML element.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class LibraryObject : SceneryBase
    {
        [ProtoMember(1)]
        private Guid guid = Guid.Empty;
        [ProtoMember(2)]
        private double scale = 1.0;

        /// <summary>
        /// Scratch snapshot: SaveState writes the present values into it and RestoreState copies
        /// from it, so Undo and Redo set it to the popped snapshot between those two calls.
        /// </summary>
        private LibraryObject currentState;

        public LibraryObject(string objectName, byte[] rawData, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;

            constructor(objectName);
            // An empty buffer leaves the object for a later Decompile, as SceneryObject does.
            if (rawData.Length > 1) Decompile(rawData);
        }

        public LibraryObject()
        {
            constructor(string.Empty);
        }

        private void constructor(string objectName)
        {
            type = SceneryObjectType.LibraryObject;
            Constructor(objectName);
            compiler = FSCompiler.BGLComp;
        }

        #region Undo and redo

        /// <summary>
        /// Unlike the base Do, this ignores cascade, so children get no snapshot, and pushing a new
        /// state drops every redo step.
        /// </summary>
        public override void Do(bool cascade)
        {
            SaveState();
            undoStack.Push(currentState);
            redoStack.Clear();
        }

        public override void Undo(bool cascade)
        {
            if (undoStack.Count <= 0) return;

            // The present values are saved before the pop so the opposite stack can bring them
            // back; the cast holds as long as only these overrides push onto the stacks.
            SaveState();
            redoStack.Push(currentState);
            currentState = (LibraryObject)undoStack.Pop();
            RestoreState();
        }

        public override void Redo(bool cascade)
        {
            if (redoStack.Count <= 0) return;

            SaveState();
            undoStack.Push(currentState);
            currentState = (LibraryObject)redoStack.Pop();
            RestoreState();
        }

        public override void SaveState()
        {
            currentState = new LibraryObject { guid = this.guid, scale = this.scale };
            SaveCommonItems(currentState);
        }

        public override void RestoreState()
        {
            guid = currentState.guid;
            scale = currentState.scale;
            RestoreCommonItems(currentState);
        }

        #endregion

        public override string Code(FileType fileType)
        {
            if (skipCompile) return string.Empty;

            XmlCode xml = new XmlCode(false);
            xml.OpenElement("LibraryObject");
            // The GUID is written in its default hyphenated text, wrapped in braces.
            xml.Attribute("name", "{" + guid.ToString() + "}", false);
            xml.CloseElement("scale", scale);
            return xml.Output;
        }

        public override void Decompile(byte[] rawData)
        {
            base.Decompile(rawData);

            // Needs at least 20 bytes: 16 for the GUID at offset 0 and 4 for the single-precision
            // scale at 16, which is widened to double.
            guid = new Guid(ByteArray.Get(rawData, 0, 16));
            scale = BitConverter.ToSingle(rawData, 16);

            AddBglProperty("name", 0, DataType.Guid, guid.ToString());
            AddBglProperty("scale", 16, DataType.Float, scale.ToString());
        }

        #region Properties

        [Category("Description")]
        public Guid GUID
        {
            get { return guid; }
        }

        [Category("Description")]
        public double Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        /// <summary>
        /// "Stock" for the simulator's own library objects (FSGlobal.StockObjectList), else "User".
        /// </summary>
        [Category("Description")]
        public string Category
        {
            get { return FSGlobal.StockObjectList.ContainsKey(guid) ? "Stock" : "User"; }
        }

        #endregion
    }
}
