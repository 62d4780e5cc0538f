using System;
using System.ComponentModel;
using ProtoBuf;

using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    /// <summary>
    /// The effect that a SceneryObject places: the effect's name (80 bytes at 0) and its parameter
    /// text (the rest of the record), emitted as an Effect XML element.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class Effect : SceneryBase
    {
        [ProtoMember(1)]
        private string effectName = string.Empty;
        [ProtoMember(2)]
        private string effectParameters = string.Empty;

        public Effect(string objectName, byte[] rawData, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;

            type = SceneryObjectType.Effect;
            Constructor(objectName);
            compiler = FSCompiler.BGLComp;

            if (rawData.Length > 1) Decompile(rawData);
        }

        public override string Code(FileType fileType)
        {
            // An object marked to be skipped yields no XML at all.
            if (skipCompile) return string.Empty;

            XmlCode xml = new XmlCode(false);
            xml.OpenElement("Effect");
            xml.Attribute("effectName", effectName, false);
            xml.CloseElement("effectParams", effectParameters);
            return xml.Output;
        }

        public override void Decompile(byte[] rawData)
        {
            base.Decompile(rawData);

            // The name takes at most the first 80 bytes and the parameters take whatever follows.
            // A 100-byte record gives a name from bytes 0-79 and 20 bytes of parameters; a 50-byte
            // record gives a 50-byte name and a zero-length parameter read.
            int nameLength = Math.Min(80, rawData.Length);
            effectName = FSConvert.Bytes2String(rawData, 0, nameLength);
            effectParameters = FSConvert.Bytes2String(rawData, nameLength, rawData.Length - nameLength);

            AddBglProperty("effectName", 0, DataType.String, effectName);
            AddBglProperty("effectParams", 80, DataType.String, effectParameters);
        }

        [Category("Description")]
        public string EffectName
        {
            get { return effectName; }
        }

        [Category("Description")]
        public string EffectParameters
        {
            get { return effectParameters; }
        }
    }
}
