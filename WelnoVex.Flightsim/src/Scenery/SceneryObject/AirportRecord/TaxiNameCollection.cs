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
  #region TaxiNameCollection

  /// <summary>
  /// Data container for list of Taxiway Names.
  /// </summary>
  [Serializable()]
  [global::ProtoBuf.ProtoContract()]
	public class TaxiNameCollection: SceneryBase
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="objectName">User assigned name.</param>
    /// <param name="rawData">Binary source.</param>
    /// <param name="offset">Location within binary source.</param>
    /// <param name="parent">Parent object.</param>
    public TaxiNameCollection(string objectName, byte[] rawData, int offset, SceneryBase parent)
      : base()
    {
      this.parent = parent;
      this.offset = offset;
      constructor(objectName);

      // Arrays of one byte or less leave the collection empty rather than decoded; a null array
      // throws here.
      if (rawData.Length > 1)
      {
        this.Decompile(rawData);
      }
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public TaxiNameCollection()
    {
      constructor(string.Empty);
    }

    private void constructor(string objectName)
    {
      this.type = SceneryObjectType.TaxiwayNames;

      // An empty name falls back to the type name, so every collection has a readable name in the
      // tree.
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
        // Items are emitted in list order, which is the order they were read from the binary.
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
      int textIndex = 0;

      // get values from BGL
      this.bglID = BitConverter.ToInt16(rawData, 0);
      // Header layout: id at 0 (2 bytes), record size at 2 (4 bytes), item count at 6 (2 bytes);
      // items start at 8.
      this.recordSize = BitConverter.ToInt32(rawData, 2);
      int recordCount = BitConverter.ToInt16(rawData, 6);

      // populate bglView
      AddBglProperty("id", 0, DataType.Word, FSFormat.HexData(bglID));
      AddBglProperty("size", 2, DataType.DWord, recordSize.ToString());
      AddBglProperty("count", 6, DataType.Word, recordCount.ToString());

      // translate text strings to taxiway names
      for (int i = 8, k = 0; k < recordCount; k++, textIndex++)
      {
        // gather bytes associated with this object
        int gatherSize = 8;
        // Each taxiway name is a fixed 8-byte record, so with a count of 3 the records sit at
        // bytes 8, 16 and 24 and end at 32.
        byte[] gatheredBytes = ByteArray.Get(rawData, i, gatherSize);

        // create object
        TaxiwayName taxiway = new TaxiwayName(string.Empty, textIndex, gatheredBytes, offset + i, this);

        // add to collection
        this.Items.Add(taxiway);

        // update counters
        i += gatherSize;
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
      {
        issueList.AddRange(sb.Validate(compileVersion));
      }

      return issueList;
    }

    /// <summary>
    /// Determines whether or not this object is shown in the project tree.
    /// </summary>
    /// <returns>False.</returns>
    public override bool ShowInProjectTree()
    {
      // Taxiway names are listed under their airport, not as their own tree node.
      return false;
    }

  }

  #endregion

}
