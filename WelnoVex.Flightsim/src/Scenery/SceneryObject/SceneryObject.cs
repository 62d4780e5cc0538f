using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using WelnoVex.Flightsim.Common;
using WelnoVex.General;
using PropertyBagLib;
using WelnoVex.Flightsim.Enumerations;
using ProtoBuf;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    /// <summary>
    /// This is the Fsx SceneryObject element, but use also for fs9 converted to a .NET class with accompanying SceneryObject node type.
    /// </summary>
    [Serializable()]
    [ProtoContract]
    public class SceneryObject : SceneryBase
    {
        /// <summary>
        /// ProtoMember numbers identify each field in protobuf data, so changing or reusing a
        /// number stops data saved earlier from mapping back to the same field.
        /// </summary>
        [ProtoMember(1)]
        double bank;
        [ProtoMember(2)]
        FSVersion fsVersion;
        [ProtoMember(3)]
        ImageComplexity imageComplexity;
        [ProtoMember(4)]
        bool noAutogenSuppression;
        [ProtoMember(5)]
        bool noCrash;
        [ProtoMember(6)]
        bool noFog;
        [ProtoMember(7)]
        bool noShadow;
        [ProtoMember(8)]
        bool noZTest;
        [ProtoMember(9)]
        bool noZWrite;
        [ProtoMember(10)]
        double pitch;
        [ProtoMember(11)]
        string sourceFile;
        [ProtoMember(12)]
        bool stockObjectExcluded;
        [ProtoMember(13)]
        bool userLocked;
        /// <summary>
        /// Starts as an empty string, so ToString returns empty rather than null until a name is
        /// assigned.
        /// </summary>
        [ProtoMember(14)]
        string databaseName= string.Empty;

        /// <summary>
        /// Snapshot instance built by SaveState and swapped in by Undo and Redo; it has no
        /// ProtoMember, so protobuf serialization does not carry it.
        /// </summary>
        SceneryObject currentState;


        int ID;

        private void Constructor(string objectName, byte[] rawData)
        {
            // An empty name falls back to the type name, so a LibraryObject given "" is named
            // "LibraryObject".
            name = (objectName != string.Empty) ? objectName : type.ToString();

            // An empty byte array skips decoding, leaving a blank object with only parent, offset,
            // type and name set.
            if (rawData.Length > 0)
            {
                Decompile(rawData);
            }

            compiler = SceneryFile.FSCompiler.BGLComp;
        }

        public SceneryObject(string objectName, int id, byte[] rawData, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            this.ID = id;

            getType(id);
            Constructor(objectName, rawData);
        }

        /// <summary>
        /// Protoconstructor.
        /// </summary>
        public SceneryObject()
        {
            compiler = SceneryFile.FSCompiler.BGLComp;
        }

        public SceneryObject(string objectName, byte[] rawData, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;

            type = SceneryObjectType.SceneryObject;
            fsVersion = FSVersion.FSX;

            Constructor(objectName, rawData);
        }

        /// <summary>
        /// The caller's type wins over the default set just before it, and the version is fixed to
        /// FSX before decoding.
        /// </summary>
        public SceneryObject(string objectName, SceneryObjectType thisType, byte[] rawData, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;

            this.type = SceneryObjectType.SceneryObject;
            this.type = thisType;
            fsVersion = FSVersion.FSX;

            Constructor(objectName, rawData);
        }

        /// <summary>
        /// Cascades Do to every child first, then snapshots this object and pushes that snapshot as
        /// the newest undo point; clearing the redo stack means any new edit discards previously
        /// undone states.
        /// </summary>
        public override void Do(bool cascade)
        {
            foreach (SceneryBase sb in items)
            {
                sb.Do(true);
            }

            SaveState();
            undoStack.Push(currentState);
            redoStack.Clear();
        }

        /// <summary>
        /// Example: Do at state A pushes A; the user edits to B; Undo saves B onto the redo stack,
        /// pops A into currentState and restores it. With an empty undo stack nothing happens, not
        /// even on the children.
        /// </summary>
        public override void Undo(bool cascade)
        {
            if (undoStack.Count > 0)
            {
                foreach (SceneryBase sb in items)
                {
                    sb.Undo(true);
                }
                SaveState();
                redoStack.Push(currentState);
                currentState = (SceneryObject)undoStack.Pop();
                RestoreState();
              
            }
        }

        /// <summary>
        /// Mirror of Undo. It snapshots the present state onto the undo stack before popping the
        /// redo snapshot, so Undo and Redo can alternate without losing either state.
        /// </summary>
        public override void Redo(bool cascade)
        {
            if (redoStack.Count > 0)
            {
                foreach (SceneryBase sb in items)
                {
                    sb.Redo(true);
                }
                SaveState();
                undoStack.Push(currentState);
                currentState = (SceneryObject)redoStack.Pop();
                RestoreState();
            }
        }

        /// <summary>
        /// A fresh instance is made on each call, so snapshots already pushed onto the stacks are
        /// never altered by later edits. fsVersion, sourceFile, userLocked, stockObjectExcluded and
        /// databaseName are not copied here.
        /// </summary>
        public override void SaveState()
        {
            currentState = new SceneryObject();

            currentState.w.Meters = this.w.Meters;
            currentState.latitude.Decimal = latitude.Decimal;
            currentState.longitude.Decimal = longitude.Decimal;
            currentState.ManualLocationEdit = this.ManualLocationEdit;
            currentState.heading = heading;
            currentState.bank = bank;
            currentState.imageComplexity = imageComplexity;
            currentState.noAutogenSuppression = noAutogenSuppression;
            currentState.noCrash = noCrash;
            currentState.noFog = noFog;
            currentState.noShadow = noShadow;
            currentState.noZTest = noZTest;
            currentState.noZWrite = noZWrite;
            currentState.pitch = pitch;

            // Fields held by the base class are copied through SaveCommonItems; it must stay
            // paired with RestoreCommonItems below.
            SaveCommonItems(currentState);
        }
        /// <summary>
        /// Copies back exactly the field set SaveState stores. A field added to one method but not
        /// the other would be lost or left stale on undo.
        /// </summary>
        public override void RestoreState()
        {
            w.Meters = currentState.w.Meters;
            latitude.Decimal = currentState.latitude.Decimal;
            longitude.Decimal = currentState.longitude.Decimal;
            ManualLocationEdit = currentState.ManualLocationEdit;
            heading = currentState.heading;
            bank = currentState.bank;
            imageComplexity = currentState.imageComplexity;
            noAutogenSuppression = currentState.noAutogenSuppression;
            noCrash = currentState.noCrash;
            noFog = currentState.noFog;
            noShadow = currentState.noShadow;
            noZTest = currentState.noZTest;
            noZWrite = currentState.noZWrite;
            pitch = currentState.pitch;

            RestoreCommonItems(currentState);
        }

        public override void GenerateView(string viewName)
        {
            // Matching is case-insensitive because of ToUpper. Names other than LISTER and
            // MULTIEDIT do nothing.
            switch (viewName.ToUpper())
            {
                case "LISTER":
                    GenerateListerView();
                    break;

                case "MULTIEDIT":
                    generateMultiEditView();
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the multi-edit grid from scratch. Properties are cleared first, so repeated
        /// calls do not accumulate rows. Each row's spec comes from the shared spec dictionary by
        /// name, and its value is then set under the same name.
        /// </summary>
        private void generateMultiEditView()
        {
            string prop;

            Types.FSPropertiesView view = GetView("MultiEdit");
            view.Properties.Clear();

            view.SceneryObject = this;

            prop = "Comment";
            view.AddProperty(Helpers.FSPropertySpecDictionary.GetPropertySpec(prop));
            view[prop] = Comment;

            prop = "ULock";
            view.AddProperty(Helpers.FSPropertySpecDictionary.GetPropertySpec(prop));
            // The view uses the LockStatusNU enum, so the current LockStatus is converted by
            // member name. The conversion succeeds only for names that exist in both enums.
            view[prop] =Enum.Parse (typeof(LockStatusNU), LockStatus.ToString());

            view.AddProperty(Helpers.FSPropertySpecDictionary.GetPropertySpec("ForceSkipCompile"));
            view["ForceSkipCompile"] = ForceSkipCompile;

            prop = "Heading";
            view.AddProperty(Helpers.FSPropertySpecDictionary.GetPropertySpec(prop));
            // Only the displayed value is rounded, to one decimal place; for example 123.456 shows
            // as 123.5 while heading keeps full precision.
            view[prop] = Math.Round(Heading, 1);

            prop = "Altitude";
            view.AddProperty(Helpers.FSPropertySpecDictionary.GetPropertySpec(prop));
            view[prop] = Altitude;

            prop = "IsAGL";
            view.AddProperty(Helpers.FSPropertySpecDictionary.GetPropertySpec(prop));
            view[prop] = IsAGL;

            prop = "ImageComplexity";
            view.AddProperty(Helpers.FSPropertySpecDictionary.GetPropertySpec(prop));
            view[prop] = ImageComplexity;

            if (type == SceneryObjectType.LibraryObject)
            {
                prop = "Scale";
                view.AddProperty(Helpers.FSPropertySpecDictionary.GetPropertySpec(prop));
                LibraryObject lo = (LibraryObject)Items[0];
                view[prop] = lo.Scale;
            }

            prop = "Pitch";
            view.AddProperty(Helpers.FSPropertySpecDictionary.GetPropertySpec(prop));
            view[prop] = Pitch;

            prop = "Bank";
            view.AddProperty(Helpers.FSPropertySpecDictionary.GetPropertySpec(prop));
            view[prop] = Bank;

            // Outside FSX-based environments the view stops here, so the autogen, crash, fog and
            // shadow flags are neither shown nor editable. NoZWrite and NoZTest are never offered
            // in this view.
            if (!Helpers.FSEnvironment.FsxBased) return;

            prop = "NoAutogenSuppress";
            view.AddProperty(Helpers.FSPropertySpecDictionary.GetPropertySpec(prop));
            view[prop] = NoAutogenSuppress;

            prop = "NoCrashDetect";
            view.AddProperty(Helpers.FSPropertySpecDictionary.GetPropertySpec(prop));
            view[prop] = NoCrash;

            prop = "NoFog";
            view.AddProperty(Helpers.FSPropertySpecDictionary.GetPropertySpec(prop));
            view[prop] = NoFog;

            prop = "NoShadow";
            view.AddProperty(Helpers.FSPropertySpecDictionary.GetPropertySpec(prop));
            view[prop] = NoShadow;
        }

        /// <summary>
        /// Builds the one-row summary used by the lister. The category and name columns are filled
        /// according to Type, and the common columns are then appended for every type.
        /// </summary>
        private void GenerateListerView()
        {
            Types.FSPropertiesView view = GetView("Lister");
            view.Properties.Clear();
            view.SceneryObject = this;
            view.Properties.Add(Helpers.FSPropertySpecDictionary.GetPropertySpec("SobjCategory"));
            view.Properties.Add(Helpers.FSPropertySpecDictionary.GetPropertySpec("SobjName"));
            switch (Type)
            {
                case SceneryObjectType.Beacon:
                    Beacon beacon = (Beacon)Items[0];
                    view["SobjCategory"] = "Beacon";
                    view["SobjName"] = beacon.Beacon_Type.ToString() + " " + beacon.BeaconBase_Type.ToString();
                    break;

                case SceneryObjectType.Effect:
                    Effect effect = (Effect)Items[0];
                    view["SobjCategory"] = "Effect";
                    view["SobjName"] = effect.EffectName;
                    break;

                case SceneryObjectType.Trigger:
                    view["SobjCategory"] = "Trigger";
                    view["SobjName"] = "Fuel";
                    break;

                case SceneryObjectType.GenericBuilding:
                    view["SobjCategory"] = "Generic Building";
                    // For generic buildings the name is the child's building kind, such as
                    // FlatRoofBuilding, taken from Items[0].
                    view["SobjName"] = Items[0].Type.ToString();
                    break;

                case SceneryObjectType.LibraryObject:
                    // Scans all children and keeps the last one that is a LibraryObject. If none
                    // is found, the blank instance created here supplies empty category, name,
                    // scale and GUID values.
                    LibraryObject lo = new LibraryObject();

                    foreach (SceneryBase sb in Items)
                    {
                        if (sb.Type == SceneryObjectType.LibraryObject)
                        {
                            lo = (LibraryObject)sb;
                        }
                    }
                    string category;
                    category = lo.Category;
                    // The "Stock" category is shown as "LibraryObject"; other categories pass
                    // through unchanged.
                    if (category == "Stock") category = "LibraryObject";

                    view["SobjCategory"] = category;
                    view["SobjName"] = lo.Name;
                    view.Properties.Add(Helpers.FSPropertySpecDictionary.GetPropertySpec("Scale"));
                    view["Scale"] = lo.Scale;

                    view.Properties.Add(Helpers.FSPropertySpecDictionary.GetPropertySpec("Guid"));
                    view["Guid"] = lo.GUID;
                    break;

                case SceneryObjectType.Windsock:
                    view["SobjCategory"] = "Windsock";
                    break;

                // Fuel and the weather and fuel triggers get no category or name; they show only
                // the common columns below.
                case SceneryObjectType.Fuel:
                    break;

                case SceneryObjectType.FuelTrigger:
                    break;

                case SceneryObjectType.WeatherTrigger:
                    break;

                
            }
            // Common columns added for every type, after any type-specific ones, so their order in
            // the lister stays the same.
            view.Properties.Add(Helpers.FSPropertySpecDictionary.GetPropertySpec("ImageComplexity"));
            view["ImageComplexity"] = ImageComplexity;

            view.Properties.Add(Helpers.FSPropertySpecDictionary.GetPropertySpec("SobjIsStock"));
            view["SobjIsStock"] = IsStock;

            view.Properties.Add(Helpers.FSPropertySpecDictionary.GetPropertySpec("LockStatus"));
            view["LockStatus"] = LockStatus;

            view.Properties.Add(Helpers.FSPropertySpecDictionary.GetPropertySpec("Comment"));
            view["Comment"] = Comment;

            view.AddProperty(Helpers.FSPropertySpecDictionary.GetPropertySpec("ForceSkipCompile"));
            view["ForceSkipCompile"] = ForceSkipCompile.YesNo();




        }

        /// <summary>
        /// Applies one edited cell from the multi-edit grid back to this object. The base class
        /// handles the event first, then the property name selects which field receives the value.
        /// Each cast assumes the grid returns the type its spec declares, for example a double for
        /// Heading.
        /// </summary>
        protected override void  ProcessOnMultiEditSetValue(object sender, PropertySpecEventArgs e)
        {
 	        base.ProcessOnMultiEditSetValue(sender, e);

            switch (e.Property.Name)
            {
                case "ForceSkipCompile":
                    ForceSkipCompile = (bool)e.Value;
                    break;

                case "Comment":
                    Comment = (String)e.Value;
                    break;

                case "ULock":
                    LockStatusNU ls = (LockStatusNU)e.Value;
                    // Converted by member name from the grid's enum back to LockStatus. UserLocked
                    // is then kept in step, true only for LockStatus.User.
                    LockStatus = (LockStatus)Enum.Parse(typeof(LockStatus), ls.ToString());
                    UserLocked = (LockStatus == LockStatus.User);

                    break;

                case "Heading":
                    this.Heading = (double)e.Value;
                    break;

                case "ImageComplexity":
                    this.ImageComplexity = (ImageComplexity)e.Value;
                    break;

                case "Scale":
                    // Only applied when the object is a library object; for other types a Scale
                    // value is ignored.
                    if (type == SceneryObjectType.LibraryObject)
                    {
                        LibraryObject lo = (LibraryObject)Items[0];
                        lo.Scale = (double)e.Value;
                    }
                    break;

                case "Pitch":
                    this.Pitch = (double)e.Value;
                    break;

                case "Bank":
                    this.Bank = (double)e.Value;
                    break;

                case "NoAutogenSuppress":
                    this.NoAutogenSuppress = (bool)e.Value;
                    break;

                case "NoCrashDetect":
                    this.NoCrash = (bool)e.Value;
                    break;

                case "NoFog":
                    this.NoFog = (bool)e.Value;
                    break;

                case "NoShadow":
                    this.NoShadow = (bool)e.Value;
                    break;

                case "IsAGL":
                    this.IsAGL = (bool)e.Value;
                    break;

                case "Altitude":
                    this.Altitude = (double)e.Value;
                    break;
            }
        
        }

        private void getType(int id)
        {

            // eg FS9, FSX, FS2004, ESP, ACES, ACES_SDK

            switch (id)
            {
                case 1:
                    type = SceneryObjectType.GenericBuilding;
                    fsVersion = FSVersion.FS9;
                    break;

                case 2:
                    type = SceneryObjectType.LibraryObject;
                    fsVersion = FSVersion.FS9;
                    break;

                case 3:
                    type = SceneryObjectType.Windsock;
                    fsVersion = FSVersion.FS9;
                    break;

                case 4:
                    type = SceneryObjectType.Effect;
                    fsVersion = FSVersion.FS9;
                    break;

                case 7:
                    type = SceneryObjectType.Trigger;
                    fsVersion = FSVersion.FS9;
                    break;

                case 8:
                    type = SceneryObjectType.Beacon;
                    fsVersion = FSVersion.FS9;
                    break;

                case 10:
                    type = SceneryObjectType.GenericBuilding;
                    fsVersion = FSVersion.FSX;
                    break;

                case 11:
                    type = SceneryObjectType.LibraryObject;
                    fsVersion = FSVersion.FSX;
                    break;

                case 12:
                    type = SceneryObjectType.Windsock;
                    fsVersion = FSVersion.FSX;
                    break;

                case 13:
                    type = SceneryObjectType.Effect;
                    fsVersion = FSVersion.FSX;
                    break;

                case 16:
                    type = SceneryObjectType.Trigger;
                    fsVersion = FSVersion.FSX;
                    break;

                case 17:
                    type = SceneryObjectType.Beacon;
                    fsVersion = FSVersion.FSX;
                    break;

                case 19:
                    type = SceneryObjectType.P3DObject_19;
                    fsVersion = FSVersion.P35;
                    break;
                        
            
                default:
                    type = SceneryObjectType.Unknown;
                    fsVersion = FSVersion.UNKNOWN;
                    break ;
            }
        }

         /// <summary>
         /// Produces the XML for this object and its children. Either skip flag yields an empty
         /// string, so the object is left out of the output entirely.
         /// </summary>
         public override string Code(SceneryFile.FileType fileType)
        {
             if (ForceSkipCompile) return string.Empty;

             if (skipCompile) return string.Empty;

            Common.XmlCode output = new Common.XmlCode(false);
            output.OpenElement("SceneryObject");

            output.Attribute("lat", latitude.Decimal, false);
            output.Attribute("lon", longitude.Decimal, false);
            // Altitude is written through the FSAltitude format rather than as a raw number.
            output.Attribute("alt", w.Value, Types.FSAltitude.Format, false);
            // The bool is uppercased, so true is written as TRUE.
            output.Attribute("altitudeIsAgl", IsAGL.ToString().ToUpper(), false);
            output.Attribute("pitch", pitch, false);
            output.Attribute("bank", bank, false);
            output.Attribute("heading", heading, false);
            // imageComplexity is written last with CloseAttribute, before any child elements are
            // added.
            output.CloseAttribute("imageComplexity", imageComplexity.ToString());

            // Each flag is written as an empty element only when set, and only in FSX-based
            // environments; clear flags produce no output.
            if (Helpers.FSEnvironment.FsxBased)
            {
                if (noAutogenSuppression) output.EmptyElement("NoAutogenSuppression");

                if (noCrash) output.EmptyElement("NoCrash");

                if (noFog) output.EmptyElement("NoFog");

                if (noShadow) output.EmptyElement("NoShadow");

                if (noZWrite) output.EmptyElement("NoZWrite");

                if (noZTest) output.EmptyElement("NoZTest");
            }

            // control the order of output: put biasxyz first
            foreach (SceneryBase s in items)
            {
                // The three passes fix the child order: BiasXYZ first, then every other child
                // except attached objects, then attached objects last. Each child appears exactly
                // once.
                if (s.Type == SceneryObjectType.BiasXYZ) output.Include(s.Code(fileType));
            }

            // then other elements apart from attached objects
            foreach (SceneryBase s in items)
            {
                if (s.Type != SceneryObjectType.BiasXYZ && s.Type != SceneryObjectType.AttachedObject) output.Include(s.Code(fileType));
            }

            // then the attached objects (so they appear as the last elements
            foreach (SceneryBase s in items)
            {
                if (s.Type == SceneryObjectType.AttachedObject) output.Include(s.Code(fileType));
            }

            output.CloseElement("SceneryObject");

            return output.Output;
        }

        /// <summary>
        /// Decodes a binary record laid out as a 28-byte header: id and size words, longitude,
        /// latitude and altitude dwords, a flag byte at 16, and pitch, bank, heading and
        /// image-complexity words from 18. FSX-style records add a 16-byte instance GUID. The
        /// remaining bytes become the type-specific child item, and library objects may carry an
        /// attached object after that.
        /// </summary>
        public override void Decompile(byte[] rawData)
        {
            // The base class decodes first; everything after reads fixed offsets from the start of
            // rawData.
            base.Decompile(rawData);
            
            // fs9 SceneryObject eg 
            // a000 5a
            //           0030 0001
            //     45fd6e00 43c17400 00006400
            //     1000 0000
            //     0000 
            //     0000 0000
            //     0000 0000
            //     0000 0000
            //     0000 0000
            //     0000 0000
            //     0000 0000
            //     2800 0000
            //     0000 0000
            //     0100 0000
            //     3404 0001
            //     0000 0000
            //     0300 0000
            //     0000 0000

            Int16 thisType = BitConverter.ToInt16(rawData, 0);
            // Longitude comes before latitude in the record, each a 32-bit value handed to the
            // coordinate type's Bgl setter for conversion.
            RecordSize = BitConverter.ToInt16(rawData, 2);
            longitude.Bgl = BitConverter.ToInt32(rawData, 4);
            latitude.Bgl = BitConverter.ToInt32(rawData, 8);
            w.Bgl = BitConverter.ToInt32(rawData, 12);
            WelnoVex.General.Flags f = new WelnoVex.General.Flags();
            // Bits 0 to 6 of this byte hold, in order, altitude-is-AGL and the
            // no-autogen-suppression, no-crash, no-fog, no-shadow, no-Z-write and no-Z-test flags.
            byte b = rawData[16];
            
            w.IsAGL = f.Get(b, 0);
            noAutogenSuppression = f.Get(b, 1);
            noCrash = f.Get(b, 2);
            noFog = f.Get(b, 3);
            noShadow = f.Get(b, 4);
            noZWrite = f.Get(b, 5);
            noZTest = f.Get(b, 6);
            
            // The three angles are 16-bit words converted to degrees by FSConvert.
            pitch = Helpers.FSConvert.BglAngleToDegrees(BitConverter.ToInt16(rawData, 18));
            bank = Helpers.FSConvert.BglAngleToDegrees(BitConverter.ToInt16(rawData, 20));
            heading = Helpers.FSConvert.BglAngleToDegrees(BitConverter.ToInt16(rawData, 22));
            imageComplexity = (ImageComplexity)BitConverter.ToInt16(rawData, 24);

            // Records each decoded field with its name, byte offset, data type and display text,
            // for the raw record view; these calls do not change the decoded values.
            AddBglProperty("id", 0, DataType.Word, bglID.ToString() + " (" + bglID.ToString("X") + ")");
            AddBglProperty("size", 2, DataType.Word, RecordSize.ToString());
            AddBglProperty("longitude", 4, DataType.DWord, longitude.DDM);
            AddBglProperty("latitude", 8, DataType.DWord, latitude.DDM);
            AddBglProperty("altitude", 12, DataType.DWord, w.Feet.ToString() + "F");
            // Packed fields give the first and last bit of their range within the flag byte; each
            // flag here spans a single bit.
            AddBglProperty("altitudeIsAgl", 16, DataType.PackedWord, 0, 0, IsAGL.ToString());
            AddBglProperty("noAutogenSupress", 16, DataType.PackedWord, 1, 1, NoAutogenSuppress.ToString());
            AddBglProperty("noCrash", 16, DataType.PackedWord, 2, 2, noCrash.ToString());
            AddBglProperty("noFog", 16, DataType.PackedWord, 3, 3, noFog.ToString());
            AddBglProperty("noShadow", 16, DataType.PackedWord, 4, 4, noShadow.ToString());
            AddBglProperty("noZWrite", 16, DataType.PackedWord, 5, 5, noZWrite.ToString());
            AddBglProperty("noZTest", 16, DataType.PackedWord, 6, 6, noZTest.ToString());
            AddBglProperty("pitch", 18, DataType.Word, Helpers.FSFormat.Angle(pitch));
            AddBglProperty("bank", 20, DataType.Word, Helpers.FSFormat.Angle(bank));
            AddBglProperty("heading", 22, DataType.Word, Helpers.FSFormat.Angle(heading));
            AddBglProperty("imageComplexity", 24, DataType.Word, imageComplexity.ToString());
            AddBglProperty("unknown", 26, DataType.Word, "??");

            int localPointer;
            // FS9 records carry no instance GUID, so child data starts at 28. Every other version
            // reads the GUID from bytes 28 to 43, and child data starts at 44.
            if ((fsVersion == FSVersion.FS9))
            {
                localPointer = 28;
            }
            else
            {
                //  eg 050000001c8016002c000000313039353132303537383731320000000000c47dbb51012c0080b37399b9
                // full size eg 006d      but only the last 44 bytes are used = GUID + LibraryObject
                //0050 1 0 1   ///  013f1ba1202c41c08064dab2 = GUID
                //3030 3030 0002 0000 50f68dc0 f02e3d00 dc780900 70170040 6c010000 ffffff7f 012c00c0 33db7cb9
                // 
                instanceID = new Guid(ByteArray.Get(rawData, 28, 16));
                localPointer = 44;
                AddBglProperty("instanceID", 28, DataType.Guid, instanceID.ToString());
            }

            // Everything after the header counts as child data; for example a 64-byte FSX record
            // gives 64 - 44 = 20 bytes.
            int subRecordSize = rawData.Length - localPointer;

            SceneryBase s;

            // Chooses the child class from type. Children are created empty and decoded
            // afterwards, except generic buildings, whose class depends on a value inside their
            // own data.
            switch (type)
            {
                case SceneryObjectType.GenericBuilding:
                    s = getBuildingType(rawData, localPointer);
                    break;

                case SceneryObjectType.LibraryObject:
                    s = new LibraryObject("ObjectData", ByteArray.Empty, offset + localPointer, this);
                    break;

                case SceneryObjectType.Windsock:
                    s = new Windsock("WindSockData", ByteArray.Empty, offset + localPointer, this);
                    break;

                case SceneryObjectType.Effect:
                    s = new Effect("EffectData", ByteArray.Empty, offset + localPointer, this);
                    break;

                case SceneryObjectType.Trigger:
                    s = new Trigger("TriggerData", ByteArray.Empty, offset + localPointer, this);
                    break;

                case SceneryObjectType.Beacon:
                    s = new Beacon("BeaconData", ByteArray.Empty, offset + localPointer, this);
                    break;

                // Tower objects are decoded with the library object class.
                case SceneryObjectType.TowerObject:
                    s = new LibraryObject("ObjectData", ByteArray.Empty, offset + localPointer, this);
                    break;

                case SceneryObjectType.P3DObject_19:
                    s = new Trigger("TriggerData", ByteArray.Empty, offset + localPointer, this);
                    break;

               default:
                   // Unknown types stop the load with an exception, so a record with an unmapped
                   // id cannot be partly added.
                   throw new Exception("Found unexpected scenery object type " + ID.ToString());
            }

            // getBuildingType already passed the building bytes to the factory, so only the other
            // kinds are decoded here, each from the slice that starts at localPointer.
            if (type != SceneryObjectType.GenericBuilding) s.Decompile(ByteArray.Get(rawData, localPointer, subRecordSize));

            // The main child is added before any attached object, which keeps it at Items[0] for
            // the code that reads the first item.
            items.Add(s);

            // do this here rather than after localPointer = 28 etc so the attached objects always fall
            // *after* the main object
            if (type == SceneryObjectType.LibraryObject)
            {
                // An attached object is only looked for when any bytes lie beyond the 20 bytes of
                // library object data.
                if (localPointer + 20 < rawData.Length)
                {
                    getAttachedObject(rawData, ref localPointer, ref subRecordSize);
                }
            }
        }

        /// <summary>
        /// Reads an optional attached object that follows the 20 bytes of library object data. The
        /// pointer moves past those bytes, and a 16-bit marker there decides whether an attached
        /// record follows. Its id and size sit 4 bytes after the marker.
        /// </summary>
        private void getAttachedObject(byte[] rawData, ref int localPointer, ref int subRecordSize)
        {
            localPointer = localPointer + 20;
            subRecordSize = subRecordSize - 20 ;

            // Only the two marker values checked below lead to an attached object; any other value
            // means there is none, and nothing is added.
            Int16 attachMarker = BitConverter.ToInt16(rawData, localPointer );

            // 10 10 - eg 511b 01000010 2d31de8f01380004  4b444f5f11000424030096258860a8000000080000
            if (attachMarker == 4096 || attachMarker == 4098 )
            {
                localPointer = localPointer + 4;

                Int16 id = BitConverter.ToInt16(rawData, localPointer);

                // A negative id ends the search without adding anything.
                if (id < 0) return;

                Int16 size = BitConverter.ToInt16(rawData, localPointer+2);

                SceneryBase s = Scenery.SceneryFile.ObjectFactory.New(SceneryObjectType.AttachedObject, string.Empty, ByteArray.Empty,offset + localPointer, this);
                // The slice starts at the id word and spans size bytes, so the attached object
                // receives its own id and size fields. The version is passed as its integer enum
                // value.
                s.Decompile(ByteArray.Get(rawData, localPointer, size), (int)fsVersion);
                s.RecordSize = size;

                items.Add(s);
            }
        }

        /// <summary>
        /// Chooses the building class from the 16-bit value at offset 8 of the building data. The
        /// values 4 and 6 to 10 map to the six roof and shape kinds, and any other value throws.
        /// The whole slice, from localPointer to the end of the record, goes to the factory
        /// together with the matching class.
        /// </summary>
        private SceneryBase getBuildingType(byte[] rawData, int localPointer)
        {
            SceneryBase s;

            // 
            // eg    a600 34000102030400e6aa6e412e7b6841 0000000000000000020000000200000003000000040000000500000011005500 
            byte[] thisData = ByteArray.Get(rawData, localPointer, rawData.Length-localPointer );
            int bldgType = BitConverter.ToInt16(thisData, 8);

            switch (bldgType)
            {
                case 4:
                    s = Scenery.SceneryFile.ObjectFactory.New(SceneryObjectType.FlatRoofBuilding, string.Empty, thisData, offset + localPointer, this);
                    break;

                case 6:
                    s = Scenery.SceneryFile.ObjectFactory.New(SceneryObjectType.RidgeRoofBuilding, string.Empty, thisData, offset + localPointer, this);
                    break;

                case 7:
                    s = Scenery.SceneryFile.ObjectFactory.New(SceneryObjectType.PeakedRoofBuilding, string.Empty, thisData, offset + localPointer, this);
                    break;

                case 8:
                    s = Scenery.SceneryFile.ObjectFactory.New(SceneryObjectType.SlantRoofBuilding, string.Empty, thisData, offset + localPointer, this);
                    break;

                case 9:
                    s = Scenery.SceneryFile.ObjectFactory.New(SceneryObjectType.PyramidalBuilding, string.Empty, thisData, offset + localPointer, this);
                    break;

                case 10:
                    s = Scenery.SceneryFile.ObjectFactory.New(SceneryObjectType.MultiSidedBuilding, string.Empty, thisData, offset + localPointer, this);
                    break;

                default:
                    throw new Exception ("Unknown Building Type encountered");
            }
            return s;
        }

        /// <summary>
        /// Uses the main child's id when there is one, so objects are identified by their content;
        /// with no children or a null list the base id is used.
        /// </summary>
        public override string ObjectID()
        {
            if (Items == null)
            {
                return base.ObjectID();
            }

            return (Items.Count > 0) ? Items[0].ObjectID() : base.ObjectID();
        }

        public override string ToString()
        {
            // Returns the database name, which is empty unless DatabaseName was set.
            return databaseName;
        }

        /// <summary>
        /// Are this object and comparedTo - basically, are they dups of each other.
        /// 
        /// That is, if discovery object of the same Type are co-located and have the same characteristics.
        /// In basic terms, a user intent check, may or may not have all the right properties for an actual delete
        /// </summary>
        /// <param name="comparedTo"></param>
        /// <returns></returns>
        public override bool IsDuplicateOf(SceneryBase comparedTo)
        {
            // Both objects must sit within the global co-location offset and be of the same type
            // before their first children are compared; anything failing either test is not a
            // duplicate.
            if (!IsCoLocatedWith(comparedTo, Helpers.FSGlobal.CoLocatedOffsetAllowed)) return false;

            if (Type != comparedTo.Type) return false;

            switch (comparedTo.Type)
            {
                case SceneryObjectType.Beacon:
                    // Beacons match when both base type and beacon type are equal; for example two
                    // co-located beacons that differ only in base type are not duplicates.
                    Beacon b1 = (Beacon)comparedTo.Items[0];
                    Beacon b2 = (Beacon)Items[0];
                    return (b1.BeaconBase_Type == b2.BeaconBase_Type && b1.Beacon_Type == b2.Beacon_Type);

                case SceneryObjectType.Effect:
                    Effect e1 = (Effect)comparedTo.Items[0];
                    Effect e2 = (Effect)Items[0];
                    return (e1.EffectName == e2.EffectName && e1.EffectParameters == e2.EffectParameters);

                case SceneryObjectType.GenericBuilding:
                    // Different building kinds never match; equal kinds are then compared by
                    // ObjectID, which comes from the first child.
                    if (items[0].Type != comparedTo.Items[0].Type) return false;

                    // if same type and at the same location (bring co-located) then by definition it is the same object 
                    // bounding dims will be the same (we dont compare) in the same way as we dont compare lat/lon
                    // if required could use roof color codes as additional criteria
                    return (ObjectID() == comparedTo.ObjectID());

                case SceneryObjectType.LibraryObject:
                    LibraryObject lo1 = (LibraryObject)Items[0];
                    LibraryObject lo2 = (LibraryObject)comparedTo.Items[0];
                    // Library objects are duplicates when their GUIDs are equal, whatever their
                    // scale.
                    return (lo1.GUID == lo2.GUID);

                case SceneryObjectType.Trigger:
                    Trigger t1 = (Trigger)comparedTo.Items[0];
                    Trigger t2 = (Trigger)Items[0];
                    return (t1.TriggerType == t2.TriggerType);

                case SceneryObjectType.Windsock:
                    Windsock ws1 = (Windsock)comparedTo.Items[0];
                    Windsock ws2 = (Windsock)Items[0];

                    if (ws1.PoleColor != ws2.PoleColor) return false;
                    if (ws1.PoleHeight != ws2.PoleHeight) return false;
                    if (ws1.Lighted != ws2.Lighted) return false;
                    if (ws1.SockColor != ws2.SockColor) return false;
                    if (ws1.SockLength != ws2.SockLength) return false;
                    // Windsocks must match on all five shown properties: pole colour, pole height,
                    // lighting, sock colour and sock length.
                    return true;

                // These types, and any type not listed, fall through to false.
                case SceneryObjectType.Fuel:
                    break;

                case SceneryObjectType.FuelTrigger:
                    break;

                case SceneryObjectType.WeatherTrigger:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Returns the version name, such as FS9 or FSX, set by getType or by the FSX constructors.
        /// </summary>
        public string CompilerVersion()
        {
            return fsVersion.ToString();
        }

        /// <summary>
        /// Checks only the main child. For the six generic building kinds it adds up to two issues,
        /// for bottom and window texture range. Any other type, and every compile version but FS9,
        /// returns an empty list.
        /// </summary>
        public override List<Types.FSIssue> Validate(FSVersion compileVersion)
        {
            List<Types.FSIssue> issues = new List<Types.FSIssue>();

            SceneryBase s = Items[0];

            switch (s.Type)
            {
                case SceneryObjectType.FlatRoofBuilding:
                    FlatRoofBuilding frb = (FlatRoofBuilding)s;
                    Types.FSIssue issue = gnbBottomTextureFault(frb.BottomTexture, compileVersion);
                    if (issue != null) issues.Add(issue);

                    issue = gnbWindowTextureFault(frb.WindowTexture, compileVersion);
                    if (issue != null) issues.Add(issue);
                    break;

                case SceneryObjectType.MultiSidedBuilding:
                    MultiSidedBuilding msd = (MultiSidedBuilding)s;
                    Types.FSIssue issue1 = gnbBottomTextureFault(msd.BottomTexture, compileVersion);
                    if (issue1 != null) issues.Add(issue1);

                    issue1 = gnbWindowTextureFault(msd.WindowTexture, compileVersion);
                    if (issue1 != null) issues.Add(issue1);
                    break;

                case SceneryObjectType.PeakedRoofBuilding:
                    PeakedRoofBuilding prb = (PeakedRoofBuilding)s;
                    Types.FSIssue issue2 = gnbBottomTextureFault(prb.BottomTexture, compileVersion);
                    if (issue2 != null) issues.Add(issue2);

                    issue2 = gnbWindowTextureFault(prb.WindowTexture, compileVersion);
                    if (issue2 != null) issues.Add(issue2);
                    break;

                case SceneryObjectType.PyramidalBuilding:
                    PyramidalBuilding pyb = (PyramidalBuilding)s;
                    Types.FSIssue issue3 = gnbBottomTextureFault(pyb.BottomTexture, compileVersion);
                    if (issue3 != null) issues.Add(issue3);

                    issue3 = gnbWindowTextureFault(pyb.WindowTexture, compileVersion);
                    if (issue3 != null) issues.Add(issue3);
                    break;

                case SceneryObjectType.RidgeRoofBuilding:
                    RidgeRoofBuilding rrb = (RidgeRoofBuilding)s;
                    Types.FSIssue issue4 = gnbBottomTextureFault(rrb.BottomTexture, compileVersion);
                    if (issue4 != null) issues.Add(issue4);

                    issue4 = gnbWindowTextureFault(rrb.WindowTexture, compileVersion);
                    if (issue4 != null) issues.Add(issue4);
                    break;

                case SceneryObjectType.SlantRoofBuilding:
                    SlantRoofBuilding srb = (SlantRoofBuilding)s;
                    Types.FSIssue issue5 = gnbBottomTextureFault(srb.BottomTexture, compileVersion);
                    if (issue5 != null) issues.Add(issue5);

                    issue5 = gnbWindowTextureFault(srb.WindowTexture, compileVersion);
                    if (issue5 != null) issues.Add(issue5);
                    break;
            }

            return issues;
        }



        /// <summary>
        /// Only FS9 is limited: a bottom texture of 122 passes and 123 or higher raises an error
        /// issue. The issue offers autofix, quick edit and delete, and names the building child as
        /// the faulty element.
        /// </summary>
        private Types.FSIssue gnbBottomTextureFault( int bottomTextureNumber, FSVersion compileVersion )
        {
            if (compileVersion == FSVersion.FS9 && bottomTextureNumber > 122)
            {
                return new Types.FSIssue
                {
                    Actions = new Types.FSIssueActions{AutoFix = true, QuickEdit = true, Delete = true} ,
                    AutoFixAction = "Delete " + this.Name,
                    IssuePropertyData = "BottomTexture~Bottom Texture",
                    Description = "Bottom Texture number must be no higher than 122 for FS9",
                    Status = Types.IssueStatus.Open,
                    Index = FSIssueIndex.Fs9GnbBottomTextureRangeError,
                    Severity = Types.FSIssueSeverity.Error,
                    SceneryElement = this.Items[0]                        
                };
            }
            return null;
        }

        /// <summary>
        /// 103 is the highest window texture number accepted for FS9.
        /// </summary>
        private Types.FSIssue gnbWindowTextureFault(int windowTextureNumber, FSVersion compileVersion)
        {
            // The check applies only for FS9; for example 104 is flagged while 103 passes.
            if (compileVersion == FSVersion.FS9 && windowTextureNumber > 103)
            {
                return new Types.FSIssue
                {
                    Actions = new Types.FSIssueActions { AutoFix = true, QuickEdit = true, Delete = true },
                    AutoFixAction = "Delete " + this.Name,
                    IssuePropertyData = "WindowTexture~Window Texture",
                    Description = "Window Texture number must be no higher than 103 for FS9",
                    Status = Types.IssueStatus.Open,
                    Index = FSIssueIndex.Fs9GnbWindowTextureRangeError,
                    Severity = Types.FSIssueSeverity.Error,
                    SceneryElement = this.Items[0]
                };
            }
            return null;
        }

        /// <summary>
        /// Both texture-range issues are resolved the same way, by removing this object from its
        /// parent's Items, which matches the "Delete" autofix text.
        /// </summary>
        public override void FixIssue(Types.FSIssue fault)
        {
            switch (fault.Index)
            {
                case FSIssueIndex.Fs9GnbBottomTextureRangeError:
                    Parent.Items.Remove(this);
                    break;

                case FSIssueIndex.Fs9GnbWindowTextureRangeError:
                    Parent.Items.Remove(this);
                    break;
            }

            // The issue is marked Fixed whatever its index, including indexes this switch does not
            // handle.
            fault.Status = Types.IssueStatus.Fixed;
        }


        #region Properties
        /// <summary>
        /// Stored only as an automatic property, with no ProtoMember, so protobuf does not carry
        /// it.
        /// </summary>
        [Browsable(false)]
        public ExclusionRectangle StockExclude
        {
            get;
            set;
        }

        [Browsable(false)]
        public bool StockObjectExcluded
        {
            get { return stockObjectExcluded; }
            set { stockObjectExcluded = value; }
        }

        /// <summary>
        /// Kept in step with LockStatus when the lock is changed through the multi-edit grid.
        /// </summary>
        public bool UserLocked
        {
            get { return userLocked; }
            set { userLocked = value; }
        }

        [Browsable(false)]
        public string SourceFile
        {
            get { return sourceFile; }
            set { sourceFile = value; }
        }

        /// <summary>
        /// Latitude and Longitude expose the coordinate objects' string Value, not the decimal form
        /// used in SaveState and Code.
        /// </summary>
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

        public bool IsAGL
        {
            get { return w.IsAGL; }
            set { w.IsAGL = value; }
        }

        public bool NoAutogenSuppress
        {
            get { return noAutogenSuppression; }
            set { noAutogenSuppression = value; }
        }

        public bool NoCrash
        {
            get { return noCrash; }
            set { noCrash = value; }
        }

        public bool NoFog
        {
            get { return noFog; }
            set { noFog = value; }
        }

        public bool NoShadow
        {
            get { return noShadow; }
            set { noShadow = value; }
        }

        /// <summary>
        /// Wraps the no-Z-write flag, which Code writes as a NoZWrite element in FSX-based
        /// environments.
        /// </summary>
        public bool NZWrite
        {
            get { return noZWrite; }
            set { noZWrite = value; }
        }

        public bool NoZTest
        {
            get { return noZTest; }
            set { noZTest = value; }
        }

        public double Pitch
        {
            get { return pitch; }
            set { pitch = value; }
        }

        public double Bank
        {
            get { return bank; }
            set { bank = value; }
        }

        public double Heading
        {
            get { return heading; }
            set { heading = value; }
        }

        public ImageComplexity ImageComplexity
        {
            get { return imageComplexity; }
            set { imageComplexity = value; }
        }

        /// <summary>
        /// Also the value returned by ToString, so setting it changes how the object is listed as
        /// text.
        /// </summary>
        [Browsable(false)]
        public string DatabaseName
        {
            get { return databaseName; }
            set { databaseName = value; }
        }
        #endregion
    }

  
}
