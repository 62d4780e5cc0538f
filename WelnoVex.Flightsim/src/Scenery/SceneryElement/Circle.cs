/*
 * Models a circular boundary element. The parsing constructor records parent and offset, runs the
 * shared setup, then fills fields from the raw record, and Code turns the fields back into a
 * Circle XML element. Only the radius is read from the raw bytes. The index, altitude types and
 * altitudes keep their defaults until set through the properties, and the ProtoMember numbers
 * carry every field through protobuf serialization.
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
  // CIRC - Length: 28
  // ** CIRCULAR A/Csfc Empty
  public sealed class Circle : SceneryBase
  {
    [ProtoMember(1)]
    private int index;
    [ProtoMember(2)]
    // Radius of circle in meters 
    private FSDistance radius;
    [ProtoMember(3)]
    private BoundaryAltitudeType minimumAltitudeType;
    [ProtoMember(4)]
    // Minimum altitude feet*.5                
    private FSAltitude altitudeMinimum;
    [ProtoMember(5)]
    private BoundaryAltitudeType maximumAltitudeType;
    [ProtoMember(6)]
    // Maximum altitude feet*.5
    private FSAltitude altitudeMaximum;
    
    public Circle(string objectName, byte[] rawData, int offset, SceneryBase parent)
    {
      this.parent = parent;
      this.offset = offset;
      constructor(objectName);
      if (rawData.Length > 1) Decompile(rawData);
    }

    public Circle()
    {
      constructor(string.Empty);
    }

    /// <summary>
    /// type is set before the base Constructor runs and compiler after it, so compiler ends as
    /// BGLComp whatever that call assigns.
    /// </summary>
    private void constructor(string objectName)
    {
      type = SceneryObjectType.Circle;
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
      // A skipped element contributes an empty string to the generated XML.
      if (skipCompile) return string.Empty;
      XmlCode code = new XmlCode(false);
      code.OpenElement("Circle");
      code.Attribute("index", index, false);
      code.Attribute("radius", radius.Meters, false);
      code.Attribute("minimumAltitudeType", minimumAltitudeType.ToString(), false);
      code.Attribute("altitudeMinimum", altitudeMinimum.Value, FSAltitude.Format, false);
      code.Attribute("maximumAltitudeType", maximumAltitudeType.ToString(), false);
      // The final attribute goes through CloseElement, which also ends the Circle element.
      code.CloseElement("altitudeMaximum", altitudeMaximum.Value, FSAltitude.Format);
      return code.Output;
    }

    public override void Decompile(byte[] rawData)
    {
      // The base parse runs first. The radius then comes from bytes 6-9 as a float in machine byte
      // order, so rawData needs at least 10 bytes; for example, 00 00 C8 42 there gives 100 meters
      // on a little-endian machine.
      base.Decompile(rawData);
      //
      // radius
      radius.Meters = BitConverter.ToSingle(rawData, 6);
    }

    #region Properties

    [Category("Description")]
    public int Index
    {
      get { return index; }
      set { index = value; }
    }

    [Category("Description")]
    public double Radius
    {
      get { return radius.Value; }
      set { radius.Value = value; }
    }

    [Category("Description")]
    public BoundaryAltitudeType MinimumAltitudeType
    {
      get { return minimumAltitudeType; }
      set { minimumAltitudeType = value; }
    }

    [Category("Description")]
    public double AltitudeMinimum
    {
      get { return altitudeMinimum.Value; }
      set { altitudeMinimum.Value = value; }
    }

    [Category("Description")]
    public BoundaryAltitudeType MaximumAltitudeType
    {
      get { return maximumAltitudeType; }
      set { maximumAltitudeType = value; }
    }

    [Category("Description")]
    public double AltitudeMaximum
    {
      get { return altitudeMaximum.Value; }
      set { altitudeMaximum.Value = value; }
    }

    #endregion
  }
}
