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
  // POLI
  // ** POLYLINE POINT Empty
  // 55778 67765 0
  public sealed class PolylinePoint : SceneryBase
  {
    public PolylinePoint()
    {
      constructor(string.Empty);
    }

    public PolylinePoint(string objectName, byte[] rawData, int offset, SceneryBase parent)
    {
      this.parent = parent;
      this.offset = offset;
      constructor(objectName);
      // A null rawData fails on the Length check, and one byte or fewer leaves position and
      // altitude at their defaults.
      if (rawData.Length > 1) Decompile(rawData);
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
      code.OpenElement("PolylinePoint");
      code.Attribute("latitude", latitude.Value, false);
      code.Attribute("longitude", longitude.Value, false);
      // The altitude attribute is passed to CloseElement, which also closes the element.
      code.CloseElement("altitude", w.Value, FSAltitude.Format);
      return code.Output;
    }

    private void constructor(string objectName)
    {
      type = SceneryObjectType.PolylinePoint;
      Constructor(objectName);
      compiler = FSCompiler.BGLComp;
    }

    /// <summary>
    /// PolylinePoint
    ///    0-3: Longitude (WORD LongFile like all long/lat)
    ///    4-7: Latitude  (WORD LatFile like all long/lat)
    ///   8-11: Altitude
    /// </summary>
    /// <param name="rawData"></param>
    public override void Decompile(byte[] rawData)
    {
      // Unlike Line and Origin, the record starts with longitude at bytes 0-3, then latitude at
      // 4-7 and altitude at 8-11, all read as Int32 raw values. rawData therefore needs at least
      // 12 bytes, and changing the read order would swap the coordinates.
      base.Decompile(rawData);
      //
      // longitude
      longitude.Bgl = BitConverter.ToInt32(rawData, 0);
      //
      // latitude
      latitude.Bgl = BitConverter.ToInt32(rawData, 4);
      //
      // w
      w.Bgl = BitConverter.ToInt32(rawData, 8);
    }

    #region Properties

    [Category("Location")]
    public double Altitude
    {
      get { return w.Value; }
      set { w.Value = value; }
    }

    [Category("Location")]
    public string Latitude
    {
      get { return latitude.Value; }
      set { latitude.Value = value; }
    }

    [Category("Location")]
    public string Longitude
    {
      get { return longitude.Value; }
      set { longitude.Value = value; }
    }

    #endregion
  }
}
