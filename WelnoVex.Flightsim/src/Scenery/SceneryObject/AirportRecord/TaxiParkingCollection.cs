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
  #region TaxiParkingCollection

  /// <summary>
  /// Data container for list of Taxiway Parkings.
  /// </summary>
  [Serializable()]
  [global::ProtoBuf.ProtoContract()]
	public class TaxiParkingCollection: SceneryBase
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="objectName">User assigned name.</param>
    /// <param name="rawData">Binary source.</param>
    /// <param name="offset">Location within binary source.</param>
    /// <param name="parent">Parent object.</param>
    public TaxiParkingCollection(string objectName, byte[] rawData, int offset, SceneryBase parent)
      : base()
    {
      this.parent = parent;
      this.offset = offset;
      constructor(objectName);

      // Arrays of one byte or less leave the collection empty rather than decoded.
      if (rawData.Length > 1)
        Decompile(rawData);
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public TaxiParkingCollection()
    {
      constructor(string.Empty);
    }

    private void constructor(string objectName)
    {
      this.type = SceneryObjectType.TaxiwayParkings;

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

      // get values from BGL
      this.bglID = BitConverter.ToInt16(rawData, 0);
      this.recordSize = BitConverter.ToInt32(rawData, 2);
      // Same header as other airport lists: id at 0, size at 2, count at 6, first parking at 8.
      int recordCount = BitConverter.ToInt16(rawData, 6);

      // populate bglView
      AddBglProperty("id", 0, DataType.Word, FSFormat.HexData(bglID));
      AddBglProperty("size", 2, DataType.DWord, recordSize.ToString());
      AddBglProperty("count", 6, DataType.Word, recordCount.ToString());

      // translate binary records to taxiway parkings
      int parkingSize = 0;
      // The fixed part of a parking depends on the record id: 61 gives 20 + 16 = 36 bytes, 173
      // gives 20 + 20 = 40 bytes, any other id gives 20 bytes.
      switch (this.bglID)
      {
        case (int)AirportElementID.ParkingX:
          parkingSize = 20 + (4 * 4);
          break;
        case (int)AirportElementID.P35Parking:
          parkingSize = 20 + (5 * 4);
          break;
        default:
          parkingSize = 20;
          break;
      }

      int textIndex = 0;
      for (int i = 8, k = 0; k < recordCount; k++, textIndex++)
      {
        // adjust record size if necessary
        int packedData = BitConverter.ToInt32(rawData, i);
        // Bits 24 to 31 of the first dword count extra 4-byte entries that follow the fixed part.
        // For example, 3 adds 12 bytes, so a parking in record 61 takes 36 + 12 = 48 bytes.
        int modifiedRecordSize = (int)BitMath.Unpack(packedData, 24, 31) * 4;
        // Records differ in length, so the next parking must start at i plus this size, not at a
        // fixed stride.
        int gatherSize = parkingSize + modifiedRecordSize;

        // gather bytes associated with this object
        byte[] gatheredBytes = ByteArray.Get(rawData, i, gatherSize);

        // create object
        TaxiwayParking parking = new TaxiwayParking(string.Empty, textIndex, gatheredBytes, this.offset + i, this);

        // update counters
        i += gatherSize;

        // add to collection
        this.Items.Add(parking);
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
