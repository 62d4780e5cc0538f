using System;
using System.Collections.Generic;

using WelnoVex.General;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
  #region TaxiPathCollection

  /// <summary>
  /// Data container for list of Taxiway Paths.
  /// </summary>
  [Serializable()]
  [global::ProtoBuf.ProtoContract()]
	public class TaxiPathCollection: SceneryBase
  {
    private AirportElementID airportElementID;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="pObjectName">User assigned name.</param>
    /// <param name="pRawData">Binary source.</param>
    /// <param name="pOffset">Location within binary source.</param>
    /// <param name="pParent">Parent object.</param>
    /// <param name="pAirportElementID">Element Id from Airport Record.</param>
    public TaxiPathCollection(string pObjectName, byte[] pRawData, int pOffset, SceneryBase pParent, AirportElementID pAirportElementID)
      : base()
    {
      this.parent = pParent;
      this.offset = pOffset;
      this.airportElementID = pAirportElementID;
      this.constructor(pObjectName);

      // Arrays of one byte or less leave the collection empty rather than decoded.
      if (pRawData.Length > 1)
      {
        this.Decompile(pRawData);
      }
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public TaxiPathCollection()
    {
      constructor(string.Empty);
    }

    private void constructor(string objectName)
    {
      this.type = SceneryObjectType.TaxiwayPaths;

      if (objectName != string.Empty)
        this.name = objectName;
      else
        this.name = this.type.ToString();

      this.compiler = FSCompiler.BGLComp;
    }

    /// <summary>
    /// Generates XML code.
    /// </summary>
    /// <param name="fileType">Type of file compilation.</param>
    /// <returns>XML string.</returns>
    public override string Code(FileType fileType)
    {
      if (this.skipCompile)
        return string.Empty;
      else
      {
        // gather XML code of each item
        XmlCode outXml = new XmlCode(false);
        foreach (SceneryBase sb in this.items)
          outXml.Include(sb.Code(fileType));

        return outXml.Output;
      }
    }

    /// <summary>
    /// Translate binary data to SceneryBase data items.
    /// </summary>
    /// <param name="rawData">Array of bytes.</param>
    public override void Decompile(byte[] rawData)
    {
      base.Decompile(rawData);

      int recordCount = BitConverter.ToInt16(rawData, 6);
      int startPos = 8;
      int pathSize = 0;

      // The path record size depends on the airport element version: P34 gives 36 bytes, P35 gives
      // 40 bytes, and anything else gives 20 bytes.
      switch (this.airportElementID)
      {
        case AirportElementID.P34Taxipath:
          pathSize = 36;
          break;
        case AirportElementID.P35Taxipath:
          pathSize = 40;
          break;
        default:
          pathSize = 20;
          break;
      }

      // populate bglView
      AddBglProperty("id", 0, DataType.Word, FSFormat.HexData(bglID));
      AddBglProperty("size", 2, DataType.DWord, recordSize.ToString());
      AddBglProperty("count", 6, DataType.Word, recordCount.ToString());

      // translate binary records to taxiway paths
      for (int count = 0; count < recordCount; count++)
      {
        // gather bytes associated with this object
        byte[] gatheredBytes = ByteArray.Get(rawData, startPos, pathSize);

        // create object
        TaxiwayPath taxiwayPath = new TaxiwayPath("Taxiway Path", gatheredBytes, this.offset + startPos, this);

        // update counters
        startPos += pathSize;

        // add to collection
        this.Items.Add(taxiwayPath);
      }

    }

    /// <summary>
    /// Checks list for problems.
    /// </summary>
    /// <param name="compileVersion">FS version for compiling.</param>
    /// <returns>List of issues.</returns>
    public override List<FSIssue> Validate(FSVersion compileVersion)
    {
      List<FSIssue> issueList = new List<FSIssue>();

      foreach (SceneryBase sb in this.Items)
        issueList.AddRange(sb.Validate(compileVersion));

      return issueList;
    }
  }
  #endregion
}
