using System;
using System.ComponentModel;
using System.Drawing;

using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.General;
using ProtoBuf;
using WelnoVex.Flightsim.Enumerations;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
  [Serializable]
  [ProtoContract]
	public class ApproachLight : SceneryBase
	{
    [ProtoMember(1)]
    private int iD;
    [ProtoMember(2)]
		private ApproachLightType lightType;
    [ProtoMember(3)]
    private bool endlights;
    [ProtoMember(4)]
    private bool reil;
    [ProtoMember(5)]
    private bool touchdown;
    [ProtoMember(6)]
    private int strobeCount;
    [ProtoMember(7)]
    private RunwayEnd runwayEnd;
		/// <summary>
		/// Bit reader for the packed flag byte; like currentState, it has no ProtoMember attribute,
		/// so protobuf serialization leaves it out.
		/// </summary>
		private readonly Flags flags = new Flags();
		/// <summary>
		/// Snapshot slot shared by SaveState, RestoreState, Undo and Redo; it holds the state most
		/// recently saved or popped, not a live view.
		/// </summary>
		private ApproachLight currentState;

		public ApproachLight()
		{
			constructor(string.Empty);
		}
    /// <summary>
    /// parent is set before constructor and RunwayEnd after it, because constructor resets
    /// runwayEnd to NOT_SET; moving the assignment above that call would lose the end passed in.
    /// </summary>
    public ApproachLight(RunwayEnd end, SceneryBase pParent)
    {
      parent = pParent;
      constructor(string.Empty);
      this.RunwayEnd=end;
      LightType = ApproachLightType.NONE;
    }
		public ApproachLight(string objectName, byte[] rawData, int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;

			constructor(objectName);

			// Arrays of zero or one byte are not decoded and keep the constructor defaults; a null
			// array throws here.
			if (rawData.Length > 1)
			{
				Decompile(rawData);
			}
		}
		private void constructor(string objectName)
		{
			type = SceneryObjectType.ApproachLights;
			Constructor(objectName);
      this.runwayEnd = RunwayEnd.NOT_SET;
			compiler = FSCompiler.BGLComp;
		}
    public override void Do(bool cascade)
    {
      foreach (SceneryBase itm in items)
      {
        itm.Do(true);
      }
      // The snapshot is taken after the children are processed; clearing the redo stack drops any
      // undone states once a new action is recorded.
      this.SaveState();
      this.undoStack.Push(this.currentState);
      this.redoStack.Clear();
    }
    public override void Undo(bool cascade)
    {
      // With an empty undo stack nothing happens, and the children are not undone either.
      if (this.undoStack.Count<=0)
      {
        return;
      }

      foreach (SceneryBase itm in items)
      {
        itm.Undo(true);
      }

      // The present state is saved and pushed to redo before the popped snapshot becomes
      // currentState and is copied back, so a later Redo can return to it.
      this.SaveState();
      this.redoStack.Push(this.currentState);
      this.currentState = (ApproachLight)this.undoStack.Pop();
      this.RestoreState();
    }
    public override void Redo(bool cascade)
    {
      if (this.redoStack.Count <= 0)
      {
        return;
      }

      foreach (SceneryBase itm in items)
      {
        itm.Redo(true);
      }

      this.SaveState();
      this.undoStack.Push(this.currentState);
      this.currentState = (ApproachLight)this.redoStack.Pop();
      this.RestoreState();
    }
    public override void SaveState()
    {
      // Copies the six editable properties plus the base class's common items; the record ID is
      // not part of the snapshot.
      this.currentState = new ApproachLight();
      this.currentState.EndLights = this.EndLights;
      this.currentState.REIL = this.REIL;
      this.currentState.Touchdown = this.Touchdown;
      this.currentState.LightType = this.LightType;
      this.currentState.StrobeCount = this.StrobeCount;
      this.currentState.RunwayEnd = this.RunwayEnd;
      SaveCommonItems(this.currentState);
    }
    public override void RestoreState()
    {
      this.EndLights = this.currentState.EndLights;
      this.REIL = this.currentState.REIL;
      this.Touchdown = this.currentState.Touchdown;
      this.LightType = this.currentState.LightType;
      this.StrobeCount = this.currentState.StrobeCount;
      this.RunwayEnd = this.currentState.RunwayEnd;
      this.RestoreCommonItems(this.currentState);
    }
		public override string Code( FileType fileType)
		{
			// Active ignores strobe count and runway end, so an element with 5 strobes but no
			// system, end lights, REIL or touchdown lights yields an empty string.
			if (this.skipCompile || !Active)
				return String.Empty;

			XmlCode code = new XmlCode(false);

			//
			// Lighting system
			//
			code.OpenElement("ApproachLights");
			code.Attribute("end", runwayEnd.ToString(), false);
			code.Attribute("system", lightType.ToString(), false);
			code.Attribute("strobes", strobeCount, false);
      code.Attribute("reil", reil, false);
      code.Attribute("touchdown", touchdown, false);
      code.CloseElement("endLights",endlights);

			return code.Output;
		}
		public override void Decompile(byte[] rawData)
		{
			base.Decompile(rawData);

			//
			// ID
			//
			this.iD = System.BitConverter.ToInt16(rawData, 0);

			// ID 15 marks the primary end; any other ID, 0 included, is treated as the secondary
			// end, and the display name is set to match.
			if (iD == 15)
      {
        this.name = "Primary Approach Lights";
        runwayEnd = RunwayEnd.PRIMARY;
      }
			else
      {
        this.name = "Secondary Approach Lights";
        runwayEnd = RunwayEnd.SECONDARY;
      }

      //
      // Record Size
      //
      int recordSize = System.BitConverter.ToInt32(rawData, 2);

			// Byte 6 packs the lighting system in its low bits (unpacked with 0, 4) and the
			// end-light, REIL and touchdown flags in bits 5, 6 and 7; byte 7 holds the strobe
			// count.
			byte lightFlags = rawData[6];
			lightType = (ApproachLightType) BitMath.Unpack(lightFlags, 0, 4);
			this.endlights = flags.Get(lightFlags, 5);
			this.reil = flags.Get(lightFlags, 6);
			this.touchdown = flags.Get(lightFlags, 7);
			this.strobeCount = rawData[7];

			// Each entry records the byte offset and, for packed fields, the bit range used by the
			// reads above.
			AddBglProperty("id", 0,  DataType.Word,     this.bglID + " (" +  this.bglID.ToString("X") + ")");
      AddBglProperty("runwayEnd", 0, DataType.Word, runwayEnd.ToString());
			AddBglProperty("size",  2,  DataType.DWord,    RecordSize.ToString());
			AddBglProperty("system", 6, DataType.PackedByte, 0, 4,this.lightType.ToString());
			AddBglProperty("endLights", 6, DataType.PackedByte, 5, 5, this.endlights.ToString());
      AddBglProperty("reil", 6, DataType.PackedByte, 6, 6, this.reil.ToString());
      AddBglProperty("touchdown", 6, DataType.PackedByte, 7, 7, this.touchdown.ToString());
      AddBglProperty("strobeCount", 7, DataType.Byte, this.strobeCount.ToString());
		}
    public override bool ShowInProjectTree()
    {
      return false;
    }
    #region Public Properties
    //
    // Public Properties
    //
    [Category("Description")]
    public bool EndLights
    {
      get
      {
        return endlights;
      }
      set
      {
        endlights = value;
      }
    }
    [Category("Description")]
    public bool REIL
    {
      get
      {
        return reil;
      }
      set
      {
        reil = value;
      }
    }
    [Category("Description")]
    public bool Touchdown
    {
      get
      {
        return touchdown;
      }
      set
      {
        touchdown = value;
      }
    }
    [Category("Description")]
    public ApproachLightType LightType
    {
      get
      {
        return lightType;
      }
      set
      {
        lightType = value;
      }
    }
    [Category("Description")]
    public int StrobeCount
    {
      get
      {
        return strobeCount;
      }
      set
      {
        strobeCount = value;
      }
    }
    [Category("Description")]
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
    /// <summary>
    /// Read-only and not serialized; it is true when any of the three light flags is set or
    /// LightType is anything other than NONE.
    /// </summary>
    public bool Active
    {
      get
      {
        if (this.EndLights)
          return true;
        if (this.REIL)
          return true;
        if (this.touchdown)
          return true;
        if (this.LightType != ApproachLightType.NONE)
          return true;
        return false;
      }
    }
    #endregion
	}
}
