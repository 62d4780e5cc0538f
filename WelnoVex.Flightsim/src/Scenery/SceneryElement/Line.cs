/*
 * Represents a line element holding one inherited latitude/longitude pair. The parsing constructor
 * decodes it from the raw record, the properties edit it as strings, and Code writes it out as a
 * Line element with lat and lon attributes.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;
using WelnoVex.General;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
  [Serializable]
  [ProtoContract]
/* 
  ------- Line Start --------- 
  OffsetInBgl: 0 (0x00) Id: 10 (0x0A) Size:4104 (0x1008) TotalSize: 4104 (0x1008) Flags:0 (0x0000)
  Name: LINE
  Id: 2469 LongitudeBgl:1224 LatitudeBgl:2350
  --------- End ---------
  */
  public sealed class Line : SceneryBase
  {
    public Line(string objectName, byte[] rawData, int offset, SceneryBase parent)
    {
      this.parent = parent;
      this.offset = offset;
      constructor(objectName);
      if (rawData.Length > 1) Decompile(rawData);
    }

    public Line()
    {
      constructor(string.Empty);
    }

    private void constructor(string objectName)
    {
      type = SceneryObjectType.Line;
      Constructor(objectName);
      compiler = FSCompiler.BGLComp;
    }

    /// <summary>
    /// Generate the XML code for this element
    /// </summary>
    /// <param name="fileType">type of XML code to generate</param>
    /// <returns>the XML code</returns>
    public override string Code(FileType fileType)
    {
      if (skipCompile) return string.Empty;
      XmlCode code = new XmlCode(false);
      code.OpenElement("Line");
      code.Attribute("lat", latitude.Value, false);
      code.CloseElement("lon", longitude.Value);
      return code.Output;
    }

    public override void Decompile(byte[] rawData)
    {
      // After the base parse, latitude is read from bytes 2-5 and longitude from bytes 6-9 as
      // Int32 raw values, so at least 10 bytes are needed; for example, bytes 2E 09 00 00 at
      // offset 2 give a latitude Bgl of 2350.
      base.Decompile(rawData);
      //
      // Latitude:
      latitude.Bgl = BitConverter.ToInt32(rawData, 2);
      //
      // Longitude
      longitude.Bgl = BitConverter.ToInt32(rawData, 6);
    }

    #region Properties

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
