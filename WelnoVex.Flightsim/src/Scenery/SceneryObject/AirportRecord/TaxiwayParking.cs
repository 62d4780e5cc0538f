/*
 * Models one aircraft parking spot in an airport record. It reads the spot from a raw binary
 * record, exposes its fields in "Lister" and "MultiEdit" property views with unit conversion, and
 * writes it back out as a TaxiwayParking XML element. The constructor sets parent and offset,
 * gives the spot a default name, parses the raw bytes when there are any, and then builds the full
 * name. Edits from the MultiEdit view go through ProcessOnMultiEditSetValue into the property
 * setters, converting feet back to meters on the way in. Do, Undo and Redo copy every editable
 * field into a fresh instance held in currentState and move those snapshots between the inherited
 * undo and redo stacks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using ProtoBuf;

using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Types;
using WelnoVex.General;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
    /// <summary>
    /// Only fields tagged ProtoMember take part in the protobuf form, so currentState, which has no
    /// tag, is left out of protobuf serialization.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class TaxiwayParking : SceneryBase
    {
        /// <summary>
        /// Snapshot of this spot's values, built by SaveState and applied by RestoreState;
        /// instances of it travel through undoStack and redoStack.
        /// </summary>
        private TaxiwayParking currentState;

        /// <summary>
        /// Protobuf tag numbers identify fields in stored data, which is why biasY carries tag 17
        /// even though it is declared after the tee offsets; renumbering a tag makes previously
        /// stored values land in the wrong field.
        /// </summary>
        [ProtoMember(1)]
        private string fullName;
        /// <summary>
        /// Taken from the top 8 bits of the packed header word, so a parsed value is 0 to 255; the
        /// AirlineCodes setter does not update it.
        /// </summary>
        [ProtoMember(2)]
        private int airlineCodeCount;
        [ProtoMember(3)]
        private string airlineCodes = string.Empty;
        [ProtoMember(4)]
        private FSDimension biasX;
        [ProtoMember(5)]
        private FSDimension biasZ;
        /// <summary>
        /// Set only by the parser, to a tag chosen from the record length left after the airline
        /// codes are removed; it stays null when no raw data was parsed.
        /// </summary>
        [ProtoMember(6)]
        private string fsVersion;
        [ProtoMember(7)]
        private int index;
        /// <summary>
        /// A parsed value comes from bits 12 to 23 of the header, so it lies between 0 and 4095.
        /// </summary>
        [ProtoMember(8)]
        private int number;
        [ProtoMember(9)]
        private Enumerations.ParkingName parkingName;
        [ProtoMember(10)]
        private Enumerations.ParkingType parkingType;
        [ProtoMember(11)]
        private Enumerations.ParkingPushback pushback;
        /// <summary>
        /// Held in meters; the views and the MultiEdit setter convert to and from feet when the
        /// parking unit setting is feet.
        /// </summary>
        [ProtoMember(12)]
        private FSParkingRadius radius;
        /// <summary>
        /// The four tee offsets are held in meters, because the MultiEdit setter divides by
        /// FeetPerMeter before storing a value entered in feet.
        /// </summary>
        [ProtoMember(13)]
        private float teeOffset1;
        [ProtoMember(14)]
        private float teeOffset2;
        [ProtoMember(15)]
        private float teeOffset3;
        [ProtoMember(16)]
        private float teeOffset4;
        [ProtoMember(17)]
        private FSDimension biasY;

        // This constructor only for use by system for serialization
        public TaxiwayParking()
        {
        }


        /// <summary>
        /// Builds a spot from its slice of a raw record; objectName supplies the name, indexer the
        /// index, and offset records where the slice sits.
        /// </summary>
        public TaxiwayParking(string objectName, int indexer, byte[] rawData, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            // parent and offset are assigned before any parsing, so they are already in place when
            // the parser and its base version run.
            constructor(objectName, indexer);
            if (rawData.Length > 1)
            {
                // Parsing is skipped when rawData has one byte or fewer, which leaves the spot
                // with default values and a null FSVersion; a null rawData throws here, at the
                // Length check.
                Decompile(rawData);
            }

            // Runs after parsing so the full name uses the parsed name, type and number instead of
            // defaults.
            CreateFullName();
        }


        private void constructor(string objectName, int indexer)
        {
            index = indexer;
            type = Enumerations.SceneryObjectType.TaxiwayParking;
            // An empty objectName falls back to the type's enum name; the parser later overwrites
            // name with the type plus number in either case.
            if (objectName != string.Empty)
            {
                name = objectName;
            }
            else
            {
                name = type.ToString();
            }
            compiler = SceneryFile.FSCompiler.BGLComp;
        }


        /// <summary>
        /// Records the present values as a new undo point and clears the redo history. Children
        /// always receive true whatever cascade is, and the cascade flag is never read here.
        /// </summary>
        public override void Do(bool cascade)
        {
            foreach (SceneryBase sceneryObject in items)
            {
                sceneryObject.Do(true);
            }
            // SaveState replaces currentState with a new snapshot, so the instance pushed next is
            // this call's copy and not one shared with an earlier entry.
            SaveState();
            undoStack.Push(currentState);
            redoStack.Clear();
        }


        /// <summary>
        /// Steps back one snapshot; nothing happens when the undo stack is empty.
        /// </summary>
        public override void Undo(bool cascade)
        {
            if (undoStack.Count > 0)
            {
                foreach (SceneryBase sceneryObject in items)
                {
                    sceneryObject.Undo(true);
                }
                // The present values are saved and pushed onto the redo stack before the popped
                // snapshot is applied, so a later Redo can return to them.
                SaveState();
                redoStack.Push(currentState);
                currentState = (TaxiwayParking)undoStack.Pop();
                RestoreState();
            }
        }


        /// <summary>
        /// Mirror of Undo: the present values go onto the undo stack, then the top redo snapshot is
        /// popped and applied; nothing happens when the redo stack is empty.
        /// </summary>
        public override void Redo(bool cascade)
        {
            if (redoStack.Count > 0)
            {
                foreach (SceneryBase sceneryObject in items)
                {
                    sceneryObject.Redo(true);
                }
                SaveState();
                undoStack.Push(currentState);
                currentState = (TaxiwayParking)redoStack.Pop();
                RestoreState();
            }
        }


        /// <summary>
        /// Copies every editable field into a new, empty TaxiwayParking. The dimension-typed fields
        /// are copied through their Meters or Decimal members, so the snapshot gets its own values,
        /// and SaveCommonItems adds the members shared with other scenery objects.
        /// </summary>
        public override void SaveState()
        {
            currentState = new TaxiwayParking();
            currentState.w.Meters = w.Meters;
            currentState.latitude.Decimal = latitude.Decimal;
            currentState.longitude.Decimal = longitude.Decimal;
            currentState.ManualLocationEdit = ManualLocationEdit;
            currentState.heading = heading;
            currentState.airlineCodeCount = airlineCodeCount;
            currentState.airlineCodes = airlineCodes;
            currentState.biasX.Meters = biasX.Meters;
            currentState.biasZ.Meters = biasZ.Meters;
            currentState.index = index;
            currentState.number = number;
            currentState.parkingName = parkingName;
            currentState.parkingType = parkingType;
            currentState.pushback = pushback;
            currentState.radius.Meters = radius.Meters;
            currentState.teeOffset1 = TeeOffset1;
            currentState.teeOffset2 = TeeOffset2;
            currentState.teeOffset3 = TeeOffset3;
            currentState.teeOffset4 = TeeOffset4;
            SaveCommonItems(currentState);
        }


        /// <summary>
        /// Exact reverse of SaveState, field by field; any field added to one method has to be
        /// added to the other, or undo and redo will not carry it.
        /// </summary>
        public override void RestoreState()
        {
            w.Meters = currentState.w.Meters;
            latitude.Decimal = currentState.latitude.Decimal;
            longitude.Decimal = currentState.longitude.Decimal;
            ManualLocationEdit = currentState.ManualLocationEdit;
            heading = currentState.heading;
            airlineCodeCount = currentState.airlineCodeCount;
            airlineCodes = currentState.airlineCodes;
            biasX.Meters = currentState.biasX.Meters;
            biasZ.Meters = currentState.biasZ.Meters;
            index = currentState.index;
            number = currentState.number;
            parkingName = currentState.parkingName;
            parkingType = currentState.parkingType;
            pushback = currentState.pushback;
            radius.Meters = currentState.radius.Meters;
            teeOffset1 = currentState.TeeOffset1;
            teeOffset2 = currentState.TeeOffset2;
            teeOffset3 = currentState.TeeOffset3;
            teeOffset4 = currentState.TeeOffset4;
            RestoreCommonItems(currentState);
        }


        #region Property views

        /// <summary>
        /// The view name is matched without regard to case, so "lister" and "Lister" build the same
        /// view; any other name leaves the views untouched.
        /// </summary>
        public override void GenerateView(string viewName)
        {
            switch (viewName.ToUpper())
            {
                case "LISTER":
                    GenerateListerView();
                    break;

                case "MULTIEDIT":
                    GenerateMultiEditView();
                    break;

                default:
                    break;
            }
        }


        /// <summary>
        /// Rebuilds the MultiEdit view from scratch. Properties are cleared first so that a second
        /// call does not add duplicates, and the view is linked back to this spot so later edits
        /// reach it.
        /// </summary>
        private void GenerateMultiEditView()
        {
            FSPropertiesView View = GetView("MultiEdit");
            View.Properties.Clear();
            View.SceneryObject = this;

            string viewItem = "Comment";
            View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(viewItem));
            View[viewItem] = Comment;

            viewItem = "ULock";
            View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(viewItem));
            // Converts between the two lock enums by member name; Enum.Parse throws
            // ArgumentException if LockStatusNU has no member with the same name.
            View[viewItem] = (Enumerations.LockStatusNU)Enum.Parse(typeof(Enumerations.LockStatusNU), LockStatus.ToString());

            viewItem = "Heading";
            View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(viewItem));
            // The heading is shown rounded to one decimal here, while the Lister view shows it
            // unrounded.
            View[viewItem] = Math.Round(Heading, 1);

            // Altitude appears only when FSEnvironment.AirportIsSloped is set; Code writes the alt
            // attribute under the same condition.
            if (FSEnvironment.AirportIsSloped)
            {
                viewItem = "Altitude";
                View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(viewItem));
                View[viewItem] = Altitude;
            }

            // Environments with FsxBased set edit the type with ParkingType; the others use
            // ParkingType9, filled by name, so Enum.Parse throws if the current type has no
            // ParkingType9 member with that name.
            if (FSEnvironment.FsxBased)
            {
                viewItem = "GateType";
                View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(viewItem));
                View[viewItem] = ParkingType;
            } else
            {
                viewItem = "GateType9";
                View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(viewItem));
                View[viewItem] = (Enumerations.ParkingType9)Enum.Parse(typeof(Enumerations.ParkingType9), ParkingType.ToString());
            }

            viewItem = "GateName";
            View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(viewItem));
            View[viewItem] = ParkingName;

            viewItem = "ParkingRadius";
            View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(viewItem));
            // Radius is stored in meters; it is multiplied by FeetPerMeter for display when
            // parking units are feet and rounded to two decimals, and the setter divides by the
            // same factor when the value comes back.
            double Conversion = Radius;
            if (Common.DefinedUnits.Parking == Enumerations.ParkingUnits.Feet)
            {
                Conversion = Conversion * FSConvert.FeetPerMeter;
            }
            View[viewItem] = Math.Round(Conversion, 2);

            viewItem = "Airlines";
            View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(viewItem));
            View[viewItem] = AirlineCodes;

            // Tee offsets appear only when FsxBased is set, matching the attributes Code writes.
            // They are added in the order 1, 3, 2, 4 and are converted from meters to feet when
            // dimension units are feet.
            if (FSEnvironment.FsxBased)
            {
                viewItem = "TOffset1";
                View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(viewItem));
                float OffsetConversion = TeeOffset1;
                if (Common.DefinedUnits.Dimension == Enumerations.DimensionUnits.Feet)
                {
                    OffsetConversion = OffsetConversion * (float)FSConvert.FeetPerMeter;
                }
                View[viewItem] = OffsetConversion;

                viewItem = "TOffset3";
                View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(viewItem));
                OffsetConversion = TeeOffset3;
                if (Common.DefinedUnits.Dimension == Enumerations.DimensionUnits.Feet)
                {
                    OffsetConversion = OffsetConversion * (float)FSConvert.FeetPerMeter;
                }
                View[viewItem] = OffsetConversion;

                viewItem = "TOffset2";
                View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(viewItem));
                OffsetConversion = TeeOffset2;
                if (Common.DefinedUnits.Dimension == Enumerations.DimensionUnits.Feet)
                {
                    OffsetConversion = OffsetConversion * (float)FSConvert.FeetPerMeter;
                }
                View[viewItem] = OffsetConversion;

                viewItem = "TOffset4";
                View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(viewItem));
                OffsetConversion = TeeOffset4;
                if (Common.DefinedUnits.Dimension == Enumerations.DimensionUnits.Feet)
                {
                    OffsetConversion = OffsetConversion * (float)FSConvert.FeetPerMeter;
                }
                View[viewItem] = OffsetConversion;
            }
        }


        /// <summary>
        /// Builds the read-only list row for this spot from scratch, the same way the MultiEdit
        /// view is built, and includes fields that view does not edit, such as number, index and
        /// lock status.
        /// </summary>
        private void GenerateListerView()
        {
            FSPropertiesView View = GetView("Lister");
            View.Properties.Clear();
            View.SceneryObject = this;

            string viewItem = "GateType";
            View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(viewItem));
            View[viewItem] = ParkingType;

            viewItem = "GateName";
            View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(viewItem));
            View[viewItem] = ParkingName;

            viewItem = "ParkingNumber";
            View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(viewItem));
            View[viewItem] = Number;

            viewItem = "Index";
            View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(viewItem));
            View[viewItem] = Index;

            viewItem = "ParkingRadius";
            View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(viewItem));
            double Conversion = Radius;
            if (Common.DefinedUnits.Parking == Enumerations.ParkingUnits.Feet)
            {
                Conversion = Conversion * FSConvert.FeetPerMeter;
            }
            View[viewItem] = Math.Round(Conversion, 2);

            viewItem = "Heading";
            View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(viewItem));
            View[viewItem] = Heading;

            if (FSEnvironment.AirportIsSloped)
            {
                viewItem = "Altitude";
                View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(viewItem));
                View[viewItem] = Altitude;
            }

            viewItem = "Airlines";
            View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(viewItem));
            View[viewItem] = AirlineCodes;

            if (FSEnvironment.FsxBased)
            {
                viewItem = "JetwaysYN";
                View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(viewItem));
                // Shows Yes when this spot has any child items and No when it has none, and
                // appears only when FsxBased is set.
                View["JetwaysYN"] = (Items.Count > 0).YesNo();
            }

            viewItem = "LockStatus";
            View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(viewItem));
            View[viewItem] = LockStatus;

            viewItem = "Comment";
            View.AddProperty(FSPropertySpecDictionary.GetPropertySpec(viewItem));
            View[viewItem] = Comment;
        }


        /// <summary>
        /// Supplies current values to the MultiEdit grid when it reads them back, after the base
        /// class has handled shared properties.
        /// </summary>
        protected override void ProcessOnMultiEditGetValue(object sender, PropertyBagLib.PropertySpecEventArgs e)
        {
            base.ProcessOnMultiEditGetValue(sender, e);

            switch (e.Property.Name)
            {
                case "ParkingRadius":
                    // Unlike GenerateMultiEditView, this path returns the converted radius without
                    // rounding it to two decimals.
                    double Convert = Radius;
                    if (Common.DefinedUnits.Parking == Enumerations.ParkingUnits.Feet)
                    {
                        Convert = Convert * FSConvert.FeetPerMeter;
                    }
                    e.Value = Convert;
                    break;

                case "Altitude":
                    // Inside this getter handler, Altitude is read into e.Value so the view shows
                    // the spot's current altitude.
                    e.Value = Altitude;
                    break;
            }
        }


        /// <summary>
        /// Applies a value edited in the MultiEdit grid, after the base class has handled shared
        /// properties; names not listed here are ignored.
        /// </summary>
        protected override void ProcessOnMultiEditSetValue(object sender, PropertyBagLib.PropertySpecEventArgs e)
        {
            base.ProcessOnMultiEditSetValue(sender, e);

            switch (e.Property.Name)
            {
                case "Comment":
                    Comment = (string)e.Value;
                    break;

                case "ULock":
                    Enumerations.LockStatusNU LockResult = (Enumerations.LockStatusNU)e.Value;
                    LockStatus = (Enumerations.LockStatus)Enum.Parse(typeof(Enumerations.LockStatus), LockResult.ToString());
                    break;

                case "Heading":
                    Heading = (double)e.Value;
                    break;

                case "GateType":
                    ParkingType = (Enumerations.ParkingType)e.Value;
                    // Choosing a type resets the radius from FSGlobal.ParkingRadiusDictionary,
                    // keyed by the upper-case type name, so any radius entered earlier is
                    // replaced.
                    Radius = FSGlobal.ParkingRadiusDictionary[ParkingType.ToString().ToUpper()];
                    break;

                case "GateType9":
                    // Goes from ParkingType9 to ParkingType by member name, the reverse of the
                    // display conversion, then resets the radius from the same dictionary.
                    string GateType9 = ((Enumerations.ParkingType9)e.Value).ToString();
                    ParkingType = (Enumerations.ParkingType)Enum.Parse(typeof(Enumerations.ParkingType), GateType9);
                    Radius = FSGlobal.ParkingRadiusDictionary[ParkingType.ToString().ToUpper()];
                    break;

                case "GateName":
                    ParkingName = (Enumerations.ParkingName)e.Value;
                    break;

                case "ParkingRadius":
                    // Inverse of the display conversion: a value entered in feet is divided by
                    // FeetPerMeter, so the stored radius is always in meters.
                    double NewRadiusMeters = (double)e.Value;
                    if (Common.DefinedUnits.Parking == Enumerations.ParkingUnits.Feet)
                    {
                        NewRadiusMeters = NewRadiusMeters / FSConvert.FeetPerMeter;
                    }
                    Radius = NewRadiusMeters;
                    break;

                case "Airlines":
                    AirlineCodes = (string)e.Value;
                    break;

                case "TOffset1":
                    // Same feet-to-meters handling as the radius, done in float arithmetic; the
                    // other three offsets repeat it.
                    float TOffset1Meters = (float)e.Value;
                    if (Common.DefinedUnits.Dimension == Enumerations.DimensionUnits.Feet)
                    {
                        TOffset1Meters = TOffset1Meters / (float)FSConvert.FeetPerMeter;
                    }
                    TeeOffset1 = TOffset1Meters;
                    break;

                case "TOffset2":
                    float TOffset2Meters = (float)e.Value;
                    if (Common.DefinedUnits.Dimension == Enumerations.DimensionUnits.Feet)
                    {
                        TOffset2Meters = TOffset2Meters / (float)FSConvert.FeetPerMeter;
                    }
                    TeeOffset2 = TOffset2Meters;
                    break;

                case "TOffset3":
                    float TOffset3Meters = (float)e.Value;
                    if (Common.DefinedUnits.Dimension == Enumerations.DimensionUnits.Feet)
                    {
                        TOffset3Meters = TOffset3Meters / (float)FSConvert.FeetPerMeter;
                    }
                    TeeOffset3 = TOffset3Meters;
                    break;

                case "TOffset4":
                    float TOffset4Meters = (float)e.Value;
                    if (Common.DefinedUnits.Dimension == Enumerations.DimensionUnits.Feet)
                    {
                        TOffset4Meters = TOffset4Meters / (float)FSConvert.FeetPerMeter;
                    }
                    TeeOffset4 = TOffset4Meters;
                    break;

                default:
                    break;

            }
        }
        #endregion //Property views


        #region Represent (Compile to XML)
        /// <summary>
        /// Writes the spot as one TaxiwayParking XML element. Which attributes appear depends on
        /// the FSEnvironment flags and on whether the spot has a geographic position.
        /// </summary>
        public override string Code(SceneryFile.FileType fileType)
        {
            // Objects marked to skip produce an empty string instead of an element.
            if (skipCompile)
            {
                return string.Empty;
            }
            XmlCode code = new XmlCode(false);
            code.OpenElement("TaxiwayParking");
                code.Attribute("index", index, false);
                // A position of exactly 0.0 latitude and 0.0 longitude is taken to mean no
                // geographic position, so biasX and biasZ in meters are written instead of lat and
                // lon.
                if (latitude.Decimal == 0.0 && longitude.Decimal == 0.0)
                {
                    code.Attribute("biasX", biasX.Meters, false);
                    code.Attribute("biasZ", biasZ.Meters, false);
                }
                else
                {
                    code.Attribute("lat", latitude.Decimal, false);
                    code.Attribute("lon", longitude.Decimal, false);
                }
                if (FSEnvironment.AirportIsSloped)
                {
                    code.Attribute("alt", w.Value, FSAltitude.Format, false);
                }
                code.Attribute("heading", heading, false);
                code.Attribute("radius", radius.Value, FSParkingRadius.Format, false);
                // With FsxBased set the type is written unchanged. Otherwise FUEL and VEHICLE are
                // written as RAMP_GA_SMALL and every other type keeps its own name.
                if (FSEnvironment.FsxBased)
                {
                    code.Attribute("type", parkingType.ToString(), false);
                } else
                {
                    if (parkingType != Enumerations.ParkingType.FUEL && parkingType != Enumerations.ParkingType.VEHICLE)
                    {
                        code.Attribute("type", parkingType.ToString(), false);
                    } else
                    {
                        code.Attribute("type", Enumerations.ParkingType.RAMP_GA_SMALL.ToString(), false);
                    }
                }
                code.Attribute("name", parkingName.ToString(), false);
                code.Attribute("number", number, false);
                code.Attribute("airlineCodes", AirlineCodes, true);
                // The four tee offsets are written only with FsxBased set, straight from the
                // stored meter values.
                if (FSEnvironment.FsxBased)
                {
                    code.Attribute("teeOffset1", teeOffset1, true);
                    code.Attribute("teeOffset2", teeOffset2, true);
                    code.Attribute("teeOffset3", teeOffset3, true);
                    code.Attribute("teeOffset4", teeOffset4, true);
                }

                code.CloseElement("pushBack", pushback.ToString());

            return code.Output;
        }
        #endregion //Represent



        #region Decompile
        /// <summary>
        /// Reads a raw parking record. The layout is a packed 32-bit header word, then a float
        /// radius at byte 4 and a float heading at byte 8, then optional tee offsets, longitude,
        /// latitude, an optional altitude, and one 4-byte airline code for each count in the
        /// header.
        /// </summary>
        public override void Decompile(byte[] rawData)
        {
            // The base version runs first, before any field of this spot is read from the bytes.
            base.Decompile(rawData);

            // Extract elements in packed 32-bit integer
            int packedData = BitConverter.ToInt32(rawData, 0);

            // Unpack: name = PARKING_NAME, 6 bits = name, 0 - 5
            int unpack = (int)BitMath.Unpack(packedData, 0, 5);

            // This is a patch for OneStopScenery processing, which occasionally generates erroneous taxiway parking values
            if (unpack < 0) unpack += 64;

            // The adjustment just above adds 64 to a negative name value, moving it into the 6-bit
            // range, so that -1 becomes 63 before it is cast to ParkingName.
            parkingName = (Enumerations.ParkingName)unpack;

            // Unpack: name = PUSHBACK, 2 bits, 6 - 7
            pushback = (Enumerations.ParkingPushback)BitMath.Unpack(packedData, 6, 7);

            // Unpack: name = TYPE, 4 bits, 8 - 11
            parkingType = (Enumerations.ParkingType)BitMath.Unpack(packedData, 8, 11);

            // Unpack: name = how is this number used??, 12 bits, 12 -23
            int wordValue = (int)BitMath.Unpack(packedData, 12, 23);

            // Two attributes, number used to provide "unique" name to Parking
            number = (packedData & 0xFFF000) >> 12;
            // The " ####" format puts a space in front of the number and shows no digits for zero:
            // number 58 gives the type name followed by " 58", and number 0 gives the type name
            // followed by a single space.
            name = parkingType.ToString() + number.ToString(" ####");

            // Unpack: name = AIRLINE_CODE_COUNT, 8 bits, 24 - 31
            airlineCodeCount = (int)BitMath.Unpack(packedData, 24, 31);

            // Specified to 1decimal, this is actually saved as a float
            radius.Meters = BitConverter.ToSingle(rawData, 4);

            // Parking heading (0.0 - 359.9)
            heading = BitConverter.ToSingle(rawData, 8);


            // Correct a possible error in BGL handling ...

            if (parkingType == Enumerations.ParkingType.NONE)
            {
                // A type of NONE is replaced by RAMP_GA, and a name of NONE by PARKING below. Both
                // replacements happen after name was built, so name may still show NONE.
                parkingType = Enumerations.ParkingType.RAMP_GA;
            }

            if (parkingName == Enumerations.ParkingName.NONE)
            {
                parkingName = Enumerations.ParkingName.PARKING;
            }

            // Each entry records a field's byte offset, data kind and, for the packed header, its
            // first and last bit, together with the value as text.
            AddBglProperty("name", 0, Enumerations.DataType.PackedDWord, 0, 5, parkingName.ToString() );
            AddBglProperty("pushBack", 0, Enumerations.DataType.PackedDWord, 6, 7, pushback.ToString() );
            AddBglProperty("type", 0, Enumerations.DataType.PackedDWord, 8, 11, parkingType.ToString() );
            AddBglProperty("number", 0, Enumerations.DataType.PackedDWord, 12, 23, number.ToString() );
            AddBglProperty("airlineCodeCount", 0, Enumerations.DataType.PackedDWord, 24, 31, airlineCodeCount.ToString() );
            AddBglProperty("radius", 4, Enumerations.DataType.Float, radius.Meters.ToString() + "M" );
            AddBglProperty("heading", 8, Enumerations.DataType.Float, FSFormat.Angle(heading) );

            // At this point, we finished processing the first 12 bytes in each TaxiwayParking record.
            // If the record is for an FS9 static file, those are the only 12 bytes in the record.
            // If the record is for an FSX static file, there is more data in this record, so we'll 
            // decompile the record down to the airline code level.

            fsVersion = "FS9";
            // Reading continues at byte 12, right after the heading, unless a longer layout is
            // found below.
            int nextByte = 12;
            // The length left after the airline codes tells which layout this is. For example, a
            // 48-byte record with 3 codes leaves 48 - 12 = 36, which selects the tee-offset
            // layout. Records with no tee offsets and no altitude leave 20: 12 header bytes plus 8
            // position bytes.
            int recordFragmentLength = rawData.Length - (airlineCodeCount * 4);

            // In the 36-byte layout, four float tee offsets fill bytes 12 to 27, so the position
            // starts at byte 28.
            if (recordFragmentLength == 36)
            {
                // FSX has a special formatting causing 4 bytes to be added between one of the parking parameters and
                // the spot in the TaxiParking record where the string of airline codes should start.
                fsVersion = "FSX";
                teeOffset1 = BitConverter.ToSingle(rawData, 12);
                teeOffset2 = BitConverter.ToSingle(rawData, 16);
                teeOffset3 = BitConverter.ToSingle(rawData, 20);
                teeOffset4 = BitConverter.ToSingle(rawData, 24);
                AddBglProperty("teeOffset1", 12, Enumerations.DataType.Float, teeOffset1.ToString() );
                AddBglProperty("teeOffset2", 16, Enumerations.DataType.Float, teeOffset2.ToString() );
                AddBglProperty("teeOffset3", 20, Enumerations.DataType.Float, teeOffset3.ToString() );
                AddBglProperty("teeOffset4", 24, Enumerations.DataType.Float, teeOffset4.ToString() );
                nextByte = 28;
            }
            else if (recordFragmentLength == 40)
            {
                // The 40-byte layout has the same tee offsets, plus a 4-byte altitude after
                // latitude.
                fsVersion = "P35";
                teeOffset1 = BitConverter.ToSingle(rawData, 12);
                teeOffset2 = BitConverter.ToSingle(rawData, 16);
                teeOffset3 = BitConverter.ToSingle(rawData, 20);
                teeOffset4 = BitConverter.ToSingle(rawData, 24);
                AddBglProperty("teeOffset1", 12, Enumerations.DataType.Float, teeOffset1.ToString() );
                AddBglProperty("teeOffset2", 16, Enumerations.DataType.Float, teeOffset2.ToString() );
                AddBglProperty("teeOffset3", 20, Enumerations.DataType.Float, teeOffset3.ToString() );
                AddBglProperty("teeOffset4", 24, Enumerations.DataType.Float, teeOffset4.ToString() );
                nextByte = 28;
            }

            // LATITUDE & LONGITUDE
            longitude.Bgl = BitConverter.ToInt32(rawData, nextByte);
            // Longitude comes first in the record and latitude in the next 4 bytes, the reverse of
            // the usual order.
            latitude.Bgl = BitConverter.ToInt32(rawData, nextByte + 4);
            AddBglProperty("longitude", nextByte, Enumerations.DataType.DWord, longitude.DDM );
            AddBglProperty("latitude", nextByte + 4, Enumerations.DataType.DWord, latitude.DDM );

            // The altitude is read only for the 40-byte layout, at the 4 bytes after latitude.
            if (fsVersion == "P35")
            {
                // ALTITUDE
                w.Bgl = BitConverter.ToInt32(rawData, nextByte + 8);
                AddBglProperty("altitude", nextByte + 8, Enumerations.DataType.DWord, FSFormat.AltitudeFeet(w) );
            }

            // Moves past longitude and latitude, and past the altitude as well in the 40-byte
            // layout. The airline codes therefore start at byte 20, 36 or 40.
            nextByte = nextByte + 8;
            if (recordFragmentLength == 40) nextByte = nextByte + 4;

            // AIRLINE CODES
            if (airlineCodeCount > 0)
            {
                // Each airline code is 4 bytes taken as text, recorded as a property with a
                // three-digit counter, and appended to the list followed by ", ".
                for (int index = 0; index < airlineCodeCount; index++, nextByte = nextByte + 4)
                {
                    string airlineCode = FSConvert.Bytes2String(rawData, nextByte, 4);
                    AddBglProperty("airlineCode " + index.ToString("000"), nextByte, Enumerations.DataType.DWord,
                        airlineCode);
                    airlineCodes = airlineCodes + airlineCode + ", ";
                }
                // Drops the trailing ", " left by the loop, so two codes read as "AA" and "BB" end
                // as "AA, BB"; a count of zero skips all of this and keeps the list as it was.
                airlineCodes = airlineCodes.Substring(0, (airlineCodes.Length - 2));
            }
        }
        #endregion //Decompile


        #region Validation

        /// <summary>
        /// Returns an <see cref="IssueHandling.Validators.IObjectValidator"/> object, that can assess issues with a specific scenery
        /// object
        /// </summary>
        /// <returns></returns>
        public override IssueHandling.Validators.IObjectValidator Validator()
        {
            // The validator receives the current values, including how many child items this spot
            // has, so it sees this moment's state and not later edits.
            return new IssueHandling.Validators.ParkingValidator(this, Type, AirlineCodes, this.Items.Count, Index, parkingName.ToString(),
                this.ParkingType.ToString(), this.Number, this.Heading);
        }


        /// <summary>
        /// Fixes or otherwise modifies selected errors.
        /// </summary>
        /// <param name="issue"></param>
        public override void FixIssue(FSIssue issue)
        {
            // Issues that belong to another scenery element are ignored.
            if (issue.SceneryElement != this)
            {
                return;
            }
            switch (issue.Index)
            {
                // Removes this spot from its parent's item list when it is there, and marks the
                // issue resolved either way.
                case Enumerations.FSIssueIndex.OrphanParking:
                    // remove from parent array
                    if (issue.SceneryElement.Parent.Items.Contains(this))
                    {
                        issue.SceneryElement.Parent.Items.Remove(issue.SceneryElement);
                    }
                    issue.Status = IssueStatus.Fixed;
                    break;
                case Enumerations.FSIssueIndex.Fs9TooManyAirlineCodes:
                    // Empties the list through the setter, which stores an empty string.
                    AirlineCodes = string.Empty;
                    issue.Status = IssueStatus.Fixed;
                    break;
                case Enumerations.FSIssueIndex.AirlineCodesCount:
                    // Splitting "AA, BB" on commas gives "AA" and " BB". Each += goes through the
                    // setter, so "AA" + " BB" becomes "AA BB", and the setter turns the space into
                    // a delimiter to store "AA, BB". The loop takes the first 50 pieces.
                    string[] fixCodes = this.airlineCodes.Split(',');
                    this.AirlineCodes = string.Empty;
                    for (int i = 0; i < 50; i++)
                    {
                        this.AirlineCodes += fixCodes[i];
                    }
                    if (this.AirlineCodes.EndsWith(","))
                    {
                        this.AirlineCodes = this.AirlineCodes.Substring(0, this.AirlineCodes.Length - 1);
                    }
                    issue.Status = IssueStatus.Fixed;
                    break;
                // These two cases change the value but leave issue.Status as it was.
                case Enumerations.FSIssueIndex.HeadingOutOfRange:
                    Heading = FSMath.BoxBearing(Heading);
                    break;
                case Enumerations.FSIssueIndex.ParkingTypeInvalid:
                    ParkingType = Enumerations.ParkingType.RAMP_GA;
                    break;
                default:
                    break;
            }
        }

        #endregion //Validation


        /// <summary>
        /// Creates full parking name (e.g. Gate US_234) from the PARKING_NAME enum, the PARKING_TYPE enum, and
        /// the number.
        /// </summary>
        public void CreateFullName()
        {
            // Joins the parking name, the type and the number with no separator, using the enum
            // member names. Changes made later through the ParkingName, ParkingType or Number
            // setters do not show up until this runs again.
            fullName = string.Format("{0}{1}{2}", ParkingName, parkingType, Number);
        }

        public string FullName()
        {
            return fullName;
        }

        /// <summary>
        /// Returns the layout tag set by the parser, or null for a spot built without raw data.
        /// </summary>
        public string FSVersion
        {
            get
            {
                return fsVersion;
            }
        }

        public int Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
            }
        }

        public string AirlineCodes
        {
            get
            {
                return airlineCodes;
            }
            set
            {
                // SDE is using spaces for the delimiter, while Soundscape Maker is using commas. I am using
                // a comma in this editor.
                string clean = value.Replace(' ', ',');
                // Check for malformed codes list (spropper delimiters, extra delimiters)
                string[] partition = clean.Split(',');
                string checkedList = string.Empty;
                for (int index = 0; index < partition.Length; index++)
                {
                    if (partition[index] != string.Empty)
                    {
                        if (checkedList != string.Empty)
                        {
                            checkedList = checkedList + ", ";
                        }
                        checkedList = checkedList + partition[index];
                    }
                }
                airlineCodes = checkedList;
            }
        }

        public float TeeOffset1
        {
            get
            {
                return teeOffset1;
            }
            set
            {
                teeOffset1 = value;
            }
        }


        public float TeeOffset2
        {
            get
            {
                return teeOffset2;
            }
            set
            {
                teeOffset2 = value;
            }
        }


        public float TeeOffset3
        {
            get
            {
                return teeOffset3;
            }
            set
            {
                teeOffset3 = value;
            }
        }


        public float TeeOffset4
        {
            get
            {
                return teeOffset4;
            }
            set
            {
                teeOffset4 = value;
            }
        }


        #region Define SDE Property display values

        /// <summary>
        /// Read and written through the dimension's Value. Code writes the meter value of biasX and
        /// biasZ only when latitude and longitude are both zero.
        /// </summary>
        [Category("Location")]
        public double BiasX
        {
            get
            {
                return biasX.Value;
            }
            set
            {
                biasX.Value = value;
            }
        }


        [Category("Location")]
        [DisplayName("BiasY [P5]")]
        public double BiasY
        {
            get
            {
                return biasY.Value;
            }
            set
            {
                biasY.Value = value;
            }
        }


        [Category("Location")]
        public double BiasZ
        {
            get
            {
                return biasZ.Value;
            }
            set
            {
                biasZ.Value = value;
            }
        }


        public Enumerations.ParkingName ParkingName
        {
            get
            {
                return parkingName;
            }
            set
            {
                parkingName = value;
            }
        }


        public Enumerations.ParkingPushback Pushback
        {
            get
            {
                return pushback;
            }
            set
            {
                pushback = value;
            }
        }


        public Enumerations.ParkingType ParkingType
        {
            get
            {
                return parkingType;
            }
            set
            {
                parkingType = value;
            }
        }

        /// <summary>
        /// Code writes this number, and CreateFullName and the validator read it, so changing it
        /// alters the spot's output and its full name.
        /// </summary>
        public int Number
        {
            get
            {
                return number;
            }
            set
            {
                number = value;
            }
        }


        /// <summary>
        /// Distance in meters
        /// </summary>
        public double Radius
        {
            get
            {
                return radius.Meters;
            }
            // The value is taken as meters with no conversion; the MultiEdit setter converts feet
            // before calling this.
            set
            {
                radius.Meters = value;
            }
        }


        /// <summary>
        /// Latitude and longitude are exchanged as text through their Value members. Their Decimal
        /// forms are what Code reads to choose between lat/lon and bias output.
        /// </summary>
        [Category("Location")]
        public string Latitude
        {
            get
            {
                return latitude.Value;
            }
            set
            {
                latitude.Value = value;
            }
        }


        [Category("Location")]
        public string Longitude
        {
            get
            {
                return longitude.Value;
            }
            set
            {
                longitude.Value = value;
            }
        }


        /// <summary>
        /// The altitude is kept in w, the same field the 40-byte layout fills and Code writes as
        /// alt on sloped airports.
        /// </summary>
        [Category("Location")]
        [DisplayName("Altitude [P5]")]
        public double Altitude
        {
            get
            {
                return w.Value;
            }
            set
            {
                w.Value = value;
            }
        }

        #endregion //Define SDE Property display values


    }
}
