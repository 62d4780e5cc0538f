/*
 * Describes a DeleteFrequency scenery entry that holds a frequency and a communication type, and
 * Code writes it as one DeleteFrequency XML element for BGLComp unless skipCompile is set. The
 * raw-data constructor only passes the bytes to the base decoder. The two fields therefore keep
 * their defaults unless protobuf deserialization fills them.
 */
using System;

using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.General;
using WelnoVex.Flightsim.Enumerations;
using ProtoBuf;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
  [Serializable]
  [ProtoContract]
  public class DeleteFrequency : SceneryBase
	{
    [ProtoMember(1)]
    private double frequency;

    [ProtoMember(2)]
    private ComType comType;

		public DeleteFrequency(string objectName, byte[] rawData, int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;

			constructor(objectName);

			// Arrays shorter than two bytes are not decoded at all.
			if (rawData.Length > 1)
			{
				Decompile(rawData);
			}
		}
    public DeleteFrequency()
    {
    	constructor(string.Empty);
    }
    private void constructor(string objectName)
    {
      this.type = SceneryObjectType.DeleteFrequency;
      Constructor(objectName);
      compiler = FSCompiler.BGLComp;
    }
    public override string Code(FileType fileType)
    {
      if (skipCompile)
        return String.Empty;

      XmlCode code = new XmlCode(false);

      //
      // Compile frequency
      //
      code.OpenElement("DeleteFrequency");
      code.Attribute("frequency", frequency, false);
      code.CloseElement("type", comType.ToString());

      return code.Output;
    }
    public void Decompile(byte[] rawData)
    {
    	base.Decompile(rawData);
    }
	}
}
