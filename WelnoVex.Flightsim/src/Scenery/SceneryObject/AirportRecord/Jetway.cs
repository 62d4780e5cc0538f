using System;
using System.Collections.Generic;
using System.Linq;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.IssueHandling.Validators;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Types;
using PropertyBagLib;
using WelnoVex.General;
using ProtoBuf;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
    [Serializable]
    [ProtoContract]
    public class Jetway : SceneryBase
    {
        #region Private Variables

        /// <summary>
        /// Holds the most recent snapshot made by SaveState. Do, Undo and Redo push it onto or pop
        /// it from the stacks, and RestoreState copies from it.
        /// </summary>
        [ProtoMember(1)]
        private Jetway currentState;
        [ProtoMember(2)]
        private ParkingName gateName;
        [ProtoMember(3)]
        private int parkingNumber;
        /// <summary>
        /// AsReference lets protobuf-net keep object identity, so a TaxiwayParking shared with
        /// other objects comes back as one instance rather than a copy.
        /// </summary>
        [ProtoMember(4, AsReference=true)]
        private TaxiwayParking parking;
        /// <summary>
        /// The ProtoMember numbers are not in field order; 14 belongs to guid, and every number
        /// must stay fixed or stored data will no longer map to the right fields.
        /// </summary>
        [ProtoMember(14)]
        private Guid guid = Guid.Empty;
        [ProtoMember(5)]
        private double bank;
        [ProtoMember(6)]
        private ImageComplexity imageComplexity;
        [ProtoMember(7)]
        private bool noAutogenSuppression;
        [ProtoMember(8)]
        private bool noCrash;
        [ProtoMember(9)]
        private bool noFog;
        [ProtoMember(10)]
        private bool noShadow;
        [ProtoMember(11)]
        private bool noZTest;
        [ProtoMember(12)]
        private bool noZWrite;
        [ProtoMember(13)]
        private double pitch;
        /// <summary>
        /// Starts at 1.0 so that an object built without decoded data is written at full size.
        /// </summary>
        [ProtoMember(15)]
        private double scale = 1.0;

        #endregion

        #region Constructors

        public Jetway()
        {
            constructor(string.Empty);
        }

        public Jetway(string objectName, byte[] rawData, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);

            // A buffer of one byte or fewer is not decoded, which leaves the defaults set by
            // constructor.
            if (rawData.Length > 1)
                Decompile(rawData);
        }

        private void constructor(string objectName)
        {
            type = SceneryObjectType.Jetway;
            // An empty name falls back to the enum name of the type, so new Jetway() is named
            // "Jetway".
            name = objectName != string.Empty ? objectName : type.ToString();
            compiler = FSCompiler.BGLComp;
        }
      
        #endregion

        #region undo/redo
        public override void Do(bool cascade)
        {
            // Child items record their own state before this object does, so one undo step covers
            // the whole subtree.
            foreach (SceneryBase current in items)
                current.Do(true);

            SaveState();
            undoStack.Push(currentState);
            // A fresh edit starts a new branch of history, so any states that could have been
            // redone are dropped.
            redoStack.Clear();
        }

        public override void Undo(bool cascade)
        {
            // With nothing to undo, the call returns before touching children, which keeps the
            // children's stacks in step with this one.
            if (undoStack.Count <= 0)
                return;

            foreach (SceneryBase current in items)
                current.Undo(true);

            // The live state is snapshotted and pushed onto redo before the older snapshot is
            // popped and applied, so Redo can return to it.
            SaveState();
            redoStack.Push(currentState);
            currentState = (Jetway)undoStack.Pop();
            RestoreState();
        }

        public override void Redo(bool cascade)
        {
            if (redoStack.Count <= 0)
                return;

            foreach (SceneryBase current in items)
                current.Redo(true);

            // Mirrors Undo: the live state goes back onto the undo stack before the redo snapshot
            // is applied.
            SaveState();
            undoStack.Push(currentState);
            currentState = (Jetway)redoStack.Pop();
            RestoreState();
        }

        public override void SaveState()
        {
            // The snapshot copies altitude, latitude, longitude, the manual-edit flag, heading,
            // gate name and parking number here. Pitch, bank, scale, GUID and the flag fields are
            // not copied in this method.
            Jetway snapshot = new Jetway();
            snapshot.w.Meters = this.w.Meters;
            snapshot.latitude.Decimal = this.latitude.Decimal;
            snapshot.longitude.Decimal = this.longitude.Decimal;
            snapshot.ManualLocationEdit = this.ManualLocationEdit;
            snapshot.heading = this.heading;
            snapshot.gateName = this.gateName;
            snapshot.parkingNumber = this.parkingNumber;
            this.currentState = snapshot;

            SaveCommonItems(currentState);
        }

        public override void RestoreState()
        {
            w.Meters = currentState.w.Meters;
            latitude.Decimal = currentState.latitude.Decimal;
            longitude.Decimal = currentState.longitude.Decimal;
            ManualLocationEdit = currentState.ManualLocationEdit;
            heading = currentState.heading;
            gateName = currentState.gateName;
            parkingNumber = currentState.parkingNumber;

            RestoreCommonItems(currentState);
        }
        #endregion
        #region misc

        public int ParkingNumber
        {
            get
            {
                return parkingNumber;
            }
            set
            {
                parkingNumber = value;
            }
        }

        public ParkingName GateName
        {
            get
            {
                return gateName;
            }
            set
            {
                gateName = value;
            }
        }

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

        public bool IsAGL
        {
            get
            {
                return w.IsAGL;
            }
            set
            {
                w.IsAGL = value;
            }
        }

        public bool NoAutogenSuppress
        {
            get
            {
                return noAutogenSuppression;
            }
            set
            {
                noAutogenSuppression = value;
            }
        }
        public bool NoCrash
        {
            get
            {
                return noCrash;
            }
            set
            {
                noCrash = value;
            }
        }
        public bool NoFog
        {
            get
            {
                return noFog;
            }
            set
            {
                noFog = value;
            }
        }
        public bool NoShadow
        {
            get
            {
                return noShadow;
            }
            set
            {
                noShadow = value;
            }
        }
        public bool NZWrite
        {
            get
            {
                return noZWrite;
            }
            set
            {
                noZWrite = value;
            }
        }
        public bool NoZTest
        {
            get
            {
                return noZTest;
            }
            set
            {
                noZTest = value;
            }
        }

        public double Pitch
        {
            get
            {
                return pitch;
            }
            set
            {
                pitch = value;
            }
        }

        public double Bank
        {
            get
            {
                return bank;
            }
            set
            {
                bank = value;
            }
        }

        public ImageComplexity ImageComplexity
        {
            get
            {
                return imageComplexity;
            }
            set
            {
                imageComplexity = value;
            }
        }

        public Guid GUID
        {
            get
            {
                return guid;
            }
            set
            {
                guid = value;
            }
        }

        public double Scale
        {
            get
            {
                return scale;
            }
            set
            {
                scale = value;
            }
        }

        public TaxiwayParking Parking
        {
            get
            {
                return parking;
            }
            set
            {
                parking = value;
            }
        }

        /// <summary>
        /// Returns -1.0 when no parking is linked, as a marker for an orphan jetway. Otherwise it
        /// gives the distance from this object to the parking position, converted to feet when the
        /// display unit is feet; for example, 10 m becomes 10 × FSConvert.FeetPerMeter.
        /// </summary>
        public double ParkingOffset
        {
            get
            {
                if (parking == null)
                    return -1.0;

                double distance = FSCoordMath.DistanceBetweenPoints(Position, Parking.Position, FSEnvironment.CoordMathMethod);

                if (DefinedUnits.Dimension == DimensionUnits.Feet)
                    distance = distance * FSConvert.FeetPerMeter;

                return distance;
            }
        }

        #endregion

        #region Properties Views & commands
        public override void GenerateView(string viewName)
        {
            // Upper-casing makes the view name match without regard to case. Names other than
            // LISTER and MULTIEDIT do nothing.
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
            FSPropertiesView view = GetView("MultiEdit");
            view.Properties.Clear();
            view.SceneryObject = this;
            
            string propName = "Comment";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propName));
            view[propName] = Comment;

            propName = "ULock";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propName));
            // The lock status is converted to LockStatusNU by its enum name. Each LockStatus name
            // must also exist in LockStatusNU, or Enum.Parse throws.
            view[propName] = (LockStatusNU) Enum.Parse(typeof(LockStatusNU), LockStatus.ToString());

            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec("ForceSkipCompile"));
            view["ForceSkipCompile"] = ForceSkipCompile;

            propName = "Heading";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propName));
            // The heading is shown rounded to one decimal, so 123.46 appears as 123.5; the stored
            // value is left unchanged.
            view[propName] = Math.Round(Heading, 1);

            propName = "ImageComplexity";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propName));
            view[propName] = ImageComplexity;

            propName = "Scale";
            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propName));
            view[propName] = Scale;
        }

        private void GenerateListerView()
        {
            FSPropertiesView view = GetView("Lister");
            view.Properties.Clear();
            view.SceneryObject = this;
            
            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("GateName"));
            view["GateName"] = GateName;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("ParkingNumber"));
            view["ParkingNumber"] = ParkingNumber; 

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("GateType"));
            // Without a linked parking spot the GateType value is left unset, and the object's
            // Comment is overwritten with an orphan notice. Because the Comment property is added
            // further down, the lister shows that notice.
            if (Parking != null)
                view["GateType"] = Parking.ParkingType;
            else
                this.Comment = "Orphan Jetway - Invalid Parking Spot";

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Heading"));
            view["Heading"] = Heading;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("ParkingOffset"));
            // For an orphan jetway this shows -1.
            view["ParkingOffset"] = ParkingOffset;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("ImageComplexity"));
            view["ImageComplexity"] = this.ImageComplexity;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("LockStatus"));
            view["LockStatus"] = this.LockStatus;

            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Comment"));
            view["Comment"] = this.Comment;

            view.AddProperty(FSPropertySpecDictionary.GetPropertySpec("ForceSkipCompile"));
            // The lister shows this flag as text through YesNo, while the multi-edit view holds
            // the raw bool.
            view["ForceSkipCompile"] = ForceSkipCompile.YesNo();
        }

        /// <summary>
        /// The base handler runs first. Each case below casts e.Value to the type that
        /// GenerateMultiEditView put into that property, so the property names and value types of
        /// the two methods must match.
        /// </summary>
        protected override void ProcessOnMultiEditSetValue(object sender, PropertySpecEventArgs e)
        {
            base.ProcessOnMultiEditSetValue(sender, e);

            switch (e.Property.Name)
            { 
                case "ForceSkipCompile":
                    ForceSkipCompile = (bool)e.Value;
                    break;
                case "Comment":
                    Comment = (string) e.Value;
                    break;
                case "ULock":
                    LockStatusNU lockStatusNU = (LockStatusNU)e.Value;
                    // This reverses the by-name mapping used when the view was built, turning
                    // LockStatusNU back into LockStatus.
                    LockStatus = (LockStatus) Enum.Parse(typeof(LockStatus), lockStatusNU.ToString());
                    break;
                case "Heading":
                    Heading = (double) e.Value;
                    break;
                case "ImageComplexity":
                    ImageComplexity = (ImageComplexity)e.Value;
                    break;
                case "Scale":
                    Scale = (double)e.Value;
                    break;

            }
        }
        #endregion

        #region Code & Decompile
        public override string Code(FileType fileType)
        {
            // Either skip flag makes the object emit no source at all.
            if (ForceSkipCompile) 
                return string.Empty;

            if (skipCompile)
                return string.Empty;

            XmlCode xml = new XmlCode(false);
            xml.OpenElement("Jetway");
            // gateName is written as its enum name, and parkingNumber is passed through
            // CloseAttribute as the last attribute of the Jetway element.
            xml.Attribute("gateName", gateName.ToString(), false);
            xml.CloseAttribute("parkingNumber", parkingNumber);

            xml.OpenElement("SceneryObject");
            xml.Attribute("lat", latitude.Decimal, false);
            xml.Attribute("lon", longitude.Decimal, false);
            xml.Attribute("alt", w.Value, FSAltitude.Format, false);
            // The AGL flag is written as TRUE or FALSE by upper-casing the bool's string form.
            xml.Attribute("altitudeIsAgl", IsAGL.ToString().ToUpper(), false);
            xml.Attribute("pitch", pitch, false);
            xml.Attribute("bank", bank, false);
            xml.Attribute("heading", heading, false);
            xml.CloseAttribute("imageComplexity", imageComplexity.ToString());
            // Each rendering flag becomes an empty child element only when it is set; flags that
            // are off are not written.
            if(noAutogenSuppression)
                xml.EmptyElement("NoAutogenSuppression");
            if(noCrash)
                xml.EmptyElement("NoCrash");
            if(noFog)
                xml.EmptyElement("NoFog");
            if(noShadow)
                xml.EmptyElement("NoShadow");
            if(noZWrite)
                xml.EmptyElement("NoZWrite");
            if(noZTest)
                xml.EmptyElement("NoZTest");

            xml.OpenElement("LibraryObject");
            // The GUID is wrapped in braces, giving the form
            // {xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}.
            xml.Attribute("name", "{" + guid.ToString() + "}", false);
            // The format keeps at least two and at most five decimals, so 1.0 is written as "1.00"
            // and 1.234567 as "1.23457".
            xml.Attribute("scale", scale, "##0.00###", false);
            // The elements close in reverse order: LibraryObject, then SceneryObject, then Jetway.
            xml.CloseElement();
            xml.CloseElement("SceneryObject");
            xml.CloseElement("Jetway");
            return xml.Output;
        }

        public override void Decompile(byte[] rawData)
        {
            base.Decompile(rawData);

            // Reads a 32-bit record size at byte 2, then two 16-bit values: the parking number at
            // byte 6 and the gate name code at byte 8.
            int size = BitConverter.ToInt32(rawData, 2);
            parkingNumber = BitConverter.ToInt16(rawData, 6);
            gateName = (ParkingName)BitConverter.ToInt16(rawData, 8);

            // The nested placement record starts at byte 14 and is given size - 14 bytes, so a
            // record with size 60 passes on 46 bytes. offset + 14 keeps the nested object's file
            // position aligned with where it sits in the source.
            SceneryObject tempSceneryObject = new SceneryObject("Object", SceneryObjectType.LibraryObject, ByteArray.Get(rawData, 14, size - 14), offset + 14, this);
            
            if (latitude != null)
                latitude.Decimal = tempSceneryObject.Position.Latitude.Decimal;
            longitude.Decimal = tempSceneryObject.Position.Longitude.Decimal;
            w.Meters = tempSceneryObject.Position.Altitude.Meters;
            heading = tempSceneryObject.Heading;
            bank = tempSceneryObject.Bank;
            imageComplexity = tempSceneryObject.ImageComplexity;
            IsAGL = tempSceneryObject.IsAGL;
            noAutogenSuppression = tempSceneryObject.NoAutogenSuppress;
            noCrash = tempSceneryObject.NoCrash;
            noFog = tempSceneryObject.NoFog;
            noShadow = tempSceneryObject.NoShadow;
            noZTest = tempSceneryObject.NoZTest;
            noZWrite = tempSceneryObject.NZWrite;
            pitch = tempSceneryObject.Pitch;

            // The first child item of the nested object is cast to LibraryObject. If that item is
            // missing or of another type, the call throws.
            LibraryObject tempLibraryObj = (LibraryObject)tempSceneryObject.Items[0];
            guid = tempLibraryObj.GUID;
            Scale = tempLibraryObj.Scale;

            // The display name is rebuilt from the decoded gate name and number, for example
            // "Jetway <gate> 12" for parking number 12.
            name = "Jetway " + gateName.ToString() + " " + parkingNumber.ToString();
        }
        #endregion

        #region Validations & Fixes
        public override IObjectValidator Validator()
        {
            // The validator receives the gate name, parking number and heading at the time of this
            // call.
            return new JetwayValidator(this, Type, GateName, ParkingNumber, Heading);
        }

        public override void FixIssue(FSIssue issue)
        {
            // Issues that belong to another scenery element are ignored.
            if(issue.SceneryElement != this)
                return;

            switch (issue.Index)
            { 
                case FSIssueIndex.FsxJetwayNotRealWorld:
                    // The jetway is removed from its parent's item list, which deletes it from the
                    // scenery, and the issue is then marked fixed.
                    if (issue.SceneryElement.Parent.Items.Contains(this))
                        issue.SceneryElement.Parent.Items.Remove(issue.SceneryElement);

                    issue.Status = IssueStatus.Fixed;
                    break;

                case FSIssueIndex.HeadingOutOfRange:
                    // The heading is replaced with the result of FSMath.BoxBearing.
                    Heading = FSMath.BoxBearing(Heading);
                    break;
            }
        }
        #endregion
    }
}
