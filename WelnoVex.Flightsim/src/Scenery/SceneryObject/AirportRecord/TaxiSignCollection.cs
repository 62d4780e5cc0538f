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
  #region TaxiSignCollection

  /// <summary>
  /// Data container for Taxiway Sign.
  /// </summary>
  [Serializable()]
  [global::ProtoBuf.ProtoContract()]
	public sealed class TaxiSignCollection: SceneryBase
  {
    /// <summary>
    /// Complexity is read once per collection and copied onto every sign.
    /// </summary>
    private ImageComplexity complexity;
    private int signCount;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="objectName">User assigned name.</param>
    /// <param name="rawData">Binary source.</param>
    /// <param name="offset">Location within binary source.</param>
    /// <param name="parent">Parent object.</param>
    public TaxiSignCollection(string objectName, byte[] rawData, int offset, SceneryBase parent)
      : base()
    {
      this.parent = parent;
      this.offset = offset;
      this.constructor(objectName);

      // Arrays of one byte or less leave the collection empty rather than decoded.
      if (rawData.Length > 1)
      {
        this.Decompile(rawData);
      }
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public TaxiSignCollection()
    {
      constructor(string.Empty);
    }

    private void constructor(string objectName)
    {
      this.type = SceneryObjectType.TaxiwaySigns;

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

      // fields at the top of BGL
      this.bglID = BitConverter.ToInt16(rawData, 0);
      // In sign records the size is a 2-byte word, unlike the 4-byte size in the other airport
      // lists.
      this.recordSize = BitConverter.ToInt16(rawData, 2);
      this.longitude.Bgl = BitConverter.ToInt32(rawData, 4);
      this.latitude.Bgl = BitConverter.ToInt32(rawData, 8);
      this.w.Bgl = BitConverter.ToInt32(rawData, 12);
      short altitudeIsAgl = BitConverter.ToInt16(rawData, 16);
      short pitch = BitConverter.ToInt16(rawData, 18);
      short bank = BitConverter.ToInt16(rawData, 20);
      short heading = BitConverter.ToInt16(rawData, 22);
      this.complexity = (ImageComplexity)BitConverter.ToInt16(rawData, 24);

      AddBglProperty("id", 0, DataType.Word, FSFormat.HexData(this.bglID));
      AddBglProperty("size", 2, DataType.Word, recordSize.ToString());
      AddBglProperty("refLongitude", 4, DataType.DWord, this.longitude.DDM);
      AddBglProperty("refLatitude", 8, DataType.DWord, this.latitude.DDM);
      AddBglProperty("refAltitude", 12, DataType.DWord, FSFormat.AltitudeFeet(this.w));
      AddBglProperty("altitudeIsAgl", 16, DataType.Word, altitudeIsAgl.ToString());
      AddBglProperty("pitch", 18, DataType.Word, pitch.ToString());
      AddBglProperty("bank", 20, DataType.Word, bank.ToString());
      AddBglProperty("heading", 22, DataType.Word, heading.ToString());
      AddBglProperty("imageComplexity", 24, DataType.Word, this.complexity.ToString());
      AddBglProperty("unknown", 26, DataType.Word, "??");

      // position of first sign
      int bglIndex = 0;

      // read total count if this is a sign list
      switch (this.bglID)
      {
        // Header length depends on the id: 5 puts the count at 28 and the first sign at 32. Ids 14
        // and 19 add a 16-byte instance GUID, moving the count to 44 and the first sign to 48.
        case 5:
          this.signCount = BitConverter.ToInt32(rawData, 28);
          AddBglProperty("signCount", 28, DataType.DWord, this.signCount.ToString());
          bglIndex = 32;
          break;
        case 14:
          Guid guid = new Guid(ByteArray.Get(rawData, 28, 16));
          AddBglProperty("instanceId", 28, DataType.Guid, guid.ToString());
          this.signCount = BitConverter.ToInt32(rawData, 44);
          AddBglProperty("signCount", 44, DataType.DWord, this.signCount.ToString());
          bglIndex = 48;
          break;
        case 19:
          Guid guid2 = new Guid(ByteArray.Get(rawData, 28, 16));
          AddBglProperty("instanceId", 28, DataType.Guid, guid2.ToString());
          this.signCount = BitConverter.ToInt32(rawData, 44);
          AddBglProperty("signCount", 44, DataType.DWord, this.signCount.ToString());
          bglIndex = 48;
          break;
      }

      // populate collection
      // taxi sign objects are listed one after the other
      while (bglIndex < (this.recordSize - 1))
      {
        // locate terminating byte of sign text
        int testPosition = bglIndex + 12;
        if (this.bglID == 19)
          testPosition += 10;

        int length = 0;
        // This scans to a zero terminator; if no zero byte appears before the array ends, it
        // throws IndexOutOfRangeException.
        while (rawData[testPosition + length] != 0)
          length++;

        // convert bytes to string
        string text = FSConvert.Bytes2String(rawData, testPosition, length);

        // initialize taxi sign
        TaxiwaySign taxiSign = new TaxiwaySign(string.Empty, new byte[0], this.offset + bglIndex, this);

        // gather bytes for this sign
        int decompileSize = 12;
        // RecordSize covers the fixed part plus the text, then the padding added below.
        taxiSign.RecordSize = 12 + length;
        if (this.bglID == 19)
        {
          decompileSize += 10;
          taxiSign.RecordSize += 10;
        }

        // decompile
        taxiSign.SignDecompile(ByteArray.Get(rawData, bglIndex, decompileSize), this.latitude, this.longitude, text);

        // account for padding
        if ((length % 2) != 0)
        {
          taxiSign.RecordSize++;
        }
        else
        {
          taxiSign.RecordSize += 2;
        }

        // complexity is defined at taxi sign collection level
        taxiSign.Complexity = this.complexity;

        // update index
        bglIndex = testPosition + length;
        // This matches the padding rule above, so the next sign starts on an even boundary right
        // after this one.
        if ((length % 2) != 0)
        {
          bglIndex += 1;
        }
        else
        {
          bglIndex += 2;
        }

        // add sign to collection
        this.Items.Add(taxiSign);
      }
    }

    /// <summary>
    /// Checks collection for problems.
    /// </summary>
    /// <param name="compileVersion">FS version for compiling.</param>
    /// <returns>List of issues.</returns>
    public override List<FSIssue> Validate(FSVersion compileVersion)
    {
      List<FSIssue> issueList = new List<FSIssue>();

      foreach (SceneryBase sb in base.Items)
      {
        issueList.AddRange(sb.Validate(compileVersion));
      }

      return issueList;
    }

    /// <summary>
    /// Reference latitude in decimal degrees.
    /// </summary>
    public double RefLatitude
    {
      get { return this.latitude.Decimal; }
    }

    /// <summary>
    /// Reference longitude in decimal degrees.
    /// </summary>
    public double RefLongitude
    {
      get { return this.longitude.Decimal; }
    }

    /// <summary>
    /// Number of Sign items in collection.
    /// </summary>
    public int SignCount
    {
      // Read from the header only; it is not counted from the items that were decoded.
      get { return this.signCount; }
    }
  }

  #endregion
}
