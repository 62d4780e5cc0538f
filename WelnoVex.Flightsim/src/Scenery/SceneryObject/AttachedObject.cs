using System;
using System.ComponentModel;
using System.Drawing.Design;

using Helper = WelnoVex.Flightsim.Helpers;
using SceneryFile = WelnoVex.Flightsim.Scenery.SceneryFile;
using ProtoBuf;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using System.Windows.Forms;
using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    [Serializable()]
    [ProtoContract]
    public class AttachedObject : SceneryBase
    {
        [ProtoMember(1)]
        private double pitch;
        [ProtoMember(2)]
        private double bank;
        [ProtoMember(3)]
        private string attachpointName;
        [ProtoMember(5)]
        private AttachRandom randomness;
        [ProtoMember(6)]
        private int attachedObjectID;
        private int attachedObjectSize;
        [ProtoMember(4)]
        private double probability = 1.0;

        public AttachedObject(string objectName, byte[] rawData, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);
            // Arrays of length 0 or 1 skip parsing, leaving only the name and default values.
            if (rawData.Length > 1)
                Decompile(rawData);
        }

        public AttachedObject()
        {
            constructor(string.Empty);
        }

        private void constructor(string objectName)
        {
            type = SceneryObjectType.AttachedObject;
            // An empty name falls back to the enum's name, "AttachedObject".
            if (objectName != string.Empty)
                name = objectName;
            else
                name = type.ToString();
            compiler = FSCompiler.BGLComp;
        }

        public override string Code(FileType fileType)
        {
            // When skipCompile is set, this object adds an empty string to the caller's XML.
            if (skipCompile)
            {
                return string.Empty;
            }
            else
            {
                var xml = new XmlCode(false);
                xml.OpenElement("AttachedObject");
                xml.Attribute("attachpointName", attachpointName, false);
                xml.Attribute("pitch", pitch, false);
                xml.Attribute("bank", bank, false);
                xml.CloseAttribute("heading", heading);
                // The RandomAttach element depends on the current environment, not on the version
                // the record was read from.
                if (Helper.FSEnvironment.FsxBased)
                {
                    xml.OpenElement("RandomAttach");
                    xml.Attribute("randomness", randomness.ToString(), false);
                    xml.CloseElement("probability", Probability);
                }
                if (items.Count > 0)
                {
                    xml.Include(items[0].Code(fileType));
                }
                xml.CloseElement("AttachedObject");
                return xml.Output;
            }
        }

        public override void Decompile(byte[] rawData, int fsVersion)
        {
            base.Decompile(rawData);

            attachedObjectID = BitConverter.ToInt16(rawData, 0);
            attachedObjectSize = BitConverter.ToInt16(rawData, 2);
            int i = BitConverter.ToInt16(rawData, 4);
            // The int16 at offset 4 is where the name starts, and the name runs to the end of the
            // record. For example, size 60 and start 48 give a 12-byte name.
            attachpointName = Helper.FSConvert.Bytes2String(rawData, i, attachedObjectSize - i);
            // Integer division truncates before the result becomes a double, so 16380 gives 90 and
            // 16400 also gives 90.
            pitch = BitConverter.ToInt16(rawData, 6) / 182;
            bank = BitConverter.ToInt16(rawData, 8) / 182;
            heading = BitConverter.ToInt16(rawData, 10) / 182;
            int headerSize = 24;
            if (fsVersion == (int)FSVersion.FSX)
            {
                // Stored as an unsigned 16-bit fraction: 65535 gives 1.0 and 32768 gives about
                // 0.5.
                probability = BitConverter.ToUInt16(rawData, 40) / 65535.0;
                randomness = (AttachRandom)BitConverter.ToInt16(rawData, 42);
                headerSize = 44;
            }
            // After this, the size covers only the child bytes; for example, an FSX record of 100
            // bytes leaves 56.
            attachedObjectSize -= headerSize;

            SceneryBase attachable;
            // ID codes map to child types in pairs: 2 and 11 give a library object, 4 and 13 an
            // effect, and 8 and 17 a beacon. Any other value throws before anything is added to
            // items.
            switch (attachedObjectID)
            {
                case 2:
                    attachable = ObjectFactory.New(SceneryObjectType.LibraryObject, "",
                        ByteArray.Empty, offset + headerSize, this);
                    break;
                case 4:
                    attachable = ObjectFactory.New(SceneryObjectType.Effect, "",
                        ByteArray.Empty, offset + headerSize, this);
                    break;
                case 8:
                    attachable = ObjectFactory.New(SceneryObjectType.Beacon, "",    
                        ByteArray.Empty, offset + headerSize, this);
                    break;
                case 11:
                    attachable = ObjectFactory.New(SceneryObjectType.LibraryObject, "",
                        ByteArray.Empty, offset + headerSize, this);
                    break;
                case 13:
                    attachable = ObjectFactory.New(SceneryObjectType.Effect, "",
                        ByteArray.Empty, offset + headerSize, this);
                    break;
                case 17:
                    attachable = ObjectFactory.New(SceneryObjectType.Beacon, "",    
                        ByteArray.Empty, offset + headerSize, this);
                    break;
                default:
                    throw (new Exception("Invalid type found in Attached Object"));
            }
            // The child gets the bytes after the header and takes the payload size as its own
            // record size.
            attachable.Decompile(ByteArray.Get(rawData, headerSize, attachedObjectSize));
            attachable.RecordSize = attachedObjectSize;
            items.Add(attachable);
        }

        [Category("Description")]
        public double Pitch
        {
            get { return pitch; }
            set { pitch = value; }
        }
        [Category("Description")]
        public double Bank
        {
            get { return bank; }
            set { bank = value; }
        }
        [Category("Description")]
        public double Heading
        {
            get { return heading; }
            set { heading = value; }
        }
        [Category("Description")]
        public string AttachpointName
        {
            get { return attachpointName; }
            set { attachpointName = value; }
        }
        [Category("Description")]
        public AttachRandom Randomness
        {
            get { return randomness; }
            set { randomness = value; }
        }
        [Category("Description")]
        public double Probability
        {
            get { return probability; }
            set { probability = value; }
        }
    }
}
