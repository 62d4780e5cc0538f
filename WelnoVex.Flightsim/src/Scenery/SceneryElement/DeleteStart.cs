using System;
using System.ComponentModel;
using ProtoBuf;

using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.General;
using WelnoVex.Flightsim.Enumerations;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
  [Serializable]
  [ProtoContract]
	public sealed  class DeleteStart : SceneryBase
	{
    [ProtoMember(1)]
    private StartType startType;
    [ProtoMember(2)]
    private RunwayNumber runwayNumber;
    [ProtoMember(3)]
    private RunwayDesignator runwayDesignator;

		public DeleteStart(string objectName, byte[] rawData, int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;

			constructor(objectName);

			if (rawData.Length > 1)
			{
				Decompile(rawData);
			}
		}
    public DeleteStart()
    {
    	constructor(string.Empty);
    }
    private void constructor(string objectName)
    {
      this.type = SceneryObjectType.DeleteStart;
      Constructor(objectName);
      compiler = FSCompiler.BGLComp;
    }
    public override string Code(FileType fileType)
    {
      // When skipCompile is set, Code returns an empty string instead of an element with default
      // values.
      if (skipCompile)
        return String.Empty;

      XmlCode code = new XmlCode(false);

      code.OpenElement("DeleteStart");
      code.Attribute("type", startType.ToString(), false);
      code.Attribute("number", runwayNumber.ToString(), false);
      code.CloseElement("designator", runwayDesignator.ToString());


      return code.Output;
    }
    public override void Decompile(byte[] rawData)
    {
    }

    #region Public Properties
    //
    // Public Properties
    //
    [Category("Data")]
    public StartType StartType
    {
      get
      {
        return startType;
      }
      set
      {
        startType=value;
      }
    }
    [Category("Data")]
    public RunwayNumber Number
    {
      get
      {
        return runwayNumber;
      }
      set
      {
        runwayNumber=value;
      }
    }
    [Category("Data")]
    public RunwayDesignator Designator
    {
      get
      {
        return runwayDesignator;
      }
      set
      {
        runwayDesignator=value;
      }
    }
    #endregion
	}
}
