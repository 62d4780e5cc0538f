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
  #region TaxiPointCollection

  /// <summary>
  /// Data container for Taxiway Points.
  /// </summary>
  [Serializable()]
  [global::ProtoBuf.ProtoContract()]
	public class TaxiPointCollection: SceneryBase
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="objectName">User assigned name.</param>
    /// <param name="rawData">Binary source.</param>
    /// <param name="offset">Location within binary source.</param>
    /// <param name="parent">Parent object.</param>
    public TaxiPointCollection(string objectName, byte[] rawData, int offset, SceneryBase parent)
      : base()
    {
      this.parent = parent;
      this.offset = offset;
      Constructor(objectName);

      // Arrays of one byte or less leave the collection empty rather than decoded.
      if (rawData.Length > 1)
        Decompile(rawData);
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public TaxiPointCollection()
    {
      Constructor(string.Empty);
    }

    private void Constructor(string objectName)
    {
      this.type = SceneryObjectType.TaxiwayPoints;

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

      // point index for naming
      int count = 0;

      // get and save values to BglView
      this.bglID = BitConverter.ToInt16(rawData, 0);
      int pointCount = BitConverter.ToInt16(rawData, 6);
      int bglIndex = 8;

      AddBglProperty("id", 0, DataType.Word, FSFormat.HexData(bglID));
      AddBglProperty("size", 2, DataType.DWord, recordSize.ToString());
      AddBglProperty("pointCount", 6, DataType.Word, pointCount.ToString());

      // save decompiled values
      int pointSize = 12;
      // Record id 172 stores 16-byte points; every other id uses 12-byte points.
      if (bglID == (int)AirportElementID.P35Taxipoint)
        pointSize = 16;
      FSBoundingBox box = new FSBoundingBox();
      for (int index = 0; index < pointCount; index++, bglIndex += pointSize, count++)
      {
        // create taxi point
        TaxiwayPoint tPoint = new TaxiwayPoint(string.Empty, count, ByteArray.Get(rawData, bglIndex, pointSize), this.offset + bglIndex, this);

        // pass over bounding box information from first vertex
        if (index == 0)
        {
          // create boundary box
          box.LatMax = tPoint.DecimalLat;
          box.LatMin = tPoint.DecimalLat;
          box.LonMax = tPoint.DecimalLon;
          box.LonMin = tPoint.DecimalLon;
        }
        else
        {
          // see if this vertex changes the bounding box
          if (tPoint.DecimalLat < box.LatMin)
            box.LatMin = tPoint.DecimalLat;
          if (tPoint.DecimalLat > box.LatMax)
            box.LatMax = tPoint.DecimalLat;
          if (tPoint.DecimalLon < box.LonMin)
            box.LonMin = tPoint.DecimalLon;
          if (tPoint.DecimalLon > box.LonMax)
            box.LonMax = tPoint.DecimalLon;
        }

        // Points are added in file order, since other records refer to points by their index.
        base.Items.Add(tPoint);
      }

      // expand bounding box by ten meters
      double expand = FSCoordMath.DegreesPerMeterOfLatitude(FSEnvironment.CoordMathMethod) * 10;
      box.LatMax += expand;
      box.LatMin -= expand;
      box.LonMax += expand;
      box.LonMin -= expand;
      // This overwrites the parent airport's bounding box, so parent must be set before decoding.
      // With zero points the box is the default box widened by the margin.
      parent.BoundingBox = box;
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
  }

  #endregion
}
