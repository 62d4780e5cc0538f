using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Common;
using System.ComponentModel;
using System.Xml.Serialization;
using System;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using ProtoBuf;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
	[Serializable, ProtoContract]
	public sealed class Transition : SceneryBase
	{
		[ProtoMember(1)]
		private WelnoVex.Flightsim.Enumerations.TransitionType transitionType;
		[ProtoMember(2)]
		private int legCount;
		[ProtoMember(3)]
		private WelnoVex.Flightsim.Enumerations.FixType fixType;
		[ProtoMember(4)]
		private FSIdent fixIdent = new FSIdent(false);
		[ProtoMember(5)]
		private FSRegion fixRegion = new FSRegion();
		[ProtoMember(6)]
		private FSIdent airportIdent = new FSIdent(false);
		[ProtoMember(7)]
		private int transitionLegID;
		[ProtoMember(8)]
		private DMEArc dmeArc;

		// constructors
		public Transition(string objectName, byte[] rawData, int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;
			constructor(objectName);
			if (rawData.Length <= 1) return;
			Decompile(rawData);
		}

		public Transition()
		{
			constructor(string.Empty);
		}

		private void constructor(string objectName)
		{
			type = WelnoVex.Flightsim.Enumerations.SceneryObjectType.Transition;
			objectName = "Transition: " + fixIdent.ID;
			Constructor(objectName);
			compiler = FSCompiler.BGLComp;
			isSortable = false;
		}
		// overrides
	  public override string Code(FileType fileType)
	  {
			if (skipCompile) return String.Empty;

			XmlCode code = new XmlCode(false);
			code.OpenElement("Transition");
			code.Attribute("transitionType", transitionType.ToString(), false);
			code.Attribute("fixType", fixType.ToString(), false);
			code.Attribute("fixRegion", fixRegion.ID, false);
			code.Attribute("fixIdent", fixIdent.ID, false);
			// CloseAttribute ends the opening tag with the altitude, so the DME arc and the legs
			// written after it become child elements.
			code.CloseAttribute("altitude", this.w.Value, FSAltitude.Format);

			// Children are written by type rather than by list order, so DME arcs always come
			// before legs, whatever their positions in items.
			foreach (SceneryBase item in items)
			{
				if (!(item is DMEArc)) continue;
				DMEArc element = (DMEArc)item;
				code.Include(element.Code(fileType));
			}
			code.Include("<TransitionLegs>");
			foreach (SceneryBase item in items)
			{
				if (!(item is Leg)) continue;
				Leg element = (Leg)item;
				code.Include(element.Code(fileType));
			}
			code.CloseElement("TransitionLegs");
			code.CloseElement("Transition");
			return code.Output;
		}
		public override void Decompile(byte[] rawData)
		{
			base.Decompile(rawData);
			transitionType = (WelnoVex.Flightsim.Enumerations.TransitionType)rawData[6];
			legCount = rawData[7];
			// The dword at byte 8 packs the fix type in bits 0 to 4 and the fix ident in bits 5 to
			// 31. The dword at byte 12 packs the region in bits 0 to 10 and the airport ident in
			// bits 11 to 31. The altitude is a float in meters at byte 16.
			fixType = (WelnoVex.Flightsim.Enumerations.FixType)General.BitMath.Unpack(BitConverter.ToInt32(rawData, 8), 0, 4);
			fixIdent.Bgl = General.BitMath.Unpack(BitConverter.ToUInt32(rawData, 8), 5, 31);
			fixRegion.Bgl = (int)General.BitMath.Unpack(BitConverter.ToUInt32(rawData, 12), 0, 10);
			airportIdent.Bgl = General.BitMath.Unpack(BitConverter.ToUInt32(rawData, 12), 11, 31);
			w.Meters = BitConverter.ToSingle(rawData, 16);
			Name = "Transition: " + fixIdent.ID;
			int pos = 20;
			if (transitionType == WelnoVex.Flightsim.Enumerations.TransitionType.DME)
			{
				int a = 16;
				dmeArc = new DMEArc("DmeArc", ByteArray.Get(rawData, pos, a), offset + pos, this);
				items.Add(dmeArc);
				pos = 36;
			}
			// A record that ends right after the header or the arc has no legs. Otherwise the
			// block's 16-bit id must be 47 or an exception is thrown, and the count at pos + 6
			// replaces the one read from byte 7.
			if (rawData.Length == pos) return;
			transitionLegID = BitConverter.ToInt16(rawData, pos);
			if (transitionLegID != 47)
			{
				throw new Exception("Not found Transition Legs");
			}
			legCount = BitConverter.ToInt16(rawData, pos + 6);
			pos += 8;
			// Each leg is 44 bytes and follows the 8-byte block header. For example, a DME
			// transition with 2 legs has its block header at 36, legs at 44 and 88, and ends at
			// byte 132.
			for (int legIndex = 0; legIndex < legCount; legIndex++)
			{
				Leg element = new Leg("", WelnoVex.Flightsim.Enumerations.SceneryObjectType.TransitionLeg, ByteArray.Get(rawData, pos, 44), offset + pos, this);
				items.Add(element);
				pos += 44;
			}
		}
		public void Sort()
		{
		}
		// properties
		[DisplayName("Transition Type")]
		public WelnoVex.Flightsim.Enumerations.TransitionType TransitionType
		{
			get { return transitionType; }
			set { transitionType = value; }
		}

		[DisplayName("Fix Type")]
		public WelnoVex.Flightsim.Enumerations.FixType FixType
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
		public double Altitude
		{
			get { return w.Value; }
			set { w.Value = value; }
		}

		public string AirportIdent
		{
			get { return airportIdent.ID; }
			set { airportIdent.ID = value; }
		}

		public int LegCount
		{
			get { return legCount; }
		}
	}
}
