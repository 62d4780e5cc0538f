using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;



using ProtoBuf;


using WelnoVex.General;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.IssueHandling.Validators;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord;
using WelnoVex.Flightsim.Types;


using FSCompiler = WelnoVex.Flightsim.Scenery.SceneryFile.FSCompiler;
namespace WelnoVex.Flightsim.Scenery.SceneryObject {
	[Serializable]
	[ProtoContract]
	[DefaultProperty("Name")]
	public class Airport : SceneryBase {
		#region Data Members

		/// <summary>
		/// The ProtoMember numbers identify each field in serialized data, so renumbering or
		/// reusing one stops previously saved airports from loading correctly; numbers 21 and 23
		/// are taken by properties further down.
		/// </summary>
		[ProtoMember(4)]
		private string fsVersion = string.Empty;
		[ProtoMember(1)]
		private bool lockAllRunways; // used to lock all runways whilst editing position
		[ProtoMember(2)]
		private bool lockAllAprons; // used to lock all aprons whilst editing position
		[ProtoMember(3)]
		private bool lockAllTaxiways; // used to lock all taxiways whilst editing position
		[ProtoMember(5)]
		private int runwayCount = 0;
		[ProtoMember(6)]
		private int comCount = 0;
		[ProtoMember(7)]
		private int startCount = 0;
		[ProtoMember(8)]
		private bool deleteRecord = false;
		[ProtoMember(9)]
		private Scenery.SceneryObject.AirportRecord.Tower tower = null;
		[ProtoMember(10)]
		private FSMagVar magVar;
		[ProtoMember(11)]
		private int trafficScalar = 0;
		[ProtoMember(12)]
		private FSDimension airportTestRadius;
		[ProtoMember(13)]
		private FSIdent icao = new FSIdent(true);
		[ProtoMember(14)]
		private string region;
		[ProtoMember(15)]
		private string country;
		[ProtoMember(16)]
		private string state;
		[ProtoMember(17)]
		private string city;
		[ProtoMember(18)]
		private string airportName = string.Empty;
		[ProtoMember(19)]
		private string regionID = string.Empty;
		[ProtoMember(20)]
		private Scenery.SceneryObject.AirportRecord.AirportDelete deleteAirport;
		[ProtoMember(22)]
		private List<Scenery.SceneryObject.AirportRecord.Runway> runways = new List<Scenery.SceneryObject.AirportRecord.Runway>();
		[ProtoMember(24)]
		private bool sloped = false;

		private int localPointer;
		private short recordType;
		private AirportElementID subRecordType;
		private int subRecordSize;
		/// <summary>
		/// Snapshot shared by SaveState, RestoreState and the undo and redo stacks; it is a plain
		/// Airport holding only the copied values.
		/// </summary>
		private Airport currentState;

		#endregion

		#region Constructors

		public Airport() {
			constructor(string.Empty);
		}

		public Airport(string objectName, byte[] rawData, int offset, SceneryBase parent) {
			this.parent = parent;
			this.offset = offset;
			constructor(objectName);
			if (rawData.Length > 1)
				Decompile(rawData);
		}

		/// <summary>
		/// Sets the object type and the BGLComp compiler, marks the object compilable and raises a
		/// Created change event; every new Airport, including each undo snapshot, goes through
		/// here.
		/// </summary>
		private void constructor(string objectName) {
			type = SceneryObjectType.Airport;
			Constructor(objectName);
			compiler = FSCompiler.BGLComp;
			canCompile = true;
			OnObjectChange(ObjectChangedType.Created);
		}
		#endregion

		#region Version Control Support

		/// <summary>
		/// Takes a snapshot of the present values and pushes it as the next undo point; clearing
		/// redo means any new edit discards the redo history. The cascade flag is not used here.
		/// </summary>
		public override void Do(bool cascade) {
			SaveState();
			undoStack.Push(currentState);
			redoStack.Clear();
		}

		/// <summary>
		/// Before restoring, the present values are snapshotted onto the redo stack so Redo can
		/// return to them; an empty undo stack makes this a no-op.
		/// </summary>
		public override void Undo(bool cascade) {
			if (undoStack.Count > 0) {
				SaveState();
				redoStack.Push(currentState);
				currentState = (Airport)undoStack.Pop();
				RestoreState();
			}
		}

		/// <summary>
		/// Mirror of Undo: the present values go onto the undo stack, then the popped redo snapshot
		/// is restored. Nothing happens when the redo stack is empty.
		/// </summary>
		public override void Redo(bool cascade) {
			if (redoStack.Count > 0) {
				SaveState();
				undoStack.Push(currentState);
				currentState = (Airport)redoStack.Pop();
				RestoreState();
			}
		}

		/// <summary>
		/// Builds a fresh Airport and copies scalar values into it, so later edits to this object
		/// do not alter the snapshot. Fields left out of this list, such as sloped, regionID, the
		/// lock flags and runways, are untouched by undo and redo.
		/// </summary>
		public override void SaveState() {
			currentState = new Airport();
			// save the local data members
			currentState.airportName = airportName;
			currentState.airportTestRadius = airportTestRadius;
			currentState.city = city;
			currentState.comment = comment;
			currentState.country = country;
			// icao, w, latitude and longitude are copied through their inner values rather than by
			// assigning the objects, so the snapshot keeps its own instances.
			currentState.icao.ID = icao.ID;
			currentState.magVar = magVar;
			currentState.name = name;
			currentState.region = region;
			currentState.state = state;
			currentState.trafficScalar = trafficScalar;
			currentState.w.Meters = w.Meters;
            currentState.latitude.Decimal = latitude.Decimal;
            currentState.longitude.Decimal = longitude.Decimal;
            currentState.ManualLocationEdit = ManualLocationEdit;
			// Values held by the base class are stored by SaveCommonItems, which must stay paired
			// with RestoreCommonItems below.
			SaveCommonItems(currentState);
		}

		/// <summary>
		/// Writes every value SaveState captured back from currentState; the two lists must match
		/// member for member or undo will lose or mix up values.
		/// </summary>
		public override void RestoreState() {
			// restore local data members
			airportName = currentState.airportName;
			airportTestRadius = currentState.airportTestRadius;
			city = currentState.city;
			comment = currentState.comment;
			country = currentState.country;
			icao.ID = currentState.icao.ID;
			magVar = currentState.magVar;
			name = currentState.name;
			region = currentState.region;
			state = currentState.state;
			trafficScalar = currentState.trafficScalar;
			w.Meters = currentState.w.Meters;
			latitude.Decimal = currentState.latitude.Decimal;
			longitude.Decimal = currentState.longitude.Decimal;
			ManualLocationEdit = currentState.ManualLocationEdit;
			RestoreCommonItems(currentState);
		}
		#endregion

		#region XML compiler code

		/// <summary>
		/// Returns the airport as an XML Airport element whose children are grouped by kind and
		/// written in a fixed order, whatever their order in items.
		/// </summary>
		public override string Code(FileType fileType) {
			// A skipped stock item yields no text unless XML is being generated for information,
			// in which case a marker comment is put in front of the normal output.
			if (skipCompile && !FSEnvironment.GenerateXmlForInfo)
				return string.Empty;
			// setup buffer for each child type
			XmlCode codeXml = new XmlCode(false);
			if (skipCompile)
				codeXml.Include("<!-- STOCK DISPLAY ITEM NOT BEING COMPILED -->" + Environment.NewLine);
			XmlCode towerXml = new XmlCode(false);
			XmlCode runwayXml = new XmlCode(false);
			XmlCode helipadXml = new XmlCode(false);
			XmlCode startXml = new XmlCode(false);
			XmlCode comXml = new XmlCode(false);
			XmlCode apronXml = new XmlCode(false);
			XmlCode apronEdgeLightXml = new XmlCode(false);
			XmlCode taxiwayEdgeLightXml = new XmlCode(false);
			XmlCode taxiwayNameXml = new XmlCode(false);
			XmlCode taxiwaySignXml = new XmlCode(false);
			XmlCode taxiwayParkingXml = new XmlCode(false);
			XmlCode taxiwayPathXml = new XmlCode(false);
			XmlCode taxiwayPointXml = new XmlCode(false);
			XmlCode icaoXml = new XmlCode(false);
			XmlCode waypointXml = new XmlCode(false);
			XmlCode ndbXml = new XmlCode(false);
			XmlCode boundaryFenceXml = new XmlCode(false);
			XmlCode jetwayXml = new XmlCode(false);
			XmlCode delete = new XmlCode(false);
			// don't add these attributes to the file if there is no data available
			codeXml.OpenElement("Airport");
			codeXml.Attribute("region", FSUtil.CleanInvalidCharacters(region), true);
			codeXml.Attribute("country", FSUtil.CleanInvalidCharacters(country), true);
			codeXml.Attribute("state", FSUtil.CleanInvalidCharacters(state), true);
			codeXml.Attribute("city", FSUtil.CleanInvalidCharacters(city), true);
			codeXml.Attribute("name", FSUtil.CleanInvalidCharacters(airportName), true);
			// lat, lon, alt and ident are passed false as the last argument, unlike the text and
			// magvar attributes, which are passed true.
			codeXml.Attribute("lat", latitude.Decimal, false);
			codeXml.Attribute("lon", longitude.Decimal, false);
			codeXml.Attribute("alt", w.Value, FSAltitude.Format, false);
			codeXml.Attribute("magvar", magVar.Degrees, true);
			// trafficScalar and airportTestRadius are only emitted for FSX-based targets, and
			// sloped only when the target version is P35.
			if (FSEnvironment.FsxBased) {
				codeXml.Attribute("trafficScalar", TrafficScalar, true);
				codeXml.Attribute("airportTestRadius", airportTestRadius.Value, airportTestRadius.Format, true);
			}
			if (FSEnvironment.TargetVersion == WelnoVex.Flightsim.Enumerations.FSVersion.P35)
				codeXml.Attribute("sloped", sloped, false);
			codeXml.Attribute("ident", icao.ID, false);
			codeXml.CloseAttribute();

			// Each child renders its own XML first and is then routed by type; types with no case,
			// such as anything not listed, are dropped from the output.
			foreach (SceneryBase codeElement in items) {
				string code = codeElement.Code(fileType);
				switch (codeElement.Type) {
					case SceneryObjectType.Tower:
						towerXml.Include(code);
						break;
					case SceneryObjectType.DeleteAirport:
						delete.Include(code);
						break;
					case SceneryObjectType.DeleteFrequency:
						delete.Include(code);
						break;
					case SceneryObjectType.DeleteRunway:
						delete.Include(code);
						break;
					case SceneryObjectType.DeleteStart:
						delete.Include(code);
						break;
					case SceneryObjectType.Runway:
						runwayXml.Include(code);
						break;
					case SceneryObjectType.Helipad:
						helipadXml.Include(code);
						break;
					case SceneryObjectType.Start:
						startXml.Include(code);
						break;
					case SceneryObjectType.Com:
						comXml.Include(code);
						break;
					case SceneryObjectType.Apron:
						apronXml.Include(code);
						break;
					case SceneryObjectType.ApronEdgeLights:
						apronEdgeLightXml.Include(code);
						break;
					case SceneryObjectType.EdgeLights:
						taxiwayEdgeLightXml.Include(code);
						break;
					case SceneryObjectType.TaxiwayName:
						taxiwayNameXml.Include(code);
						break;
					case SceneryObjectType.TaxiwayNames:
						taxiwayNameXml.Include(code);
						break;
					case SceneryObjectType.TaxiwayParkings:
						taxiwayParkingXml.Include(code);
						break;
					case SceneryObjectType.TaxiwayParking:
						taxiwayParkingXml.Include(code);
						break;
					case SceneryObjectType.TaxiwayPath:
						taxiwayPathXml.Include(code);
						break;
					case SceneryObjectType.TaxiwayPaths:
						taxiwayPathXml.Include(code);
						break;
					case SceneryObjectType.TaxiwayPoints:
						taxiwayPointXml.Include(code);
						break;
					case SceneryObjectType.TaxiwayPoint:
						taxiwayPointXml.Include(code);
						break;
					case SceneryObjectType.Approach:
						icaoXml.Include(code);
						break;
					case SceneryObjectType.Waypoint:
						waypointXml.Include(code);
						break;
					case SceneryObjectType.Ndb:
						ndbXml.Include(code);
						break;
					case SceneryObjectType.TaxiwaySign:
						taxiwaySignXml.Include(code);
						break;
					case SceneryObjectType.TaxiwaySigns:
						taxiwaySignXml.Include(code);
						break;
					// Services are written into the main buffer at once, wrapped in their own
					// element, so they come before every grouped section appended below.
					case SceneryObjectType.Services:
						codeXml.Include("<Services>");
						codeXml.Include(code);
						codeXml.Include("</Services>");
						break;
					case SceneryObjectType.BoundaryFence:
						boundaryFenceXml.Include(code);
						break;
					case SceneryObjectType.BlastFence:
						boundaryFenceXml.Include(code);
						break;
					case SceneryObjectType.Jetway:
						jetwayXml.Include(code);
						break;
					default:
						break; // ignore anything else
				}
			}
			// now for each child item output the xml in the correct order
			codeXml.Include(delete.Output);
			codeXml.Include(towerXml.Output);
			codeXml.Include(runwayXml.Output);
			codeXml.Include(startXml.Output);
			codeXml.Include(helipadXml.Output);
			codeXml.Include(comXml.Output);
			codeXml.Include(taxiwayPointXml.Output);
			codeXml.Include(taxiwayParkingXml.Output);
			codeXml.Include(taxiwayNameXml.Output);
			codeXml.Include(taxiwayPathXml.Output);
			// Jetways and fences are collected whatever the target, but written only when the
			// target is FSX-based.
			if (FSEnvironment.FsxBased)
				codeXml.Include(jetwayXml.Output);
			// The Aprons wrapper is only added when at least one apron produced text, so an
			// airport without aprons has no empty element.
			if (apronXml.Output.Length > 0) {
				codeXml.Include("<Aprons>");
				codeXml.Include(apronXml.Output);
				codeXml.Include("</Aprons>");
			}
			// Children of type EdgeLights are wrapped in an ApronEdgeLights element here, while
			// ApronEdgeLights children are added without a wrapper on the next line.
			if (taxiwayEdgeLightXml.Output.Length > 0) {
				codeXml.Include("<ApronEdgeLights>");
				codeXml.Include(taxiwayEdgeLightXml.Output);
				codeXml.Include("</ApronEdgeLights>");
			}
			codeXml.Include(apronEdgeLightXml.Output);
			codeXml.Include(taxiwaySignXml.Output);
			if (FSEnvironment.FsxBased)
				codeXml.Include(boundaryFenceXml.Output);
			codeXml.Include(icaoXml.Output);
			codeXml.Include(waypointXml.Output);
			codeXml.Include(ndbXml.Output);
			codeXml.CloseElement("Airport");
			return codeXml.Output;
		}
		#endregion
			
		#region BGL Decompiler nonsense

		/// <summary>
		/// Reads the fixed airport header at known byte offsets, creates the tower and services
		/// children from their slices, then decodes the variable-length sub-records.
		/// </summary>
		public override void Decompile(byte[] rawData) {
			try {
				base.Decompile(rawData);
				// Header layout: a 16-bit record type at 0 and a 32-bit size at 2, followed by
				// single-byte runway, com, start and approach counts at 6 to 9.
				recordType = BitConverter.ToInt16(rawData, 0);
				RecordSize = BitConverter.ToInt32(rawData, 2);
				runwayCount = rawData[6];
				comCount = rawData[7];
				startCount = rawData[8];
				int approachCount = rawData[9];
				// Bytes 10 and 11 are packed: the apron and helipad counts come from bits 0 to 6,
				// and bit 7 of byte 10 is the delete flag.
				int apronCount = BitMath.Unpack(rawData[10], 0, 6);
				Flags flags = new Flags();
				deleteRecord = flags.Get(rawData[10], 7);
				int helipadCount = BitMath.Unpack(rawData[11], 0, 6);
				longitude.Bgl = BitConverter.ToInt32(rawData, 12);
				latitude.Bgl = BitConverter.ToInt32(rawData, 16);
				w.Bgl = BitConverter.ToInt32(rawData, 20);
				// The tower gets its own 12-byte slice starting at 24, with offset + 24 as its
				// absolute position, and is added to items before any sub-record is read.
				tower = new Scenery.SceneryObject.AirportRecord.Tower("Tower", ByteArray.Get(rawData, 24, 12), offset + 24, this);
				items.Add(tower);
				magVar.Bgl = BitConverter.ToSingle(rawData, 36);
				icao.Bgl = BitConverter.ToUInt32(rawData, 40);
				Services airportServices = new Services("Services", ByteArray.Get(rawData, 48, 4), offset + 48, this);
				items.Add(airportServices);
				// now based on fs version we have to decompile vars in different places.
				switch (recordType) {
					case 3:
						fsVersion = "FS9";
						// Type 3 records carry no traffic value, so a fixed raw value is stored
						// instead.
						trafficScalar = 45875;
						localPointer = 52;
						break;
					case 60:
						fsVersion = "FSX";
						trafficScalar = BitConverter.ToInt32(rawData, 52);
						localPointer = 56;
						break;
					case 86:
						fsVersion = "F20";
						trafficScalar = BitConverter.ToInt32(rawData, 52);
						localPointer = 56;
						break;
					case 171:
						fsVersion = "P35";
						// Type 171 reads the traffic value as an unsigned 16-bit word, with the
						// sloped flag in the next word, where a value of 1 means true.
						trafficScalar = BitConverter.ToUInt16(rawData, 52);
						sloped = (BitConverter.ToUInt16(rawData, 54) == 1);
						localPointer = 60;
						break;
				}
				// all records have this value
				airportTestRadius.Meters = 5000;
				// vars above are all pretty standard, but now we reach varible length data, this sux :-)
				// also taxiway data fsx onwards is handled differently, so checking this is ok :-)
				if (localPointer == rawData.Length)
					return;
				// Each AddBglProperty call records a field name, byte offset, data type and
				// display text for the byte view; the offsets repeat the header layout decoded
				// above.
				AddBglProperty("id", 0, DataType.Word, recordType.ToString() + " (" + recordType.ToString("X") + ")");
				AddBglProperty("size", 2, DataType.DWord, localPointer.ToString());
				AddBglProperty("runwayCount", 6, DataType.Byte, runwayCount.ToString());
				AddBglProperty("comCount", 7, DataType.Byte, comCount.ToString());
				AddBglProperty("startCount", 8, DataType.Byte, startCount.ToString());
				AddBglProperty("approachCount", 9, DataType.Byte, approachCount.ToString());
				AddBglProperty("apronCount", 10, DataType.PackedByte, 0, 6, apronCount.ToString());
				AddBglProperty("deleteRecordFlag", 10, DataType.PackedByte, 7, 7, deleteRecord.ToString());
				AddBglProperty("helipadCount", 11, DataType.PackedByte, 0, 6, helipadCount.ToString());
				AddBglProperty("longitude", 12, DataType.DWord, longitude.DDM);
				AddBglProperty("latitude", 16, DataType.DWord, latitude.DDM);
				AddBglProperty("altitude", 20, DataType.DWord, FSFormat.AltitudeFeet(w));
				AddBglProperty("towerLongitude", 24, DataType.DWord, tower.Longitude);
				AddBglProperty("towerLatatitude", 28, DataType.DWord, tower.Latitude);
				AddBglProperty("towerAltitude", 32, DataType.DWord, tower.Altitude.ToString());
				AddBglProperty("magVar", 36, DataType.Float, magVar.ToString());
				AddBglProperty("icao", 40, DataType.DWord, icao.ID);
				AddBglProperty("unknown1", 44, DataType.DWord, "-");
				AddBglProperty("services", 48, DataType.DWord, "-");
				if (fsVersion != "FS9")
					AddBglProperty("trafficScalar", 52, DataType.Word, (Math.Round((double)trafficScalar / 65536, 1).ToString()));
				if (fsVersion == "P35") {
					AddBglProperty("sloped", 54, DataType.Word, sloped.ToString());
					AddBglProperty("unknown", 56, DataType.DWord, "??");
				}
				// The local copy of localPointer is passed in, so the field keeps the header
				// length while the method moves its own cursor.
				DecompileVariableEntries(rawData, localPointer);
			} catch (Exception exc) {
				throw exc;
			}
		}

		/// <summary>
		/// Walks the sub-records that follow the header. Each starts with a 16-bit ID and a 32-bit
		/// size that counts its own 6-byte header. Any exception thrown inside, including the
		/// explicit ones for bad sizes and unknown IDs, is caught at the end, so decoding stops at
		/// that sub-record and children already added stay in place.
		/// </summary>
		private void DecompileVariableEntries(byte[] rawData, int localPointer) {
			try {
				// The loop keeps going while a full 6-byte header can still start before the end
				// of the record.
				while (localPointer < recordSize - 6) {
					subRecordType = (AirportElementID)BitConverter.ToInt16(rawData, localPointer);
					subRecordSize = BitConverter.ToInt32(rawData, localPointer + 2);
					// A size below 6 cannot even hold the sub-record header, and a size past the
					// end of rawData would make the slice overrun the array.
					if (subRecordSize < 6 || subRecordSize > rawData.Length - localPointer)
						throw new Exception(string.Format("Invalid size {0} for ID {1} in airport record", subRecordSize, subRecordType));
					// The cursor now points at the sub-record body; the child constructors below
					// go back 6 bytes so each slice includes its header, and their absolute
					// position is offset + localPointer - 6.
					localPointer += 6;
					switch (subRecordType) {
						case AirportElementID.Name:
							airportName = FSConvert.Bytes2String(rawData, localPointer, subRecordSize - 6);
							// The display name joins ICAO and airport name, for example "ABCD -
							// Sample Field", so the ident must already be decoded before the name
							// sub-record is read.
							name = string.Format("{0} - {1}", icao.ID, airportName);
							break;
						case AirportElementID.ObjectP35:
							break;
						case AirportElementID.P34Runway:
						case AirportElementID.Runway:
							// The sub-record ID is passed along so the runway can tell which of
							// the two runway layouts it was given.
							Scenery.SceneryObject.AirportRecord.Runway runway = new Scenery.SceneryObject.AirportRecord.Runway(string.Empty, ByteArray.Get(rawData, localPointer - 6, subRecordSize), offset + localPointer - 6, this, subRecordType);
							runways.Add(runway);
							break;
						case AirportElementID.P34Taxipath:
						case AirportElementID.Taxipath:
							items.Add(new Scenery.SceneryObject.AirportRecord.TaxiPathCollection("Taxiway Paths", ByteArray.Get(rawData, localPointer - 6, subRecordSize), offset + localPointer - 6, this, subRecordType));
							break;
						case AirportElementID.Start:
							Scenery.SceneryObject.AirportRecord.Start start = new Scenery.SceneryObject.AirportRecord.Start(string.Empty, ByteArray.Get(rawData, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
							items.Add(start);
							break;
						case AirportElementID.Helipad:
							Scenery.SceneryObject.AirportRecord.Helipad helipad = new Scenery.SceneryObject.AirportRecord.Helipad(string.Empty, ByteArray.Get(rawData, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
							items.Add(helipad);
							break;
						case AirportElementID.Com:
							Scenery.SceneryObject.AirportRecord.Com com = new Scenery.SceneryObject.AirportRecord.Com(string.Empty, ByteArray.Get(rawData, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
							items.Add(com);
							break;
						case AirportElementID.Taxipoint:
							items.Add(new Scenery.SceneryObject.AirportRecord.TaxiPointCollection("Taxiway Points", ByteArray.Get(rawData, localPointer - 6, subRecordSize), offset + localPointer - 6, this));
							break;
						case AirportElementID.Parking:
							items.Add(new Scenery.SceneryObject.AirportRecord.TaxiParkingCollection("Taxiway Parking", ByteArray.Get(rawData, localPointer - 6, subRecordSize), offset + localPointer - 6, this));
							break;
						case AirportElementID.ParkingX:
							items.Add(new Scenery.SceneryObject.AirportRecord.TaxiParkingCollection("Taxiway Parking", ByteArray.Get(rawData, localPointer - 6, subRecordSize), offset + localPointer - 6, this));
							break;
						case AirportElementID.Taxiname:
							items.Add(new Scenery.SceneryObject.AirportRecord.TaxiNameCollection("Taxiway Names", ByteArray.Get(rawData, localPointer - 6, subRecordSize), offset + localPointer - 6, this));
							break;
						// The apron sub-record is expected to be followed directly by a second
						// apron record; both are handed to Apron as one slice.
						case AirportElementID.Apron:
							// if this is an airport for fs7+ we dont need to check alternate records because we know where apron2 is
							int altPointer = localPointer + subRecordSize - 6;
							// first byte is 0x30, 0x41 , 0xB0 for whatever reason, 00110000, 01000001, 10110000 apron_alt
							if (rawData[altPointer] == (byte)AirportElementID.Apron2 || rawData[altPointer] == 65 || rawData[altPointer] == (byte)AirportElementID.P35Apron2) {
								// check for additional apron2 record for fs7+
								int altRecordSize = BitConverter.ToInt32(rawData, altPointer + 2);
								// The second record's size may not exceed the bytes left after the
								// first; a negative size is rejected as well.
								if (altRecordSize < 0 || altRecordSize > rawData.Length - (localPointer - 6) - subRecordSize)
									throw new Exception(string.Format("Invalid second Apron record size {0}", altRecordSize));
								// Adding the second size means the cursor update at the end of the
								// loop skips both records. For example, a first record of 30 bytes
								// whose body starts at 106 puts altPointer at 130; a second record
								// of 40 bytes makes the slice 70 bytes long, and the next
								// sub-record is read at 170.
								subRecordSize = subRecordSize + altRecordSize;
								Scenery.SceneryObject.AirportRecord.Apron apron = new Scenery.SceneryObject.AirportRecord.Apron("Apron", ByteArray.Get(rawData, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
								items.Add(apron);
							} else
								throw new Exception("No second Apron record Found");
							break;
						// An Apron2 ID reached on its own means it was not consumed together with
						// a preceding apron, so decoding stops.
						case AirportElementID.Apron2: // should never get here!!		
							throw new Exception("Found Apron2 record with no apron1 record");
						case AirportElementID.ApronLights:
							Scenery.SceneryObject.AirportRecord.ApronEdgeLightCollection apronEdgeLight = new Scenery.SceneryObject.AirportRecord.ApronEdgeLightCollection(string.Empty, ByteArray.Get(rawData, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
							items.Add(apronEdgeLight);
							break;
						case AirportElementID.Background:
							break;
						case AirportElementID.BoundaryFence:
							Scenery.SceneryObject.AirportRecord.Fence fenceBoundary = new Scenery.SceneryObject.AirportRecord.Fence(string.Empty, SceneryObjectType.BoundaryFence, ByteArray.Get(rawData, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
							items.Add(fenceBoundary);
							break;
						case AirportElementID.BlastFence:
							Scenery.SceneryObject.AirportRecord.Fence fenceBlast = new Scenery.SceneryObject.AirportRecord.Fence(string.Empty, SceneryObjectType.BlastFence, ByteArray.Get(rawData, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
							items.Add(fenceBlast);
							break;
						case AirportElementID.Jetway:
							Scenery.SceneryObject.AirportRecord.Jetway jetway = new Scenery.SceneryObject.AirportRecord.Jetway(string.Empty, ByteArray.Get(rawData, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
							items.Add(jetway);
							break;
						case AirportElementID.TowerObject:
							// The tower object body starts with a 16-bit size; the library object
							// data begins 4 bytes later and is that many bytes long.
							int objectSize = BitConverter.ToInt16(rawData, localPointer);
							SceneryObject towerObject = new SceneryObject("Tower Object", SceneryObjectType.LibraryObject, ByteArray.Get(rawData, localPointer + 4, objectSize), offset + localPointer + 4, this);
							LibraryObject libObj = (LibraryObject)towerObject.Items[0];
							foreach (SceneryBase childitem in items) {
								if (childitem is Scenery.SceneryObject.AirportRecord.Tower) {
									Scenery.SceneryObject.AirportRecord.Tower twr = (Scenery.SceneryObject.AirportRecord.Tower)childitem;
									twr.Items.Add(towerObject);
								}
							}
							break;
						case AirportElementID.Temp:
							break;
						case AirportElementID.AirportDelete:
							// try and determine if this is a delete airport record
							deleteAirport = new Scenery.SceneryObject.AirportRecord.AirportDelete(string.Empty, ByteArray.Get(rawData, localPointer - 6, subRecordSize), fsVersion, offset + localPointer - 6, this);
							items.Add(deleteAirport);
							break;
						case AirportElementID.P35Taxipoint:
							items.Add(new Scenery.SceneryObject.AirportRecord.TaxiPointCollection("Taxiway Points", ByteArray.Get(rawData, localPointer - 6, subRecordSize), offset + localPointer - 6, this));
							break;
						case AirportElementID.P35Parking:
							items.Add(new Scenery.SceneryObject.AirportRecord.TaxiParkingCollection("Taxiway Parking", ByteArray.Get(rawData, localPointer - 6, subRecordSize), offset + localPointer - 6, this));
							break;
						case AirportElementID.P35Taxipath:
							items.Add(new Scenery.SceneryObject.AirportRecord.TaxiPathCollection("Taxiway Paths", ByteArray.Get(rawData, localPointer - 6, subRecordSize), offset + localPointer - 6, this, subRecordType));
							break;
						// Same pairing as the Apron case: the following second apron record is
						// taken into the same slice and skipped along with it.
						case AirportElementID.P35Apron:
							// if this is an airport for fs7+ we dont need to check alternate records because we know where apron2 is
							int altPointer2 = localPointer + subRecordSize - 6;
							// first byte is 0x30, 0x41 , 0xB0 for whatever reason, 00110000, 01000001, 10110000 apron_alt
							if (rawData[altPointer2] == (byte)AirportElementID.Apron2 || rawData[altPointer2] == 65 || rawData[altPointer2] == (byte)AirportElementID.P35Apron2) {
								// check for additional apron2 record for fs7+
								int altRecordSize = BitConverter.ToInt32(rawData, altPointer2 + 2);
								if (altRecordSize < 0 || altRecordSize > rawData.Length - (localPointer - 6) - subRecordSize)
									throw new Exception(string.Format("Invalid second Apron record size {0}", altRecordSize));
								subRecordSize = subRecordSize + altRecordSize;
								Scenery.SceneryObject.AirportRecord.Apron apron = new Scenery.SceneryObject.AirportRecord.Apron("Apron", ByteArray.Get(rawData, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
								items.Add(apron);
							} else
								throw new Exception("No second Apron record Found");
							break;
						// A P35Apron2 reached on its own is skipped without error, unlike Apron2
						// above.
						case AirportElementID.P35Apron2:
							break;
						case AirportElementID.Approach:
							Scenery.SceneryObject.AirportRecord.Approach approach = new Scenery.SceneryObject.AirportRecord.Approach(string.Empty, ByteArray.Get(rawData, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
							items.Add(approach);
							break;
						case AirportElementID.Null:
							break;
						case AirportElementID.NewAFX:
							break;
						// An unknown ID ends decoding through the catch below, since the next
						// record's position cannot be trusted.
						default:
							throw new Exception(string.Format("Unknown ID {0} found in airport record", subRecordType));
					}
					// Moves past the body; subRecordSize already includes the 6 header bytes
					// skipped earlier, so 6 is subtracted. For example, a 20-byte record whose
					// body starts at 62 leads to the next record at 76.
					localPointer = localPointer + subRecordSize - 6;
				}
			} catch (Exception exc) {
				string str = exc.Message + subRecordType.ToString();
			}
		}
		#endregion
			
		#region Issue Fixer

		/// <summary>
		/// Applies the repair for one validator issue, but only when the issue refers to this
		/// airport. The four text fields are either cut to their first 48 characters or cleaned of
		/// invalid characters.
		/// </summary>
		public override void FixIssue(FSIssue fault) {
			
			if (fault.SceneryElement != this)
				return;
			switch ((FSIssueIndex)fault.Index) {
				case FSIssueIndex.AirportNameTooLong:
					AirportName = AirportName.Substring(0, 48);
					break;
				case FSIssueIndex.AirportNameInvalidChar:
					AirportName = FSUtil.CleanInvalidCharacters(AirportName);
					break;
				case FSIssueIndex.AirportCityTooLong:
					City = City.Substring(0, 48);
					break;
				case FSIssueIndex.AirportCityInvalidChar:
					City = FSUtil.CleanInvalidCharacters( City);
					break;
				case FSIssueIndex.AirportStateTooLong:
					State = State.Substring(0, 48);
					break;
				case FSIssueIndex.AirportStateInvalidChar:
					State = FSUtil.CleanInvalidCharacters(State);
					break;
				case FSIssueIndex.AirportCountryTooLong:
					Country = Country.Substring(0, 48);
					break;
				case FSIssueIndex.AirportCountryInvalidChar:
					Country = FSUtil.CleanInvalidCharacters(Country);
					break;
			}
			// The status is set to Fixed after the switch, so an index with no case here is also
			// marked fixed without any change.
			fault.Status = IssueStatus.Fixed;
		}
		
		#endregion

		#region Object Viewer Support

		[Browsable(false)]
		public FSPoint ARP {
			get {
				FSPoint result = new FSPoint();
				result.Latitude.Decimal = latitude.Decimal;
				result.Longitude.Decimal = longitude.Decimal;
				return result;
			}
		}

		public string Region {
			get { return region; }
			set { region = value; }
		}

		public string RegionID {
			get { return regionID; }
			set { regionID = value; }
		}

		public string Country {
			get { return country; }
			set { country = value; }
		}

		public string State {
			get { return state; }
			set { state = value; }
		}

		public string City {
			get { return city; }
			set { city = value; }
		}

		[Browsable(false)]
		public bool DeleteRecord {
			get { return deleteRecord; }
			set { deleteRecord = value; }
		}

		[Description("Version bgl originally compiled by.")]
		public string FSVersion {
			get { return fsVersion; }
		}

		[Category("Location")]
		public string Latitude {
			get { return latitude.Value; }
			set { latitude.Value = value; }
		}

		[Category("Location")]
		public string Longitude {
			get { return longitude.Value; }
			set { longitude.Value = value; }
		}

		[Category("Location")]
		public double Altitude {
			get { return w.Value; }
			set { w.Value = value; }
		}

		[Category("Location")]
		[ReadOnly(true)]
		[Description("Stock Airport Altitude in Meters")]
		[DisplayName("Stock Altitude")]
		public double StockAltitude {
			// The value lives in the property bag; when none has been stored, -999999 is returned,
			// which callers can treat as "no stock altitude known".
			get {
				SetupPropertyBag();
				return PropertyBag.GetValue("StockAltitude", -999999d);
			}
			set {
				SetupPropertyBag();
				PropertyBag.SetValue("StockAltitude", value);
			}
		}

		public double MagVar {
			get { return magVar.Degrees; }
			set { magVar.Degrees = value; }
		}

		public string AirportName {
			get { return airportName; }
			set {
				airportName = value;
			}
		}

		[Browsable(false)]
		public int RunwayCount {
			get { return runwayCount; }
		}

		[Browsable(false)]
		public int StartCount {
			get { return startCount; }
		}

		[Browsable(false)]
		public int ComCount {
			get { return comCount; }
		}

		[Browsable(false)]
		public List<Scenery.SceneryObject.AirportRecord.Runway> Runways {
			get { return runways; }
		}

        [ProtoMember(23)]
        [Browsable(false)]
		public bool AirportIsStock { get; set; }

		public string ICAO {
			get { return icao.ID; }
			set { icao.ID = value; }
		}

		public double TrafficScalar {
			// The raw value is stored scaled by 65535. For example, setting 0.5 stores
			// (int)32767.5 = 32767, and reading gives 32767 / 65535 rounded to two places, which
			// is 0.5 again.
			get {
				return Math.Round((double)trafficScalar / 65535, 2);
			}
			set {
				trafficScalar = (int)(value * 65535);
			}
		}

		public double AirportTestRadius {
			get { return airportTestRadius.Value; }
			set {
				airportTestRadius.Value = value;
			}
		}

		[Browsable(false)]
		public Scenery.SceneryObject.AirportRecord.AirportDelete DeleteAirport {
			get { return deleteAirport; }
		}

		[Browsable(false)]
		public Scenery.SceneryObject.AirportRecord.Tower Tower {
			get { return tower; }
		}

		[Browsable(false)]
		public FileInfo StockFileInfo {
			get { return stockFileInfo; }
			set { stockFileInfo = value; }
		}

		/// <summary>
		/// Protobuf cannot store a FileInfo, so this private property saves its full path instead.
		/// On load, an empty or null path leaves stockFileInfo null.
		/// </summary>
		[Browsable(false)]
		[ProtoMember(21)]
		private string fileInfoSerialized {
			get { return (stockFileInfo == null) ? string.Empty : stockFileInfo.FullName; }
			set {
				if (!string.IsNullOrEmpty(value)) {
					stockFileInfo = new FileInfo(value);
				}
			}
		}

		private FileInfo stockFileInfo = null; // if object holds a reference to the stock object, this holds the info to find the stock file.

		[Browsable(false)]
		public bool LockAllRunways {
			get { return lockAllRunways; }
			set { lockAllRunways = value; }
		}

		[Browsable(false)]
		public bool LockAllAprons {
			get { return lockAllAprons; }
			set { lockAllAprons = value; }
		}

		[Browsable(false)]
		public bool LockAllTaxiways {
			get { return lockAllTaxiways; }
			set { lockAllTaxiways = value; }
		}

		[DisplayName("Sloped [P5]")]
		public bool Sloped {
			get { return sloped; }
			set { sloped = value; }
		}
		#endregion

		#region Data Object Viewer support

		/// <summary>
		/// Only the "LISTER" view, matched without regard to case, is supported; any other name
		/// leaves the views unchanged.
		/// </summary>
		public override void GenerateView(string viewName) {
			switch (viewName.ToUpper()) {
				case "LISTER":
					GenerateListerView();
					break;
			}

		}

		private void GenerateListerView() {
			// The view is cleared and refilled on each call, so it always shows the present ident,
			// name and city.
			FSPropertiesView view = GetView("Lister");
			view.Properties.Clear();
			view.SceneryObject = this;
			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Ident"));
			view["Ident"] = ICAO;
			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("AirportName"));
			view["AirportName"] = AirportName;
			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("City"));
			view["City"] = City;
		}

		#endregion
		
		#region Validator
		/// <summary>
		/// Passes the text fields and the number of taxiway points to the airport validator. The
		/// count comes from the first TaxiwayPoints collection in items, and is zero when there is
		/// none.
		/// </summary>
		public override IObjectValidator Validator() {
			int taxiwayPointCount = 0;
			foreach (SceneryBase child in items) {
				if (child.Type == SceneryObjectType.TaxiwayPoints) {
					taxiwayPointCount = child.Items.Count;
					break;
				}
			}
			return new AirportValidator(this, SceneryObjectType.Airport, AirportName, City, State, Country, taxiwayPointCount);
		}
		#endregion

		#region Children Accessorazors
		/// <summary>
		/// Returns a one-level flattened list of descendants. Collection children are replaced by
		/// their members, and runways are listed with their children. ILS children also add their
		/// glideslope and DME when present. Any other child is listed as it is.
		/// </summary>
		public List<SceneryBase> AllChildren() {
			List<SceneryBase> children = new List<SceneryBase>();
			foreach (SceneryBase child in Items) {
				switch (child.Type) {
					case SceneryObjectType.ApronEdgeLights:
						children.AddRange(child.Items);
						break;
					case SceneryObjectType.Runway:
						children.Add(child);
						foreach (SceneryBase runwayChild in child.Items) {
							children.Add(runwayChild);
							if (runwayChild.Type == SceneryObjectType.Ils) {
								// Every child of type Ils is cast to Vor here, so an Ils child of
								// any other class would throw at this point.
								Vor ils = (Vor)runwayChild;
								if (ils.GlideslopePresent) {
									children.Add(ils.Glideslope);
								}
								if (ils.DmePresent)
									children.Add(ils.Dme);
							}
						}
						break;
					case SceneryObjectType.TaxiwayParkings:
						children.AddRange(child.Items);
						break;
					case SceneryObjectType.TaxiwayPaths:
						children.AddRange(child.Items);
						break;
					case SceneryObjectType.TaxiwayPoints:
						children.AddRange(child.Items);
						break;
					case SceneryObjectType.TaxiwaySigns:
						children.AddRange(child.Items);
						break;
					case SceneryObjectType.TaxiwayNames:
						children.AddRange(child.Items);
						break;
					default:
						children.Add(child);
						break;
				}
			}
			return children;
		}
		#endregion
	}
}
