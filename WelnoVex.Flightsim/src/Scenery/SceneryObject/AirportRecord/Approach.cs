using System;
using System.ComponentModel;
using ProtoBuf;
using PropertyBagLib;

using WelnoVex.General;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.IssueHandling.Validators;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
	[Serializable()]
    [ProtoContract]
    public class Approach : SceneryBase
    {
        /// <summary>
        /// Protobuf tag numbers on these fields must stay the same, or data already stored with
        /// them no longer maps back to the right field.
        /// </summary>
        [ProtoMember(1)]
        private readonly FSIdent fixIdent            = new FSIdent(true);

        [ProtoMember(2)]
        private readonly FSRegion fixRegion          = new FSRegion();

        [ProtoMember(3)]
        private readonly FSIdent airportICAO        = new FSIdent(false);

        [ProtoMember(4)]
        private RunwayNumber runwayNumber;

        [ProtoMember(5)]
        private ApproachType approachType;

        [ProtoMember(6)]
        private char suffix                         = ' ';

        [ProtoMember(7)]
        private RunwayDesignator runwayDesignator;

        [ProtoMember(8)]
        private bool gpsOverlay;

        /// <summary>
        /// The three counts are copied from the record header and are not updated when children are
        /// added to or removed from items.
        /// </summary>
        [ProtoMember(9)]
        private int transitionCount;

        [ProtoMember(10)]
        private int approachLegCount;

        [ProtoMember(11)]
        private int missedApproachLegCount;

        private readonly Flags flags = new Flags();

        [ProtoMember(12)]
        private FixType fixType;

        [ProtoMember(13)]
        private FSAltitude approachAltitude         = new FSAltitude();

        [ProtoMember(14)]
        private FSAltitude missedAltitude           = new FSAltitude();

        [ProtoMember(15)]
        public double RunwayHeading                 { get; set; }

        public Approach
        ( 
            string              objectName
          , byte[]              rawData
          , int                 offset
          , SceneryBase         parent
        )
        {
            this.parent         = parent;
            this.offset         = offset;

            constructor(objectName);

            // A raw array of one byte or none skips decoding, so the object keeps its default
            // field values.
            if (rawData.Length > 1) {
                Decompile(rawData);
            }
        }

        public Approach()
        {
            constructor(String.Empty);
        }

        private void constructor(string objectName)
        {
            type            = SceneryObjectType.Approach;
            name            = objectName != String.Empty ? objectName : type.ToString();
            compiler        = SceneryFile.FSCompiler.BGLComp;
            isSortable      = false;
        }

        public override void GenerateView(string viewName)
        {
            // The view name is matched without regard to case, and any name other than LISTER is
            // ignored.
            switch (viewName.ToUpper())
            {
                case "LISTER"           : GenerateListerView();             break;
            }
        }

        private void GenerateListerView()
        {
            FSPropertiesView view   = GetView("Lister");
            view.Properties.Clear();

            view.SceneryObject                              = this;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("ApproachType"));
            view["ApproachType"]                            = ApproachType;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("ApproachSuffix"));
            // A suffix of '0' is shown as blank, while the default suffix ' ' is shown as a space.
            view["ApproachSuffix"]          = (Suffix == '0') ? String.Empty : Suffix.ToString();

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("ApproachRunwayID"));
            string runwayID                 = RunwayNumber.ToString();
            if (RunwayDesignator != RunwayDesignator.NONE) {
                // Only the designator's first letter is appended; for example the unshifted runway
                // text plus WATER gives a trailing "W", and NONE adds nothing.
                runwayID                    = runwayID + RunwayDesignator.ToString().Substring(0, 1);
            }
            view["ApproachRunwayID"]        = runwayID;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("FixType"));
            view["FixType"]                 = FixType;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("FixIdent"));
            view["FixIdent"]                = FixIdent;
        }

        public override IObjectValidator Validator()
        {
            // The validator gets the two altitudes as separate values alongside the object itself.
            return new WelnoVex.Flightsim.IssueHandling.Validators.ApproachValidator
            (
                this,
                SceneryObjectType.Approach,
                ApproachAltitude, 
                MissedAltitude
            );
        }

        public override string Code(SceneryFile.FileType fileType)
        {
            // A skipped object produces no XML at all, so its legs and transitions are left out as
            // well.
            if (skipCompile) {
                return String.Empty;
            }

            XmlCode code                    = new XmlCode(false);
            XmlCode xmlLegs                 = new XmlCode(false);
            XmlCode xmlMissedApproachLegs   = new XmlCode(false);
            XmlCode xmlTransitions          = new XmlCode(false);

            code.OpenElement("Approach");
            code.Attribute("type",          approachType.ToString(), false);

            // Runway values below NORTH are numbered names whose first character is dropped, so
            // R00 is written as "00". For FS9 targets R00 is written as "0" instead.
            if (runwayNumber < RunwayNumber.NORTH) {
                if (FSEnvironment.TargetVersion == FSVersion.FS9 &&  runwayNumber == RunwayNumber.R00) {
                    code.Attribute("runway", "0", false);
                } else {
                    code.Attribute("runway", runwayNumber.ToString().Substring(1), false);
                }
            } else {
                code.Attribute("runway",        runwayNumber.ToString(), false);
            }

            code.Attribute("designator",        runwayDesignator.ToString(), false);
            code.Attribute("suffix",            suffix.ToString(), true);
            code.Attribute("gpsOverlay",        gpsOverlay, false);
            code.Attribute("fixType",           fixType.ToString(), false);
        	code.Attribute("fixRegion",         fixRegion.ID, false);
        	code.Attribute("fixIdent",          fixIdent.ID, false);
            code.Attribute("altitude",          approachAltitude.Value, FSAltitude.Format, false);
            code.Attribute("heading",           Heading, false);
            // CloseAttribute writes the last attribute and ends the opening tag, so any further
            // attribute calls would have to come before it.
            code.CloseAttribute("missedAltitude", missedAltitude.Value, FSAltitude.Format);

            // Each child is compiled once and its XML is sorted into a buffer by type. Children of
            // any other type are compiled but their output is dropped.
            foreach (SceneryBase record in items) {
                SceneryObjectType recordType = record.Type;
                string thisXML              = record.Code(fileType);

                if (recordType == SceneryObjectType.ApproachLeg) {
                    xmlLegs.Include(thisXML);
                } else if (recordType == SceneryObjectType.MissedApproachLeg) {
                    xmlMissedApproachLegs.Include(thisXML);
                } else if (recordType == SceneryObjectType.Transition) {
                    xmlTransitions.Include(thisXML);
                }
            }

            // A wrapper element is written only when at least one leg produced output, so an
            // approach with no legs gets no empty ApproachLegs element.
            if (xmlLegs.Output.Length > 0) {
                code.Include("<ApproachLegs>");
                code.Include(xmlLegs.Output);
                code.CloseElement("ApproachLegs");
            }

            if (xmlMissedApproachLegs.Output.Length > 0)
            {
                code.Include("<MissedApproachLegs>");
                code.Include(xmlMissedApproachLegs.Output);
                code.CloseElement("MissedApproachLegs");
            }

            // Transitions are written after the leg groups and are not wrapped in an element of
            // their own.
            code.Include(xmlTransitions.Output);

            code.CloseElement("Approach");

            return code.Output;            
        }

        public override void Decompile(byte[] rawData)
        {
            base.Decompile(rawData);

            // Header layout: bytes 2 to 5 give the record size, 6 the suffix, 7 the runway, and 8
            // a packed byte holding the type, designator and GPS overlay bit.
            recordSize                  = BitConverter.ToInt32(rawData, 2);
            suffix                      = (char)rawData[6];
            runwayNumber                = (RunwayNumber)rawData[7];

            int unpackData              = BitMath.Unpack(rawData[8], 0, 3);
            approachType                = ((ApproachType)unpackData);
            
            // The designator is unsigned (WATER is 4), so it is read through Bits2Int.
            unpackData                  = BitMath.Bits2Int(rawData[8], 4, 6);
            runwayDesignator            = ((RunwayDesignator)unpackData);

            gpsOverlay                  = flags.Get(rawData[8], 7);

            string designator           = runwayDesignator.ToString();
            if (designator == "NONE")
            {
                designator              = String.Empty;
            }
            // For example, runway R00 with designator NONE and type T gives "R00: T", because the
            // NONE text is replaced by an empty string.
            name                        = String.Format("{0}{1}: {2}", runwayNumber, designator, approachType);

            transitionCount             = rawData[9];
            approachLegCount            = rawData[10];
            missedApproachLegCount      = rawData[11];

            // Bytes 12 to 15 are read twice: their low bits give the fix type, and the whole value
            // is also handed to fixIdent.
            int fixFlags                = BitConverter.ToInt32(rawData, 12);
            uint unpackFixFlags         = BitMath.Unpack(fixFlags, 0, 4);
            fixType                     = (FixType)unpackFixFlags;

            fixIdent.Bgl                = BitConverter.ToUInt32(rawData, 12);
            // The same 32 bits at offset 16 are split, with the low bit range going to the fix
            // region and the upper range to the airport ident.
            fixRegion.Bgl               = (int)BitMath.Unpack(BitConverter.ToUInt32(rawData, 16), 0, 10);
            airportICAO.Bgl             = BitMath.Unpack(BitConverter.ToUInt32(rawData, 16), 11, 31);

            w.Meters                    = BitConverter.ToSingle(rawData, 20);
            approachAltitude.Meters     = BitConverter.ToSingle(rawData, 20);
            heading                     = BitConverter.ToSingle(rawData, 24);
            missedAltitude.Meters       = BitConverter.ToSingle(rawData, 28);

            // Sub-records start right after the 32-byte fixed header. Each begins with a 2-byte
            // code and a 4-byte size, and that size counts from the start of its own header.
            int localPointer            = 32;

            // The loop only ends when a handler moves the pointer forward. A code other than 44,
            // 45 or 46 is skipped by the size read from its header.
            while (localPointer < recordSize) 
            {
                int subRecordCode       = BitConverter.ToInt16(rawData, localPointer);
                int subRecordSize       = BitConverter.ToInt32(rawData, localPointer + 2);
                localPointer            = localPointer + 6;

                switch (subRecordCode)
                {
                    case 45:
                        localPointer    = analyzeApproachLegs(rawData, localPointer);
                        break;

                    case 46:
                        localPointer    = analyzeMissedApproachLegs(rawData, localPointer);
                        break;

                    case 44:
                        // Transitions get the pointer moved back to the header, so each transition
                        // record receives its own header and the pointer then moves on by the full
                        // subRecordSize.
                        localPointer    = analyzeTransitions(rawData, localPointer - 6, subRecordSize);
                        break;

                    default:
                        localPointer    = localPointer - 6 + subRecordSize;
                        break;
                }
            }
        }

        /// <summary>
        /// Cuts the full transition sub-record, header included, out of the raw data and returns
        /// the position just past it.
        /// </summary>
        private int analyzeTransitions(byte[] rawData, int localPointer, int subRecordSize)
        {
            SceneryBase record              = SceneryFile.ObjectFactory.New
            (
                SceneryObjectType.Transition,
                String.Empty,
                ByteArray.Get(rawData, localPointer, subRecordSize),
                offset + localPointer,
                this
            );

            items.Add(record);

            localPointer                    += subRecordSize;

            return localPointer;
        }

        /// <summary>
        /// Reads a 16-bit leg count and then takes fixed 44-byte slices, ignoring the sub-record
        /// size. For example, a count of 2 at position 38 creates legs at 40 and 84 and returns
        /// 128.
        /// </summary>
        private int analyzeMissedApproachLegs(byte[] rawData, int localPointer)
        {
            int legCount                    = BitConverter.ToInt16(rawData, localPointer);
            localPointer                    = localPointer + 2;
        
            for (int i = 0; i < legCount; i++)
            {
                SceneryBase record          = SceneryFile.ObjectFactory.New
                (
                    SceneryObjectType.MissedApproachLeg,
                    String.Empty,
                    ByteArray.Get(rawData, localPointer, 44),
                    offset + localPointer,
                    this
                );

                items.Add(record);

                localPointer                = localPointer + 44;
            }

            return localPointer;
        }

        /// <summary>
        /// Works the same way as the missed approach reader, but creates ApproachLeg children, so
        /// Code later places them under ApproachLegs.
        /// </summary>
        private int analyzeApproachLegs(byte[] rawData, int localPointer)
        {
            int legCount                    = BitConverter.ToInt16(rawData, localPointer);
            localPointer                    = localPointer + 2;
        
            for (int i = 0; i < legCount; i++) 
            {
                SceneryBase record           = SceneryFile.ObjectFactory.New
                (
                    SceneryObjectType.ApproachLeg,
                    String.Empty,
                    ByteArray.Get(rawData, localPointer, 44),
                    offset + localPointer,
                    this
                );

                items.Add(record);

                localPointer                = localPointer + 44;
            }

            return localPointer;
        }

        /// <summary>
        /// Approaches are kept out of the project tree.
        /// </summary>
        public override bool ShowInProjectTree()
        {
            return false;
        }

        /// <summary>
        /// Serialize
        /// </summary>
        /// <returns>A comma seperated string with the values: 
        /// 
        ///     Airport_ICAO, Approach Type, Runway, Runway Designator, Suffix, GPS Overlay,
        ///     Fix Type, Fix Region, Fix IDENT, Altitude, Heading, Missed Altitude
        /// </returns>
        public string Serialize()
        {
            string[] output = new string[12];

            // The cast throws InvalidCastException if the parent is not an Airport, and the call
            // fails if there is no parent.
            output[0]                       = ((Airport) Parent).ICAO;
            output[1]                       = approachType.ToString();
            output[2]                       = runwayNumber.ToString();
            output[3]                       = runwayDesignator.ToString();
            output[4]                       = suffix.ToString();
            output[5]                       = gpsOverlay.ToString();
            output[6]                       = fixType.ToString();
            output[7]                       = fixRegion.ID;
            output[8]                       = fixIdent.ID;
            // Both altitudes are given in feet and the heading is rounded down to whole degrees,
            // so 271.9 is written as 271.
            output[9]                       = w.Feet.ToString();
            output[10]                      = Math.Floor(heading).ToString();
            output[11]                      = missedAltitude.Feet.ToString();

            return String.Join(",", output);
        }

        /// <summary>
        /// Left empty, which fits isSortable being set to false in the constructor.
        /// </summary>
        public void Sort()
        {
        }

       #region Accessors

        [DisplayName("Approach Type")]
        public ApproachType ApproachType
        {
            get { return approachType; }
            set { approachType = value; }
        }

        [DisplayName("Rwy Number")]
        public RunwayNumber RunwayNumber
        {
            get { return runwayNumber; }
            set { runwayNumber = value; }
        }

        [DisplayName("Rwy Designator")]
        public RunwayDesignator RunwayDesignator
        {
            get { return runwayDesignator; }
            set { runwayDesignator = value; }
        }

        [DisplayName("Suffix")]
        public char Suffix
        {
            get { return suffix; }
            set { suffix = value; }
        }

        [DisplayName("GPS Overlay")]
        public bool GpsOverlay
        {
            get { return gpsOverlay; }
            set { gpsOverlay = value; }
        }

        [DisplayName("Fix Type")]
        public FixType FixType
        {

            get { return fixType; }
            set { fixType = value; }
        }

        [DisplayName("Fix Region")]
        public string Region
        {
            get { return fixRegion.ID; }
            set { fixRegion.ID = value; }
        }

        [DisplayName("Fix Ident")]
        public string FixIdent
        {
            get { return fixIdent.ID; }
            set { fixIdent.ID = value; }
        }

        [DisplayName("Altitude")]
        public double ApproachAltitude
        {
            get { return approachAltitude.Value; }
            set { approachAltitude.Value = value; }
        }

        [DisplayName("Heading")]
        public double Heading
        {
            // The stored heading is returned rounded to six decimals; the setter stores the value
            // unrounded.
            get { return Math.Round(heading, 6); }
            set { heading = value; }
        }

        public MAPTurnDirection MapTurnDirection
        {
            get 
            {
                // A heading within the 0.09 tolerance of RunwayHeading counts as straight ahead.
                // Otherwise a larger heading reads as LEFT and a smaller one as RIGHT, with no
                // allowance for wrap at north.
                if (FSMath.CourseInBounds(Heading, RunwayHeading, 0.09f))
                {
                    return MAPTurnDirection.NOT_SET;
                }
                return (Heading > RunwayHeading) ?  MAPTurnDirection.LEFT : MAPTurnDirection.RIGHT;                
            }
            set
            {
                switch(value)
                {
                    case MAPTurnDirection.LEFT:
                        // The 0.2 offset lies outside the getter's 0.09 tolerance. For example,
                        // with RunwayHeading 90, LEFT stores 90.2, which the getter then reads
                        // back as LEFT.
                        Heading = FSMath.BoxBearing(RunwayHeading + 0.2f);
                        break;
                    case MAPTurnDirection.RIGHT:
                        Heading = FSMath.BoxBearing(RunwayHeading - 0.2f);
                        break;
                    case MAPTurnDirection.NOT_SET:
                        Heading = RunwayHeading;
                        break;
                }
            }
        }

        [DisplayName("Missed Alt")]
        public double MissedAltitude 
        { 
            get { return missedAltitude.Value; }
            set { missedAltitude.Value = value; }
        }

        public string AirportID
        {
            get {return airportICAO.ID;}
        }

        public double Altitude
        {
            get { return w.Value; }
            set { w.Value = value; }
        }

        public int Transitions
        {
            get 
            {
                return transitionCount;
            }
        }

        public int ApproachLegs
        {
            get 
            {
                return approachLegCount;
            }
        }

        [Category("Counts")]
        public int MissedApproachLegs
        {
            get 
            {
                return missedApproachLegCount;
            }
        }
        #endregion

        public override bool IsDuplicateOf(SceneryBase comparedTo)
        {
            // The cast throws InvalidCastException if the other object is not an Approach. Two
            // approaches match on type, runway, designator and suffix alone; fix, altitudes and
            // heading are not compared.
            Approach thatApproach           = (Approach) comparedTo;

            if (thatApproach.ApproachType == ApproachType &&
                thatApproach.RunwayNumber == RunwayNumber && 
                thatApproach.RunwayDesignator == RunwayDesignator && 
                thatApproach.Suffix == Suffix)
            {
                return true;
            }
            return false;
        }

        public override string ToString()
        {
            // Builds "type runway designator-suffix". For example, runway R00 with WATER and
            // suffix 'Z' gives "R00W-Z". Designator NONE adds no letter, and suffix '0' drops the
            // "-" part.
            string alias = runwayNumber.ToString();

            if (runwayDesignator != RunwayDesignator.NONE) 
            {
                alias = alias + runwayDesignator.ToString().Substring(0, 1);
            }

            if (suffix != '0') 
            {
                alias = alias + "-" + suffix.ToString();
            }

            return approachType.ToString() + " " + alias;            
        }
    }
}
