using System;
using System.ComponentModel;
using WelnoVex.General;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Helpers;
using ProtoBuf;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
	[Serializable, ProtoContract]
	public class RunwayMarkings : SceneryBase
  {
		#region private attributes and fields
		private ushort data;

		/// <summary>
		/// The ProtoMember numbers 1 to 19 identify each flag in stored protobuf data, so
		/// renumbering one stops old data from loading into the right field.
		/// </summary>
		[ProtoMember(1)]
		private bool alternateThreshold;
		[ProtoMember(2)]
		private bool alternateTouchdown;
		[ProtoMember(3)]
		private bool alternateFixedDistance;
		[ProtoMember(4)]
		private bool alternatePrecision;
		[ProtoMember(5)]
		private bool leadingZeroIdent;
		[ProtoMember(6)]
		private bool noThresholdEndArrows;
		[ProtoMember(7)]
		private bool edges;
		[ProtoMember(8)]
		private bool threshold;
		[ProtoMember(9)]
		private bool fixedDistance;
		[ProtoMember(10)]
		private bool touchdown;
		[ProtoMember(11)]
		private bool dashes;
		[ProtoMember(12)]
		private bool ident;
		[ProtoMember(13)]
		private bool precision;
		[ProtoMember(14)]
		private bool edgePavement;
		[ProtoMember(15)]
		private bool singleEnd;
		[ProtoMember(16)]
		private bool primaryClosed;
		[ProtoMember(17)]
		private bool secondaryClosed;
		[ProtoMember(18)]
		private bool primaryStol;
		[ProtoMember(19)]
		private bool secondaryStol;

		private readonly Flags flags = new Flags();
		#endregion

		#region constructors
		/// <summary>
		/// All three constructors end in constructor, which sets the object type and the compiler.
		/// Only the parameterless one leaves parent unset, and SaveState uses it to build
		/// snapshots.
		/// </summary>
		public RunwayMarkings(string objectName, SceneryBase parent)
		{
			this.parent = parent;
			constructor(objectName);
		}
		public RunwayMarkings(SceneryBase pParent)
		{
			this.parent = pParent;
			constructor(string.Empty);
		}
		public RunwayMarkings()
		{
			constructor(string.Empty);
		}
		private void constructor(string objectName)
		{
			type = WelnoVex.Flightsim.Enumerations.SceneryObjectType.RunwayMarkings;
			Constructor(objectName);
			compiler = FSCompiler.BGLComp;
		}
		#endregion

		#region methods and operators
		#region undo/redo methods and operators

		/// <summary>
		/// Snapshot slot. SaveState fills it with a fresh copy, and Undo and Redo replace it with a
		/// popped snapshot before RestoreState copies it back. It is not serialized.
		/// </summary>
		private RunwayMarkings currentState;

		/// <summary>
		/// Children are snapshotted first, always with cascade true, because the argument itself is
		/// never read. The current values are then pushed as a new undo entry, and the redo stack
		/// is emptied because a new edit ends the old redo history.
		/// </summary>
		public override void Do(bool cascade)
		{
			foreach (SceneryBase item in items)
				item.Do(true);
			SaveState();
			undoStack.Push(currentState);
			redoStack.Clear();
		}

		/// <summary>
		/// Nothing happens when the undo stack is empty. Otherwise children undo first, the present
		/// values are pushed to redo so that Redo can return to them, and the top undo snapshot
		/// becomes currentState and is copied back.
		/// </summary>
		public override void Undo(bool cascade)
		{
			if (undoStack.Count <= 0) return;
			foreach (SceneryBase item in items)
				item.Undo(true);
			SaveState();
			redoStack.Push(currentState);
			currentState = (RunwayMarkings)undoStack.Pop();
			RestoreState();
		}

		/// <summary>
		/// Mirror of Undo: the present values go onto the undo stack and the top redo snapshot is
		/// restored. An empty redo stack makes this a no-op.
		/// </summary>
		public override void Redo(bool cascade)
		{
			if (redoStack.Count <= 0) return;
			foreach (SceneryBase item in items)
				item.Redo(true);
			SaveState();
			undoStack.Push(currentState);
			currentState = (RunwayMarkings)redoStack.Pop();
			RestoreState();
		}

		/// <summary>
		/// Copies every flag through the public properties into a new parentless RunwayMarkings,
		/// then SaveCommonItems adds the base-class state. A flag added to the class must be copied
		/// both here and in RestoreState, or undo will not cover it.
		/// </summary>
		public override void SaveState()
		{
			currentState = new RunwayMarkings();
			currentState.AlternateFixedDistance = AlternateFixedDistance;
			currentState.AlternatePrecision = AlternatePrecision;
			currentState.AlternateThreshold = AlternateThreshold;
			currentState.AlternateTouchdown = AlternateTouchdown;
			currentState.LeadingZeroIdent = LeadingZeroIdent;
			currentState.NoThresholdEndArrows = NoThresholdEndArrows;
			currentState.Edges = Edges;
			currentState.Threshold = Threshold;
			currentState.FixedDistance = FixedDistance;
			currentState.Touchdown = Touchdown;
			currentState.Dashes = Dashes;
			currentState.Ident = Ident;
			currentState.Precision = Precision;
			currentState.EdgePavement = EdgePavement;
			currentState.SingleEnd = SingleEnd;
			currentState.PrimaryClosed = PrimaryClosed;
			currentState.SecondaryClosed = SecondaryClosed;
			currentState.PrimaryStol = PrimaryStol;
			currentState.SecondaryStol = SecondaryStol;
			SaveCommonItems(currentState);
		}

		/// <summary>
		/// Reads currentState, so that field must be set first, as Undo and Redo do by popping a
		/// snapshot into it.
		/// </summary>
		public override void RestoreState()
		{
			AlternateFixedDistance = currentState.AlternateFixedDistance;
			AlternatePrecision = currentState.AlternatePrecision;
			AlternateThreshold = currentState.AlternateThreshold;
			AlternateTouchdown = currentState.AlternateTouchdown;
			LeadingZeroIdent = currentState.LeadingZeroIdent;
			NoThresholdEndArrows = currentState.NoThresholdEndArrows;
			Edges = currentState.Edges;
			Threshold = currentState.Threshold;
			FixedDistance = currentState.FixedDistance;
			Touchdown = currentState.Touchdown;
			Dashes = currentState.Dashes;
			Ident = currentState.Ident;
			Precision = currentState.Precision;
			EdgePavement = currentState.EdgePavement;
			SingleEnd = currentState.SingleEnd;
			PrimaryClosed = currentState.PrimaryClosed;
			SecondaryClosed = currentState.SecondaryClosed;
			PrimaryStol = currentState.PrimaryStol;
			SecondaryStol = currentState.SecondaryStol;
			RestoreCommonItems(currentState);
		}
		#endregion

		/// <summary>
		/// Returns an empty string when skipCompile is set. Otherwise it builds one Markings
		/// element with the flags as attributes, and the final CloseElement writes the last flag
		/// and closes the element.
		/// </summary>
		public override string Code(FileType fileType)
		{
			if (skipCompile) return String.Empty;

			XmlCode code = new XmlCode(false);
			code.OpenElement("Markings");

			// For environments that are not FSX-based, these six values stay in the object and in
			// undo snapshots but are left out of the XML.
			if (FSEnvironment.FsxBased)
			{
				code.Attribute("alternateThreshold", alternateThreshold, false);
				code.Attribute("alternateTouchdown", alternateTouchdown, false);
				code.Attribute("alternateFixedDistance", alternateFixedDistance, false);
				code.Attribute("alternatePrecision", alternatePrecision, false);
				code.Attribute("leadingZeroIdent", leadingZeroIdent, false);
				code.Attribute("noThresholdEndArrows", noThresholdEndArrows, false);
			}
			code.Attribute("edges", edges, false);
			code.Attribute("threshold", threshold, false);
			code.Attribute("fixedDistance", fixedDistance, false);
			code.Attribute("touchdown", touchdown, false);
			code.Attribute("dashes", dashes, false);
			code.Attribute("ident", ident, false);
			code.Attribute("precision", precision, false);
			code.Attribute("edgePavement", edgePavement, false);
			code.Attribute("singleEnd", singleEnd, false);
			code.Attribute("primaryClosed", primaryClosed, false);
			code.Attribute("secondaryClosed", secondaryClosed, false);
			code.Attribute("primaryStol", primaryStol, false);
			code.CloseElement("secondaryStol", secondaryStol);
			return code.Output;
		}

		public override void Decompile(byte[] rawData)
		{
			base.Decompile(rawData);

			// First part
			data = BitConverter.ToUInt16(rawData, 0);
			edges = flags.Get(data, 0);
			threshold = flags.Get(data, 1);
			fixedDistance = flags.Get(data, 2);
			touchdown = flags.Get(data, 3);
			dashes = flags.Get(data, 4);
			ident = flags.Get(data, 5);
			precision = flags.Get(data, 6);
			edgePavement = flags.Get(data, 7);
			singleEnd = flags.Get(data, 8);
			primaryClosed = flags.Get(data, 9);
			secondaryClosed = flags.Get(data, 10);
			primaryStol = flags.Get(data, 11);
			secondaryStol = flags.Get(data, 12);
			// The top three bits go in the order threshold, fixed distance, touchdown, which
			// differs from the field declaration order. This mapping and the matching
			// AddBglProperty lines must be kept in step.
			alternateThreshold = flags.Get(data, 13);
			alternateFixedDistance = flags.Get(data, 14);
			alternateTouchdown = flags.Get(data, 15);

			// Second part
			data = BitConverter.ToUInt16(rawData, 2);
			alternatePrecision = flags.Get(data, 5);
			leadingZeroIdent = flags.Get(data, 6);
			noThresholdEndArrows = flags.Get(data, 7);

			// Each call records one flag against the raw record: the byte offset, the storage
			// type, the first and last bit, and the decoded value as text. The values are read
			// through the properties, so these calls must come after all the bit reads above.
			AddBglProperty("markEdge", 0, Enumerations.DataType.PackedWord, 0, 0, this.Edges.ToString());
			AddBglProperty("markThreshold", 0, Enumerations.DataType.PackedWord, 1, 1, this.Threshold.ToString());
			AddBglProperty("markFixedDistance", 0, Enumerations.DataType.PackedWord, 2, 2, this.FixedDistance.ToString());
			AddBglProperty("markTouchdown", 0, Enumerations.DataType.PackedWord, 3, 3, this.Touchdown.ToString());
			AddBglProperty("markDashes", 0, Enumerations.DataType.PackedWord, 4, 4, this.Dashes.ToString());
			AddBglProperty("markIdent", 0, Enumerations.DataType.PackedWord, 5, 5, this.Ident.ToString());
			AddBglProperty("markPrecision", 0, Enumerations.DataType.PackedWord, 6, 6, this.Precision.ToString());
			AddBglProperty("markEdgePavement", 0, Enumerations.DataType.PackedWord, 7, 7, this.EdgePavement.ToString());
			AddBglProperty("markSingleEnd", 0, Enumerations.DataType.PackedWord, 8, 8, this.SingleEnd.ToString());
			AddBglProperty("markPrimaryClosed", 0, Enumerations.DataType.PackedWord, 9, 9, this.PrimaryClosed.ToString());
			AddBglProperty("markSecondaryClosed", 0, Enumerations.DataType.PackedWord, 10, 10, this.SecondaryClosed.ToString());
			AddBglProperty("markPrimaryStol", 0, Enumerations.DataType.PackedWord, 11, 11, this.PrimaryStol.ToString());
			AddBglProperty("markSecondaryStol", 0, Enumerations.DataType.PackedWord, 12, 12, this.SecondaryStol.ToString());
			AddBglProperty("markAltThreshold", 0, Enumerations.DataType.PackedWord, 13, 13, this.AlternateThreshold.ToString());
			AddBglProperty("markAltFixedDistance", 0, Enumerations.DataType.PackedWord, 14, 14, this.AlternateFixedDistance.ToString());
			AddBglProperty("markAltTouchdown", 0, Enumerations.DataType.PackedWord, 15, 15, this.AlternateTouchdown.ToString());
			// These three are registered as packed-byte bits at offset 2, although they were read
			// from a 16-bit word there. On little-endian hosts, bits 5 to 7 of that word sit in
			// its low byte, so the positions agree.
			AddBglProperty("markAltPrecision", 2, Enumerations.DataType.PackedByte, 5, 5, this.AlternatePrecision.ToString());
			AddBglProperty("markLeadZeroIdent", 2, Enumerations.DataType.PackedByte, 6, 6, this.LeadingZeroIdent.ToString());
			AddBglProperty("markNoThreshEndArrow", 2, Enumerations.DataType.PackedByte, 7, 7, this.NoThresholdEndArrows.ToString());
		}

		public override bool ShowInProjectTree()
		{
			return false;
		}
		#endregion

		#region properties
		/// <summary>
		/// Every property passes straight through to its field with no validation, so an edit is
		/// captured for undo only if Do is called.
		/// </summary>
		[Category("Markings")]
		public bool AlternateThreshold
		{
			get { return alternateThreshold; }
			set { alternateThreshold = value; }
		}

		[Category("Markings")]
		public bool AlternateTouchdown
		{
			get { return alternateTouchdown; }
			set { alternateTouchdown = value; }
		}

		[Category("Markings")]
		public bool AlternateFixedDistance
		{
			get { return alternateFixedDistance; }
			set { alternateFixedDistance = value; }
		}

		[Category("Markings")]
		public bool AlternatePrecision
		{
			get { return alternatePrecision; }
			set { alternatePrecision = value; }
		}

		[Category("Markings")]
		public bool LeadingZeroIdent
		{
			get { return leadingZeroIdent; }
			set { leadingZeroIdent = value; }
		}

		[Category("Markings")]
		public bool NoThresholdEndArrows
		{
			get { return noThresholdEndArrows; }
			set { noThresholdEndArrows = value; }
		}

		[Category("Markings")]
		public bool Edges
		{
			get { return edges; }
			set { edges = value; }
		}

		[Category("Markings")]
		public bool Threshold
		{
			get { return threshold; }
			set { threshold = value; }
		}

		[Category("Markings")]
		public bool FixedDistance
		{
			get { return fixedDistance; }
			set { fixedDistance = value; }
		}

		[Category("Markings")]
		public bool Touchdown
		{
			get { return touchdown; }
			set { touchdown = value; }
		}

		[Category("Markings")]
		public bool Dashes
		{
			get { return dashes; }
			set { dashes = value; }
		}

		[Category("Markings")]
		public bool Ident
		{
			get { return ident; }
			set { ident = value; }
		}

		[Category("Markings")]
		public bool Precision
		{
			get { return precision; }
			set { precision = value; }
		}

		[Category("Markings")]
		public bool EdgePavement
		{
			get { return edgePavement; }
			set { edgePavement = value; }
		}

		[Category("Markings")]
		public bool SingleEnd
		{
			get { return singleEnd; }
			set { singleEnd = value; }
		}

		[Category("Markings")]
		public bool PrimaryClosed
		{
			get { return primaryClosed; }
			set { primaryClosed = value; }
		}

		[Category("Markings")]
		public bool SecondaryClosed
		{
			get { return secondaryClosed; }
			set { secondaryClosed = value; }
		}

		[Category("Markings")]
		public bool PrimaryStol
		{
			get { return primaryStol; }
			set { primaryStol = value; }
		}

		[Category("Markings")]
		public bool SecondaryStol
		{
			get { return secondaryStol; }
			set { secondaryStol = value; }
		}
		#endregion
	}
}
