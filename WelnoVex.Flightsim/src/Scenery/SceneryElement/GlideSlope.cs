/*
 * Holds an ILS glide slope record: its position, altitude, range and pitch are decoded from raw
 * BGL bytes, exposed as editable properties and written back as a GlideSlope XML element for
 * BGLComp. Undo and redo keep whole GlideSlope snapshots on the base class stacks; each step
 * cascades to the children before swapping the live values with a snapshot. SaveState builds the
 * snapshot and RestoreState copies it back, so any new field must be added to both. Otherwise undo
 * silently drops that field.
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
    public sealed class GlideSlope : SceneryBase
    {
        /// <summary>
        /// Pitch is kept as a raw float read straight from the record, with no unit conversion.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        private float pitch;

        [ProtoBuf.ProtoMember(2)]
        private FSDistance range;

        /// <summary>
        /// Snapshot passed between SaveState and RestoreState and pushed onto and popped from the
        /// undo and redo stacks.
        /// </summary>
        private GlideSlope currentState = null;


        /// <summary>
        /// Sets the type, runs the base Constructor and picks BGLComp; both public constructors go
        /// through here.
        /// </summary>
        private void constructor(string objectName)
        {
            type = SceneryObjectType.GlideSlope;
            Constructor(objectName);
            compiler = FSCompiler.BGLComp;
        }


        //
        // Constructor
        //
        public GlideSlope(string objectName, byte[] rawData, int offset, SceneryBase parent)
            : base()
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);
            // Decoding runs only for arrays longer than one byte; shorter ones leave every field
            // at its default, and null throws.
            if (rawData.Length > 1)
            {
                Decompile(rawData);
            }
        }


        public GlideSlope()
            : base()
        {
            constructor(string.Empty);
        }


        /// <summary>
        /// Children checkpoint first, then this object's current values are pushed for undo and any
        /// redo history is cleared.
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
            // An empty undo stack ends the call at once, so neither the children nor this object
            // change.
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
            // The current values are pushed for redo before the earlier snapshot is popped and
            // applied, so a Redo returns exactly here.
            redoStack.Push(currentState);
            currentState = (GlideSlope)undoStack.Pop();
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
            // The live values go onto the undo stack before the redo snapshot is applied, keeping
            // Undo and Redo symmetric.
            undoStack.Push(currentState);
            currentState = (GlideSlope)redoStack.Pop();
            this.RestoreState();
        }


        public override void SaveState()
        {
            // The snapshot is filled in a local and only then stored in currentState, so
            // currentState always refers to a complete snapshot when SaveCommonItems runs.
            GlideSlope state = new GlideSlope();
            state.w.Meters = this.w.Meters;
            state.latitude.Decimal = this.latitude.Decimal;
            state.longitude.Decimal = this.longitude.Decimal;
            state.heading = this.heading;
            state.Pitch = this.Pitch;
            state.Range = this.Range;
            currentState = state;

            SaveCommonItems(currentState);
        }



        public override void RestoreState()
        {
            this.w.Meters = currentState.w.Meters;
            this.latitude.Decimal = currentState.latitude.Decimal;
            this.longitude.Decimal = currentState.longitude.Decimal;
            this.heading = currentState.heading;
            this.Pitch = currentState.Pitch;
            this.Range = currentState.Range;
            RestoreCommonItems(currentState);
        }


        /// <summary>
        /// Empty when skipCompile is set; otherwise it writes lat, lon, alt in the FSAltitude
        /// format and pitch as attributes, with range closing the element.
        /// </summary>
        public override string Code(FileType fileType)
        {
            if (skipCompile)
                return string.Empty;

            XmlCode xml = new XmlCode(false);

            xml.OpenElement("GlideSlope");
            xml.Attribute("lat", this.latitude.Decimal, false);
            xml.Attribute("lon", this.longitude.Decimal, false);
            xml.Attribute("alt", this.w.Value, FSAltitude.Format, false);
            xml.Attribute("pitch", pitch, false);
            xml.CloseElement("range", range.Value, range.Format);

            return xml.Output;
        }



        public override void Decompile(byte[] rawData)
        {
            // After the base decode, fields are read at fixed offsets up to byte 27, so rawData
            // needs at least 28 bytes or BitConverter throws.
            base.Decompile(rawData);

            // 8-11 
            longitude.Bgl = BitConverter.ToInt32(rawData, 8);
            // 12-15 
            latitude.Bgl = BitConverter.ToInt32(rawData, 12);
            // 16-19 
            w.Bgl = BitConverter.ToInt32(rawData, 16);
            // 20-23 
            range.Bgl = BitConverter.ToSingle(rawData, 20);
            // 24-27 
            pitch = BitConverter.ToSingle(rawData, 24);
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

        [CategoryAttribute("Data")]
        public float Pitch
        {
            get
            {
                return pitch;
            }
            set
            {
                pitch = value;
            }
        }

    }

}
