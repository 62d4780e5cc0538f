using System;
using System.ComponentModel;
using ProtoBuf;

using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    /// <summary>
    /// The trigger that a SceneryObject places: its type (word at 0) and height (float at 2); the
    /// data from byte 6 is a FuelTrigger or a WeatherTrigger child. Emitted as a Trigger XML element
    /// around that child.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class Trigger : SceneryBase
    {
        [ProtoMember(1)]
        private TriggerType triggerType;
        [ProtoMember(2)]
        private double triggerHeight;

        public Trigger(string objectName, byte[] rawData, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;

            type = SceneryObjectType.Trigger;
            Constructor(objectName);
            compiler = FSCompiler.BGLComp;

            if (rawData.Length > 1) Decompile(rawData);
        }

        public override string Code(FileType fileType)
        {
            if (skipCompile) return string.Empty;

            XmlCode xml = new XmlCode(false);
            xml.OpenElement("Trigger");
            xml.Attribute("type", triggerType.ToString(), false);
            xml.CloseAttribute("triggerHeight", triggerHeight);

            foreach (SceneryBase item in items)
                xml.Include(item.Code(fileType));

            xml.CloseElement("Trigger");
            return xml.Output;
        }

        public override void Decompile(byte[] rawData)
        {
            base.Decompile(rawData);

            triggerType = (TriggerType)BitConverter.ToInt16(rawData, 0);
            triggerHeight = BitConverter.ToSingle(rawData, 2);

            AddBglProperty("type", 0, DataType.Word, triggerType.ToString());
            AddBglProperty("triggerHeight", 2, DataType.Float, triggerHeight.ToString());

            // Any other type value (e.g. the P3D record read as a trigger) has no data of a known
            // layout, so no child is made for it.
            byte[] data = ByteArray.Get(rawData, 6, rawData.Length - 6);
            switch (triggerType)
            {
                case TriggerType.REFUEL_REPAIR:
                    items.Add(ObjectFactory.New(SceneryObjectType.FuelTrigger, string.Empty, data, offset + 6, this));
                    break;

                case TriggerType.WEATHER:
                    items.Add(ObjectFactory.New(SceneryObjectType.WeatherTrigger, string.Empty, data, offset + 6, this));
                    break;
            }
        }

        [Category("Description")]
        public TriggerType TriggerType
        {
            get { return triggerType; }
        }
    }
}
