using System;
using System.ComponentModel;
using ProtoBuf;

using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Enumerations;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
  [Serializable]
  [ProtoContract]
	public sealed  class DeleteRunway : SceneryBase
	{
    [ProtoMember(1)]
    private RunwaySurface surface;
    [ProtoMember(2)]
    private RunwayNumber runwayNumber;
    [ProtoMember(3)]
    private RunwayDesignator runwayDesignator;

		public DeleteRunway(string objectName, byte[] rawData, int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;

			constructor(objectName);

			if (rawData.Length > 1)
			{
				Decompile(rawData);
			}
		}
    public DeleteRunway()
    {
    	constructor(string.Empty);
    }
    private void constructor(string objectName)
    {
      this.type = SceneryObjectType.DeleteRunway;
      Constructor(objectName);
      compiler = FSCompiler.BGLComp;
    }
    public override string Code(FileType fileType)
    {
      // When skipCompile is set, Code returns an empty string rather than an empty element.
      if (skipCompile)
        return String.Empty;

      XmlCode code = new XmlCode(false);

      code.OpenElement("DeleteRunway");
      code.Attribute("surface", surface.ToString(), false);
      code.Attribute("number", runwayNumber.ToString(), false);
      // The designator is the last value and is passed to CloseElement, which ends the element.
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
    public RunwaySurface Surface
    {
      get
      {
        return surface;
      }
      set
      {
        surface=value;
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
