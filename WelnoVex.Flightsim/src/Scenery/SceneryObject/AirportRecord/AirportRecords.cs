using ProtoBuf;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using System;
using System.ComponentModel;
using System.Linq;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.IssueHandling.Validators;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.General;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
	#region Comm

	[Serializable]
	[ProtoContract]
	public class Com : SceneryBase
	{
		[ProtoMember(1)]private string airport = string.Empty;
		[ProtoMember(2)]private string comName = string.Empty;
		[ProtoMember(3)]private ComType comType;
		[ProtoMember(4)]private double frequency;
		/// <summary>
		/// Only arrays longer than one byte are decoded, so a one-byte array yields a record that
		/// keeps its defaults.
		/// </summary>
		public Com(string objectName, byte[] rawData, int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;
			constructor(objectName);
			if(rawData.Length > 1) Decompile(rawData);
		}

		public Com()
		{
			constructor(string.Empty);
		}

		private void constructor(string objectName)
		{
			type = SceneryObjectType.Com;
			name = objectName != string.Empty ? objectName : type.ToString();
			compiler = FSCompiler.BGLComp;
		}

		public override void SetupViews()
		{
			base.SetupViews();
			SetView("Lister", new FSPropertiesView());
		}

		public override void GenerateView(string viewName)
		{
			// Upper-casing the view name makes "Lister", "lister" and "LISTER" all select the same
			// view. Any other name does nothing.
			switch(viewName.ToUpper())
			{
				case "LISTER":
					GenerateListerView();
					break;
			}
		}

		private void GenerateListerView()
		{
			FSPropertiesView view = GetView("Lister");
			// Clearing first lets the view be rebuilt repeatedly without duplicating specs. Each
			// spec is added before its value is assigned.
			view.Properties.Clear();
			view.SceneryObject = this;
			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("AirportID"));
			view["AirportID"] = Airport;
			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("ComType"));
			view["ComType"] = ComType;
			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("ComName"));
			view["ComName"] = ComName;
			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Frequency"));
			view["Frequency"] = Frequency;
		}

		public override string Code(FileType fileType)
		{
			// A skipped record produces no XML unless info XML is requested. In that case it is
			// still written, prefixed with a marker comment.
			if(skipCompile && !FSEnvironment.GenerateXmlForInfo)
			{
				return string.Empty;
			}
			XmlCode code = new XmlCode();
			if(skipCompile)
			{
				code.Include(@"<!-- STOCK DISPLAY ITEM NOT BEING COMPILED -->"+Environment.NewLine);
			}
			code.OpenElement("Com");
			// The format pads to three integer digits and four decimals, so 118.025 is written as
			// "118.0250".
			code.Attribute("frequency",frequency, "000.0000");
			code.Attribute("type",comType.ToString());
			code.CloseElement("name",FSUtil.CleanInvalidCharacters(comName).ToUpper());
			return code.Output;
		}

		public override void Decompile(byte[] rawData)
		{
			base.Decompile(rawData);
			// Record layout: id word at 0, total size dword at 2, type byte at 6, an uninterpreted
			// byte at 7, encoded frequency dword at 8, and name bytes from 12 to the end of the
			// record.
			int size = BitConverter.ToInt32(rawData,2);
			comType = (ComType) rawData[6];
			Byte unknown = rawData[7];
			frequency = FSConvert.BglFreqToDecimal(BitConverter.ToInt32(rawData,8));
			AddBglProperty("id",0,DataType.Word,bglID.ToString()+" ("+bglID.ToString("X")+")");
			AddBglProperty("size",2,DataType.DWord,size.ToString());
			AddBglProperty("type",6,DataType.Byte,comType.ToString());
			AddBglProperty("unknown",7,DataType.Byte,unknown.ToString("X"));
			AddBglProperty("frequency",8,DataType.DWord,frequency.ToString("###0.0000"));
			// A size of 12 or less means the record has no name bytes, so comName keeps its
			// previous value. A size of 30, for example, copies 18 name bytes starting at offset
			// 12.
			if(size > 12)
			{
				byte[] name = BitMath.CopySubArray(rawData,12,size-12);
				comName = FSConvert.Bytes2String(name,0,name.Length);
				AddBglProperty("name",12,DataType.String,name,FSUtil.CleanInvalidCharacters(comName).ToUpper());
			}
			// The display name is built from the decoded values, for example "COM TOWER 118.500"
			// for a tower record at 118.5.
			this.name = "COM " + comType.ToString() + " " + frequency.ToString("###.000");
		}

		public string Serialize(Airport localAirport)
		{
			// Produces one pipe-delimited line. The identifier and position come from the supplied
			// airport, not the airport field. Invariant culture keeps the decimal separator a dot,
			// so the line reads the same on any locale.
			string[] comm = new string[]
				{
					localAirport.ICAO,
					ComName,
					ComType.ToString(),
					Frequency.ToString(System.Globalization.CultureInfo.InvariantCulture),
					localAirport.Position.Latitude.Decimal.ToString("##.0######",System.Globalization.CultureInfo.InvariantCulture),
					localAirport.Position.Longitude.Decimal.ToString("###.0######",System.Globalization.CultureInfo.InvariantCulture),
				};
			return String.Join("|",comm);
		}
		[CategoryAttribute("Description")]
		[DescriptionAttribute("Name of Comms")]
		public string ComName {
			get{ return comName; }
			set{ comName = value; }
		}

		[CategoryAttribute("Description")]
		[DescriptionAttribute("Comms Type")]
		public ComType ComType {
			get{ return comType; }
			set{ comType = value; }
		}

		[CategoryAttribute("Description")]
		[DescriptionAttribute("Frequency for comms")]
		public double Frequency {
			get{ return frequency; }
			set{ frequency = value; }
		}

		public string Airport {
			get { return airport; }
			set { airport = value; }
		}

		public override IObjectValidator Validator()
		{
			return new ComValidator(Type,this,frequency,comName);
		}

		public override void FixIssue(FSIssue fault)
		{
			if(fault.SceneryElement != this) return;
			switch(fault.Index)
			{
				case FSIssueIndex.CommNameTooLong:
					// Keeps the first 48 characters.
					ComName = ComName.Substring(0,48);
					break;
				case FSIssueIndex.CommNameInvalidChar:
					ComName = FSUtil.CleanInvalidCharacters(ComName);
					break;
				case FSIssueIndex.CommFrequencyRangeError:
					// Both range faults reset the frequency to 118 MHz, the base value that the
					// increment fix below also starts from.
					Frequency = 118;
					break;
				case FSIssueIndex.CommFrequencyInVorRange:
					Frequency = 118; //default to 118 for want of something a bit smarter
					break;
				case FSIssueIndex.ComFreqIncrementWrong:
					// this algorithm will increment by .025MHz until the frequency passes the decimals then stop
					decimal freq = 118M;
					decimal actual = (decimal)Frequency;
					// Stepping starts at 118 and continues while the step is at or below the
					// current value, so the result is always strictly above it. For 118.03 the
					// steps are 118.025 and then 118.05, so the result is 118.05. An already
					// aligned 118.025 also moves up to 118.05, and any value below 118 becomes
					// 118.
					while(freq <= actual)
					{
						// use .025 as the main FSX ATC radio works in .025MHz
						freq += (0.025M);
					}
					Frequency = (double)freq;
					break;
			}
			// The issue is marked fixed for every index that reaches this point, including ones no
			// case handles.
			fault.Status = IssueStatus.Fixed;
		}

		public override bool IsDuplicateOf(SceneryBase comparedTo)
		{
			// The Type check comes before the cast, so objects of other types return false rather
			// than failing the cast.
			if(comparedTo.Type != SceneryObjectType.Com) return false;
			Com Comm = (Com) comparedTo;
			return key() == Comm.key();
		}

		public override bool ShowInProjectTree()
		{
			return false;
		}

		private string key()
		{
			// Two records are duplicates when name, type, invariant-formatted frequency and
			// airport are all equal. Position does not take part.
			string[] comp = new string[]
				{
					ComName,
					ComType.ToString(),
					Frequency.ToString(System.Globalization.CultureInfo.InvariantCulture)
												,Airport
				};
			return String.Join("|",comp);
		}
	}

	#endregion

	#region helipad

	[Serializable]
	[ProtoContractAttribute]
	public class Helipad : SceneryBase
	{
		[ProtoMemberAttribute(1)]private bool closed;
		/// <summary>
		/// Snapshot used by undo and redo. Each save replaces it with a new Helipad holding copies
		/// of the editable values.
		/// </summary>
		[ProtoMemberAttribute(2)]private Helipad currentState;
		[ProtoMemberAttribute(3)]private HelipadType helipadType;
		[ProtoMemberAttribute(4)]private FSDimension length;
		[ProtoMemberAttribute(5)]private RunwaySurface surface;
		[ProtoMemberAttribute(6)]private bool transparent;
		[ProtoMemberAttribute(7)]private FSDimension width;

		#region Constructors

		private void constructor(string objectName)
		{
			type = SceneryObjectType.Helipad;
			if(objectName != string.Empty) name = objectName;
			else name = type.ToString();
			compiler = FSCompiler.BGLComp;
		}

		public Helipad()
		{
			constructor(string.Empty);
		}

		public Helipad(string objectName, byte[] rawData, int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;
			constructor(objectName);
			if(rawData.Length > 1) Decompile(rawData);
		}

		/// <summary>
		/// Record a state change on the structure
		/// </summary>
		public override void Do(bool cascade)
		{
			// Children record their own state first. The cascade argument is not read; children
			// always receive true.
			foreach(SceneryBase item in items)
			{
				item.Do(true);
			}
			SaveState();
			// A new edit makes the redo history meaningless, so it is cleared.
			undoStack.Push(currentState);
			redoStack.Clear();
		}

 		#endregion

		#region Undo/Redo

		public override void Undo(bool cascade)
		{
			if(undoStack.Count > 0)
			{
				foreach(SceneryBase item in items)
				{
					item.Undo(true);
				}
				// The present values are snapshotted onto the redo stack before the previous
				// snapshot is popped and applied. That keeps Undo followed by Redo symmetric.
				SaveState();
				redoStack.Push(currentState);
				currentState = (Helipad) undoStack.Pop();
				RestoreState();
			}
		}

		public override void Redo(bool cascade)
		{
			if(redoStack.Count > 0)
			{
				foreach(SceneryBase item in items)
				{
					item.Redo(true);
				}
				SaveState();
				undoStack.Push(currentState);
				currentState = (Helipad) redoStack.Pop();
				RestoreState();
			}
		}

		public override void SaveState()
		{
			currentState = new Helipad();
			// Dimensions and coordinates are copied through their scalar members, so the snapshot
			// does not share the live objects' values.
			currentState.w.Meters = w.Meters;
			currentState.latitude.Decimal = latitude.Decimal;
			currentState.longitude.Decimal = longitude.Decimal;
			currentState.ManualLocationEdit = ManualLocationEdit;
			currentState.heading = heading;
			currentState.closed = closed;
			currentState.helipadType = helipadType;
			currentState.length.Meters = length.Meters;
			currentState.width.Meters = width.Meters;
			currentState.surface = surface;
			currentState.transparent = transparent;
			// Properties held by the base class are copied by SaveCommonItems and restored by
			// RestoreCommonItems.
			SaveCommonItems(currentState);
		}

		public override void RestoreState()
		{
			w.Meters = currentState.w.Meters;
			latitude.Decimal = currentState.latitude.Decimal;
			longitude.Decimal = currentState.longitude.Decimal;
			ManualLocationEdit = currentState.ManualLocationEdit;
			heading = currentState.heading;
			closed = currentState.closed;
			helipadType = currentState.helipadType;
			length.Meters = currentState.length.Meters;
			width.Meters = currentState.width.Meters;
			surface = currentState.surface;
			transparent = currentState.transparent;
			RestoreCommonItems(currentState);
		}

		#endregion

		#region views

		public override void GenerateView(string viewName)
		{
			switch(viewName.ToUpper())
			{
				case "LISTER":
					GenerateListerView();
					break;
				case "MULTIEDIT":
					GenerateMultiEditView();
					break;
			}
		}

		private void GenerateMultiEditView()
		{
			FSPropertiesView view = GetView("MultiEdit");
			view.Properties.Clear();
			view.SceneryObject = this;
			string name = "Comment";
			view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(name));
			view[name] = Comment;

			name = "ULock";
			view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(name));
			// The view uses LockStatusNU while the object stores LockStatus. The conversion goes
			// through member names, so both enums need matching names or Enum.Parse throws
			// ArgumentException. The setter below converts back the same way.
			view[name]= (LockStatusNU)Enum.Parse(typeof(LockStatusNU),LockStatus.ToString());
			name = "ForceSkipCompile";
			view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(name));
			view[name] = ForceSkipCompile;

			name = "Heading";
			view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(name));
			view[name] = Math.Round(Heading,1);

			// Altitude is only offered for editing when the airport is sloped.
			if(FSEnvironment.AirportIsSloped)
			{
				name = "Altitude";
				view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(name));
				view[name] = Altitude;
			}
		}

		private void GenerateListerView()
		{
		}

		#endregion

		protected override void ProcessOnMultiEditSetValue(object sender, PropertyBagLib.PropertySpecEventArgs e)
		{
			// Base handling runs first, and then this switch applies the fields that this view
			// exposes.
			base.ProcessOnMultiEditSetValue(sender,e);
			switch(e.Property.Name)
			{
				case "ForceSkipCompile":
					ForceSkipCompile = (bool)e.Value;
					break;
				case "Comment":
					Comment = (String)e.Value;
					break;
				case "ULock":
					LockStatusNU val =  (LockStatusNU) e.Value;
					LockStatus = (LockStatus) Enum.Parse(typeof(LockStatus),val.ToString());
					break;
				case "Heading":
					Heading = (double)e.Value;
					break;
				case "Altitude":
					Altitude = (double)e.Value;
					break;
			}
		} 

		public override string Code(FileType fileType)
		{
			// Unlike Com, a skipped helipad never produces info XML. Either skip flag suppresses
			// output entirely.
			if(ForceSkipCompile) return string.Empty;
			if(skipCompile) return string.Empty;
			XmlCode code = new XmlCode();
			code.OpenElement("Helipad");
			code.Attribute("lat",latitude.Decimal);
			code.Attribute("lon",longitude.Decimal);
			code.Attribute("alt",w.Value,FSAltitude.Format);
			code.Attribute("surface",surface.ToString());
			code.Attribute("heading",heading);
			code.Attribute("length",length.Value,length.Format);
			code.Attribute("width",width.Value,width.Format);
			code.Attribute("type",helipadType.ToString());
			code.Attribute("closed",closed);
			code.CloseElement("transparent",transparent);
			return code.Output;
		}

		public override void Decompile(byte[] rawData)
		{
			base.Decompile(rawData);
			// Record layout: surface byte at 6, flags byte at 7, signed longitude, latitude and
			// altitude dwords at 12, 16 and 20, and single-precision length, width and heading at
			// 24, 28 and 32. Bytes 8 to 11 are not read.
			surface = (RunwaySurface) rawData[6];
			Byte flags = rawData[7];
			// The helipad type is taken from the flags with BitMath.Unpack(flags,0,3). Bit 4 marks
			// the pad transparent and bit 5 marks it closed.
			helipadType = (HelipadType) BitMath.Unpack(flags,0,3);
			Flags f = new Flags();
			transparent = f.Get(flags,4);
			closed = f.Get(flags,5);
			longitude.Bgl = BitConverter.ToInt32(rawData,12);
			latitude.Bgl = BitConverter.ToInt32(rawData,16);
			w.Bgl = BitConverter.ToInt32(rawData,20);
			length.Bgl = BitConverter.ToSingle(rawData,24);
			width.Bgl = BitConverter.ToSingle(rawData,28);
			heading = BitConverter.ToSingle(rawData,32);
		}

		#region Properties

		[CategoryAttribute("Description")]
		public RunwaySurface Surface {
			get{ return surface; }
			set{ surface = value; }
		}

		[CategoryAttribute("Description")]
		public HelipadType HelipadType {
			get{ return helipadType; }
			set{ helipadType = value; }
		}

		[CategoryAttribute("Description")]
		public bool Transparent {
			get{ return transparent; }
			set{ transparent = value; }
		}

		[CategoryAttribute("Description")]
		public bool Closed {
			get{ return closed; }
			set{ closed = value; }
		}

		[CategoryAttribute("Location")]
		public string Longitude {
			get{ return longitude.Value; }
			set{ longitude.Value = value; }
		}

		[CategoryAttribute("Location")]
		public string Latitude {
			get{ return latitude.Value; }
			set{ latitude.Value = value; }
		}

		[CategoryAttribute("Location")]
		public double Altitude {
			get{ return w.Value; }
			set{ w.Value = value; }
		}

		[CategoryAttribute("Dimensions")]
		public double Length {
			get{ return length.Value; }
			set{ length.Value = value; }
		}

		[CategoryAttribute("Dimensions")]
		public double Width {
			get{ return width.Value; }
			set{ width.Value = value; }
		}

		[CategoryAttribute("Description")]
		public double Heading {
			get{ return heading; }
			set{ heading = value; }
		}
		#endregion

		public override IObjectValidator Validator()
		{
			return new HelipadValidator(this,SceneryObjectType.Helipad,Heading);
		}

		public override void FixIssue(FSIssue issue)
		{
			if(issue.SceneryElement != this) return;
			switch (issue.Index)
			{
				case FSIssueIndex.HeadingOutOfRange:
					// Heading is normalised by FSMath.BoxBearing. Unlike Com.FixIssue, this method
					// does not set the issue's status.
					Heading = FSMath.BoxBearing(Heading);
					break;
			}
		}
	}
	#endregion
}
