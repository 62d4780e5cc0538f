using System;
using System.Collections.Generic;
using System.Text;
using WelnoVex.General;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Common;
using PropertyBagLib;
using WelnoVex.Flightsim.Scenery.SceneryElement;
using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
    /// <summary>
    /// Fields tagged ProtoMember 1 to 19, plus IsOrphanRunway as member 20, form the protobuf
    /// layout. currentState, subRecordSize, subRecordType and airportElementID carry no tag.
    /// </summary>
    [Serializable]
    [ProtoBuf.ProtoContract]
    public class Runway : SceneryBase
    {
        /// <summary>
        /// Slot numbers for the first twelve entries of Items. LoadChildren builds its default list
        /// in exactly this order, and each typed slot property casts the entry at its number.
        /// Reordering members here without reordering that list therefore breaks both.
        /// </summary>
        private new enum Elements
        {
            Markings,
            Lighting,
            PrimaryApproachLights,
            SecondaryApproachLights,
            PrimaryExtension,
            SecondaryExtension,
            PrimaryOffsetThreshold,
            SecondaryOffsetThreshold,
            PrimaryLeftVasi,
            PrimaryRightVasi,
            SecondaryLeftVasi,
            SecondaryRightVasi,
        }

        /// <summary>
        /// Snapshot runway used as the unit of undo and redo. SaveState replaces it with a fresh
        /// copy of the editable fields, Undo and Redo swap it with a popped stack entry, and
        /// RestoreState copies it back onto this runway.
        /// </summary>
        private Runway currentState;

        /// <summary>
        /// Helper that reads and writes single bits of runwayPatternFlags for the takeoff, landing
        /// and pattern properties.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        private Flags flags = new Flags();
        [ProtoBuf.ProtoMember(2)]
        private FSAltitude patternAltitude;
        [ProtoBuf.ProtoMember(3)]
        private FSIdent primaryILSIdent = new FSIdent(true);
        [ProtoBuf.ProtoMember(4)]
        private FSDimension primaryMarkingBias;
        [ProtoBuf.ProtoMember(5)]
        private RunwayDesignator primaryRunwayDesignator;
        /// <summary>
        /// Label cache filled by GenerateRunwayID; for example, it holds 00 for number R00 with
        /// designator NONE.
        /// </summary>
        [ProtoBuf.ProtoMember(6)]
        private string primaryRunwayID;
        [ProtoBuf.ProtoMember(7)]
        private RunwayNumber primaryRunwayNumber;
        [ProtoBuf.ProtoMember(8)]
        private FSDimension runwayLength;
        [ProtoBuf.ProtoMember(9)]
        private RunwaySurface runwaySurface;
        [ProtoBuf.ProtoMember(10)]
        private FSDimension runwayWidth;
        [ProtoBuf.ProtoMember(11)]
        private FSIdent secondaryILSIdent = new FSIdent(true);
        [ProtoBuf.ProtoMember(12)]
        private FSDimension secondaryMarkingBias;
        [ProtoBuf.ProtoMember(13)]
        private RunwayDesignator secondaryRunwayDesignator;
        [ProtoBuf.ProtoMember(14)]
        private string secondaryRunwayID;
        [ProtoBuf.ProtoMember(15)]
        private RunwayNumber secondaryRunwayNumber;
        [ProtoBuf.ProtoMember(16)]
        private bool crossWind;
        [ProtoBuf.ProtoMember(17)]
        private RunwayLights runwayLights;
        [ProtoBuf.ProtoMember(18)]
        private RunwayMarkings runwayMarkings;
        /// <summary>
        /// Byte 51 of the record. Bits 0 to 2 hold primary takeoff, landing and pattern, and bits 3
        /// to 5 hold the same three for the secondary end. A set bit means NO for takeoff and
        /// landing and RIGHT for pattern.
        /// </summary>
        [ProtoBuf.ProtoMember(19)]
        private byte runwayPatternFlags;
        private int subRecordSize;
        private RunwayElementID subRecordType;

        private AirportElementID airportElementID;

        /// <summary>
        /// Cascades to each child with true, whatever cascade says, then snapshots this runway onto
        /// the undo stack. Clearing the redo stack means a new action discards any redo history.
        /// </summary>
        public override void Do(bool cascade)
        {
            foreach (SceneryBase b in this.items)
            {
                b.Do(true);
            }

            this.SaveState();
            this.undoStack.Push(this.currentState);
            this.redoStack.Clear();
        }

        public override void Undo(bool cascade)
        {
            // An empty undo stack makes Undo do nothing, children included.
            if (this.undoStack.Count <= 0)
            {
                return;
            }

            foreach (SceneryBase b in this.items)
            {
                b.Undo(true);
            }

            // The present values are snapshotted and pushed for Redo before the popped snapshot
            // replaces currentState and RestoreState writes it back.
            this.SaveState();
            this.redoStack.Push(this.currentState);
            this.currentState = (Runway)this.undoStack.Pop();
            this.RestoreState();
        }

        public override void Redo(bool cascade)
        {
            // Mirror of Undo: the present state goes to the undo stack and the popped redo
            // snapshot is restored.
            if (this.redoStack.Count <= 0)
            {
                return;
            }

            foreach (SceneryBase b in this.items)
            {
                b.Redo(true);
            }

            this.SaveState();
            this.undoStack.Push(this.currentState);
            this.currentState = (Runway)this.redoStack.Pop();
            this.RestoreState();
        }

        public override void SaveState()
        {
            // The snapshot comes from the default constructor, so it gets its own value objects
            // and its own twelve default children from LoadChildren. The lines below copy values
            // into those objects through their Meters, Decimal and ID setters.
            this.currentState = new Runway();
            this.currentState.w.Meters = this.w.Meters;
            this.currentState.latitude.Decimal = this.latitude.Decimal;
            this.currentState.longitude.Decimal = this.longitude.Decimal;
            this.currentState.ManualLocationEdit = this.ManualLocationEdit;
            this.currentState.heading = this.heading;
            this.currentState.runwaySurface = this.runwaySurface;
            this.currentState.primaryRunwayNumber = this.primaryRunwayNumber;
            this.currentState.primaryRunwayDesignator = this.primaryRunwayDesignator;
            this.currentState.secondaryRunwayNumber = this.secondaryRunwayNumber;
            this.currentState.secondaryRunwayDesignator = this.secondaryRunwayDesignator;
            this.currentState.primaryILSIdent.ID = this.primaryILSIdent.ID;
            this.currentState.secondaryILSIdent.ID = this.secondaryILSIdent.ID;
            this.currentState.runwayLength.Meters = this.runwayLength.Meters;
            this.currentState.runwayWidth.Meters = this.runwayWidth.Meters;
            this.currentState.primaryMarkingBias.Meters = this.primaryMarkingBias.Meters;
            this.currentState.secondaryMarkingBias.Meters = this.secondaryMarkingBias.Meters;
            this.currentState.patternAltitude.Meters = this.patternAltitude.Meters;
            this.currentState.runwayPatternFlags = this.runwayPatternFlags;
            // SaveCommonItems copies the state kept by the base class into the same snapshot.
            this.SaveCommonItems(this.currentState);
        }

        public override void RestoreState()
        {
            // Reverse of SaveState over the same fields. It relies on currentState being set,
            // which Undo and Redo ensure by popping a snapshot that SaveState made.
            this.w.Meters = this.currentState.w.Meters;
            this.latitude.Decimal = this.currentState.latitude.Decimal;
            this.longitude.Decimal = this.currentState.longitude.Decimal;
            this.ManualLocationEdit = this.currentState.ManualLocationEdit;
            this.heading = this.currentState.heading;
            this.runwaySurface = this.currentState.runwaySurface;
            this.primaryRunwayNumber = this.currentState.primaryRunwayNumber;
            this.primaryRunwayDesignator = this.currentState.primaryRunwayDesignator;
            this.secondaryRunwayNumber = this.currentState.secondaryRunwayNumber;
            this.secondaryRunwayDesignator = this.currentState.secondaryRunwayDesignator;
            this.primaryILSIdent.ID = this.currentState.primaryILSIdent.ID;
            this.secondaryILSIdent.ID = this.currentState.secondaryILSIdent.ID;
            this.runwayLength.Meters = this.currentState.runwayLength.Meters;
            this.runwayWidth.Meters = this.currentState.runwayWidth.Meters;
            this.primaryMarkingBias.Meters = this.currentState.primaryMarkingBias.Meters;
            this.secondaryMarkingBias.Meters = this.currentState.secondaryMarkingBias.Meters;
            this.runwayPatternFlags = this.currentState.runwayPatternFlags;
            this.patternAltitude.Meters = this.currentState.patternAltitude.Meters;
            this.RestoreCommonItems(this.currentState);
        }

        [ProtoBuf.ProtoMember(20)]
        public bool IsOrphanRunway { get; set; }

        public void LoadChildren()
        {
            // Defaults are listed in Elements order. The two blast pad entries fill the extension
            // slots, and the two offset threshold entries fill their own slots.
            List<SceneryBase> workItems = new List<SceneryBase>
                {new RunwayMarkings(this),
                new RunwayLights(this),
                new ApproachLight(RunwayEnd.PRIMARY, this),
                new ApproachLight(RunwayEnd.SECONDARY, this),
                new RunwayExtension(SceneryObjectType.BlastPad, RunwayEnd.PRIMARY, this),
                new RunwayExtension(SceneryObjectType.BlastPad, RunwayEnd.SECONDARY, this),
                new RunwayExtension(SceneryObjectType.OffsetThreshold, RunwayEnd.PRIMARY, this),
                new RunwayExtension(SceneryObjectType.OffsetThreshold, RunwayEnd.SECONDARY, this),
                new Vasi(RunwayEnd.PRIMARY, LeftRight.LEFT, this),
                new Vasi(RunwayEnd.PRIMARY, LeftRight.RIGHT, this),
                new Vasi(RunwayEnd.SECONDARY, LeftRight.LEFT, this),
                new Vasi(RunwayEnd.SECONDARY, LeftRight.RIGHT, this)
                };
            // index carries over between iterations; the Vasi and extension cases set it before
            // using it.
            int index = 0;

            // Each child is re-parented to this runway. Outside the extension cases, when two
            // children map to one slot, the later one met holds that slot.
            foreach (SceneryBase b in this.Items)
            {
                b.Parent = this;
                switch (b.Type)
                {
                    case SceneryObjectType.ApproachLights:
                        ApproachLight al = (ApproachLight)b;
                        switch (al.RunwayEnd)
                        {
                            case RunwayEnd.PRIMARY:
                                workItems[(int)Elements.PrimaryApproachLights] = b;
                                break;
                            case RunwayEnd.SECONDARY:
                                workItems[(int)Elements.SecondaryApproachLights] = b;
                                break;
                        }
                        break;
                    case SceneryObjectType.RunwayLights:
                        workItems[(int)Elements.Lighting] = b;
                        break;
                    case SceneryObjectType.RunwayMarkings:
                        workItems[(int)Elements.Markings] = b;
                        break;
                    case SceneryObjectType.Vasi:
                        Vasi vasi = (Vasi)b;
                        // The four end and side pairs map to slots 8 to 11, in Elements order.
                        if (vasi.RunwayEnd == RunwayEnd.PRIMARY && vasi.RunwaySide == LeftRight.LEFT) { index = (int)Elements.PrimaryLeftVasi; }
                        else if (vasi.RunwayEnd == RunwayEnd.PRIMARY && vasi.RunwaySide == LeftRight.RIGHT) { index = (int)Elements.PrimaryRightVasi; }
                        else if (vasi.RunwayEnd == RunwayEnd.SECONDARY && vasi.RunwaySide == LeftRight.LEFT) { index = (int)Elements.SecondaryLeftVasi; }
                        else if (vasi.RunwayEnd == RunwayEnd.SECONDARY && vasi.RunwaySide == LeftRight.RIGHT) { index = (int)Elements.SecondaryRightVasi; }
                        else {System.Windows.Forms.MessageBox.Show("Problem!");}
                        workItems[index] = b;
                        break;
                    // Overruns and blast pads share the extension slot of their end. If both exist
                    // for one end, the one met first in Items keeps the slot and the other goes
                    // after slot 11.
                    case SceneryObjectType.Overrun:
                        RunwayExtension overrun = (RunwayExtension)b;
                        switch (overrun.End)
                        {
                            case RunwayEnd.PRIMARY:
                                index = (int)Elements.PrimaryExtension;
                                break;
                            case RunwayEnd.SECONDARY:
                                index = (int)Elements.SecondaryExtension;
                                break;
                        }
                        // Example: Items holds a primary overrun, then a primary blast pad. The
                        // overrun replaces the default at slot 4, because that default was never a
                        // member of Items. The blast pad then finds slot 4 holding an Items
                        // member, so it is appended at index 12 or later.
                        if (this.Items.Contains(workItems[index])) { workItems.Add(b); } else { workItems[index] = b; }
                        break;
                    case SceneryObjectType.BlastPad:
                        RunwayExtension blastPad = (RunwayExtension)b;
                        switch (blastPad.End)
                        {
                            case RunwayEnd.PRIMARY:
                                index = (int)Elements.PrimaryExtension;
                                break;
                            case RunwayEnd.SECONDARY:
                                index = (int)Elements.SecondaryExtension;
                                break;
                        }
                        if (this.Items.Contains(workItems[index])) { workItems.Add(b); } else { workItems[index] = b; }
                        break;
                    case SceneryObjectType.OffsetThreshold:
                        RunwayExtension offsetThreshold = (RunwayExtension)b;
                        switch (offsetThreshold.End)
                        {
                            case RunwayEnd.PRIMARY:
                                index = (int)Elements.PrimaryOffsetThreshold;
                                break;
                            case RunwayEnd.SECONDARY:
                                index = (int) Elements.SecondaryOffsetThreshold;
                                break;
                        }
                        // Offset thresholds have no Contains check, so each end's slot takes the
                        // last threshold met for that end.
                        workItems[index] = b;
                        break;
                    default:
                        // ILS entries, runway starts, unknown records and any other type keep
                        // their relative Items order after the twelve slots.
                        workItems.Add(b);
                        break;
                }
            }

            // Items is cleared and refilled from the rebuilt list rather than swapped for a new
            // object, so the slot properties can index it directly from here on.
            this.Items.Clear();
            Items.AddRange(workItems);
            // Both extension slots take the runway's surface, including default blast pads that no
            // decoded extension replaced.
            PrimaryExtension.Surface = RunwaySurface;
            SecondaryExtension.Surface = RunwaySurface;
        }
        
        private void constructor(string objectName)
        {
            this.type = SceneryObjectType.Runway;
            this.name = objectName != string.Empty ? objectName : this.type.ToString();
            this.compiler = FSCompiler.BGLComp;
            this.runwayMarkings = new RunwayMarkings(string.Empty, this);
            this.runwayLights = new RunwayLights(string.Empty, this);
        }

        public Runway()
        {
            this.constructor(string.Empty);
            this.LoadChildren();
        }

        public Runway(string pObjectName, byte[] pRawData, int pOffset, SceneryBase pParent, AirportElementID pAirportElementID)
        {
            this.parent = pParent;
            this.offset = pOffset;
            this.airportElementID = pAirportElementID;
            this.constructor(pObjectName);
            if (pRawData.Length > 1)
            {
                this.Decompile(pRawData);
            }
            this.LoadChildren();
        }

        public override void GenerateView(string viewName)
        {
            // View names match case-insensitively through ToUpper; any other name leaves the views
            // untouched.
            switch (viewName.ToUpper())
            {
                case "LISTER": this.GenerateListerView(); break;
                case "MULTIEDIT": this.GenerateMultiEditView(); break;
            }
        }


        /// <summary>
        /// Fills the multi-edit view with the three properties shared across selected objects. Lock
        /// status is converted to LockStatusNU by member name, so Enum.Parse throws if the current
        /// LockStatus has no member of the same name in LockStatusNU.
        /// </summary>
        private void GenerateMultiEditView()
        {
            FSPropertiesView view = this.GetView("MultiEdit");
            view.Properties.Clear();
            view.SceneryObject = this;
            string propertyName = "Comment";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            view[propertyName] = this.Comment;
            propertyName = "ULock";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            view[propertyName] = (LockStatusNU)Enum.Parse(typeof(LockStatusNU), this.LockStatus.ToString());
            propertyName = "ForceSkipCompile";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
            view[propertyName] = this.ForceSkipCompile;
        }
        
        /// <summary>
        /// Rebuilds the lister view from scratch. Booleans are shown through YesNo(), and
        /// dimensions come from the Length and Width properties.
        /// </summary>
        private void GenerateListerView()
        {
            FSPropertiesView view = this.GetView("Lister");
            view.Properties.Clear();
            view.SceneryObject = this;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("RunwayName"));
            view["RunwayName"] = RunwayName;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Heading"));
            view["Heading"] = this.Heading;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("RunwayLength"));
            view["RunwayLength"] = this.Length;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("RunwayWidth"));
            view["RunwayWidth"] = this.Width;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("RunwaySurface"));
            view["RunwaySurface"] = this.RunwaySurface;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("CrossWindYN"));
            view["CrossWindYN"] = this.CrossWind.YesNo();

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("LockStatus"));
            view["LockStatus"] = this.LockStatus;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Comment"));
            view["Comment"] = this.Comment;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("ForceSkipCompile"));
            view["ForceSkipCompile"] = this.ForceSkipCompile.YesNo();
        }

        /// <summary>
        /// multi-edit property changed..
        /// </summary>
        protected override void ProcessOnMultiEditSetValue(System.Object sender, PropertySpecEventArgs e)
        {
            // The base handler runs first, then the property name selects which field takes the
            // new value. ULock maps back to LockStatus by member name, which reverses the
            // conversion in GenerateMultiEditView.
            base.ProcessOnMultiEditSetValue(sender, e);
            switch (e.Property.Name)
            {
                case "ForceSkipCompile": this.ForceSkipCompile = (bool)e.Value; break;
                case "Comment": this.Comment = (string)e.Value; break;
                case "ULock":
                    LockStatusNU lockStatusNU = (LockStatusNU)e.Value;
                    this.LockStatus = (LockStatus)Enum.Parse(typeof(LockStatus), lockStatusNU.ToString());
                    break;
                case "Heading": this.Heading = (double)e.Value; break;
            }
        }
        
        /// <summary>
        /// Produces the Runway XML element. It writes attributes from this runway's fields, then
        /// includes each child's code grouped into per-kind buffers in a fixed order, so the order
        /// of children in the output does not follow Items.
        /// </summary>
        public override string Code(FileType fileType)
        {
            // Either skip flag yields an empty string, which drops the runway and all of its
            // children from the output.
            if (this.ForceSkipCompile)
            {
                return string.Empty;
            }

            if (this.skipCompile)
            {
                return string.Empty;
            }

            StringBuilder output = new StringBuilder();

            // One buffer per child kind; children of the same kind are joined in Items order
            // within their buffer.
            XmlCode runway = new XmlCode(false);
            XmlCode markings = new XmlCode(false);
            XmlCode vasi = new XmlCode(false);
            XmlCode runwayLights = new XmlCode(false);
            XmlCode offsetThreshold = new XmlCode(false);
            XmlCode blastpad = new XmlCode(false);
            XmlCode overrun = new XmlCode(false);
            XmlCode approachLights = new XmlCode(false);
            XmlCode ils = new XmlCode(false);
            XmlCode runwayStart = new XmlCode(false);
            runway.OpenElement("Runway");
            runway.Attribute("lat", this.latitude.Decimal, false);
            runway.Attribute("lon", this.longitude.Decimal, false);
            runway.Attribute("alt", this.w.Value, FSAltitude.Format, false);
            runway.Attribute("surface", this.runwaySurface.ToString(), false);
            if (!(FSEnvironment.TargetVersion != FSVersion.P34
                && FSEnvironment.TargetVersion != FSVersion.P35
                && FSEnvironment.TargetVersion != FSVersion.P33
                && FSEnvironment.TargetVersion != FSVersion.P32)
                || FSEnvironment.TargetVersion == FSVersion.FSX && FSEnvironment.FsxCompilerSupportsTransparentRunway)
            {
                runway.Attribute("transparent", this.Transparent, false);
            }
            // materialSet is written only for P34 targets, and only when the property bag holds a
            // non-empty value.
            if (FSEnvironment.TargetVersion == FSVersion.P34 &&
                this.MaterialSet != string.Empty)
            { runway.Attribute("materialSet", this.MaterialSet, false); }
            runway.Attribute("heading", this.heading, false);
            runway.Attribute("length", this.runwayLength.Value, this.runwayLength.Format, false);
            runway.Attribute("width", this.runwayWidth.Value, this.runwayWidth.Format, false);
            // Numbers below NORTH are written without the first character of their enum name, so
            // R00 becomes 00. The exception is FS9, where R00 is written as 0. NORTH and later
            // members are written by their full names.
            if (this.primaryRunwayNumber < RunwayNumber.NORTH)
            {
                if (FSEnvironment.TargetVersion == FSVersion.FS9
                    && this.primaryRunwayNumber == RunwayNumber.R00)
                {
                    runway.Attribute("number", "0", false);
                }
                else
                {
                    runway.Attribute("number", this.primaryRunwayNumber.ToString().Substring(1), false);
                }
            }
            else
            {
                runway.Attribute("number", this.primaryRunwayNumber.ToString(), false);
            }
            runway.Attribute("designator", this.primaryRunwayDesignator.ToString(), false);
            runway.Attribute("patternAltitude", this.patternAltitude.Value, FSAltitude.Format, false);
            // The takeoff, landing and pattern attributes read bits of runwayPatternFlags through
            // the Pattern properties below.
            runway.Attribute("primaryTakeoff", this.PrimaryTakeoff.ToString(), false);
            runway.Attribute("primaryLanding", this.PrimaryLanding.ToString(), false);
            runway.Attribute("primaryPattern", this.PrimaryPattern.ToString(), false);
            runway.Attribute("secondaryTakeoff", this.SecondaryTakeoff.ToString(), false);
            runway.Attribute("secondaryLanding", this.SecondaryLanding.ToString(), false);
            // The last attribute goes through CloseAttribute before any child code is included.
            runway.CloseAttribute("secondaryPattern", this.SecondaryPattern.ToString());
            
            // Every child's Code is called, but a kind with no case here adds nothing to the
            // output.
            foreach (SceneryBase item in this.items)
            {
                string code = item.Code(fileType);
                switch (item.Type)
                {
                    case SceneryObjectType.RunwayMarkings:
                        markings.Include(code);
                        break;
                    case SceneryObjectType.RunwayLights:
                        runwayLights.Include(code);
                        break;
                    case SceneryObjectType.BlastPad:
                    case SceneryObjectType.Overrun:
                    {
                        // Blast pads and overruns are told apart by whether the child's code
                        // contains BLASTPAD in any letter case, not by Type. A child typed Overrun
                        // whose code holds that text therefore lands in the blast pad buffer.
                        if (code.IndexOf("BLASTPAD", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            blastpad.Include(code);
                        }
                        else
                        {
                            overrun.Include(code);
                        }
                    }
                        break;
                    case SceneryObjectType.OffsetThreshold:
                        offsetThreshold.Include(code);
                        break;
                    case SceneryObjectType.ApproachLights:
                        approachLights.Include(code);
                        break;
                    case SceneryObjectType.Vasi:
                        vasi.Include(code);
                        break;
                    case SceneryObjectType.Ils:
                        ils.Include(code);
                        break;
                    case SceneryObjectType.RunwayStart:
                        runwayStart.Include(code);
                        break;
                }
            }

            // Fixed output order: markings, lights, offset thresholds, blast pads, overruns,
            // approach lights, runway starts, VASIs, then ILS.
            runway.Include(markings.Output);
            runway.Include(runwayLights.Output);
            runway.Include(offsetThreshold.Output);
            runway.Include(blastpad.Output);
            runway.Include(overrun.Output);
            runway.Include(approachLights.Output);
            runway.Include(runwayStart.Output);
            runway.Include(vasi.Output);
            runway.Include(ils.Output);

            runway.CloseElement("Runway");
            return runway.Output;
        }

        /// <summary>
        /// Maps a takeoff or landing bit to text for the BGL property list. 0, a clear bit, means
        /// YES; 1 and any other value mean NO, which matches the inverted sense of the takeoff and
        /// landing properties.
        /// </summary>
        private string TakeoffLandingText(int value)
        {
            switch (value)
            {
                case 0: return "YES";
                case 1: return "NO";
            }
            return "NO";
        }

        /// <summary>
        /// 0 gives LEFT and 1 gives RIGHT; any other value falls back to LEFT.
        /// </summary>
        private string Pattern(int value)
        {
            switch (value)
            {
                case 0: return "LEFT";
                case 1: return "RIGHT";
            }
            return "LEFT";
        }

        /// <summary>
        /// Decodes the fixed header at fixed byte offsets and records each field and its offset
        /// through AddBglProperty for display. It then walks the subrecords after the header,
        /// turning each one into a child added to items. Placing those children into slots is left
        /// to LoadChildren, which the raw-data constructor calls afterwards.
        /// </summary>
        public override void Decompile(byte[] rawData)
        {
            base.Decompile(rawData);
            // Record size comes from the 32-bit field at byte 2 and bounds the subrecord walk
            // below.
            this.recordSize = BitConverter.ToInt32(rawData, 2);

            // The surface word at byte 6 may also carry the transparent flag.
            int value = BitConverter.ToInt16(rawData, 6);

            // Get "transparent"
            if (!(FSEnvironment.TargetVersion != FSVersion.P34
                && FSEnvironment.TargetVersion != FSVersion.P35
                && FSEnvironment.TargetVersion != FSVersion.P33
                && FSEnvironment.TargetVersion != FSVersion.P32)
                || FSEnvironment.TargetVersion == FSVersion.FSX && FSEnvironment.FsxCompilerSupportsTransparentRunway)
            {
                // Example: 132 is above 127, so Transparent is set and value becomes 4. After the
                // flag is stripped, 126 is treated as UNKNOWN.
                if (value > 127)
                {
                    this.Transparent = true;
                    value -= 128;
                }
                else
                {
                    this.Transparent = false;
                }
                if (value == 126)
                {
                    value = (int)RunwaySurface.UNKNOWN;
                }
            }

            // Sort out BEACH and WATER
            if (value == 5 || value == 6) value = (int)RunwaySurface.GRASS;
            if (value == 10 || value == 11) value = (int)RunwaySurface.CEMENT;
            this.runwaySurface = (RunwaySurface) value;

            this.primaryRunwayNumber = (RunwayNumber)rawData[8];
            this.primaryRunwayDesignator = (RunwayDesignator)rawData[9];
            // The secondary number is computed from the primary, not read from byte 10, and the
            // secNumber entry below shows this computed value.
            this.secondaryRunwayNumber = (RunwayNumber)FSMath.GetRunwayReciprocal((int)this.primaryRunwayNumber);
            this.secondaryRunwayDesignator = (RunwayDesignator)rawData[11];
            // IDs must be generated before the name, because the name is built from
            // primaryRunwayID.
            this.GenerateRunwayID();
            this.name = "Runway " + this.primaryRunwayID;

            this.primaryILSIdent.Bgl = BitConverter.ToUInt32(rawData, 12);
            this.secondaryILSIdent.Bgl = BitConverter.ToUInt32(rawData, 16);
            // Longitude precedes latitude in the record.
            this.longitude.Bgl = BitConverter.ToInt32(rawData, 20);
            this.latitude.Bgl = BitConverter.ToInt32(rawData, 24);
            this.w.Bgl = BitConverter.ToInt32(rawData, 28);
            this.runwayLength.Bgl = BitConverter.ToSingle(rawData, 32);
            this.runwayWidth.Bgl = BitConverter.ToSingle(rawData, 36);
            this.heading = BitConverter.ToSingle(rawData, 40);
            // Pattern altitude is read straight into Meters, while length and width go through
            // their Bgl setters.
            this.patternAltitude.Meters = BitConverter.ToSingle(rawData, 44);

            // Markings decode from the four bytes 48 to 51, which overlap the lights byte at 50
            // and the pattern byte at 51 that are read next.
            this.runwayMarkings.Decompile(ByteArray.Get(rawData, 48, 4));
            this.items.Add(this.runwayMarkings);

            this.runwayLights.Bgl = rawData[50];
            this.items.Add(this.runwayLights);

            this.runwayPatternFlags = rawData[51];

            int index = 52;

            // The header ends at 52. P34Runway records add a 16-byte material set at 52, which
            // moves the first subrecord to 68.
            if (this.airportElementID == AirportElementID.P34Runway) index = 68;

            // The property list mirrors the header layout: name, byte offset, data type and
            // decoded text. Packed entries also give the first and last bit they cover within
            // their byte.
            this.AddBglProperty("id", 0, DataType.Word, FSFormat.HexData(this.bglID));
            this.AddBglProperty("headersize", index.ToString());
            this.AddBglProperty("size", 2, DataType.DWord, this.recordSize.ToString());
            this.AddBglProperty("surface", 6, DataType.Word, this.runwaySurface.ToString());
            this.AddBglProperty("primaryNumber", 8, DataType.Byte, this.primaryRunwayNumber.ToString());
            this.AddBglProperty("primaryDesignator", 9, DataType.Byte, this.primaryRunwayDesignator.ToString());
            this.AddBglProperty("secNumber", 10, DataType.Byte, this.secondaryRunwayNumber.ToString());
            this.AddBglProperty("secDesignator", 11, DataType.Byte, this.secondaryRunwayDesignator.ToString());
            this.AddBglProperty("primaryIlsIdent", 12, DataType.DWord, this.primaryILSIdent.ID);
            this.AddBglProperty("secondaryIlsIdent", 16, DataType.DWord, this.secondaryILSIdent.ID);
            this.AddBglProperty("longitude", 20, DataType.DWord, this.longitude.DDM);
            this.AddBglProperty("latitude", 24, DataType.DWord, this.latitude.DDM);
            this.AddBglProperty("altitude", 28, DataType.DWord, FSFormat.AltitudeFeet(this.w));
            this.AddBglProperty("length", 32, DataType.Float, this.runwayLength.Feet.ToString() + "F");
            this.AddBglProperty("width", 36, DataType.Float, this.runwayWidth.Feet.ToString() + "F");
            this.AddBglProperty("heading", 40, DataType.Float, FSFormat.Angle(this.heading));
            this.AddBglProperty("patternAltitude", 44, DataType.Float, this.patternAltitude.Feet.ToString("######0F"));
            this.AddBglProperty("Lights", "");
            // Byte 50 packs edge lights in bits 0 to 1, center lights in bits 2 to 3 and the red
            // center flag in bit 4.
            this.AddBglProperty("  lightsEdge", 50, DataType.PackedByte, 0, 1, this.runwayLights.EdgeLights.ToString());
            this.AddBglProperty("  lightsCenter", 50, DataType.PackedByte, 2, 3, this.runwayLights.CenterLights.ToString());
            this.AddBglProperty("  lightsCenterRed", 50, DataType.PackedByte, 4, 4, this.runwayLights.CenterRed.ToString());
            this.AddBglProperty("TakeOff/Landing", "");
            // Each pattern entry is one bit of byte 51, turned into YES/NO or LEFT/RIGHT by the
            // two text helpers above.
            this.AddBglProperty("  primaryTakeoff", 51, DataType.PackedByte, 0, 0, this.TakeoffLandingText(BitMath.Bits2Int(this.runwayPatternFlags, 0, 0)));
            this.AddBglProperty("  primaryLanding", 51, DataType.PackedByte, 1, 1, this.TakeoffLandingText(BitMath.Bits2Int(this.runwayPatternFlags, 1, 1)));
            this.AddBglProperty("  primaryPattern", 51, DataType.PackedByte, 2, 2, this.Pattern(BitMath.Bits2Int(this.runwayPatternFlags, 2, 2)));
            this.AddBglProperty("  secondaryTakeoff", 51, DataType.PackedByte, 3, 3, this.TakeoffLandingText(BitMath.Bits2Int(this.runwayPatternFlags, 3, 3)));
            this.AddBglProperty("  secondaryLanding", 51, DataType.PackedByte, 4, 4, this.TakeoffLandingText(BitMath.Bits2Int(this.runwayPatternFlags, 4, 4)));
            this.AddBglProperty("  secondaryPattern", 51, DataType.PackedByte, 5, 5, this.Pattern(BitMath.Bits2Int(this.runwayPatternFlags, 5, 5)));
            this.AddBglProperty("  unknown1", 51, DataType.PackedByte, 6, 6, "??");
            this.AddBglProperty("  unknown2", 51, DataType.PackedByte, 7, 7, "??");

            // The material set GUID is decoded here only for the property list.
            if (index == 68)
            {
                // ... here is the new material set
                Guid guid = new Guid(ByteArray.Get(rawData, 52, 16));
                this.AddBglProperty("materialSet", 52, DataType.Guid, guid.ToString());
            }

            // A record no longer than its header has no subrecords to walk.
            if (rawData.Length <= index)
            {
                return;
            }
            // work is reassigned for every decoded subrecord; its initial value is never added to
            // items.
            SceneryBase work = new SceneryBase();
            // x advances only inside the loop. A new subrecord is started only while x <
            // recordSize - 6.
            for (int x = index; x < this.recordSize - 6; )
            {
                // Each subrecord starts with a 2-byte type and a 4-byte size, and the size counts
                // this 6-byte header. After both are read, x - 6 is the start of the subrecord.
                this.subRecordType = (RunwayElementID)BitConverter.ToInt16(rawData, x); x += 2;
                this.subRecordSize = BitConverter.ToInt32(rawData, x); x += 4;
                // A size running past the end of rawData moves x to rawData.Length - 6 instead of
                // decoding. This ends the walk whenever rawData is at least recordSize bytes long,
                // and the oversized subrecord is not added.
                if (this.subRecordSize > (rawData.Length - x) + 6)
                {
                    x = rawData.Length - 6;
                }
                else
                {

                    // The slice includes the 6-byte header. Each child's file offset is this
                    // record's offset plus the start of the subrecord.
                    byte[] raw = ByteArray.Get(rawData, x - 6, this.subRecordSize);

                    // Primary and secondary ids lead to identical constructor calls; nothing here
                    // passes the runway end to the child.
                    switch (this.subRecordType)
                    {
                        case RunwayElementID.PrimaryOffsetThreshold: work = new RunwayExtension(string.Empty, SceneryObjectType.OffsetThreshold, raw, this.offset + x - 6, this); break;
                        case RunwayElementID.SecondaryOffsetThreshold: work = new RunwayExtension(string.Empty, SceneryObjectType.OffsetThreshold, raw, this.offset + x - 6, this); break;
                        case RunwayElementID.PrimaryBlastpad: work = new RunwayExtension(string.Empty, SceneryObjectType.BlastPad, raw, this.offset + x - 6, this); break;
                        case RunwayElementID.SecondaryBlastpad: work = new RunwayExtension(string.Empty, SceneryObjectType.BlastPad, raw, this.offset + x - 6, this); break;
                        case RunwayElementID.PrimaryOverrun: work = new RunwayExtension(string.Empty, SceneryObjectType.Overrun, raw, this.offset + x - 6, this); break;
                        case RunwayElementID.SecondaryOverrun: work = new RunwayExtension(string.Empty, SceneryObjectType.Overrun, raw, this.offset + x - 6, this); break;
                        case RunwayElementID.PrimaryVasiLeft: work = new Vasi(string.Empty, raw, this.offset + x - 6, this); break;
                        case RunwayElementID.PrimaryVasiRight: work = new Vasi(string.Empty, raw, this.offset + x - 6, this); break;
                        case RunwayElementID.SecondaryVasiLeft: work = new Vasi(string.Empty, raw, this.offset + x - 6, this); break;
                        case RunwayElementID.SecondaryVasiRight: work = new Vasi(string.Empty, raw, this.offset + x - 6, this); break;
                        case RunwayElementID.PrimaryApproachLights: work = new ApproachLight(string.Empty, raw, this.offset + x - 6, this); break;
                        case RunwayElementID.SecondaryApproachLights: work = new ApproachLight(string.Empty, raw, this.offset + x - 6, this); break;
                        // Unrecognised ids keep their bytes as an UnknownObject named after the
                        // id, so they stay in items.
                        default: work = new UnknownObject("Unknown Record " + this.subRecordType.ToString(), raw, this.offset + x - 6, this); break;
                    }
                    this.items.Add(work);
                    // Example: a header at 52 with size 16 reads the type and size, leaving x at
                    // 58, and slices bytes 52 to 67. Adding 10 then puts the next header at 68.
                    x += this.subRecordSize - 6;
                }
            }
        }

        /// <summary>
        /// Builds the end labels from number and designator. Numbers below NORTH lose the first
        /// character of their enum name, others are used whole, and a designator other than NONE
        /// adds its first letter; for example, R00 with NONE gives 00. The getters of
        /// PrimaryRunwayID, SecondaryRunwayID and RunwayName call this on every read, so the labels
        /// follow edits to the numbers and designators.
        /// </summary>
        public void GenerateRunwayID()
        {
            this.primaryRunwayID = this.primaryRunwayNumber < RunwayNumber.NORTH ? this.primaryRunwayNumber.ToString().Substring(1) : this.primaryRunwayNumber.ToString();
            if (this.primaryRunwayDesignator != RunwayDesignator.NONE)
            {
                this.primaryRunwayID += this.primaryRunwayDesignator.ToString().Substring(0, 1);
            }

            this.secondaryRunwayID = this.secondaryRunwayNumber < RunwayNumber.NORTH ? this.secondaryRunwayNumber.ToString().Substring(1) : this.secondaryRunwayNumber.ToString();
            if (this.secondaryRunwayDesignator != RunwayDesignator.NONE)
            {
                this.secondaryRunwayID += this.secondaryRunwayDesignator.ToString().Substring(0, 1);
            }
        }

        /// <summary>
        /// The ILS object is appended after the existing items and gets no slot of its own.
        /// </summary>
        public void AddILS(Vor ils)
        {
            this.items.Add(ils);
        }

        /// <summary>
        /// Hit test against a four-corner box around Position, aligned with the heading. The box
        /// reaches half the length plus any end extension plus runwayExtend past each end, and half
        /// the width plus runwayExtend to each side. Corners are placed by bearing and distance
        /// from the centre, and their order traces the outline for PointInsidePoly: heading-angle,
        /// heading+angle, heading+180-angle, heading+180+angle.
        /// </summary>
        public override bool PointOnObject(FSPoint point)
        {
            double blastPrimaryLength = 0d;
            double blastSecondaryLength = 0d;
            double runwayExtend = 2;

            // First, get some data about the runway
            foreach (SceneryBase b in this.Items)
            {
                // When an end has more than one extension, the last one in Items sets that end's
                // length.
                if (b.Type == SceneryObjectType.BlastPad || b.Type == SceneryObjectType.Overrun)
                {
                    RunwayExtension r = (RunwayExtension)b;
                    if (r.End == RunwayEnd.PRIMARY)
                    {
                        blastPrimaryLength = r.Length;
                    }
                    else
                    {
                        blastSecondaryLength = r.Length;
                    }
                }
            }

            // get inner square
            double xLength = (this.Length / 2) + blastSecondaryLength + runwayExtend;
            double yLength = (this.Width / 2) + runwayExtend;
            // Length, Width, extension lengths and runwayExtend are in the display unit. With feet
            // they are converted to meters before the coordinate math, so runwayExtend means 2
            // feet or 2 meters accordingly.
            if (DefinedUnits.Dimension == DimensionUnits.Feet)
            {
                xLength /= FSConvert.FeetPerMeter;
                yLength /= FSConvert.FeetPerMeter;
            }

            // Example: length 1000 and width 30 meters with no extensions give xLength 502 and
            // yLength 17. That makes a corner distance of about 502.29 and an angle of about 1.94
            // degrees either side of the heading.
            double hypotenuse = Math.Sqrt(Math.Pow(xLength, 2) + Math.Pow(yLength, 2));
            double angle = Math.Atan(yLength / xLength) * (180 / Math.PI);
            FSPoint[] points = new FSPoint[4];
            // The forward pair of corners, along the heading, uses the secondary end's extension
            // length; the pair behind, at heading + 180, uses the primary end's.
            points[0] = FSCoordMath.TerminalCoordinates(this.Position, hypotenuse, FSMath.BoxBearing(this.heading - angle), FSEnvironment.CoordMathMethod);
            points[1] = FSCoordMath.TerminalCoordinates(this.Position, hypotenuse, FSMath.BoxBearing(this.heading + angle), FSEnvironment.CoordMathMethod);


            // Now, get the rectangle
            xLength = (this.Length / 2) + blastPrimaryLength + runwayExtend;
            if (DefinedUnits.Dimension == DimensionUnits.Feet)
            {
                xLength /= FSConvert.FeetPerMeter;
            }

            // Only xLength changes for the rear pair; yLength keeps the half-width value computed
            // above.
            hypotenuse = Math.Sqrt(Math.Pow(xLength, 2) + Math.Pow(yLength, 2));
            angle = Math.Atan(yLength / xLength) * (180 / Math.PI);
            points[2] = FSCoordMath.TerminalCoordinates(this.Position, hypotenuse, FSMath.BoxBearing(this.heading + 180 - angle), FSEnvironment.CoordMathMethod);
            points[3] = FSCoordMath.TerminalCoordinates(this.Position, hypotenuse, FSMath.BoxBearing(this.heading + 180 + angle), FSEnvironment.CoordMathMethod);
            return FSMath.PointInsidePoly(point, points);
        }
        


        public override IssueHandling.Validators.IObjectValidator Validator()
        {
            // Hands the validator the values it checks. PrimaryRunwayID and RunwayName regenerate
            // the labels as they are read.
            return new IssueHandling.Validators.RunwayValidator(this, this.Type, this.RunwayName, this.PrimaryRunwayID, this.Width, this.Length, this.Heading);
        }

        public override void FixIssue(Types.FSIssue issue)
        {
            // Issues for other scenery elements are ignored.
            if (issue.SceneryElement != this)
            {
                return;
            }

            // Fs9RunwayTooNarrow sets the width to 3.4 when the display unit is feet and 1.1
            // otherwise. HeadingOutOfRange wraps the heading through BoxBearing. Any issue that
            // reaches this switch is marked Fixed, including an index that has no case here.
            switch (issue.Index)
            {
                case FSIssueIndex.Fs9RunwayTooNarrow: this.Width = DefinedUnits.Dimension == DimensionUnits.Feet ? 3.4 : 1.1; break;
                case FSIssueIndex.HeadingOutOfRange: this.Heading = FSMath.BoxBearing(this.Heading); break;
            }
            issue.Status = IssueStatus.Fixed;
        }

        #region Properties
        public bool CrossWind
        {
            get { return this.crossWind; }
            set { this.crossWind = value; }
        }

        /// <summary>
        /// Hidden from the property grid; each read regenerates the label from the current number
        /// and designator.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string PrimaryRunwayID
        {
            get
            {
                this.GenerateRunwayID();
                return this.primaryRunwayID;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string SecondaryRunwayID
        {
            get
            {
                this.GenerateRunwayID();
                return this.secondaryRunwayID;
            }
        }

        [System.ComponentModel.Category("Description")]
        public string PrimaryILSIdent
        {
            get { return this.primaryILSIdent.ID; }
            set { this.primaryILSIdent.ID = value; }
        }

        [System.ComponentModel.Category("Description")]
        public string SecondaryILSIdent
        {
            get { return this.secondaryILSIdent.ID; }
            set { this.secondaryILSIdent.ID = value; }
        }

        [System.ComponentModel.Category("Location")]
        public string Longitude
        {
            get { return this.longitude.Value; }
            set { this.longitude.Value = value; }
        }

        [System.ComponentModel.Category("Location")]
        public string Latitude
        {
            get { return this.latitude.Value; }
            set { this.latitude.Value = value; }
        }

        [System.ComponentModel.Category("Location")]
        public double Altitude
        {
            get { return this.w.Value; }
            set { this.w.Value = value; }
        }

        [System.ComponentModel.Category("Dimensions")]
        public double Width
        {
            get { return this.runwayWidth.Value; }
            set { this.runwayWidth.Value = value; }
        }

        [System.ComponentModel.Category("Dimensions")]
        public double Length
        {
            get { return this.runwayLength.Value; }
            set { this.runwayLength.Value = value; }
        }

        [System.ComponentModel.Category("Dimensions")]
        public double PrimaryMarkingBias
        {
            get { return this.primaryMarkingBias.Value; }
            set { this.primaryMarkingBias.Value = value; }
        }

        [System.ComponentModel.Category("Dimensions")]
        public double SecondaryMarkingBias
        {
            get { return this.secondaryMarkingBias.Value; }
            set { this.secondaryMarkingBias.Value = value; }
        }

        [System.ComponentModel.Category("Description")]
        public RunwaySurface RunwaySurface
        {
            get { return this.runwaySurface; }
            set { this.runwaySurface = value; }
        }

        [System.ComponentModel.Category("Description")]
        public bool Transparent
        {
            get
            {
                this.SetupPropertyBag();
                return this.PropertyBag.GetValue("Transparent", false);
            }
            set
            {
                this.SetupPropertyBag();
                this.PropertyBag.SetValue("Transparent", value);
            }
        }

        [System.ComponentModel.Category("Description")]
        public RunwayNumber PrimaryRunwayNumber
        {
            get { return this.primaryRunwayNumber; }
            set { this.primaryRunwayNumber = value; }
        }

        [System.ComponentModel.Category("Description")]
        public double Heading
        {
            get { return this.heading; }
            set { this.heading = value; }
        }

        [System.ComponentModel.Category("Description")]
        public RunwayDesignator PrimaryRunwayDesignator
        {
            get { return this.primaryRunwayDesignator; }
            set { this.primaryRunwayDesignator = value; }
        }

        [System.ComponentModel.Category("Description")]
        public RunwayNumber SecondaryRunwayNumber
        {
            get { return this.secondaryRunwayNumber; }
            set { this.secondaryRunwayNumber = value; }
        }

        [System.ComponentModel.Category("Description")]
        public RunwayDesignator SecondaryRunwayDesignator
        {
            get { return this.secondaryRunwayDesignator; }
            set { this.secondaryRunwayDesignator = value; }
        }

        /// <summary>
        /// Bit 0 of runwayPatternFlags, inverted: a clear bit reads YES. Example: flags 5 has bits
        /// 0 and 2 set, so PrimaryTakeoff is NO, PrimaryLanding is YES and PrimaryPattern is RIGHT.
        /// </summary>
        [System.ComponentModel.Category("Pattern")]
        public YesNo PrimaryTakeoff
        {
            get { return this.flags.Get(this.runwayPatternFlags, 0) ? YesNo.NO : YesNo.YES; }
            set
            {
                if (value == YesNo.YES)
                {
                    this.flags.Set(ref this.runwayPatternFlags, 0, false);
                }
                else
                {
                    this.flags.Set(ref this.runwayPatternFlags, 0, true);
                }
            }
        }

        /// <summary>
        /// Bit 1, inverted the same way as PrimaryTakeoff.
        /// </summary>
        [System.ComponentModel.Category("Pattern")]
        public YesNo PrimaryLanding
        {
            get { return this.flags.Get(this.runwayPatternFlags, 1) ? YesNo.NO : YesNo.YES; }
            set
            {
                if (value == YesNo.YES)
                {
                    this.flags.Set(ref this.runwayPatternFlags, 1, false);
                }
                else
                {
                    this.flags.Set(ref this.runwayPatternFlags, 1, true);
                }
            }
        }

        /// <summary>
        /// Bit 2: a set bit means RIGHT and a clear bit means LEFT.
        /// </summary>
        [System.ComponentModel.Category("Pattern")]
        public LeftRight PrimaryPattern
        {
            get { return this.flags.Get(this.runwayPatternFlags, 2) ? LeftRight.RIGHT : LeftRight.LEFT; }
            set
            {
                if (value == LeftRight.LEFT)
                {
                    this.flags.Set(ref this.runwayPatternFlags, 2, false);
                }
                else
                {
                    this.flags.Set(ref this.runwayPatternFlags, 2, true);
                }
            }
        }

        /// <summary>
        /// Bit 3, inverted: a clear bit reads YES.
        /// </summary>
        [System.ComponentModel.Category("Pattern")]
        public YesNo SecondaryTakeoff
        {
            get { return this.flags.Get(this.runwayPatternFlags, 3) ? YesNo.NO : YesNo.YES; }
            set
            {
                if (value == YesNo.YES)
                {
                    this.flags.Set(ref this.runwayPatternFlags, 3, false);
                }
                else
                {
                    this.flags.Set(ref this.runwayPatternFlags, 3, true);
                }
            }
        }

        /// <summary>
        /// Bit 4, inverted: a clear bit reads YES.
        /// </summary>
        [System.ComponentModel.Category("Pattern")]
        public YesNo SecondaryLanding
        {
            get { return this.flags.Get(this.runwayPatternFlags, 4) ? YesNo.NO : YesNo.YES; }
            set
            {
                if (value == YesNo.YES)
                {
                    this.flags.Set(ref this.runwayPatternFlags, 4, false);
                }
                else
                {
                    this.flags.Set(ref this.runwayPatternFlags, 4, true);
                }
            }
        }

        /// <summary>
        /// Bit 5: a set bit means RIGHT and a clear bit means LEFT.
        /// </summary>
        [System.ComponentModel.Category("Pattern")]
        public LeftRight SecondaryPattern
        {
            get { return this.flags.Get(this.runwayPatternFlags, 5) ? LeftRight.RIGHT : LeftRight.LEFT; }
            set
            {
                if (value == LeftRight.LEFT)
                {
                    this.flags.Set(ref this.runwayPatternFlags, 5, false);
                }
                else
                {
                    this.flags.Set(ref this.runwayPatternFlags, 5, true);
                }
            }
        }

        [System.ComponentModel.Category("Pattern")]
        public double PatternAltitude
        {
            get { return this.patternAltitude.Value; }
            set { this.patternAltitude.Value = value; }
        }

        /// <summary>
        /// Both end labels joined by a slash, regenerated on each read; the lister view and the
        /// validator use it.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string RunwayName
        {
            get
            {
                this.GenerateRunwayID();
                return this.primaryRunwayID + "/" + this.secondaryRunwayID;
            }
        }

        /// <summary>
        /// The slot properties index Items by Elements and cast the entry. They assume LoadChildren
        /// has laid Items out, and a slot holding another type makes the cast throw
        /// InvalidCastException. Setters replace the slot without touching the new child's Parent.
        /// </summary>
        public RunwayMarkings Markings
        {
            get { return (RunwayMarkings)this.Items[(int)Elements.Markings]; }
            set { this.Items[(int)Elements.Markings] = value; }
        }

        public RunwayLights Lighting
        {
            get { return (RunwayLights)this.Items[(int)Elements.Lighting]; }
            set { this.Items[(int)Elements.Lighting] = value; }
        }

        public ApproachLight PrimaryApproachLights
        {
            get { return (ApproachLight)this.Items[(int)Elements.PrimaryApproachLights]; }
            set { this.Items[(int)Elements.PrimaryApproachLights] = value; }
        }

        public ApproachLight SecondaryApproachLights
        {
            get { return (ApproachLight)this.Items[(int)Elements.SecondaryApproachLights]; }
            set { this.Items[(int)Elements.SecondaryApproachLights] = value; }
        }

        /// <summary>
        /// Holds whichever blast pad or overrun LoadChildren met first for the primary end, or the
        /// default blast pad if there was none.
        /// </summary>
        public RunwayExtension PrimaryExtension
        {
            get { return (RunwayExtension)this.Items[(int)Elements.PrimaryExtension]; }
            set { this.Items[(int)Elements.PrimaryExtension] = value; }
        }

        public RunwayExtension SecondaryExtension
        {
            get { return (RunwayExtension)this.Items[(int)Elements.SecondaryExtension]; }
            set { this.Items[(int)Elements.SecondaryExtension] = value; }
        }

        public RunwayExtension PrimaryOffsetThreshold
        {
            get { return (RunwayExtension)this.Items[(int)Elements.PrimaryOffsetThreshold]; }
            set { this.Items[(int)Elements.PrimaryOffsetThreshold] = value; }
        }

        public RunwayExtension SecondaryOffsetThreshold
        {
            get { return (RunwayExtension)this.Items[(int)Elements.SecondaryOffsetThreshold]; }
            set { this.Items[(int)Elements.SecondaryOffsetThreshold] = value; }
        }

        public Vasi PrimaryLeftVasi
        {
            get { return (Vasi)this.Items[(int)Elements.PrimaryLeftVasi]; }
            set { this.Items[(int)Elements.PrimaryLeftVasi] = value; }
        }

        public Vasi PrimaryRightVasi
        {
            get { return (Vasi)this.Items[(int)Elements.PrimaryRightVasi]; }
            set { this.Items[(int)Elements.PrimaryRightVasi] = value; }
        }

        public Vasi SecondaryLeftVasi
        {
            get { return (Vasi)this.Items[(int)Elements.SecondaryLeftVasi]; }
            set { this.Items[(int)Elements.SecondaryLeftVasi] = value; }
        }

        public Vasi SecondaryRightVasi
        {
            get { return (Vasi)this.Items[(int)Elements.SecondaryRightVasi]; }
            set { this.Items[(int)Elements.SecondaryRightVasi] = value; }
        }

        /// <summary>
        /// Property bag value that is empty when absent. Code writes it only for P34 targets, and
        /// only when it is non-empty.
        /// </summary>
        public string MaterialSet
        {
            get
            {
                this.SetupPropertyBag();
                return this.PropertyBag.GetValue("MaterialSet", string.Empty);
            }
            set
            {
                this.SetupPropertyBag();
                this.PropertyBag.SetValue("MaterialSet", value);
            }
        }
        #endregion
    }
}
