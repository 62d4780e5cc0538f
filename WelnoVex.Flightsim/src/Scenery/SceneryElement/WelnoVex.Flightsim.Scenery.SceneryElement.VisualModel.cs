using System;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using ProtoBuf;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
    [Serializable, ProtoContract]
	public sealed class VisualModel : SceneryBase
    {
        /// <summary>
        /// The protobuf tag numbers, not the declaration order, identify each field in stored data:
        /// 2 for guid and 1 for imageComplexity.
        /// </summary>
        [ProtoMember(2)]
        private Guid guid;
		[ProtoMember(1)]
		private WelnoVex.Flightsim.Enumerations.ImageComplexity imageComplexity = WelnoVex.Flightsim.Enumerations.ImageComplexity.NORMAL;

		// constructors
		public VisualModel(string objectName, byte[] rawData, int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;
			constructor(objectName);
			if (rawData.Length <= 1) return;
			Decompile(rawData);
		}

		public VisualModel()
		{
			constructor(string.Empty);
		}

		private void constructor(string objectName)
		{
			type = WelnoVex.Flightsim.Enumerations.SceneryObjectType.VisualModel;
			Constructor(objectName);
			compiler = FSCompiler.BGLComp;
		}

		// overrides
		public override string Code(FileType fileType)
		{
			if (skipCompile) return String.Empty;

			XmlCode code = new XmlCode(false);
			code.OpenElement("VisualModel");
			code.Attribute("heading", this.heading, false);
			code.Attribute("imageComplexity", imageComplexity.ToString(), false);
			// CloseAttribute ends the start tag with the GUID as the name, so the children go
			// inside the element and CloseElement writes the end tag.
			code.CloseAttribute("name", guid.ToString());
			foreach(SceneryBase item in items)
				code.Include(item.Code(fileType));
			code.CloseElement("VisualModel");
			return code.Output;
		}

		public override void Decompile(byte[] rawData)
		{
			base.Decompile(rawData);
		}

		// properties
		public double Heading
		{
			get { return heading; }
			set { heading = value; }
		}

		public WelnoVex.Flightsim.Enumerations.ImageComplexity ImageComplexity
		{
			get { return imageComplexity; }
			set { imageComplexity = value; }
		}

		public Guid Guid
		{
			get { return guid; }
			set { guid = value; }
		}
	}
}
