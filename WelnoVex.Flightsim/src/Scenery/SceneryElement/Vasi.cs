using System;
using System.ComponentModel;
using System.Windows.Forms;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using AirportRecord = WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
    [ProtoBuf.ProtoContract]
    [Serializable()]
    public sealed class Vasi : SceneryBase
    {
        [ProtoBuf.ProtoMember(1)]
        private VasiLocation vasiLocation;

        [ProtoBuf.ProtoMember(2)]
        private VasiType vasiType;

        [ProtoBuf.ProtoMember(3)]
        private FSDimension biasX;

        [ProtoBuf.ProtoMember(4)]
        private FSDimension biasZ;

        [ProtoBuf.ProtoMember(5)]
        private FSDimension spacing;

        [ProtoBuf.ProtoMember(6)]
        private float pitch;

        /// <summary>
        /// Defaults stay in force when the location word matches none of the four known cases.
        /// </summary>
        [ProtoBuf.ProtoMember(7)]
        private RunwayEnd runwayEnd = RunwayEnd.PRIMARY;

        [ProtoBuf.ProtoMember(8)]
        private LeftRight runwaySide = LeftRight.LEFT;

        private Vasi currentState = null;


        public Vasi()
            : base()
        {
            constructor(string.Empty);
        }


        /// <summary>
        /// Builds a new VASI for a given runway end and side, with VasiType NONE, so it stays
        /// inactive and produces no XML until a type is chosen.
        /// </summary>
        public Vasi(RunwayEnd end, LeftRight side, SceneryBase parent)
            : base()
        {
            this.Parent = parent;
            // Parent must be an AirportRecord.Runway, or this cast throws InvalidCastException.
            AirportRecord.Runway runway = (AirportRecord.Runway)parent;

            this.RunwayEnd = end;
            this.RunwaySide = side;
            // not required
            this.VasiType = VasiType.NONE;
			// New VASIs start with 100 m spacing and a pitch of 3.
			spacing.Meters = 100d;
			pitch = 3;

            // Runs after end, side, type, spacing and pitch are assigned, so the base Constructor
            // sees them already in place.
            constructor(string.Empty);
        }


        //
        // Constructor
        //
        public Vasi(string objectName, byte[] rawData, int offset, SceneryBase parent)
            : base()
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);
            // Arrays of one byte or none skip decoding and keep the defaults; a null array throws.
            if (rawData.Length > 1)
            {
                Decompile(rawData);
            }
        }


        /// <summary>
        /// Sets the Vasi type, runs the base Constructor with the name and selects BGLComp.
        /// </summary>
        private void constructor(string objectName)
        {
            type = SceneryObjectType.Vasi;
            Constructor(objectName);
            compiler = FSCompiler.BGLComp;
        }


        /// <summary>
        /// Children checkpoint first, then the current VASI values go onto the undo stack and redo
        /// history is cleared.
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
            // With nothing on the undo stack the call returns before the children are undone.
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
            // The live values go onto the redo stack before the earlier snapshot is popped and
            // applied, so Redo can return to them.
            redoStack.Push(currentState);
            currentState = (Vasi)undoStack.Pop();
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
            // Mirror of Undo: the live values are pushed for undo before the redo snapshot is
            // applied.
            undoStack.Push(currentState);
            currentState = (Vasi)redoStack.Pop();
            this.RestoreState();
        }

        /// <summary>
        /// Only the VASI fields and the common items are captured; position and heading are not
        /// part of this snapshot.
        /// </summary>
        public override void SaveState()
        {
            currentState = new Vasi();  // blank all properties


            // Set through the field because Location has no setter.
            currentState.vasiLocation = this.vasiLocation;
            currentState.VasiType = this.VasiType;
            currentState.BiasX = this.BiasX;
            currentState.BiasZ = this.BiasZ;
            currentState.Spacing = this.Spacing;
            currentState.Pitch = this.Pitch;
            currentState.RunwayEnd = this.RunwayEnd;
            currentState.RunwaySide = this.RunwaySide;


            SaveCommonItems(currentState);
        }



        public override void RestoreState()
        {
            this.vasiLocation = currentState.vasiLocation;
            this.VasiType = currentState.VasiType;
            this.BiasX = currentState.BiasX;
            this.BiasZ = currentState.BiasZ;
            this.Spacing = currentState.Spacing;
            this.Pitch = currentState.Pitch;
            this.RunwayEnd = currentState.RunwayEnd;
            this.RunwaySide = currentState.RunwaySide;

            RestoreCommonItems(currentState);
        }

        /// <summary>
        /// Emits nothing when skipCompile is set or the type is NONE, which is the state after the
        /// (end, side, parent) constructor until a type is given.
        /// </summary>
        public override string Code(FileType fileType)
        {
            if (skipCompile || !Active )
                return string.Empty;

            XmlCode xml = new XmlCode(false);

            xml.OpenElement("Vasi");

            // End, type and side are written as their enum names, and end and side come from
            // runwayEnd and runwaySide, not from vasiLocation.
            xml.Attribute("end", runwayEnd.ToString(), false);
            xml.Attribute("type", vasiType.ToString(), false);
            xml.Attribute("side", runwaySide.ToString(), false);
            xml.Attribute("biasX", biasX.Value, biasX.Format, false);
            xml.Attribute("biasZ", biasZ.Value, biasZ.Format, false);
            xml.Attribute("spacing", spacing.Value, spacing.Format, false);

            // Pitch goes on the closing element, after the three distance attributes.
            xml.CloseElement("pitch", pitch);

            return xml.Output;
        }


        public override void Decompile(byte[] rawData)
        {
            // After the base decode, fields are read at fixed offsets up to byte 23, so rawData
            // needs at least 24 bytes or BitConverter throws.
            base.Decompile(rawData);

            /*
             l16 - Vasi.Bits.Loc : 0000
	        - The two low order bits of this represent to which runway end of the airport the VASI  record is associated, and which side of the runway it is on. The low bit of the field is known as “<em>LeftOrRight</em>”, and the high bit is known as “<em>PrimaryOrSecondary</em>”. 
	        +--------------------------------------------------------------+
	        | LeftOrRight | Meaning                                        |
	        +--------------------------------------------------------------+
	        | 0           | The left side of the runway                    |
	        +--------------------------------------------------------------+
	        | 1           | The right side of the runway                   |
	        +--------------------------------------------------------------+
	        +--------------------------------------------------------------+
	        | PrimaryOrSecondary | Meaning                                 |
	        +--------------------------------------------------------------+
	        | 0                  | The primary runway number               |
	        +--------------------------------------------------------------+
	        | 1                  | The secondary runway number             |
	        +--------------------------------------------------------------+

	        l16 - Type : 0006
	        - Enum representing the type of this VASI. If this field has a different value than specified below, then the airport will not contain a VASI located at the specified position and components.

	        +---------+--------------------------------------------------------------+
	        | Value   | Meaning                                        |
	        +---------+--------------------------------------------------------------+
	        | VTYP_2  | 2 Bar                                          |
	        +---------+--------------------------------------------------------------+
	        | VTYP_21 | 2 Bar Half NONE, Dual 2 Bar                    |
	        +---------+--------------------------------------------------------------+
	        | VTYP_3  | 3 Bar                                          |
	        +---------+--------------------------------------------------------------+
	        | VTYP_31 | 3 Bar Half 2 Bar, Dual 3 Bar                   |
	        +---------+--------------------------------------------------------------+

	        l32 - biasx : 0008l32 - biasz : 000clf32 - spacing : 0010lf32 - pitch : 0014
            */
			
            // 0-1 assc runway and location
            vasiLocation = (VasiLocation)BitConverter.ToInt16(rawData, 0);
            // End, side and display name come from the location word before the other fields are
            // read.
            SetEndAndSideFromLocation();

            // 6-7 type
            vasiType = (VasiType)BitConverter.ToInt16(rawData, 6);
			// A stored type equal to NONE is replaced by VASI21 rather than kept as NONE.
			if (vasiType == VasiType.NONE)
				vasiType = VasiType.VASI21;
				
            // 8-11 bias x
            biasX.Meters = BitConverter.ToSingle(rawData, 8);
            // 12-15 bias z
            biasZ.Meters = BitConverter.ToSingle(rawData, 12);
            // 16-19 spacing
            spacing.Meters = BitConverter.ToSingle(rawData, 16);
            // 20-23 pitch
            pitch = BitConverter.ToSingle(rawData, 20);


            // Each entry gives a name, its byte offset, its data type and the display text; the id
            // shows in decimal and hex, so 26 becomes "26 (1A)". The size DWord at offset 2 fills
            // the gap between location and type.
            AddBglProperty("id", 0, DataType.Word, bglID.ToString()+ " ("+bglID.ToString("X")+")");
            AddBglProperty("location", 0, DataType.Word, vasiLocation.ToString());
            AddBglProperty("size", 2, DataType.DWord, this.RecordSize.ToString());
            AddBglProperty("type", 6, DataType.Word, vasiType.ToString());
            AddBglProperty("biasX", 8, DataType.Float, biasX.Meters.ToString() + "M");
            AddBglProperty("biasZ", 12, DataType.Float, biasZ.Meters.ToString() + "M");
            AddBglProperty("spacing", 16, DataType.Float, spacing.Meters.ToString() + "M");
            // Pitch is shown through FSFormat.Angle, while the three distances are shown in meters
            // with an "M" suffix.
            AddBglProperty("pitch", 20, DataType.Float, FSFormat.Angle(pitch));
        }



        /// <summary>
        /// Maps each known location to an end, a side and a name; the default case changes only the
        /// name, so end and side keep their prior values.
        /// </summary>
        private void SetEndAndSideFromLocation()
        {
            switch(this.vasiLocation)
            {
                case VasiLocation.PRIMARY_LEFT:
                    name = "Vasi Primary Left";
                    runwayEnd = RunwayEnd.PRIMARY;
                    runwaySide = LeftRight.LEFT;
                break;

                case VasiLocation.PRIMARY_RIGHT:
                    name = "Vasi Primary Right";
                    runwayEnd = RunwayEnd.PRIMARY;
                    runwaySide = LeftRight.RIGHT;
                break;

                case VasiLocation.SECONDARY_LEFT:
                    name = "Vasi Secondary Left";
                    runwayEnd = RunwayEnd.SECONDARY;
                    runwaySide = LeftRight.LEFT;
                break;

                case VasiLocation.SECONDARY_RIGHT:
                    name = "Vasi Secondary Right";
                    runwayEnd = RunwayEnd.SECONDARY;
                    runwaySide = LeftRight.RIGHT;
                break;

                default:
                    name = "Vasi Unknown Location";
                break;
            }
        }




        /// <summary>
        /// VASIs are hidden from the project tree.
        /// </summary>
        public override bool ShowInProjectTree()
        {
            return false;
        }




        public VasiLocation Location
        {
            get
            {
                return vasiLocation;
            }
        }


        [CategoryAttribute("Description")]
        public VasiType VasiType
        {
            get
            {
				if (vasiType == VasiType.NONE)
					vasiType = VasiType.NONE;

                return vasiType;
            }
            set
            {
                vasiType = value;

				if (vasiType == VasiType.NONE)
					vasiType = VasiType.NONE;
            }
        }


        [CategoryAttribute("Description")]
        public double BiasX
        {
            get
            {
                return biasX.Value;
            }
            set
            {
                biasX.Value = value;
            }
        }


        [CategoryAttribute("Description")]
        public double BiasZ
        {
            get
            {
                return biasZ.Value;
            }
            set
            {
                biasZ.Value = value;
            }
        }



        [CategoryAttribute("Description")]
        public double Spacing
        {
            get
            {
                return spacing.Value;
            }
            set
            {
                spacing.Value = value;
            }
        }


        [CategoryAttribute("Description")]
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


        [CategoryAttribute("Description")]
        public RunwayEnd RunwayEnd
        {
            get
            {
                return runwayEnd;
            }
            set
            {
                runwayEnd = value;
            }
        }



        [CategoryAttribute("Description")]
        public LeftRight RunwaySide
        {
            get
            {
                return runwaySide;
            }
            set
            {
                runwaySide = value;
            }
        }


		/// <summary>
		/// True for every type except NONE; Code returns an empty string for an inactive VASI.
		/// </summary>
		public bool Active
		{
			get
			{
				return (VasiType != VasiType.NONE);
			}
		}
    }
}
