using System;
using System.ComponentModel;
using ProtoBuf;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;
using WelnoVex.General;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
	// ------------------------------------------------------------------------
	// ------------------------------------------------------------ RunwayLights --
	// ------------------------------------------------------------------------
	[Serializable()]
	[ProtoContract]
	public class RunwayLights : SceneryBase
	{
        /// <summary>
        /// data keeps the last raw byte given to Bgl. The three fields after it hold the decoded
        /// values, and Code and the properties use those.
        /// </summary>
        [ProtoMember(1)]
		byte data;
        [ProtoMember(2)]
		RunwayLightType edgeLights;
        [ProtoMember(3)]
        RunwayLightType centerLights;
        [ProtoMember(4)]
		bool centerRed;

        RunwayLights   currentState;

		// ------------------------------------------------ Constructors -----
		public RunwayLights() { constructor(string.Empty); }
		public RunwayLights(string objectName,
                            SceneryBase parent)
		{
            this.parent = parent;
			constructor(objectName);
		}

		public RunwayLights(SceneryBase pParent) 
		{
            parent = pParent;
			constructor(string.Empty);
        }

		private void constructor(string objectName)
		{
            type = SceneryObjectType.RunwayLights;
			Constructor(objectName);

			compiler = FSCompiler.BGLComp;
		}

		// ----------------------------------------- Code Structure ----
		public override void Do(bool cascade)
		{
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

			SaveState();
			redoStack.Push(currentState);

			currentState = (RunwayLights)undoStack.Pop();
			RestoreState();
		}


		public override void Redo(bool cascade)
		{
			// ---- Check if actions can be redone
			if (redoStack.Count <= 0)
				return;

			foreach (SceneryBase s in items)
				s.Redo(true);

			SaveState();
			undoStack.Push(currentState);

			currentState = (RunwayLights)redoStack.Pop();
			RestoreState();
		}


		public override void SaveState()
		{
			// The parameterless constructor used here runs the full setup, so each snapshot is
			// also typed as RunwayLights with BGLComp as compiler.
			currentState = new RunwayLights();

			// ---- Values to save
			currentState.EdgeLights = EdgeLights;
			currentState.centerLights = CenterLights;
			currentState.CenterRed = CenterRed;

			// ---- Transparactive items
			SaveCommonItems(currentState);
		}


		public override void RestoreState()
		{
			// ---- Values to save
			EdgeLights = currentState.EdgeLights;
			CenterLights = currentState.centerLights;
			CenterRed = currentState.CenterRed;

			// ---- Transparactive items
			RestoreCommonItems(currentState);
		}

		// -------------------------------------------- Compiler ---------------
        public override string Code(FileType fileType)
        {
            if (skipCompile)
                return string.Empty;

            var xml = new XmlCode(false);

            xml.OpenElement("Lights");
            xml.Attribute("center", centerLights.ToString(), false);
            xml.Attribute("edge", edgeLights.ToString(), false);
            xml.CloseElement("centerRed", centerRed);

            return xml.Output;
		}


		// ------------------------------------------- Decompiler ---------------
		public override void Decompile(byte[] rawData)
		{
			base.Decompile(rawData);

			// All three entries point at byte 50 of the enclosing record: bits 0 to 1 for edge, 2
			// to 3 for center and bit 4 for the red center.
			AddBglProperty("lightsEdge", 50, DataType.PackedByte, 0, 1, EdgeLights.ToString());
			AddBglProperty("lightsCenter", 50, DataType.PackedByte, 2, 3, CenterLights.ToString());
			AddBglProperty("lightsCenterRed", 50, DataType.PackedByte, 4, 4, CenterRed.ToString());
		}

        public override bool ShowInProjectTree() { return false; }

		// ----------------------------------------------- Properties -------
		[Browsable(false)]
		public byte Bgl
		{
			get { return data; }
			set
			{
				data = value;

				var f = new Flags();

				// Each intensity is a 2-bit code: 00 NONE, 01 LOW (low bit only), 10 MEDIUM (high
				// bit only), 11 HIGH. For example, 0x1D (binary 11101) gives edge LOW, center HIGH
				// and centerRed true.
				bool edgeBit0 = f.Get(data, 0);
				bool edgeBit1 = f.Get(data, 1);
				bool centerBit0 = f.Get(data, 2);
				bool centerBit1 = f.Get(data, 3);

				// Reset to NONE first, so a 00 code, which none of the checks below match, still
				// clears the earlier value.
				edgeLights = RunwayLightType.NONE;

				if (edgeBit0 && !edgeBit1)
					edgeLights = RunwayLightType.LOW;

				if (!edgeBit0 & edgeBit1)
					edgeLights = RunwayLightType.MEDIUM;

				if (edgeBit0 & edgeBit1)
					edgeLights = RunwayLightType.HIGH;

				centerLights = RunwayLightType.NONE;

				if (centerBit0 && !centerBit1)
					centerLights = RunwayLightType.LOW;

				if (!centerBit0 & centerBit1)
					centerLights = RunwayLightType.MEDIUM;

				if (centerBit0 & centerBit1)
					centerLights = RunwayLightType.HIGH;

				// Bits 5 to 7 are not decoded, but data keeps them.
				centerRed = f.Get(data, 4);
			}
		}

		[Category("Lights")]
        public RunwayLightType EdgeLights
		{
			get { return edgeLights; }
			set { edgeLights = value; }
		}

		[Category("Lights")]
        public RunwayLightType CenterLights
		{
			get { return centerLights; }
			set { centerLights = value; }
		}

		[Category("Lights")]
		public bool CenterRed
		{
			get { return centerRed; }
			set { centerRed = value; }
		}
	}
}
