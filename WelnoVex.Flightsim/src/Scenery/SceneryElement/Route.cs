using System;
using System.ComponentModel;
using ProtoBuf;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;
using WelnoVex.General;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
	// --------------------------------------------------------------
	// ------------------------------------------------------ ROUTE ---
	// --------------------------------------------------------------
	[Serializable()]
	[ProtoContract]
	public sealed class Route : SceneryBase
	{
		readonly FSIdent                  nextAirportIdent = new FSIdent(false);
		readonly FSIdent                  nextIdent = new FSIdent(false);
		readonly FSRegion                 nextRegion = new FSRegion();
		readonly FSIdent                  prevAirportIdent = new FSIdent(false);
		readonly FSIdent                  prevIdent = new FSIdent(false);
		readonly FSRegion                 prevRegion = new FSRegion();
		FSAltitude                        prevAltMinimum;
		FSAltitude                        nextAltMinimum;
		RouteNextPrevType                 prevType = RouteNextPrevType.UNNAMED;
		RouteNextPrevType                 nextType = RouteNextPrevType.UNNAMED;
		RouteType                         routeType = RouteType.UNKNOWN;
		string                            routeName;

		// ---------------------------------------- Constructors -----
		public Route() { constructor(string.Empty); }
		public Route(string objectName, byte[] rawData,
                     int offset, SceneryBase parent)
		{
            this.parent = parent;
            this.offset = offset;

			constructor(objectName);

			if (rawData.Length > 1)
				Decompile(rawData);
		}

		// ------------------------------------------- Compiler ------
		public override string Code(FileType fileType)
		{
            // An element flagged skipCompile contributes an empty string to the output.
            if (skipCompile)
                return string.Empty;

			var xml = new XmlCode(false); 

			xml.OpenElement("Route");
            xml.Attribute("routeType", routeType.ToString(), false);
            xml.CloseAttribute("name", routeName);

			// A Previous element is written only when both region and ident are non-empty. For
			// example, a previous ident that decoded to an empty ID suppresses the whole element,
			// including its altitude.
			if (prevRegion.ID != string.Empty && prevIdent.ID != string.Empty)
			{
				xml.OpenElement("Previous");
                xml.Attribute("waypointType", prevType.ToString(), false);
                xml.Attribute("waypointRegion", prevRegion.ID, false);
                xml.Attribute("waypointIdent", prevIdent.ID, false);
                xml.CloseElement("altitudeMinimum", prevAltMinimum.Value, FSAltitude.Format);
			}

			// Same rule for Next. Previous is emitted before Next even though the binary record
			// stores the next waypoint first.
			if (nextRegion.ID != string.Empty && nextIdent.ID != string.Empty)
			{
                xml.OpenElement("Next");
                xml.Attribute("waypointType", nextType.ToString(), false);
                xml.Attribute("waypointRegion", nextRegion.ID, false);
                xml.Attribute("waypointIdent", nextIdent.ID, false);
                xml.CloseElement("altitudeMinimum", nextAltMinimum.Value, FSAltitude.Format);
			}

			xml.CloseElement("Route");

			return xml.Output;
		}

		// ------------------------------------------- Constructor -----
		void constructor(string objectName)
		{
			// type is set before the shared Constructor runs, and compiler after it, marking the
			// element for BGLComp.
			type = SceneryObjectType.Route;
			Constructor(objectName);

			compiler = FSCompiler.BGLComp;
		}

		// ------------------------------------------ Decompiler -------
		public override void Decompile(byte[] rawData)
		{
			base.Decompile(rawData);

			// Layout read here: byte 0 is the route type, bytes 1 to 8 the name, bytes 9 to 20 the
			// next waypoint and bytes 21 to 32 the previous one. rawData therefore needs at least
			// 33 bytes, or the last BitConverter read throws.
			routeType = (RouteType)rawData[0];
			routeName = FSConvert.Bytes2String(rawData, 1, 8);
			// The display name gets a "Route " prefix, so a decoded name ABC is shown as "Route
			// ABC".
			name = string.Concat("Route ", routeName);

			var packedData = new uint[2];

			// ---- next
			packedData[0] = BitConverter.ToUInt32(rawData, 9);
			// A waypoint's first dword packs the type in bits 0 to 2 and the ident in bits 5 to
			// 31. The second dword packs the region in bits 0 to 10 and the airport ident in bits
			// 11 to 31.
			nextType = (RouteNextPrevType)BitMath.Unpack(packedData[0], 0, 2);
			nextIdent.Bgl = BitMath.Unpack(packedData[0], 5, 31);

			packedData[1] = BitConverter.ToUInt32(rawData, 13);
			nextRegion.Bgl = (int)BitMath.Unpack(packedData[1], 0, 10);
			nextAirportIdent.Bgl = BitMath.Unpack(packedData[1], 11, 31);

			// Altitudes are stored as floats in meters. The properties expose FSAltitude.Value
			// instead, and the display entries show feet.
			nextAltMinimum.Meters = BitConverter.ToSingle(rawData, 17);

			// ---- previous
			packedData[0] = BitConverter.ToUInt32(rawData, 21);
			prevType = (RouteNextPrevType)BitMath.Unpack(packedData[0], 0, 2);
			prevIdent.Bgl = BitMath.Unpack(packedData[0], 5, 31);

			packedData[1] = BitConverter.ToUInt32(rawData, 25);
			prevRegion.Bgl = (int)BitMath.Unpack(packedData[1], 0, 10);
			prevAirportIdent.Bgl = BitMath.Unpack(packedData[1], 11, 31);

			prevAltMinimum.Meters = BitConverter.ToSingle(rawData, 29);

			// ---- Output
			AddBglProperty("routeType", 0, DataType.Byte, routeType.ToString());
			AddBglProperty("routeName", 1, DataType.String, ByteArray.Get(rawData, 1, 8), routeName);

			AddBglProperty("nextType", 9, DataType.PackedDWord, 0, 2, nextType.ToString());
			AddBglProperty("nextIdent", 9, DataType.PackedDWord, 5, 31, nextIdent.ID);

			AddBglProperty("nextRegion", 13, DataType.PackedDWord, 0, 10, nextRegion.ID);
			AddBglProperty("nextAirportIdent", 13, DataType.PackedDWord, 11, 31, nextAirportIdent.ID);

            AddBglProperty("nextAltitudeMin", 17, DataType.Float, FSFormat.AltitudeFeet(nextAltMinimum));

			AddBglProperty("prevType", 21, DataType.PackedDWord, 0, 2, prevType.ToString());
			AddBglProperty("prevIdent", 21, DataType.PackedDWord, 5, 31, prevIdent.ID);

			AddBglProperty("prevRegion", 25, DataType.PackedDWord, 0, 10, prevRegion.ID);
			AddBglProperty("prevAirportIdent", 25, DataType.PackedDWord, 11, 31, prevAirportIdent.ID);

            AddBglProperty("prevAltitudeMin", 29, DataType.Float, FSFormat.AltitudeFeet(prevAltMinimum));
		}

		// --------------------------------------------- Properties ----

		// ----------------------------------------------- Next ----
		[Category("Wpt Next")]
		public string NextAirportIdent
		{
			get { return nextAirportIdent.ID; }
			set { nextAirportIdent.ID = value; }
		}

		[Category("Wpt Next")]
		public double NextAltMinimum
		{
			get { return nextAltMinimum.Value; }
			set { nextAltMinimum.Value = value; }
		}

		[Category("Wpt Next")]
		public string NextIdent
		{
			get { return nextIdent.ID; }
			set { nextIdent.ID = value; }
		}

		[Category("Wpt Next")]
		public string NextRegion
		{
			get { return nextRegion.ID; }
			set { nextRegion.ID = value; }
		}

		[Category("Wpt Next")]
		public RouteNextPrevType NextType
		{
			get { return nextType; }
			set { nextType = value; }
		}

		// --------------------------------------------- Prev ------
		[Category("Wpt Previous")]
		public string PrevAirportIdent
		{
			get { return prevAirportIdent.ID; }
			set { prevAirportIdent.ID = value; }
		}

		[Category("Wpt Previous")]
		public double PrevAltMinimum
		{
			get { return prevAltMinimum.Value; }
			set { prevAltMinimum.Value = value; }
		}

		[Category("Wpt Previous")]
		public string PrevIdent
		{
			get { return prevIdent.ID; }
			set { prevIdent.ID = value; }
		}

		[Category("Wpt Previous")]
		public string PrevRegion
		{
			get { return prevRegion.ID; }
			set { prevRegion.ID = value; }
		}

		[Category("Wpt Previous")]
		public RouteNextPrevType PrevType
		{
			get { return prevType; }
			set { prevType = value; }
		}

		// ------------------------------------------------ Desc -----
		[Category("Description")]
		public string RouteName
		{
			get { return routeName; }
			// Names are uppercased on assignment, so a null value throws.
			set { routeName = value.ToUpper(); }
		}

		[Category("Description")]
		public RouteType RouteType
		{
			get { return routeType; }
			set { routeType = value; }
		}
	}
}
