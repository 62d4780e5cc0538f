/*
 * Represents an offset threshold, blast pad or overrun attached to one end of a runway. It decodes
 * a 16-byte binary record and emits an XML element for BGLComp. When built from a
 * SceneryObjectType, the type picks which of the three kinds it is. When decoded, the record's id
 * word picks the kind and also the runway end. Do, Undo and Redo keep snapshot objects on the
 * inherited undo and redo stacks, with SaveState and RestoreState copying the five editable values
 * and the common items. An extension with zero length is inactive and writes nothing.
 */
using System;
using ProtoBuf;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;
using WelnoVex.General;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
    [Serializable()]
    [ProtoContract]
    public sealed class RunwayExtension : SceneryBase
	{
        /// <summary>
        /// The five ProtoMember fields are the persisted state. extensionID and currentState are
        /// working values without ProtoMember numbers.
        /// </summary>
        [ProtoMember(1)]
        RunwayExtensionType   extensionType;
        [ProtoMember(2)]
        RunwaySurface         surface;
        [ProtoMember(3)]
        FSDimension           length;
        [ProtoMember(4)]
        FSDimension           width;
        [ProtoMember(5)]
        RunwayEnd             end;

        int                   extensionID;

        /// <summary>
        /// Snapshot written by SaveState and read by RestoreState. Undo and Redo replace it with
        /// the snapshot popped from a stack before restoring.
        /// </summary>
        RunwayExtension       currentState;


		// -------------------------------------------- Constructors -----
        public RunwayExtension(SceneryObjectType thisType)
		{
            constructor(String.Empty, thisType);
        }

        /// <summary>
        /// Sets parent before the shared setup runs, then assigns the end through the End property.
        /// </summary>
        public RunwayExtension(SceneryObjectType pType,
                    RunwayEnd end,
                    SceneryBase pParent)
        {
            parent = pParent;
            constructor(String.Empty, pType);
            End = end;
        }

        public RunwayExtension(string objectName, SceneryObjectType thisType,
                               byte[] rawData, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;

            constructor(objectName, thisType);

            if (rawData.Length > 1)
                Decompile(rawData);
        }

        /// <summary>
        /// Runs no setup at all. SaveState uses it to create bare snapshot objects that only hold
        /// values.
        /// </summary>
        public RunwayExtension() {}

        void constructor(string objectName, SceneryObjectType thisType)
		{
            type = thisType;

			// Only BlastPad, OffsetThreshold and Overrun map to a kind. Any other type leaves
			// extensionType at its default.
			switch (type)
			{
                case SceneryObjectType.BlastPad:
                    extensionType = RunwayExtensionType.BLASTPAD;
                    break;
                case SceneryObjectType.OffsetThreshold:
                    extensionType = RunwayExtensionType.OFFSET_THRESHOLD;
                    break;
                case SceneryObjectType.Overrun:
                    extensionType = RunwayExtensionType.OVERRUN;
                    break;
			}

			Constructor(objectName);

			compiler = FSCompiler.BGLComp;
		}

		// ----------------------------------------- Code Structure ----
		public override void Do(bool cascade)
		{
			// Children record their snapshots first, then this object's state is pushed for undo.
			// Any new action clears the redo history.
			foreach (SceneryBase s in items)
				s.Do(true);

			SaveState();
			undoStack.Push(currentState);
			redoStack.Clear();
		}

		public override void Undo(bool cascade)
		{
			// ---- Check if actions available to undo 
			if (undoStack.Count <= 0)
				return;

			foreach (SceneryBase s in items)
				s.Undo(true);

			// The present state is snapshotted onto the redo stack before the popped snapshot
			// replaces it, so a following Redo can return to it.
			SaveState();
			redoStack.Push(currentState);

			currentState = (RunwayExtension)undoStack.Pop();
			RestoreState();
		}

		public override void Redo(bool cascade)
		{
			// ---- Check if actions can be redone
			if (redoStack.Count <= 0)
				return;

			foreach (SceneryBase s in items)
				s.Redo(true);

			// Mirror of Undo: the present state goes onto the undo stack and the popped redo
			// snapshot is restored.
			SaveState();
			undoStack.Push(currentState);

			currentState = (RunwayExtension)redoStack.Pop();
			RestoreState();
		}


		public override void SaveState()
		{
			// Each call creates a new snapshot object, so one already pushed onto a stack is not
			// overwritten by a later SaveState.
			currentState = new RunwayExtension();

			// ---- Values to save
            currentState.Surface = Surface;
            currentState.End = End;
            currentState.ExtensionType = ExtensionType;
            currentState.Width = Width;
            currentState.Length = Length;

			SaveCommonItems(currentState);
		}

		public override void RestoreState()
		{
            Surface = currentState.Surface;
            End = currentState.End;
            ExtensionType = currentState.ExtensionType;
            Width = currentState.Width;
            Length = currentState.Length;

			RestoreCommonItems(currentState);
		}
        // -------------------------------------------------------------------

        // -------------------------------------------- Compiler ---------------
        public override string Code(FileType fileType)
        {
            if (skipCompile)
                return string.Empty;

            // Active is false when Length is not above zero. Such an extension emits an empty
            // string even when skipCompile is false.
            if (!Active)
                return string.Empty;

            var xml = new XmlCode(false);

            // ---- Structure
            switch (extensionType)
            {
                // The element name follows the kind. End, length, width and surface are then
                // written as its attributes.
                case RunwayExtensionType.OFFSET_THRESHOLD:
                    xml.OpenElement("OffsetThreshold");
                    break;
                case RunwayExtensionType.OVERRUN:
                    xml.OpenElement("Overrun");
                    break;
                case RunwayExtensionType.BLASTPAD:
                    xml.OpenElement("BlastPad");
                    break;
            }

            xml.Attribute("end", end.ToString(), false);
            xml.Attribute("length", length.Value, length.Format, false);
            xml.Attribute("width", width.Value, width.Format, true);
            xml.Attribute("surface", surface.ToString(), true);
            xml.CloseElement();
            return xml.Output;
        }

		// ------------------------------------------- Decompiler ---------------
		public override void Decompile(byte[] rawData)
		{
			base.Decompile(rawData);

			// The id word sets both type and end through DecodeExtensionId; the end is not stored elsewhere
			// in the record.
			extensionID = BitConverter.ToInt16(rawData, 0);
            DecodeExtensionId();

			// Remaining layout: byte 2 holds the record size dword, byte 6 the surface word, and
			// bytes 8 and 12 the length and width as floats in meters. rawData therefore needs at
			// least 16 bytes.
			surface = (RunwaySurface)BitConverter.ToInt16(rawData, 6);
			length.Meters = BitConverter.ToSingle(rawData, 8);
			width.Meters = BitConverter.ToSingle(rawData, 12);

			AddBglProperty("id", 0, DataType.Word, string.Concat(bglID.ToString(), " (", bglID.ToString("X"), ")"));
            AddBglProperty("end/type", string.Concat(end.ToString(), " ", ExtensionType.ToString()));
			AddBglProperty("size", 2, DataType.DWord, recordSize.ToString());
			AddBglProperty("surface", 6, DataType.Word, surface.ToString());
            // Shown in feet with one decimal and a literal F appended, so 98.4 feet displays as
            // 98.4F.
            AddBglProperty("length", 8, DataType.Float, length.Feet.ToString("######0.0F"));
            AddBglProperty("width", 12, DataType.Float, width.Feet.ToString("######0.0F"));
		}

        private void DecodeExtensionId()
        {
            // Ids 5 to 10 come in pairs per kind, odd for the primary end and even for the
            // secondary: 5 and 6 offset threshold, 7 and 8 blast pad, 9 and 10 overrun. For
            // example, id 8 gives BLASTPAD at SECONDARY and the name "SECONDARY BLASTPAD".
            switch (extensionID)
            {
                case 5:
                    extensionType = RunwayExtensionType.OFFSET_THRESHOLD;
                    end = RunwayEnd.PRIMARY;
                    break;
                case 6:
                    extensionType = RunwayExtensionType.OFFSET_THRESHOLD;
                    end = RunwayEnd.SECONDARY;
                    break;
                case 7:
                    extensionType = RunwayExtensionType.BLASTPAD;
                    end = RunwayEnd.PRIMARY;
                    break;
                case 8:
                    extensionType = RunwayExtensionType.BLASTPAD;
                    end = RunwayEnd.SECONDARY;
                    break;
                case 9:
                    extensionType = RunwayExtensionType.OVERRUN;
                    end = RunwayEnd.PRIMARY;
                    break;
                case 10:
                    extensionType = RunwayExtensionType.OVERRUN;
                    end = RunwayEnd.SECONDARY;
                    break;
                // Any other id only changes the name. Type and end keep whatever the constructor
                // or the defaults gave them.
                default:
                    name = "Unknown runway extension type";
                    return;
            }

            name = string.Concat(end.ToString(), " ", extensionType.ToString());
        }

        /// <summary>
        /// Extensions are hidden from the project tree.
        /// </summary>
        public override bool ShowInProjectTree() { return false; }

		// ----------------------------------------------- Properties -------
        public RunwaySurface Surface
        {
            get { return surface; }
            set { surface = value; }
        }

        public RunwayEnd End
        {
            get { return end; }
            set { end = value; }
        }

        public RunwayExtensionType ExtensionType
        {
            get { return extensionType; }
            set { extensionType = value; }
        }

        public double Width
        {
            get { return width.Value; }
            set { width.Value = value; }
        }

        public double Length
        {
            get { return length.Value; }
            set { length.Value = value; }
        }

        /// <summary>
        /// Decides whether Code writes anything. For example, a Length of 0 suppresses the element
        /// entirely.
        /// </summary>
        public bool Active { get { return Length > 0; } }
    }
}
