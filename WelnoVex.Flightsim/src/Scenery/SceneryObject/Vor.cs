using System;
using System.Collections.Generic;

using PropertyBagLib;
using WelnoVex.General;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.IssueHandling.Validators;
using WelnoVex.Flightsim.Scenery.SceneryElement;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using Gibraltar;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
   [Serializable, ProtoBuf.ProtoContract]
   public class Vor : SceneryBase
   {
      #region ProtoBuf Declarations

      /// <summary>
      /// Each ProtoBuf tag number identifies its field in serialized data, so changing or reusing a
      /// number stops previously stored data from loading into the right field.
      /// </summary>
      [ProtoBuf.ProtoMember(1)]
      private readonly FSIdent airportID = new FSIdent(false);
      [ProtoBuf.ProtoMember(2)]
      private readonly FSIdent ident = new FSIdent(true);
      [ProtoBuf.ProtoMember(3)]
      private readonly FSRegion regionID = new FSRegion();
      [ProtoBuf.ProtoMember(4)]
      private readonly FSVorFlags vorFlags = new FSVorFlags();
      [ProtoBuf.ProtoMember(5)]
      private string end;
      /// <summary>
      /// Stored scaled up by 1,000,000; the default 108000000 reads back through Frequency as
      /// 108.0.
      /// </summary>
      [ProtoBuf.ProtoMember(6)]
      private double frequency = 108000000;
      [ProtoBuf.ProtoMember(7)]
      private GlideSlope glideSlope = new GlideSlope();
      [ProtoBuf.ProtoMember(8)]
      private DME dme = new DME();
      [ProtoBuf.ProtoMember(9)]
      private FSMagVar magVar;
      [ProtoBuf.ProtoMember(10)]
      private bool onAirport;
      [ProtoBuf.ProtoMember(11)]
      private FSDistance range;
      [ProtoBuf.ProtoMember(12)]
      private string runwayID;
      [ProtoBuf.ProtoMember(13)]
      private string vorName;
      [ProtoBuf.ProtoMember(14)]
      private VorType vorType;
      [ProtoBuf.ProtoMember(15)]
      private double width;
      [ProtoBuf.ProtoMember(16)]
      public bool IlsIsOrphan { get; set; }

      #endregion

      #region Constructors
      /// <summary>
      /// Shared setup for the decoding constructor. When the object name is empty, the type's enum
      /// name becomes the display name.
      /// </summary>
      private void constructor(string objectName, SceneryObjectType thisType)
      {
         type = thisType;
         vorType = type == SceneryObjectType.Ils ? VorType.ILS : VorType.UNKNOWN;
         name = objectName != (string.Empty) ? objectName : type.ToString();
         compiler = FSCompiler.BGLComp;
         canCompile = true;
      }
      public Vor(string objectName, SceneryObjectType thisType, Byte[] rawData, int offset, SceneryBase parent)
      {
         this.parent = parent; // this MUST be the first thing done
         this.offset = offset;
         constructor(objectName, thisType);
         // An array of one byte or fewer is not decoded, so the object keeps its field defaults.
         if (rawData.Length > 1) Decompile(rawData);
      }
      public Vor()
      {
      }
      #endregion

      #region Undo/Redo

      /// <summary>
      /// The children are cascaded before this object is snapshotted. The redo stack is cleared
      /// because a new change invalidates any undone states.
      /// </summary>
      public override void Do(bool cascade)
      {
         Glideslope.Do(true);
         Dme.Do(true);
         SaveState();
         undoStack.Push(currentState);
         redoStack.Clear();
      }

      public override void Undo(bool cascade)
      {
         if (undoStack.Count > 0)
         {
            Glideslope.Undo(true);
            Dme.Undo(true);
            // SaveState replaces currentState, so the present values must be captured and pushed
            // before the earlier snapshot is popped into currentState and applied.
            SaveState();
            redoStack.Push(currentState);
            currentState = (Vor)undoStack.Pop();
            RestoreState();
         }
      }

      public override void Redo(bool cascade)
      {
         if (redoStack.Count > 0)
         {
            Glideslope.Redo(true);
            Dme.Redo(true);
            // This mirrors Undo: the present state goes onto the undo stack before the redo
            // snapshot is restored.
            SaveState();
            undoStack.Push(currentState);
            currentState = (Vor)redoStack.Pop();
            RestoreState();
         }
      }

      #endregion

      #region Standard properties, events and methods

      private Vor currentState;

      public override void SaveState()
      {
         // A fresh Vor holds the snapshot. Values are copied through properties and value
         // accessors, so later edits to this object do not change the saved state.
         currentState = new Vor();
         //--------------------------------------------------
         currentState.w.Meters = w.Meters;
         currentState.latitude.Decimal = latitude.Decimal;
         currentState.longitude.Decimal = longitude.Decimal;
         currentState.ManualLocationEdit = ManualLocationEdit;
         currentState.heading = heading;
         currentState.AirportID = AirportID;
         currentState.End = End;
         currentState.Frequency = Frequency;
         currentState.Ident = Ident;
         currentState.MagVar = MagVar;
         currentState.Range = Range;
         currentState.RegionID = RegionID;
         currentState.RunwayID = RunwayID;
         currentState.VorName = VorName;
         currentState.VorType = VorType;
         currentState.Width = Width;
         currentState.DmeOnly = DmeOnly;
         currentState.DmePresent = DmePresent;
         currentState.GlideslopePresent = GlideslopePresent;
         currentState.Nav = Nav;
         SaveCommonItems(currentState);
      }

      /// <summary>
      /// This assigns back every field that SaveState copied, then applies the common items held by
      /// the base class.
      /// </summary>
      public override void RestoreState()
      {
         w.Meters = currentState.w.Meters;
         latitude.Decimal = currentState.latitude.Decimal;
         longitude.Decimal = currentState.longitude.Decimal;
         ManualLocationEdit = currentState.ManualLocationEdit;
         heading = currentState.heading;
         AirportID = currentState.AirportID;
         End = currentState.End;
         Frequency = currentState.Frequency;
         Ident = currentState.Ident;
         MagVar = currentState.MagVar;
         Range = currentState.Range;
         RegionID = currentState.RegionID;
         RunwayID = currentState.RunwayID;
         VorName = currentState.VorName;
         VorType = currentState.VorType;
         Width = currentState.Width;
         DmeOnly = currentState.DmeOnly;
         DmePresent = currentState.DmePresent;
         GlideslopePresent = currentState.GlideslopePresent;
         Nav = currentState.Nav;
         RestoreCommonItems(currentState);
      }

      public override void GenerateView(string viewName)
      {
         // View names are matched case-insensitively. An unrecognised name builds nothing.
         switch (viewName.ToUpper())
         {
            case "LISTER":
               GenerateListerView();
               break;
            case "MULTIEDIT":
               GenerateMultiEditView();
               break;
         }
      }

      private void GenerateMultiEditView()
      {
         FSPropertiesView View = GetView("MultiEdit");
         View.Properties.Clear();
         View.SceneryObject = this;
         var property = "Comment";
         View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(property));
         View[property] = Comment;
         property = "ForceSkipCompile";
         View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(property));
         View[property] = ForceSkipCompile;

         // The user lock is offered only when the object is unlocked or user-locked. The value is
         // converted to LockStatusNU by matching enum names.
         if (LockStatus == LockStatus.None || LockStatus == LockStatus.User)
         {
            property = "ULock";
            View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(property));
            View[property] = Enum.Parse(typeof(LockStatusNU), LockStatus.ToString());
         }
      }

      private void GenerateListerView()
      {
         var property = string.Empty;
         FSPropertiesView View = GetView("Lister");
         View.Properties.Clear();

         View.SceneryObject = this;
         View.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("NavTypeS"));
         View["NavTypeS"] = VorType;
         View.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Ident"));
         View["Ident"] = Ident;
         View.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Name"));
         View["Name"] = VorName;
         View.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("AirportID"));
         View["AirportID"] = AirportID;
         View.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("LockStatus"));
         View["LockStatus"] = LockStatus;
         View.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Comment"));
         View["Comment"] = Comment;

         property = "ForceSkipCompile";
         View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(property));
         // The flag is shown as text through YesNo rather than as a bool.
         View[property] = ForceSkipCompile.YesNo();
      }

      protected override void ProcessOnMultiEditSetValue(object sender, PropertySpecEventArgs e)
      {
         base.ProcessOnMultiEditSetValue(sender, e);

         // Each edited value is written back to the matching property. ULock is converted back
         // from LockStatusNU to LockStatus by enum name.
         switch (e.Property.Name)
         {
            case "ForceSkipCompile":
               ForceSkipCompile = (bool)e.Value;
               break;
            case "Comment":
               Comment = (string)e.Value;
               break;
            case "ULock":
               var Value = (LockStatusNU)e.Value;
               LockStatus = (LockStatus)Enum.Parse(typeof(LockStatus), Value.ToString());
               break;
         }
      }

      #endregion

      /// <summary>
      /// The glideslope and DME children are pointed back at this object so that they refer to it
      /// as their parent.
      /// </summary>
      public override void LinkChildren()
      {
         base.LinkChildren();
         Glideslope.Parent = this;
         Dme.Parent = this;
      }

      public override string Code(FileType fileType)
      {
         // A forced skip returns no XML at all, even when informational XML generation is on.
         if (ForceSkipCompile)
            return string.Empty;

         // Only non-ILS aids recompute skipCompile here: they are skipped when they are stock and
         // unchanged. An ILS keeps whatever skipCompile already holds.
         if (vorType != VorType.ILS)
            skipCompile = IsStock && !StockStatus.ChangedFromStock;

         // A skipped item still produces XML when informational output is wanted, but it is marked
         // with a comment so the compiler does not treat it as new.
         if (skipCompile && !FSEnvironment.GenerateXmlForInfo)
            return string.Empty;

         var Xml = new XmlCode(false);

         if (skipCompile)
            Xml.Include("<!-- STOCK DISPLAY ITEM NOT BEING COMPILED -->" + Environment.NewLine);

         if (VorType == VorType.ILS)
         {
            Xml.OpenElement("Ils");

            Xml.Attribute("lat", latitude.Decimal);
            Xml.Attribute("lon", longitude.Decimal);
            Xml.Attribute("alt", w.Value, FSAltitude.Format);
            Xml.Attribute("heading", heading);
            // on import, this is rounded to 3 decimal places, which is the accuracy the SDK uses
            // if the explicit format in the next line is removed, 108.100 will become 108.1, resulting in a compiler 
            // error like Ils.108100 already exists
            Xml.Attribute("frequency", frequency / 1000000, "####.000");
            Xml.Attribute("end", end);
            Xml.Attribute("range", range.Value, range.Format);
            Xml.Attribute("magvar", magVar.Degrees);
            Xml.Attribute("ident", ident.ID);
            Xml.Attribute("width", width);
            Xml.Attribute("name", vorName);

            // backCourse closes the attribute list. Any glideslope and DME output that follows
            // becomes child elements of Ils, and each is emitted only when its flag bit is set.
            Xml.CloseAttribute("backCourse", vorFlags.Backcourse);

            if (vorFlags.GlideSlope)
               Xml.Include(glideSlope.Code(fileType));

            if (vorFlags.DMEPresent)
               Xml.Include(dme.Code(fileType));

            Xml.CloseElement("Ils");
         }
         else
         {
            Xml.OpenElement("Vor");

            // The booleans are written as upper-case TRUE or FALSE text.
            Xml.Attribute("dme", vorFlags.DMEPresent.ToString().ToUpper());
            Xml.Attribute("dmeOnly", vorFlags.DMEOnly.ToString().ToUpper());
            Xml.Attribute("lat", latitude.Decimal);
            Xml.Attribute("lon", longitude.Decimal);
            Xml.Attribute("alt", w.Value, FSAltitude.Format);
            Xml.Attribute("type", VorType.ToString());
            // Formatted the same way as for an ILS. For example, a stored 113900000 is written as
            // 113.900.
            Xml.Attribute("frequency", frequency / 1000000, "####.000");
            Xml.Attribute("range", range.Value, range.Format);
            Xml.Attribute("magvar", magVar.Degrees);
            Xml.Attribute("region", regionID.ID, true);
            Xml.Attribute("ident", ident.ID);

            Xml.CloseAttribute("name", vorName);

            // DmePresent reads the same flag bit as vorFlags.DMEPresent.
            if (DmePresent)
               Xml.Include(dme.Code(fileType));

            Xml.CloseElement("Vor");
         }

         return Xml.Output;
      }

      /// <summary>
      /// Fixed layout read here: byte 6 is the type, byte 7 the flag bits, bytes 8, 12 and 16
      /// longitude, latitude and altitude, 20 the frequency, 24 and 28 range and magnetic variation
      /// as floats, 32 the ident, and 36 a packed word.
      /// </summary>
      public override void Decompile(byte[] rawData)
      {
         base.Decompile(rawData);
         // The type byte from the data overrides the type set by the constructor. An ILS record
         // switches the scenery type to Ils.
         VorType = (VorType)rawData[6];
         if (VorType == VorType.ILS)
            type = SceneryObjectType.Ils;
         vorFlags.Bgl = rawData[7];
         longitude.Bgl = BitConverter.ToInt32(rawData, 8);
         latitude.Bgl = BitConverter.ToInt32(rawData, 12);
         w.Bgl = BitConverter.ToInt32(rawData, 16);
         frequency = BitConverter.ToInt32(rawData, 20);
         range.Bgl = BitConverter.ToSingle(rawData, 24);
         magVar.Bgl = BitConverter.ToSingle(rawData, 28);
         ident.Bgl = BitConverter.ToUInt32(rawData, 32);
         var intValue1 = BitConverter.ToUInt32(rawData, 36);
         // Bits 0 to 10 of the word at offset 36 hold the region, and bits 11 to 31 hold the
         // airport ident.
         regionID.Bgl = (int)BitMath.Unpack(intValue1, 0, 10);
         var intValue2 = BitConverter.ToUInt32(rawData, 36);
         airportID.Bgl = BitMath.Unpack(intValue2, 11, 31);

         // Byte-level property entries describing each field and its offset are built only when
         // the calling application is bglexplorer.
         if (FSEnvironment.CallingApplicationName == "bglexplorer")
         {
            AddBglProperty("id", 0, DataType.Word, bglID + " (" + bglID.ToString("X") + ")");
            AddBglProperty("size", 2, DataType.DWord, recordSize.ToString());
            AddBglProperty("type", 6, DataType.Byte, vorType.ToString());
            AddBglProperty("dmeOnly", 7, DataType.PackedByte, 0, 0, vorFlags.DMEOnly.ToString());
            AddBglProperty("backcourse", 7, DataType.PackedByte, 2, 2, vorFlags.Backcourse.ToString());
            AddBglProperty("glideSlope", 7, DataType.PackedByte, 3, 3, vorFlags.GlideSlope.ToString());
            AddBglProperty("dme", 7, DataType.PackedByte, 4, 4, vorFlags.DMEPresent.ToString());
            AddBglProperty("nav", 7, DataType.PackedByte, 5, 5, vorFlags.NAV.ToString());
            AddBglProperty("longitude", 8, DataType.DWord, longitude.DDM);
            AddBglProperty("latitude", 12, DataType.DWord, latitude.DDM);
            AddBglProperty("altitude", 16, DataType.DWord, w.Feet + "F");
            AddBglProperty("frequency", 20, DataType.DWord, frequency.ToString("####.0000"));
            AddBglProperty("range", 24, DataType.Float, range.NauticalMiles + "NM");
            AddBglProperty("magVar", 28, DataType.Float, FSFormat.Angle(magVar.Degrees));
            AddBglProperty("ident", 32, DataType.DWord, ident.ID);
            AddBglProperty("region", 36, DataType.PackedDWord, 0, 10, regionID.ID);
            AddBglProperty("airportIdent", 36, DataType.PackedDWord, 11, 31, airportID.ID);
         }

         // Anything past the fixed part of the record is a chain of sub-records.
         if (rawData.Length > 40)
            ProcessSubRecords(rawData, 40);
      }

      /// <summary>
      /// This walks the sub-records from localPointer to the end of rawData. Each one starts with a
      /// 2-byte type and a 4-byte size. The method returns the final pointer position and, as a
      /// side effect, sets name and, for an ILS, runwayID.
      /// </summary>
      private int ProcessSubRecords(Byte[] rawData, int localPointer)
      {
         do
         {
            int subRecordType = BitConverter.ToInt16(rawData, localPointer);

            // Each sub-record type gets a readable label in the property list. An unlabelled type
            // gets an empty label.
            if (FSUtil.AddBglProperties)
            {
               string PropertyString = string.Empty;
               switch (subRecordType)
               {
                  case 0x14:
                     PropertyString = "Localizer";
                     break;
                  case 0x15:
                     PropertyString = "Glideslope Slope";
                     break;
                  case 0x16:
                     PropertyString = "DME";
                     break;
                  case (int)AirportRecord.AirportElementID.Name:
                     PropertyString = "Name";
                     break;
               }
               AddBglProperty(PropertyString, "");
               AddBglProperty("  Id", localPointer, DataType.Word, subRecordType + " (" + subRecordType.ToString("X") + ")");
            }

            localPointer += 2;

            // The walk stops if fewer than 4 bytes remain for the size field.
            if (localPointer + 4 > rawData.Length)
               break;

            // subRecordSize counts the 6-byte header (2-byte type plus 4-byte size), so the payload
            // is subRecordSize - 6 bytes and the header starts at localPointer - 6.
            var subRecordSize = BitConverter.ToInt32(rawData, localPointer);

            if (FSEnvironment.CallingApplicationName == "bglexplorer")
               AddBglProperty("  Size", localPointer, DataType.DWord, subRecordSize.ToString());

            localPointer += 4; // skip over record length at this point

            // The walk also stops on a size too small to cover its own header, or on a payload
            // that would run past the end of the array.
            if (subRecordSize < 6 || subRecordSize - 6 > rawData.Length - localPointer)
               break;

            switch (subRecordType)
            {
               // The localizer record is read field by field: a 2-byte word that is skipped, then
               // heading and width as floats, 10 bytes in all. The pointer is not advanced by
               // subRecordSize - 6, so a longer localizer record would leave the pointer inside its
               // payload.
               case 0x14:
                  var localizerStart = localPointer;
                  localPointer += 2;
                  heading = BitConverter.ToSingle(rawData, localPointer);
                  localPointer += 4;
                  width = BitConverter.ToSingle(rawData, localPointer);
                  localPointer += 4;

                  if (FSEnvironment.CallingApplicationName == "bglexplorer")
                  {
                     AddBglProperty("  Unknown", localizerStart, DataType.Word, "??");
                     AddBglProperty("  Heading", localizerStart + 2, DataType.Float, FSFormat.Angle(heading));
                     AddBglProperty("  Width", localizerStart + 6, DataType.Float, width.ToString());
                  }
                  break;

               case 0x15:
                  // The child receives the whole sub-record, header included, so its slice starts
                  // 6 bytes back. Its absolute offset is this record's offset plus that start.
                  glideSlope = new GlideSlope("Glideslope", ByteArray.Get(rawData, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
                  var glideSlopeStart = localPointer;

                  if (FSEnvironment.CallingApplicationName == "bglexplorer")
                  {
                     AddBglProperty("  Unknown", glideSlopeStart, DataType.Word, "??");
                     AddBglProperty("  Longitude", glideSlopeStart + 2, DataType.DWord, glideSlope.Longitude);
                     AddBglProperty("  Latitude", glideSlopeStart + 6, DataType.DWord, glideSlope.Latitude);
                     AddBglProperty("  Altitude", glideSlopeStart + 10, DataType.DWord, glideSlope.Altitude.ToString());
                     AddBglProperty("  Range", glideSlopeStart + 14, DataType.Float, glideSlope.Range.ToString());
                     AddBglProperty("  Pitch", glideSlopeStart + 18, DataType.Float, FSFormat.Angle(glideSlope.Pitch));
                  }
                  // This moves past the payload to the next sub-record header.
                  localPointer += subRecordSize - 6;
                  break;

               case 0x16:
                  // This follows the same pattern as the glideslope: the whole sub-record, header
                  // included, is handed to the new DME.
                  dme = new DME("DME", ByteArray.Get(rawData, localPointer - 6, subRecordSize), offset + localPointer - 6, this);

                  if (FSEnvironment.CallingApplicationName == "bglexplorer")
                  {
                     var dmeStart = localPointer;
                     AddBglProperty("  Unknown", dmeStart, DataType.Word, "??");
                     AddBglProperty("  Longitude", dmeStart + 2, DataType.DWord, dme.Longitude.ToString());
                     AddBglProperty("  Latitude", dmeStart + 6, DataType.DWord, dme.Latitude.ToString());
                     AddBglProperty("  Altitude", dmeStart + 10, DataType.DWord, dme.Altitude.ToString());
                     AddBglProperty("  Range", dmeStart + 14, DataType.Float, dme.Range.ToString());
                  }

                  localPointer += subRecordSize - 6;
                  break;

               case (int)AirportRecord.AirportElementID.Name:
                  // The name occupies the payload, which is the declared size minus the 6-byte
                  // header. For example, a size of 14 gives an 8-byte name.
                  vorName = FSConvert.Bytes2String(rawData, localPointer, subRecordSize - 6);
                  if (FSEnvironment.CallingApplicationName == "bglexplorer")
                     AddBglProperty("  name", localPointer, DataType.String, ByteArray.Get(rawData, localPointer, subRecordSize - 6), vorName);
                  localPointer += subRecordSize - 6;
                  break;

               case 0x25:
                  // This sub-record is skipped whole without being read.
                  localPointer += subRecordSize - 6;
                  break;

               case 0x17:
               case 0x18:
                  break;
            }
         } while (localPointer < rawData.Length - 1);

         // The display name joins the ident and the decoded name, with "VOR " in front of both ILS
         // and VOR aids.
         name = "VOR " + ident.ID + " " + VorName;
         if (vorType == VorType.ILS)
         {
            // For an ILS, a field is taken from the name and treated as the runway designator.
            var RunwayDesignator = WelnoVex.General.Common.NthField(vorName, " ", 999);
            // Single-digit runway numbers are padded with a zero. For example, "9" becomes "09",
            // and "9L" becomes "09L" because its second character is L, C or R.
            switch (RunwayDesignator.Length)
            {
               case 1:
                  RunwayDesignator = "0" + RunwayDesignator;
                  break;

               case 2:
                  if (RunwayDesignator[1] == 'L' || RunwayDesignator[1] == 'C' || RunwayDesignator[1] == 'R')
                     RunwayDesignator = "0" + RunwayDesignator;
                  break;
            }
            // The runway ID is the airport ident followed by the padded designator, for example
            // "ABCD" plus "09L" gives "ABCD09L".
            runwayID = airportID.ID + RunwayDesignator;
         }

         return localPointer;
      }

      /// <summary>
      /// An ILS is listed only when it is marked as on an airport. Other aids are listed only when
      /// they are not stock.
      /// </summary>
      public override bool ShowInProjectTree()
      {
         if (VorType == VorType.ILS)
            return OnAirport;
         else
            return IsStock == false;
      }

      #region Import/Export

      /// <summary>
      /// This builds one pipe-separated line with 11 fields. Numbers use the invariant culture so
      /// the decimal separator is always a point, whatever the locale.
      /// </summary>
      public string Serialize(System.IO.FileInfo fileInfo)
      {
         var Output = new string[11];
         Output[0] = regionID.ID;
         Output[1] = latitude.Decimal.ToString(System.Globalization.CultureInfo.InvariantCulture);
         Output[2] = longitude.Decimal.ToString(System.Globalization.CultureInfo.InvariantCulture);
         // The kind is DME when the DME-only bit is set, otherwise VOR/DME or VOR depending on
         // whether a DME is present.
         if (DmeOnly)
            Output[3] = "DME";
         else
            Output[3] = DmePresent ? "VOR/DME" : "VOR";
         Output[4] = ident.ID;
         Output[5] = vorName;
         // Frequency here is the scaled-down value, for example 108.1 rather than 108100000.
         Output[6] = Frequency.ToString(System.Globalization.CultureInfo.InvariantCulture);
         Output[7] = airportID.ID;
         // The path is split on backslashes. The third-from-last and last parts are kept, so the
         // path needs at least three parts or the index goes negative and throws.
         var parts = fileInfo.FullName.Split('\\');
         var length = parts.Length;
         Output[8] = parts[length - 3];
         Output[9] = parts[length - 1];
         Output[10] = vorType == VorType.ILS ? "Y" : "N";
         return string.Join("|", Output);
      }

      public void DeSerialize(string input)
      {
      }
      #endregion

      #region public methods

      /// <summary>
      /// Two objects count as duplicates only when the other one has the Vor scenery type and both
      /// ident and region match ignoring case. An object with the Ils type never matches here.
      /// </summary>
      public override bool IsDuplicateOf(SceneryBase comparedTo)
      {
         if (comparedTo.Type != SceneryObjectType.Vor)
            return false;

         Vor TestObject = (Vor)comparedTo;
         if (TestObject.Ident.ToUpper() != Ident.ToUpper())
            return false;

         if (TestObject.RegionID.ToUpper() != RegionID.ToUpper())
            return false;

         return true;
      }

      public override IObjectValidator Validator()
      {
         // The validator receives the frequency already scaled down to the Frequency property's
         // units.
         return new VorValidator(Type, this, Ident, Frequency, VorName, Heading);
      }

      public override void FixIssue(FSIssue fault)
      {
         // Only issues raised against this exact instance are handled.
         if (!ReferenceEquals(fault.SceneryElement, this))
            return;

         switch (fault.Index)
         {
            case FSIssueIndex.VorFrequencyRangeError:
               // Setting 108.0 through the property stores 108000000.
               Frequency = 108.0;
               break;

            case FSIssueIndex.VorNameTooLong:
               // Names are cut to their first 48 characters and idents, in the next case, to their
               // first 5.
               VorName = VorName.Substring(0, 48);
               break;

            case FSIssueIndex.VorIdentTooLong:
               Ident = Ident.Substring(0, 5);
               break;

            case FSIssueIndex.VorMagVarRangeError:
               MagVar = FSUtil.CurrentAirport.MagVar;
               break;

            case FSIssueIndex.DuplicateVorIls:
               // Removing itself from the parent's item list discards this duplicate.
               Parent.Items.Remove(this);
               break;

            case FSIssueIndex.HeadingOutOfRange:
               Heading = FSMath.BoxBearing(Heading);
               break;
         }
         // The issue is marked fixed once the instance check passes, whichever index it carries.
         fault.Status = IssueStatus.Fixed;
      }
      #endregion

      #region Public Properties


      public string RunwayID
      {
         get { return runwayID; }
         set { runwayID = StringReference.GetReference(value); }
      }

      public bool OnAirport
      {
         get { return onAirport; }
         set { onAirport = value; }
      }



      public string VorName
      {
         get { return vorName; }
         set { vorName = StringReference.GetReference(value); }
      }
      public VorType VorType
      {
         get { return vorType; }
         set { vorType = value; }
      }
      public string Latitude
      {
         get { return latitude.Value; }
         set { latitude.Value = value; }
      }
      public string Longitude
      {
         get { return longitude.Value; }
         set { longitude.Value = value; }
      }
      public double Altitude
      {
         get { return w.Value; }
         set { w.Value = value; }
      }
      public double MagVar
      {
         get { return magVar.Degrees; }
         set { magVar.Degrees = value; }
      }
      public double Heading
      {
         get { return heading; }
         set { heading = value; }
      }
      /// <summary>
      /// This converts between the stored scaled value and the displayed one. For example,
      /// 108100000 reads as 108.1, and setting 108.1 stores 108100000.
      /// </summary>
      public double Frequency
      {
         get { return frequency / 1000000; }
         set { frequency = value * 1000000; }
      }
      public double Range
      {
         get { return range.Value; }
         set { range.Value = value; }
      }
      public string Ident
      {
         get { return ident.ID; }
         set { ident.ID = StringReference.GetReference(value); }
      }
      public string RegionID
      {
         get { return regionID.ID; }
         set { regionID.ID = StringReference.GetReference(value); }
      }
      public string AirportID
      {
         get { return airportID.ID; }
         set { airportID.ID = StringReference.GetReference(value); }
      }
      public GlideSlope Glideslope
      {
         get { return glideSlope; }
         set { glideSlope = value; }
      }
      public DME Dme
      {
         get { return dme; }
         set { dme = value; }
      }
      public bool DmeOnly
      {
         get { return vorFlags.DMEOnly; }
         set { vorFlags.DMEOnly = value; }
      }
      public bool Backcourse
      {
         get { return vorFlags.Backcourse; }
         set { vorFlags.Backcourse = value; }
      }
      public bool GlideslopePresent
      {
         get { return vorFlags.GlideSlope; }
         set { vorFlags.GlideSlope = value; }
      }
      public bool DmePresent
      {
         get { return vorFlags.DMEPresent; }
         set { vorFlags.DMEPresent = value; }
      }
      public bool Nav
      {
         get { return vorFlags.NAV; }
         set { vorFlags.NAV = value; }
      }
      public string End
      {
         get { return end; }
         set { end = StringReference.GetReference(value); }
      }
      public double Width
      {
         get { return width; }
         set { width = value; }
      }
      /// <summary>
      /// The key identifies a VOR by "V" plus region and ident, and an ILS by "I" plus ident and
      /// airport. For example, ident "ABC" in region "XY" gives "VXYABC".
      /// </summary>
      public string Key
      {
         get
         {
            return vorType != VorType.ILS ? string.Format("V{0}{1}", RegionID, Ident) : string.Format("I{0}{1}", Ident, AirportID);
         }
      }

      #endregion
   }
}
