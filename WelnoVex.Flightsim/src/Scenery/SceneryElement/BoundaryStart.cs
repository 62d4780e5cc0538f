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
  /// <summary>
  /// Boundary start element: a bounding box from minimum and maximum latitude and longitude plus a
  /// minimum and maximum altitude with their types.
  /// </summary>
  [Serializable]
  [ProtoContract]
/*
  ------- Boundary Start --------- 

  OffsetInBgl: 0 (0x00) Id: 9 (0x09) Size:18 (0x0012) TotalSize: 18 (0x0012) Flags:2 (0x0002)
  Name: BOUNDARY
  Index: 0 EltState = 1
    0x09, 0x00,              // Type Code
    0x12, 0x00, 0x00, 0x00,  // Size + SizeFlag
    0x02, 0x00,              // EltState Flags (1-2)
    
    0x00, 0x00, 0x78,        // Latitude          MIN latitude : north -80.0 (90:-[0x780000:80])                                        
    0x00, 0x00, 0x45,        // Longitude         MIN longitude: east   69.1 (180:[(0x45FFFF:244.9) << 9 = 138.t] )                     
    0x00, 0x00, 0x78,        // Latitude          MAX latitude : North -80.0 (90:-[0x780000:80])                                        
    0x00, 0x00, 0x45,        // Longitude         MAX longitude: East   69.1 (180:[(0x45FFFF:244.9) << 9 = 138.t] )                     
    0x06,                    // Minimum Altitude Type                                                                                   
    0x00, 0x00,              // Minimum Altitude feet*.5
    0x01,                    // Maximum Altitude Type                                                                                   
    0x0A, 0x00               // Maximum Altitude feet*.5              
  --------- End ---------

  ** BOUNDARY Start Empty
    88 16 18 0 2 0 0 0 0 120 0 0 0 69 6 0 0 1 10 0
  */
  public sealed class BoundaryStart : SceneryBase
  {
    /// <summary>
    /// These four fields are readonly and created inline, so their objects exist before any setter
    /// or protobuf load touches them.
    /// </summary>
    [ProtoMember(1)]  
    // Latitude - NORTH (+) or SOUTH (-) (MIN latitude) 
    private readonly FSLatitude latitudeMinimum = new FSLatitude();
    [ProtoMember(2)]
    // Longitude - EAST (+) or WEST (-) (MIN longitude)                       
    private readonly FSLongitude longitudeMinimum = new FSLongitude();
    [ProtoMember(3)]
    // Latitude - NORTH (+) or SOUTH (-) (MAX latitude) 
    private readonly FSLatitude latitudeMaximum = new FSLatitude();
    [ProtoMember(4)]
    // Longitude - EAST (+) or WEST (-) (MAX longitude)                       
    private readonly FSLongitude longitudeMaximum = new FSLongitude();
    [ProtoMember(5)]
    // Minimum Altitude Type    
    private BoundaryAltitudeType minimumAltitudeType;
    [ProtoMember(6)]
    // Minimum Altitude feet*.5 
    private FSAltitude altitudeMinimum;
    [ProtoMember(7)]
    // Maximum Altitude Type    
    private BoundaryAltitudeType maximumAltitudeType;
    [ProtoMember(8)]
    // Maximum Altitude feet*.5 
    private FSAltitude altitudeMaximum;

    public BoundaryStart(string objectName, byte[] rawData, int offset, SceneryBase parent)
    {
      this.parent = parent;
      this.offset = offset;
      constructor(objectName);
      if (rawData.Length > 1) Decompile(rawData);
    }

    public BoundaryStart()
    {
      constructor(string.Empty);
    }

    private void constructor(string objectName)
    {
      type = SceneryObjectType.BoundaryStart;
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
      // An empty result when compilation is skipped lets a caller drop the element without a
      // special case.
      if (skipCompile) return string.Empty;
      XmlCode code = new XmlCode(false);
      code.OpenElement("BoundaryStart");
      // The lat and lon attributes come from the base latitude and longitude, not from the minimum
      // and maximum box fields, which are never written to the XML.
      code.Attribute("lat", latitude.Value, false);
      code.Attribute("lon", longitude.Value, false);
      code.Attribute("minimumAltitudeType", minimumAltitudeType.ToString(), false);
      code.Attribute("altitudeMinimum", altitudeMinimum.Value, FSAltitude.Format, false);
      code.Attribute("maximumAltitudeType", maximumAltitudeType.ToString(), false);
      // CloseElement writes the final attribute and ends the element, so it must stay last.
      code.CloseElement("altitudeMaximum", altitudeMaximum.Value, FSAltitude.Format);
      return code.Output;
    }

    #region Properties

    /// <summary>
    /// This pair edits the base position, while the LatitudeMinimum to LongitudeMaximum properties
    /// below edit the box corners.
    /// </summary>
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

    [Category("Description")]
    public string LatitudeMinimum
    {
      get { return latitudeMinimum.Value; }
      set { latitudeMinimum.Value = value; }
    }

    [Category("Description")]
    public string LongitudeMinimum
    {
      get { return longitudeMinimum.Value; }
      set { longitudeMinimum.Value = value; }
    }

    [Category("Description")]
    public string LatitudeMaximum
    {
      get { return latitudeMaximum.Value; }
      set { latitudeMaximum.Value = value; }
    }

    [Category("Description")]
    public string LongitudeMaximum
    {
      get { return longitudeMaximum.Value; }
      set { longitudeMaximum.Value = value; }
    }

    #endregion
  }
}
