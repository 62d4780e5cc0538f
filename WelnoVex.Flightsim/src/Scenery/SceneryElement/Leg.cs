using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord;
using WelnoVex.Flightsim.Types;
using WelnoVex.General;
using System;
using System.ComponentModel;
using System.Linq;
using ProtoBuf;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
	/// <summary>
	/// The ProtoMember numbers below are what identify each field in stored ProtoBuf data, so
	/// renumbering or reusing a tag makes earlier data load into the wrong field.
	/// </summary>
	[Serializable()]
	[ProtoContract]
	public sealed class Leg : SceneryBase
	{
		#region Fields

		[ProtoMember(1)]
		private readonly FSIdent fixIdent = new FSIdent(true);
		/// <summary>
		/// region, fixIdent and airportIdent describe the main fix and are filled from the words at
		/// offsets 4 and 8 of the record.
		/// </summary>
		[ProtoMember(2)]
		private readonly FSRegion region = new FSRegion();
		[ProtoMember(3)]
		private readonly FSIdent airportIdent = new FSIdent(false);
		[ProtoMember(4)]
		private readonly FSIdent recommendedIdent = new FSIdent(true);
		/// <summary>
		/// The recommended trio mirrors the fix trio and is filled from the words at offsets 12 and
		/// 16.
		/// </summary>
		[ProtoMember(5)]
		private readonly FSRegion recommendedRegion = new FSRegion();
		[ProtoMember(6)]
		private readonly FSIdent recommendedAirportIdent = new FSIdent(false);

		/// <summary>
		/// legType chooses the codeType branch, so it decides which of the other fields ever reach
		/// the XML output.
		/// </summary>
		[ProtoMember(7)]
		private LegType legType;
		[ProtoMember(8)]
		private AltitudeDescriptor altitudeDescriptor;
		[ProtoMember(9)]
		private TurnDirection turnDirection;
		[ProtoMember(10)]
		private CourseType courseType;
		[ProtoMember(11)]
		private LegBasis legBasis;
		/// <summary>
		/// Set from flag 10 of the record's 16-bit mask.
		/// </summary>
		[ProtoMember(12)]
		private bool flyOver;
		[ProtoMember(13)]
		private FixType fixType;
		[ProtoMember(14)]
		private FixType recommendedType;
		[ProtoMember(15)]
		private float theta;
		[ProtoMember(16)]
		private FSDistance rho;
		[ProtoMember(17)]
		private float course;

		private Flags flags = new Flags();

		private float dist_time;

		[ProtoMember(18)]
		private FSDistance distance;
		[ProtoMember(19)]
		private float time;
		[ProtoMember(20)]
		private FSAltitude altitude1;
		[ProtoMember(21)]
		private FSAltitude altitude2;
		#endregion

		public Leg(string objectName, SceneryObjectType thisType, byte[] rawData, int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;
			constructor(objectName, thisType);
			if (rawData.Length > 1)
				Decompile(rawData);
		}

		/// <summary>
		/// Applies only the field initializers; type, name, compiler, parent and offset stay unset
		/// until a serializer or caller fills them.
		/// </summary>
		public Leg()
		{ }

		/// <summary>
		/// Records the object type before passing the name to the base Constructor, then marks the
		/// object as produced by BGLComp.
		/// </summary>
		private void constructor(string objectName, SceneryObjectType thisType)
		{
			type = thisType;
			Constructor(objectName);
			compiler = FSCompiler.BGLComp;
		}

		#region Code generator for own XML format
		/// <summary>
		/// The type attribute is written first for every leg, then codeType appends that type's
		/// attributes and closes the element, so Output is read only after the element is complete.
		/// </summary>
		public override string Code(FileType fileType)
		{
			// If the approach is flagged to be skipped, nothing is written.
			if (this.skipCompile) return string.Empty;

			XmlCode code = new XmlCode(false);
			code.OpenElement("Leg");
			code.Attribute("type", legType.ToString(), false);
			codeType(code, legType);
			return code.Output;
		}

		/// <summary>
		/// Each case lists, in output order, the attributes its leg type carries, then closes the
		/// element; fields not listed for a type are decoded but never written. A TRUE courseType
		/// names the course attribute trueCourse and any other value names it magneticCourse. The
		/// final flag argument to Attribute differs from one case to another, so keep it as it
		/// stands when moving lines.
		/// </summary>
		private void codeType(XmlCode code, LegType legTypeParam)
		{
			switch (legTypeParam)
			{
				// The turn direction is read through the TurnDirection property, which returns the
				// same stored field.
				case LegType.AF:
					code.Attribute("fixType", fixType.ToString(), false);
					code.Attribute("fixRegion", region.ID, false);
					code.Attribute("fixIdent", fixIdent.ID, false);
					code.Attribute("turnDirection", TurnDirection.ToString(), false);
					code.Attribute("recommendedType", recommendedType.ToString(), false);
					code.Attribute("recommendedRegion", recommendedRegion.ID, false);
					code.Attribute("recommendedIdent", recommendedIdent.ID, false);
					code.Attribute("theta", theta, false);
					code.Attribute("rho", rho.Value, rho.Format, false);

					code.Attribute(courseType == CourseType.TRUE ? "trueCourse" : "magneticCourse", course, false);
					code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
					code.Attribute("altitude1", altitude1.Value, FSAltitude.Format, true);
					code.CloseElement();
					break;
				// CA is the only case that ends with the CloseElement overload taking the
				// altitude1 value, instead of writing altitude1 as an attribute and then closing.
				case LegType.CA:
					code.Attribute("turnDirection", TurnDirection.ToString(), true);
					code.Attribute(courseType == CourseType.TRUE ? "trueCourse" : "magneticCourse", course, false);
					code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), false);
					code.CloseElement("altitude1", altitude1.Value, FSAltitude.Format);
					break;
				case LegType.CD:
					code.Attribute("turnDirection", TurnDirection.ToString(), true);
					code.Attribute("recommendedType", recommendedType.ToString(), false);
					code.Attribute("recommendedRegion", recommendedRegion.ID, false);
					code.Attribute("recommendedIdent", recommendedIdent.ID, false);
					code.Attribute(courseType == CourseType.TRUE ? "trueCourse" : "magneticCourse", course, false);
					code.Attribute("distance", distance.Value, distance.Format, false);
					code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
					code.Attribute("altitude1", altitude1.Value, FSAltitude.Format, true);
					code.CloseElement();
					break;
				case LegType.CF:
					code.Attribute("fixType", fixType.ToString(), false);
					code.Attribute("fixRegion", region.ID, false);
					code.Attribute("fixIdent", fixIdent.ID, false);
					code.Attribute("flyOver", flyOver, false);
					code.Attribute("turnDirection", TurnDirection.ToString(), true);
					code.Attribute("recommendedType", recommendedType.ToString(), true);
					code.Attribute("recommendedRegion", recommendedRegion.ID, true);
					code.Attribute("recommendedIdent", recommendedIdent.ID, true);
					code.Attribute("theta", theta, false);
					code.Attribute("rho", rho.Value, rho.Format, false);
					code.Attribute(courseType == CourseType.TRUE ? "trueCourse" : "magneticCourse", course, false);
					code.Attribute("distance", distance.Value, distance.Format, false);
					code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
					code.Attribute("altitude1", altitude1.Value, FSAltitude.Format, true);
					// altitude2 is written only for CF, IF and RF legs; every other type decodes
					// it but leaves it out of the XML.
					code.Attribute("altitude2", altitude2.Value, FSAltitude.Format, true);
					code.CloseElement();
					break;
				case LegType.CI:
					code.Attribute("flyOver", flyOver, true);
					code.Attribute("turnDirection", TurnDirection.ToString(), true);
					code.Attribute("recommendedType", recommendedType.ToString(), true);
					code.Attribute("recommendedRegion", recommendedRegion.ID, true);
					code.Attribute("recommendedIdent", recommendedIdent.ID, true);
					code.Attribute(courseType == CourseType.TRUE ? "trueCourse" : "magneticCourse", course, false);
					code.Attribute("distance", distance.Value, distance.Format, false);
					code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
					code.Attribute("altitude1", altitude1.Value, FSAltitude.Format, true);
					code.CloseElement();
					break;
				case LegType.CR:
					code.Attribute("turnDirection", TurnDirection.ToString(), true);
					code.Attribute("recommendedType", recommendedType.ToString(), false);
					code.Attribute("recommendedRegion", recommendedRegion.ID, false);
					code.Attribute("recommendedIdent", recommendedIdent.ID, false);
					code.Attribute("theta", theta, false);
					code.Attribute(courseType == CourseType.TRUE ? "trueCourse" : "magneticCourse", course, false);
					code.Attribute("distance", distance.Value, distance.Format, false);
					code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
					code.Attribute("altitude1", altitude1.Value, FSAltitude.Format, true);
					code.CloseElement();
					break;
				case LegType.DF:
					code.Attribute("fixType", fixType.ToString(), false);
					code.Attribute("fixRegion", region.ID, false);
					code.Attribute("fixIdent", fixIdent.ID, false);
					code.Attribute("flyOver", flyOver, false);
					code.Attribute("turnDirection", TurnDirection.ToString(), true);
					code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
					code.Attribute("altitude1", altitude1.Value, FSAltitude.Format, true);
					code.CloseElement();
					break;
				case LegType.FA:
					code.Attribute("fixType", fixType.ToString(), false);
					code.Attribute("fixRegion", region.ID, false);
					code.Attribute("fixIdent", fixIdent.ID, false);
					code.Attribute("turnDirection", TurnDirection.ToString(), true);
					code.Attribute("recommendedType", recommendedType.ToString(), false);
					code.Attribute("recommendedRegion", recommendedRegion.ID, false);
					code.Attribute("recommendedIdent", recommendedIdent.ID, false);
					code.Attribute("theta", theta, false);
					code.Attribute("rho", rho.Value, rho.Format, false);
					code.Attribute(courseType == CourseType.TRUE ? "trueCourse" : "magneticCourse", course, false);
					code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
					code.Attribute("altitude1", altitude1.Value, FSAltitude.Format, true);
					code.CloseElement();
					break;
				case LegType.FC:
					code.Attribute("fixType", fixType.ToString(), false);
					code.Attribute("fixRegion", region.ID, false);
					code.Attribute("fixIdent", fixIdent.ID, false);
					code.Attribute("flyOver", flyOver, false);
					code.Attribute("turnDirection", TurnDirection.ToString(), true);
					code.Attribute("recommendedType", recommendedType.ToString(), false);
					code.Attribute("recommendedRegion", recommendedRegion.ID, false);
					code.Attribute("recommendedIdent", recommendedIdent.ID, false);
					code.Attribute("theta", theta, false);
					code.Attribute("rho", rho.Value, rho.Format, false);
					code.Attribute(courseType == CourseType.TRUE ? "trueCourse" : "magneticCourse", course, false);
					code.Attribute("distance", distance.Value, distance.Format, false);
					code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
					code.Attribute("altitude1", altitude1.Value, FSAltitude.Format, true);
					code.CloseElement();
					break;
				case LegType.FD:
					code.Attribute("fixType", fixType.ToString(), false);
					code.Attribute("fixRegion", region.ID, false);
					code.Attribute("fixIdent", fixIdent.ID, false);
					code.Attribute("flyOver", flyOver, true);
					code.Attribute("turnDirection", TurnDirection.ToString(), true);
					code.Attribute("recommendedType", recommendedType.ToString(), false);
					code.Attribute("recommendedRegion", recommendedRegion.ID, false);
					code.Attribute("recommendedIdent", recommendedIdent.ID, false);
					code.Attribute("theta", theta, false);
					code.Attribute("rho", rho.Value, rho.Format, false);
					code.Attribute(courseType == CourseType.TRUE ? "trueCourse" : "magneticCourse", course, false);
					code.Attribute("distance", distance.Value, distance.Format, false);
					code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
					code.Attribute("altitude1", altitude1.Value, FSAltitude.Format, true);
					code.CloseElement();
					break;
				case LegType.FM:
					code.Attribute("fixType", fixType.ToString(), false);
					code.Attribute("fixRegion", region.ID, false);
					code.Attribute("fixIdent", fixIdent.ID, false);
					code.Attribute("turnDirection", TurnDirection.ToString(), true);
					code.Attribute("recommendedType", recommendedType.ToString(), false);
					code.Attribute("recommendedRegion", recommendedRegion.ID, false);
					code.Attribute("recommendedIdent", recommendedIdent.ID, false);
					code.Attribute("theta", theta, false);
					code.Attribute("rho", rho.Value, rho.Format, false);
					code.Attribute(courseType == CourseType.TRUE ? "trueCourse" : "magneticCourse", course, false);
					code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
					code.Attribute("altitude1", altitude1.Value, FSAltitude.Format, true);
					code.CloseElement();
					break;
				case LegType.HA:
					code.Attribute("fixType", fixType.ToString(), false);
					code.Attribute("fixRegion", region.ID, false);
					code.Attribute("fixIdent", fixIdent.ID, false);
					code.Attribute("turnDirection", TurnDirection.ToString(), true);
					code.Attribute(courseType == CourseType.TRUE ? "trueCourse" : "magneticCourse", course, false);
					if (legBasis == LegBasis.DISTANCE)
						code.Attribute("distance", distance.Value, distance.Format, false);
					else
						code.Attribute("time", time, false);
					code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), false);
					code.Attribute("altitude1", altitude1.Value, FSAltitude.Format, false);
					code.CloseElement();
					break;
				case LegType.HF:
					code.Attribute("fixType", fixType.ToString(), false);
					code.Attribute("fixRegion", region.ID, false);
					code.Attribute("fixIdent", fixIdent.ID, false);
					code.Attribute("turnDirection", TurnDirection.ToString(), true);
					code.Attribute("recommendedType", recommendedType.ToString(), true);
					code.Attribute("recommendedRegion", recommendedRegion.ID, true);
					code.Attribute("recommendedIdent", recommendedIdent.ID, true);
					code.Attribute("theta", theta, true);
					code.Attribute("rho", rho.Value, rho.Format, true);
					code.Attribute(courseType == CourseType.TRUE ? "trueCourse" : "magneticCourse", course, false);
					if (legBasis == LegBasis.DISTANCE)
						code.Attribute("distance", distance.Value, distance.Format, false);
					else
						code.Attribute("time", time, false);
					code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
					code.Attribute("altitude1", altitude1.Value, FSAltitude.Format, true);
					code.CloseElement();
					break;
				case LegType.HM:
					code.Attribute("fixType", fixType.ToString(), false);
					code.Attribute("fixRegion", region.ID, false);
					code.Attribute("fixIdent", fixIdent.ID, false);
					code.Attribute("turnDirection", TurnDirection.ToString(), true);
					code.Attribute("recommendedType", recommendedType.ToString(), true);
					code.Attribute("recommendedRegion", recommendedRegion.ID, true);
					code.Attribute("recommendedIdent", recommendedIdent.ID, true);
					code.Attribute("theta", theta, true);
					code.Attribute("rho", rho.Value, rho.Format, true);
					code.Attribute(courseType == CourseType.TRUE ? "trueCourse" : "magneticCourse", course, false);
					if (legBasis == LegBasis.DISTANCE)
						code.Attribute("distance", distance.Value, distance.Format, false);
					else
						code.Attribute("time", time, false);
					code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
					code.Attribute("altitude1", altitude1.Value, FSAltitude.Format, true);
					code.CloseElement();
					break;
				// IF writes neither a turn direction nor a course, only the fix, its recommended
				// reference with theta and rho, and both altitudes.
				case LegType.IF:
					code.Attribute("fixType", fixType.ToString(), false);
					code.Attribute("fixRegion", region.ID, false);
					code.Attribute("fixIdent", fixIdent.ID, false);
					code.Attribute("recommendedType", recommendedType.ToString(), true);
					code.Attribute("recommendedRegion", recommendedRegion.ID, true);
					code.Attribute("recommendedIdent", recommendedIdent.ID, true);
					code.Attribute("theta", theta, true);
					code.Attribute("rho", rho.Value, rho.Format, true);
					code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
					code.Attribute("altitude1", altitude1.Value, FSAltitude.Format, true);
					code.Attribute("altitude2", altitude2.Value, FSAltitude.Format, true);
					code.CloseElement();
					break;
				case LegType.PI:
					code.Attribute("fixType", fixType.ToString(), false);
					code.Attribute("fixRegion", region.ID, false);
					code.Attribute("fixIdent", fixIdent.ID, false);
					code.Attribute("flyOver", flyOver, true);
					code.Attribute("turnDirection", TurnDirection.ToString(), false);
					code.Attribute("recommendedType", recommendedType.ToString(), false);
					code.Attribute("recommendedRegion", recommendedRegion.ID, false);
					code.Attribute("recommendedIdent", recommendedIdent.ID, false);
					code.Attribute("theta", theta, false);
					code.Attribute("rho", rho.Value, rho.Format, false);
					code.Attribute(courseType == CourseType.TRUE ? "trueCourse" : "magneticCourse", course, false);
					if (legBasis == LegBasis.DISTANCE)
						code.Attribute("distance", distance.Value, distance.Format, false);
					else
						code.Attribute("time", time, false);
					code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), false);
					code.Attribute("altitude1", altitude1.Value, FSAltitude.Format, false);
					code.CloseElement();
					break;
				case LegType.RF:
					code.Attribute("fixType", fixType.ToString(), false);
					code.Attribute("fixRegion", region.ID, false);
					code.Attribute("fixIdent", fixIdent.ID, false);
					code.Attribute("flyOver", flyOver, true);
					code.Attribute("turnDirection", TurnDirection.ToString(), false);
					code.Attribute("recommendedType", recommendedType.ToString(), true);
					code.Attribute("recommendedRegion", recommendedRegion.ID, true);
					code.Attribute("recommendedIdent", recommendedIdent.ID, true);
					code.Attribute("theta", theta, true);
					code.Attribute(courseType == CourseType.TRUE ? "trueCourse" : "magneticCourse", course, false);
					code.Attribute("distance", distance.Value, distance.Format, false);
					code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
					code.Attribute("altitude1", altitude1.Value, FSAltitude.Format, true);
					code.Attribute("altitude2", altitude2.Value, FSAltitude.Format, true);
					code.CloseElement();
					break;
				case LegType.TF:
					code.Attribute("fixType", fixType.ToString(), false);
					code.Attribute("fixRegion", region.ID, false);
					code.Attribute("fixIdent", fixIdent.ID, false);
					code.Attribute("flyOver", flyOver, true);
					code.Attribute("turnDirection", TurnDirection.ToString(), true);
					code.Attribute("recommendedType", recommendedType.ToString(), true);
					code.Attribute("recommendedRegion", recommendedRegion.ID, true);
					code.Attribute("recommendedIdent", recommendedIdent.ID, true);
					code.Attribute("theta", theta, true);
					code.Attribute("rho", rho.Value, rho.Format, true);
					code.Attribute(courseType == CourseType.TRUE ? "trueCourse" : "magneticCourse", course, false);
					if (legBasis == LegBasis.DISTANCE)
						code.Attribute("distance", distance.Value, distance.Format, true);
					else
						code.Attribute("time", time, true);
					code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
					code.Attribute("altitude1", altitude1.Value, FSAltitude.Format, true);
					code.CloseElement();
					break;
				case LegType.VA:
					code.Attribute("turnDirection", TurnDirection.ToString(), true);
					code.Attribute(courseType == CourseType.TRUE ? "trueCourse" : "magneticCourse", course, false);
					code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), false);
					code.Attribute("altitude1", altitude1.Value, FSAltitude.Format, false);
					code.CloseElement();
					break;
				case LegType.VD:
					code.Attribute("turnDirection", TurnDirection.ToString(), true);
					code.Attribute("recommendedType", recommendedType.ToString(), false);
					code.Attribute("recommendedRegion", recommendedRegion.ID, false);
					code.Attribute("recommendedIdent", recommendedIdent.ID, false);
					code.Attribute(courseType == CourseType.TRUE ? "trueCourse" : "magneticCourse", course, false);
					if (legBasis == LegBasis.DISTANCE)
						code.Attribute("distance", distance.Value, distance.Format, true);
					else
						code.Attribute("time", time, true);
					code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
					code.Attribute("altitude1", altitude1.Value, FSAltitude.Format, true);
					code.CloseElement();
					break;
				case LegType.VI:
					code.Attribute("flyOver", flyOver, true);
					code.Attribute("turnDirection", TurnDirection.ToString(), true);
					code.Attribute("recommendedType", recommendedType.ToString(), true);
					code.Attribute("recommendedRegion", recommendedRegion.ID, true);
					code.Attribute("recommendedIdent", recommendedIdent.ID, true);
					code.Attribute(courseType == CourseType.TRUE ? "trueCourse" : "magneticCourse", course, false);
					code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
					code.Attribute("altitude1", altitude1.Value, FSAltitude.Format, true);
					code.CloseElement();
					break;
				// VM is the only case that passes true as the last argument for all three fix
				// attributes; every other case passes false for them.
				case LegType.VM:
					code.Attribute("fixType", fixType.ToString(), true);
					code.Attribute("fixRegion", region.ID, true);
					code.Attribute("fixIdent", fixIdent.ID, true);
					code.Attribute("turnDirection", TurnDirection.ToString(), true);
					code.Attribute(courseType == CourseType.TRUE ? "trueCourse" : "magneticCourse", course, false);
					code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
					code.Attribute("altitude1", altitude1.Value, FSAltitude.Format, true);
					code.CloseElement();
					break;
				case LegType.VR:
					code.Attribute("turnDirection", TurnDirection.ToString(), true);
					code.Attribute("recommendedType", recommendedType.ToString(), false);
					code.Attribute("recommendedRegion", recommendedRegion.ID, false);
					code.Attribute("recommendedIdent", recommendedIdent.ID, false);
					code.Attribute("theta", theta, false);
					code.Attribute(courseType == CourseType.TRUE ? "trueCourse" : "magneticCourse", course, false);
					code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
					code.Attribute("altitude1", altitude1.Value, FSAltitude.Format, true);
					code.CloseElement();
					break;
				// An UNKNOWN leg produces an element holding only its type attribute.
				case LegType.UNKNOWN:
					code.CloseElement();
					break;
				default:
					throw new Exception("Fix Type not recognized");
			}
		}

		/// <summary>
		/// Only MINUS, PLUS and SPACE have symbol forms; SPACE yields an empty attribute value.
		/// Every other value falls through to the enum's ToString(), which for a number cast from
		/// the raw byte with no named member is just that number as text.
		/// </summary>
		private string convertAltitudeDescriptor(AltitudeDescriptor descriptor)
		{
			switch (descriptor)
			{
				case AltitudeDescriptor.MINUS:
					return "-";
				case AltitudeDescriptor.PLUS:
					return "+";
				case AltitudeDescriptor.SPACE:
					return "";
			}
			return descriptor.ToString();
		}
		#endregion

		#region DECOMPILER
		/// <summary>
		/// Runs the base decoder first and then reads this record at fixed offsets. Byte 0 is the
		/// leg type, byte 1 the altitude descriptor and bytes 2–3 the flag mask. The 32-bit words
		/// at 4 and 12 each hold a fix type in their low bits, and the same whole word also goes to
		/// the ident. The words at 8 and 16 hold a region in bits 0–10 and an airport ident in bits
		/// 11–31. Floats follow at 20 (theta), 24 (rho), 28 (course), 32 (distance or time), 36 and
		/// 40 (altitudes).
		/// </summary>
		public override void Decompile(byte[] rawData)
		{
			base.Decompile(rawData);
			// These enum casts do not validate, so any byte value is accepted even when no enum
			// member has it.
			legType = (LegType)rawData[0];
			altitudeDescriptor = (AltitudeDescriptor)rawData[1];
			// The mask is read at offset 2 and tested with flags.Get: indexes 0 and 1 give the
			// turn direction, 8 the course type, 9 the leg basis and 10 fly-over.
			ushort mask = BitConverter.ToUInt16(rawData, 2);
			// The name joins the object type and leg type with a space, so a CF leg of type X is
			// named "X CF".
			name = String.Format("{0} {1}", type, legType);

			//Turn Direction
			bool turnL = flags.Get(mask, 0);
			bool turnR = flags.Get(mask, 1);
			// Index 0 alone gives L, index 1 alone gives R, both together give E, and neither
			// gives NOT_SET.
			if ((turnL) && !(turnR)) turnDirection = TurnDirection.L;
			else if ((!turnL) && (turnR)) turnDirection = TurnDirection.R;
			else if ((turnL) && (turnR)) turnDirection = TurnDirection.E;
			else turnDirection = TurnDirection.NOT_SET;

			// Flags 8 and 9 become 0 or 1 through Convert.ToInt32(bool) and are cast to CourseType
			// and LegBasis, so only the members numbered 0 and 1 can result. The listed leg types
			// are then forced to DISTANCE whatever flag 9 says. Appending "-" to the leg name
			// makes "CF" match as "CF-", which is why every code in the list, the last one
			// included, ends with a hyphen.
			courseType = (CourseType)Convert.ToInt32(flags.Get(mask, 8));
			legBasis = (LegBasis)Convert.ToInt32(flags.Get(mask, 9));
			//Checking if the leg type is a "distance" type
			if (Common.Common.ContainsString("CD-CF-CR-CI-FC-FD-RF-", legType.ToString() + "-")) legBasis = LegBasis.DISTANCE;

			//Fly-Over bit
			flyOver = flags.Get(mask, 10);

			//Fix Type
			fixType = (FixType)BitMath.Unpack(BitConverter.ToInt32(rawData, 4), 0, 4);

			//Fix Ident
			fixIdent.Bgl = BitConverter.ToUInt32(rawData, 4);

			//Fix Region
			region.Bgl = (int)BitMath.Unpack(BitConverter.ToUInt32(rawData, 8), 0, 10);

			//Fix Airport
			airportIdent.Bgl = BitMath.Unpack(BitConverter.ToUInt32(rawData, 8), 11, 31);

			//Rec Type
			recommendedType = (FixType)BitMath.Unpack(BitConverter.ToInt32(rawData, 12), 0, 4);

			//Rec Ident
			recommendedIdent.Bgl = BitConverter.ToUInt32(rawData, 12);

			//Rec Region
			recommendedRegion.Bgl = (int)BitMath.Unpack(BitConverter.ToUInt32(rawData, 16), 0, 10);

			//Rec Airport
			recommendedAirportIdent.Bgl = BitMath.Unpack(BitConverter.ToUInt32(rawData, 16), 11, 31);

			//theta
			theta = BitConverter.ToSingle(rawData, 20);

			//rho
			rho.Bgl = BitConverter.ToSingle(rawData, 24);

			//Heading
			course = BitConverter.ToSingle(rawData, 28);

			//Distance or Time
			if (legBasis == LegBasis.DISTANCE)
			{
				// The float at offset 32 is a distance only for DISTANCE legs and a time for any
				// other basis; the unused field is zeroed, so a value from an earlier decode never
				// carries into Code or SerializeFullLegData.
				distance.Bgl = BitConverter.ToSingle(rawData, 32);
				time = 0;
			}
			else
			{
				time = BitConverter.ToSingle(rawData, 32);
				distance.Bgl = 0;
			}

			//Altitude 1
			altitude1.Meters = BitConverter.ToSingle(rawData, 36);

			//Altitude 2
			altitude2.Meters = BitConverter.ToSingle(rawData, 40);
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Builds a short key: the owning Approach's Serialize output, then the leg type and the
		/// airport ident, all comma-separated, for example "&lt;approach&gt;,CF,&lt;airport&gt;".
		/// Parent must be an Approach: any other type makes the cast throw InvalidCastException,
		/// and a null Parent makes the Serialize call throw NullReferenceException.
		/// </summary>
		public string Serialize()
		{
			var par = (Approach)Parent;
			string leadIn = par.Serialize() + ",";
			string[] arr = new string[2];
			arr[0] = legType.ToString();
			arr[1] = AirportIdent;
			return leadIn + string.Join(",", arr);
		}

		/// <summary>
		/// Writes twenty columns in a fixed order after the same Approach prefix: object type, leg
		/// type, the fix trio, fly-over, turn direction, the recommended trio, theta, rho, course
		/// type, course, leg basis, distance, time, altitude descriptor and both altitudes. Theta
		/// is floored, so 123.7 becomes "123" and -0.5 becomes "-1". Rho and distance are written
		/// in nautical miles and the altitudes in feet, while course and time are written as
		/// stored. Readers index by position, so inserting a column shifts every later one.
		/// </summary>
		public string SerializeFullLegData()
		{
			var par = (Approach) Parent;
			string leadIn = par.Serialize() + ",";
			string[] arr = new string[20];
			arr[0] = type.ToString();
			arr[1] = legType.ToString();
			arr[2] = fixType.ToString();
			arr[3] = region.ID;
			arr[4] = fixIdent.ID;
			arr[5] = flyOver.ToString();
			arr[6] = turnDirection.ToString();
			arr[7] = recommendedType.ToString();
			arr[8] = recommendedRegion.ID;
			arr[9] = recommendedIdent.ID;
			arr[10] = Math.Floor(theta).ToString();
			arr[11] = rho.NauticalMiles.ToString();
			arr[12] = courseType.ToString();
			arr[13] = course.ToString();
			arr[14] = legBasis.ToString();
			arr[15] = distance.NauticalMiles.ToString();
			arr[16] = time.ToString();
			arr[17] = altitudeDescriptor.ToString();
			arr[18] = altitude1.Feet.ToString();
			arr[19] = altitude2.Feet.ToString();
			return leadIn + string.Join(",", arr);
		}
		#endregion

		#region Shadowed properties
		/// <summary>
		/// ReadOnly hides editing of LegType in a property grid, but code can still set it, which
		/// changes the codeType branch without redecoding the record.
		/// </summary>
		[DisplayName("Leg Type")]
		[ReadOnly(true)]
		public LegType LegType
		{
			get { return legType; }
			set { legType = value; }
		}

		[DisplayName("Fix Type")]
		public FixType FixType
		{
			get { return fixType; }
			set { fixType = value; }
		}

		/// <summary>
		/// Reads and writes through FSRegion.ID, the text form, rather than the decoded Bgl value.
		/// </summary>
		[DisplayName("Fix Region")]
		public string Region
		{
			get { return region.ID; }
			set { region.ID = value; }
		}

		[DisplayName("Fix Ident")]
		public string FixIdent
		{
			get { return fixIdent.ID; }
			set { fixIdent.ID = value; }
		}

		[DisplayName("Fly Over")]
		public bool FlyOver
		{
			get { return flyOver; }
			set { flyOver = value; }
		}

		/// <summary>
		/// codeType reads the turn direction through this property rather than the field.
		/// </summary>
		[DisplayName("Turn Direction")]
		public TurnDirection TurnDirection
		{
			get { return turnDirection; }
			set { turnDirection = value; }
		}

		[DisplayName("Rec Type")]
		public FixType RecommendedType
		{
			get { return recommendedType; }
			set { recommendedType = value; }
		}

		[DisplayName("Rec Region")]
		public string RecommendedRegion
		{
			get { return recommendedRegion.ID; }
			set { recommendedRegion.ID = value; }
		}

		[DisplayName("Rec Ident")]
		public string RecommendedIdent
		{
			get { return recommendedIdent.ID; }
			set { recommendedIdent.ID = value; }
		}

		[DisplayName("Theta")]
		public float Theta
		{
			get { return theta; }
			set { theta = value; }
		}

		/// <summary>
		/// The grid shows rho.Value, whereas SerializeFullLegData writes NauticalMiles from the
		/// same holder.
		/// </summary>
		[DisplayName("Rho")]
		public double Rho
		{
			get { return rho.Value; }
			set { rho.Value = value; }
		}

		[DisplayName("Course Type")]
		public CourseType CourseType
		{
			get { return courseType; }
			set { courseType = value; }
		}

		[DisplayName("Course")]
		public float Course
		{
			get { return course; }
			set { course = value; }
		}

		/// <summary>
		/// Changing the basis switches whether Code writes distance or time for the legs that
		/// branch on it, but does not move a stored value from one field to the other.
		/// </summary>
		[DisplayName("Leg Basis")]
		public LegBasis LegBasis
		{
			get { return legBasis; }
			set { legBasis = value; }
		}

		/// <summary>
		/// Like Rho, this exposes Value, while SerializeFullLegData writes the distance in nautical
		/// miles.
		/// </summary>
		[DisplayName("Distance")]
		public double Distance
		{
			get { return distance.Value; }
			set { distance.Value = value; }
		}

		[DisplayName("Time")]
		public float Time
		{
			get { return time; }
			set { time = value; }
		}

		[DisplayName("Alt Descriptor")]
		public AltitudeDescriptor AltitudeDescriptor
		{
			get { return altitudeDescriptor; }
			set { altitudeDescriptor = value; }
		}

		[DisplayName("Alt 1")]
		public double Altitude1
		{
			get { return altitude1.Value; }
			set { altitude1.Value = value; }
		}

		[DisplayName("Alt 2")]
		public double Altitude2
		{
			get { return altitude2.Value; }
			set { altitude2.Value = value; }
		}

		/// <summary>
		/// Decoded from bits 11–31 of the word at offset 8 and used only by Serialize; it has no
		/// setter, and Code never writes it.
		/// </summary>
		public string AirportIdent
		{
			get { return airportIdent.ID; }
		}
		#endregion
	}
}
