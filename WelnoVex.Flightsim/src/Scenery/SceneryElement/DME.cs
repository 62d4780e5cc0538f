/*
 * Holds a DME navaid record: its position, altitude and range are decoded from raw BGL bytes,
 * shown as editable properties and written back as a Dme XML element for BGLComp. Undo and redo
 * keep whole DME snapshots on the base class stacks. Each step first cascades to the child items,
 * then swaps the live values with a snapshot through SaveState and RestoreState. Do must record a
 * checkpoint before Undo has anything to go back to.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Scenery.SceneryObject;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
    [ProtoBuf.ProtoContract]
    [Serializable()]
    public sealed class DME : SceneryBase
    {
        [ProtoBuf.ProtoMember(1)]
        private FSDistance range;

        /// <summary>
        /// Scratch snapshot shared by SaveState and RestoreState; it is the object pushed onto and
        /// popped from the undo and redo stacks.
        /// </summary>
        private DME currentState = null;


        /// <summary>
        /// Setup shared by both public constructors: sets the object type, runs the base
        /// Constructor with the name and selects BGLComp.
        /// </summary>
        private void constructor(string objectName)
        {
            type = SceneryObjectType.DME;
            Constructor(objectName);
            compiler = FSCompiler.BGLComp;
        }

        //
        // Constructor
        //
        public DME(string objectName, byte[] rawData, int offset, SceneryBase parent)
            : base()
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);
            // An array of one byte or none skips decoding, so every field keeps its default; a
            // null array throws here.
            if (rawData.Length > 1)
            {
                Decompile(rawData);
            }
        }

        //
        // Constructor
        //
        public DME()
        : base()
        {
            constructor(string.Empty);
        }


        /// <summary>
        /// Records a checkpoint: the children record theirs first, then the current values go onto
        /// the undo stack and the redo history is dropped, because it no longer follows from this
        /// state.
        /// </summary>
        public override void Do(bool cascade)
        {
            foreach (SceneryBase item in items)
            {
                item.Do(true);
            }

            this.SaveState();
            undoStack.Push(currentState);
            redoStack.Clear();
        }


        public override void Undo(bool cascade)
        {
            // With nothing to undo the call returns before touching the children, so they stay in
            // step with this object.
            if (undoStack.Count == 0)
            {
               	return;
            }

            foreach (SceneryBase item in items)
            {
                item.Undo(true);
            }

            // save current state
            this.SaveState();
            // The values just snapshotted go onto the redo stack before the popped snapshot is
            // restored, so the next Redo can bring them back.
            redoStack.Push(currentState);
            currentState = (DME)undoStack.Pop();
            this.RestoreState();
        }

        public override void Redo(bool cascade)
        {
            if (redoStack.Count == 0)
            {
            	return;
            }

            foreach (SceneryBase item in items)
            {
                item.Redo(true);
            }

            // save current state
            this.SaveState();
            // Mirror of Undo: the live values go onto the undo stack before the redo snapshot is
            // applied.
            undoStack.Push(currentState);
            currentState = (DME)redoStack.Pop();
            this.RestoreState();
        }

        public override void SaveState()
        {
            // The new DME serves only as a holder for values; position, altitude, heading and
            // range are copied in before the base adds the common items.
            currentState = new DME();  // blank all properties
            currentState.w.Meters = this.w.Meters;
            currentState.latitude.Decimal = this.latitude.Decimal;
            currentState.longitude.Decimal = this.longitude.Decimal;
            currentState.heading = this.heading;
            currentState.Range = this.Range;
            SaveCommonItems(currentState);
        }



        public override void RestoreState()
        {
            this.w.Meters = currentState.w.Meters;
            this.latitude.Decimal = currentState.latitude.Decimal;
            this.longitude.Decimal = currentState.longitude.Decimal;
            this.heading = currentState.heading;
            this.Range = currentState.Range;
            RestoreCommonItems(currentState);
        }



        /// <summary>
        /// Returns an empty string when skipCompile is set; otherwise lat and lon are written as
        /// decimal values, alt in the FSAltitude format and range as the closing attribute.
        /// </summary>
        public override string Code(FileType fileType)
        {
            if (skipCompile)
                return string.Empty;

            XmlCode xml = new XmlCode(false);

            xml.OpenElement("Dme");
            xml.Attribute("lat", this.latitude.Decimal, false);
            xml.Attribute("lon", this.longitude.Decimal, false);
            xml.Attribute("alt", this.w.Value, FSAltitude.Format, false);
            xml.CloseElement("range", range.Value, range.Format);

            return xml.Output;
        }


        public override void Decompile(byte[] rawData)
        {
            // The base class decodes first; after that the fields are read at fixed offsets in
            // machine byte order, so rawData must hold at least 24 bytes or BitConverter throws.
            base.Decompile(rawData);

            // 8-11 
            longitude.Bgl = BitConverter.ToInt32(rawData, 8);
            // 12-15 
            latitude.Bgl = BitConverter.ToInt32(rawData, 12);
            // 16-19 
            w.Bgl = BitConverter.ToInt32(rawData, 16);
            // 20-23 
            range.Bgl = BitConverter.ToSingle(rawData, 20);
        }


        [CategoryAttribute("Data")]
        public string Latitude
        {
            get
            {
                return latitude.Value;
            }
            set
            {
                this.latitude.Value = value;
            }
        }

        [CategoryAttribute("Data")]
        public string Longitude
        {
            get
            {
                return longitude.Value;
            }
            set
            {
                this.longitude.Value = value;
            }
        }


        [CategoryAttribute("Data")]
        public double Altitude
        {
            get
            {
                return w.Value;
            }
            set
            {
                w.Value = value;
            }
        }

        [CategoryAttribute("Data")]
        public double Range
        {
            get
            {
                return range.Value;
            }
            set
            {
                range.Value = value;
            }
        }



    }
}
