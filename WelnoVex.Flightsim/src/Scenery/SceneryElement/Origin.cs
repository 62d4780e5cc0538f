using ProtoBuf;
using System;
using System.ComponentModel;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
  [Serializable]
  [ProtoContract]
  // ORIG
  // ** ORIGIN Empty
  // 54445 67234
  public sealed class Origin : SceneryBase
  {
    [ProtoMember(1)]
    private int index;
    
    public Origin()
    {
      constructor(string.Empty);
    }

    public Origin(string objectName, byte[] rawData, int offset, SceneryBase parent)
    {
      this.parent = parent;
      this.offset = offset;
      constructor(objectName);
      if (rawData.Length > 1) Decompile(rawData);
    }

    /*  BGL Code
      ------- Origin Start ---------
      OffsetInBgl: 12 (0x0C) Id: 53 (0x35) Size:15 (0x000F) TotalSize: 15 (0x000F) Flags:0 (0x0000)
      Name: ORIGIN
      ------- End ---------
    */

    /// <summary>
    /// Generate the XML code for this element
    /// </summary>
    /// <param name="fileType">type of XML code to generate</param>
    /// <returns>the XML code</returns>
    public override string Code(FileType fileType)
    {
      // A skipped origin yields an empty string.
      if (skipCompile) return string.Empty;
      XmlCode code = new XmlCode(false);
      code.OpenElement("Origin");
      code.Attribute("lat", latitude.Value, false);
      code.CloseElement("lon", longitude.Value);
      return code.Output;
    }

    private void constructor(string objectName)
    {
      type = SceneryObjectType.Origin;
      Constructor(objectName);
      // compiler is assigned after the base Constructor, so BGLComp replaces any value that call
      // set.
      compiler = FSCompiler.BGLComp;
    }

    public override void Decompile(byte[] rawData)
    {
      // The layout matches Line: latitude comes from bytes 2-5 and longitude from bytes 6-9 as
      // Int32 raw values, so rawData needs at least 10 bytes.
      base.Decompile(rawData);
      latitude.Bgl = BitConverter.ToInt32(rawData, 2);
      longitude.Bgl = BitConverter.ToInt32(rawData, 6);
    }

    #region Properties

    public int Index
    {
      get { return index; }
      set { index = value; }
    }

    [Category("Description")]
    public string Latitude
    {
      get { return latitude.Value; }
      set { latitude.Value = value; }
    }

    [Category("Description")]
    public string Longitude
    {
      get { return longitude.Value; }
      set { longitude.Value = value; }
    }

    #endregion
  }
}
