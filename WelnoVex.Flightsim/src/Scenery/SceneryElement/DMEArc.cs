using ProtoBuf;
using System;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;
using WelnoVex.General;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
  /// <summary>
  /// DME arc element: a DME ident, its region and airport, a radial and a distance, decoded from a
  /// 16-byte record.
  /// </summary>
  [Serializable]
  [ProtoContract]
  // Length = 16
  // 56 36
  // ------- DME Arc Start ---------
  // OffsetInBgl: 14772 (0x3984) Id: 56 (0x38) Size:32 (0x0020) TotalSize: 32 (0x0020) Flags:0 (0x0000)
  // Name: DME ARC
  // DMEI (Ident): 199 DMER (Region): 2 DMEAPT : 2610
  // RADI (Radial): 134268843 (90°)
  // DISD (Distance): 924.45 Meters (0.50 Miles)
  // ------- End ---------
  public sealed class DMEArc : SceneryBase
  {
    /// <summary>
    /// The boolean passed to the FSIdent constructor is true here and false for airportIdent below;
    /// the two identifiers are built differently.
    /// </summary>
    [ProtoMember(1)]
    // DME ident the case is based on
    private readonly FSIdent ident = new FSIdent(true);
    [ProtoMember(2)]
    // Region of the DME. Value setting is based on BGL compiler rules
    private readonly FSRegion region = new FSRegion();
    [ProtoMember(3)]
    // DME's airport id, the ident of the nearest airport to the DME facility
    private readonly FSIdent airportIdent = new FSIdent(false);
    /// <summary>
    /// The radial is stored as it was read from the file, so the float may hold the raw integer
    /// rather than degrees.
    /// </summary>
    [ProtoMember(4)]
    // DME (Radial): 134268843 (90°)
    private float radial;
    [ProtoMember(5)]
    private FSDistance distance;

    public DMEArc(string objectName, byte[] rawData, int offset, SceneryBase parent)
    {
      this.parent = parent;
      this.offset = offset;
      constructor(objectName);
      if (rawData.Length > 1) Decompile(rawData);
    }

    public DMEArc()
    {
      constructor(string.Empty);
    }

    private void constructor(string objectName)
    {
      type = SceneryObjectType.DmeArc;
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
      code.OpenElement("DmeArc");
      // The radial is written unchanged, with no conversion to degrees.
      code.Attribute("radial", radial, false);
      code.Attribute("distance", distance.Value, distance.Format, false);
      code.Attribute("dmeRegion", region.ID, false);
      code.CloseElement("dmeIdent", ident.ID);
      return code.Output;
    }

    /// <summary>
    /// DMEARC: DME ARC
    /// 
    /// 0-3:  DMEI (Ident): 199  -- DME TACAN ident
    /// 4-7:  DMER (Region) in bits 0-10, DMEAPT (Airport) in bits 11-31
    /// 8-11: RADI (Radial): 134268843
    /// 12-15: DISD (Distance): 924.45 Meters (0.50 Miles)
    ///   
    /// **Examples:
    ///                                            APT_IDENT:143  RGN: 2  LAT/LON  <----- DME/TACAN ---->  144.95
    /// ------- DME Arc Start ---------
    /// OffsetInBgl: 9876 (0x2694) Id: 56 (0x38) Size:32 (0x0020) TotalSize: 32 (0x0020) Flags:0 (0x0000)
    /// Name: DME ARC
    /// DMEI (Ident): 199 DMER (Region): 2 DMEAPT : 2610
    /// RADI (Radial): 134268843 (90°)
    /// DISD (Distance): 924.45 Meters (0.50 Miles)
    /// ------- End ---------
    /// </summary>
    /// <param name="rawData"></param>
    public override void Decompile(byte[] rawData)
    {
      base.Decompile(rawData);
      //
      // ident and airportIdent
      ident.Bgl = BitConverter.ToUInt32(rawData, 0);
      // Bytes 4 to 7 pack two values into one word: the region in bits 0 to 10 and the airport
      // ident in bits 11 to 31.
      uint packedRegionAirport = BitConverter.ToUInt32(rawData, 4);
      // The region occupies the low 11 bits, so its raw value ranges from 0 to 2047.
      region.Bgl = (int)BitMath.Unpack(packedRegionAirport, 0, 10);
      airportIdent.Bgl = BitMath.Unpack(packedRegionAirport, 11, 31);
      //
      // radial
      radial = BitConverter.ToInt32(rawData, 8);
      //
      // distance
      distance.Meters = BitConverter.ToSingle(rawData, 12);
    }

    #region Properties

    public string Ident
    {
      get { return ident.ID; }
      set { ident.ID = value; }
    }

    public string AirportIdent
    {
      get { return airportIdent.ID; }
      set { airportIdent.ID = value; }
    }

    public string Region
    {
      get { return region.ID; }
      set { region.ID = value; }
    }

    public float Radial
    {
      get { return radial; }
      set { radial = value; }
    }

    public double Distance
    {
      get { return distance.Value; }
      set { distance.Value = value; }
    }

    #endregion
  }
}
