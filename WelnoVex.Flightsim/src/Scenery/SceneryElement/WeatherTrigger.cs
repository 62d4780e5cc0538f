/*
 * Represents a weather trigger area. Its record is a 14-byte header holding the trigger type,
 * heading, scalar and vertex count, followed by one 8-byte bias vertex per count, and each vertex
 * is decoded into a child element. Code writes a TriggerWeatherData element and then appends the
 * output of every child, so the vertices reach the compiler output only through items.
 */
using System;
using ProtoBuf;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
	[Serializable()]
	[ProtoContract]
	public sealed class WeatherTrigger : SceneryBase
    {
        [ProtoMember(1)]
        WeatherTriggerType   weatherType;
        [ProtoMember(2)]
        double                scalar;
        [ProtoMember(3)]
        int                   vertexCount;

		// ----------------------------------------- Constructors -----
        public WeatherTrigger(string objectName,
                              byte[] rawData, int offset,
                              SceneryBase parent)
		{
            this.parent = parent;
            this.offset = offset;

            constructor(objectName);

            if (rawData.Length > 1)
                Decompile(rawData);
        }

		public WeatherTrigger() { constructor(string.Empty); }

        void constructor(string objectName)
		{
            type = SceneryObjectType.WeatherTrigger;
            Constructor(objectName);

            compiler = FSCompiler.BGLComp;
        }

        // ------------------------------------------ Compiler -----------------
        public override string Code(FileType fileType)
        {
            if (skipCompile)
                return string.Empty;

            var xml = new XmlCode(false);

            xml.OpenElement("TriggerWeatherData");
            xml.Attribute("type", weatherType.ToString(), false);
            xml.Attribute("heading", heading, false);
            xml.CloseElement("scalar", scalar);

            foreach (SceneryBase s in items)
                xml.Include(s.Code(fileType));

            return xml.Output;
        }

        // ----------------------------------------- Decompiler ---------------
        public override void Decompile(byte[] rawData)
        {
            base.Decompile(rawData);

            weatherType = (WeatherTriggerType)BitConverter.ToInt16(rawData, 0);
            heading = BitConverter.ToSingle(rawData, 2);
            scalar = BitConverter.ToSingle(rawData, 6);
            // The count is read as a signed int, so zero or a negative value produces no child
            // vertices.
            vertexCount = BitConverter.ToInt32(rawData, 10);

            // Vertices start right after the header. With vertexCount 3, for example, they occupy
            // bytes 14 to 21, 22 to 29 and 30 to 37. Each child gets offset + p, so its offset
            // counts from the same origin as this record's.
            int p = 14; // ---- size of header

            // ---- Decode vertices
            for (int c = 0; c < vertexCount; c++)
            {
                SceneryBase o = ObjectFactory.New(SceneryObjectType.BiasVertex,
                                                  "Vertex " + c.ToString(),
                                                  ByteArray.Get(rawData, p, 8),
                                                  offset + p,
                                                  this);
                items.Add(o);
                p += 8;
            }          
        }

		// ----------------------------------------- Properties -------
		public WeatherTriggerType WeatherType
        {
            get { return weatherType; }
            set { weatherType = value; }
        }

		public double Heading
		{
			get { return heading; }
			set { heading = value; }
		}

        public double Scalar
        {
            get { return scalar; }
            set { scalar = value; }
        }
	}
}
