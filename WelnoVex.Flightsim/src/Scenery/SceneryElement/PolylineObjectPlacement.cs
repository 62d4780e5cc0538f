using ProtoBuf;
using System;
using System.ComponentModel;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
  /// <summary>
  /// Polyline placement element identified only by a GUID.
  /// </summary>
  [Serializable]
  [ProtoContract]
  /*
    POLP
    ------- Polyline Par Start ---------
    OffsetInBgl: 12 (0x0C) Id: 59 (0x3B) Size:20 (0x0014) TotalSize: 20 (0x0014) Flags:0 (0x0000)
    Name: POLYLINE PAR
    PARID (GUID): 4b47e06b-1110-4e0f-be25-8f44cb3bb25c
    ------- End ---------
   */      
  public sealed class PolylineObjectPlacement : SceneryBase
  {
    [ProtoMember(1)]
    // GUID that provides a unique Id for the polyline                            
    private Guid id;

    public PolylineObjectPlacement()
    {
      constructor(string.Empty);
    }

    public PolylineObjectPlacement(string objectName, byte[] rawData, int offset, SceneryBase parent)
    {
      this.parent = parent;
      this.offset = offset;
      constructor(objectName);
      // Decoding is skipped for arrays of one byte or fewer.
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
      code.OpenElement("PolylineObjectPlacement");
      // The id is written in the Guid.ToString default form with hyphens.
      code.CloseElement("id", id.ToString());
      return code.Output;
    }

    private void constructor(string objectName)
    {
      type = SceneryObjectType.PolylineObjectPlacement;
      Constructor(objectName);
      compiler = FSCompiler.BGLComp;
    }

    public override void Decompile(byte[] rawData)
    {
      base.Decompile(rawData);
      // The Guid byte-array constructor needs exactly 16 bytes, so any other length makes decoding
      // throw.
      id = new Guid(rawData);
    }

    #region Properties

    [Category("Description")]
    public Guid Id
    {
      get { return id; }
      set { id = value; }
    }

    #endregion
  }
}
