/*
 * Models a TACAN navaid as an editable scenery object. It is filled either by parsing a binary BGL
 * record in the constructor or by the ProtoBuf serializer through the parameterless constructor.
 * It turns its data back into a Tacan XML element, child items included. Do, Undo and Redo keep
 * history as whole Tacan snapshots: SaveState copies the fields into currentState and RestoreState
 * copies them back, each time after the child items have been processed. Property views,
 * validation, duplicate checks and issue fixes all read and write the same private fields through
 * the public properties.
 */
using System;
using ProtoBuf;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.IssueHandling.Validators;
using System.IO;
using PropertyBagLib;
using WelnoVex.General;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
	/// <summary>
	/// Only fields marked ProtoMember take part in ProtoBuf serialization; currentState is left
	/// out, so undo snapshots are never persisted.
	/// </summary>
	[Serializable()]
	[ProtoContract]
	public class Tacan : SceneryBase
	{
		/// <summary>
		/// ProtoMember numbers identify each field in stored data, so renumbering them would break
		/// reading data written earlier.
		/// </summary>
		[ProtoMember(1)]
		private readonly FSIdent tacanIdent=new FSIdent(true);
		[ProtoMember(2)]
		private string channel;
		[ProtoMember(3)]
		private FSMagVar magvar;
		[ProtoMember(4)]
		private string tacanName=string.Empty;
		[ProtoMember(5)]
		private bool onAirport;
		[ProtoMember(6)]
		private FSDistance range;
		[ProtoMember(7)]
		private FSRegion regionIdent=new FSRegion();
		[ProtoMember(8)]
		private bool dmeOnly;
		/// <summary>
		/// Holds the snapshot last made by SaveState, or the one just popped by Undo or Redo;
		/// RestoreState reads from it.
		/// </summary>
		private Tacan currentState;
		
		/// <summary>
		/// Shared set-up for both constructors; an empty objectName falls back to the type's name,
		/// so a blank name yields "Tacan".
		/// </summary>
		private void constructor(string objectName)
		{
			type = Enumerations.SceneryObjectType.Tacan;
			name = (objectName!=string.Empty)?objectName:type.ToString();
			compiler = FSCompiler.BGLComp;
			canCompile = true;
		}
		
		public Tacan(string objectName,byte[] rawdata,int offset,SceneryBase parent)
		{
			this.parent = parent;
			this.offset=offset;
			constructor(objectName);
			// A record of one byte or less is not parsed, and the object keeps its default field
			// values.
			if (rawdata.Length > 1)
			{
				Decompile(rawdata);
			} //endif			
		}
		
		/// <summary>
		/// Used to generate default template for serializer
		/// </summary>
		public Tacan()
		{
			constructor(string.Empty);
		}
		#region IPerformsActions Implementors
		
		/// <summary>
		/// Child items are done first, then a fresh snapshot is pushed; clearing redoStack means
		/// any new action discards the redo history.
		/// </summary>
		public override void Do(bool cascade)
		{

			foreach(SceneryBase sceneryObject in items)
			{
				sceneryObject.Do(true);
			}

			SaveState();
			undoStack.Push(currentState);
			redoStack.Clear();
		}

		public override void Undo(bool cascade)
		{
			// With an empty undo stack nothing happens, the children included.
			if (undoStack.Count > 0)
			{
				foreach(SceneryBase sceneryObject in items)
				{
					sceneryObject.Undo(true);
				}
				// The present state goes onto redoStack before the older snapshot is popped and
				// applied, so Redo can return to it.
				SaveState();
				redoStack.Push(currentState);
				currentState = (Tacan)undoStack.Pop();
				RestoreState();
			}

		}

		public override void Redo(bool cascade)
		{
			if (redoStack.Count > 0)
			{
				foreach(SceneryBase sceneryObject in items)
				{
					sceneryObject.Redo(true);
				}
				// Mirror of Undo: the present state moves to undoStack and the popped redo
				// snapshot is applied.
				SaveState();
				undoStack.Push(currentState);
				currentState = (Tacan)redoStack.Pop();
				RestoreState();
			} //endif
		}

		public override void SaveState()
		{
			// A new Tacan built with the parameterless constructor serves as the snapshot
			// container.
			currentState = new Tacan();
			
			currentState.w.Meters=w.Meters;
			currentState.latitude.Decimal=latitude.Decimal;
			currentState.longitude.Decimal=longitude.Decimal;
			currentState.ManualLocationEdit=ManualLocationEdit;
			currentState.heading=heading;
			currentState.Channel=Channel;
			currentState.MagVar=MagVar;
			currentState.TacanIdent=TacanIdent;
			currentState.TacanName=TacanName;
			currentState.Range=Range;
			currentState.Region=Region;
			currentState.DMEOnly=DMEOnly;
			
			// Fields held by the base class are copied separately by SaveCommonItems;
			// RestoreCommonItems reverses this.
			SaveCommonItems(currentState);

		}

		public override void RestoreState()
		{
			w.Meters=currentState.w.Meters;
			latitude.Decimal=currentState.latitude.Decimal;
			longitude.Decimal=currentState.longitude.Decimal;
			ManualLocationEdit=currentState.ManualLocationEdit;
			heading=currentState.heading;
			Channel=currentState.Channel;
			MagVar=currentState.MagVar;
			TacanIdent=currentState.TacanIdent;
			TacanName=currentState.TacanName;
			Range=currentState.Range;
			Region=currentState.Region;
			DMEOnly=currentState.DMEOnly;
			
			RestoreCommonItems(currentState);
			
		}
		
		#endregion
		#region IPropertyBag Implementors
		public override void GenerateView(string viewName)
		{
			// View names are compared without regard to case, and unknown names leave the views
			// untouched.
			switch (viewName.ToUpper())
			{
				case "LISTER":
					//Lister
					GenerateListerView();
					break;
				case "MULTIEDIT":
					//MultiEdit
					GenerateMultiEditView();
					break;

			} //endswitch
		}

		private void GenerateMultiEditView()
		{
			FSPropertiesView view=GetView("MultiEdit");
			view.Properties.Clear();
			view.SceneryObject=this;
			string property="Comment";
			view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(property));
			view[property]=Comment;
			
			property="ForceSkipCompile";
			view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(property));
			view[property]=ForceSkipCompile;

			// The lock is offered for editing only when it is None or User; other lock states hide
			// the ULock row.
			if (LockStatus==Enumerations.LockStatus.None || LockStatus==Enumerations.LockStatus.User)
			{
				property="ULock";
				view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(property));
				// LockStatus is mapped onto LockStatusNU by member name, so both enums need
				// matching names for the shared values.
				view[property]=Enum.Parse(typeof(Enumerations.LockStatusNU),LockStatus.ToString());
				
			}
		}
		private void GenerateListerView()
		{
			FSPropertiesView view=GetView("Lister");
			view.Properties.Clear();
			view.SceneryObject=this;
			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("NavTypeS"));
			view["NavTypeS"]="Tacan";
			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Ident"));
			view["Ident"]=TacanIdent;
			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Name"));
			view["Name"]=TacanName;
			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("LockStatus"));
			view["LockStatus"]=LockStatus;
			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Comment"));
			view["Comment"]=Comment;
			string property="ForceSkipCompile";
			view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(property));
			// In the Lister view the flag is shown as YesNo text, while MultiEdit keeps it as a
			// bool, which ProcessOnMultiEditSetValue casts back.
			view[property]=ForceSkipCompile.YesNo();


		}
		
		protected override void ProcessOnMultiEditSetValue (object sender, PropertySpecEventArgs e)
		{
			base.ProcessOnMultiEditSetValue(sender,e);
			switch (e.Property.Name)
			{
				case "ForceSkipCompile":
					ForceSkipCompile=(bool)e.Value;
					break;
				case "Comment":
					Comment=(string)e.Value;
					break;
				case "ULock":
					Enumerations.LockStatusNU lockStatusNU=(Enumerations.LockStatusNU)e.Value;
					// Reverses the name mapping from GenerateMultiEditView, parsing the
					// LockStatusNU name as a LockStatus.
					LockStatus=(Enumerations.LockStatus)Enum.Parse(typeof(Enumerations.LockStatus),lockStatusNU.ToString());
					break;
				
			} //endswitch
		}

		#endregion
		#region IScruffyFile Implementors

		/// <summary>
		/// Builds the XML text for this TACAN and its children, or returns an empty string when
		/// output is suppressed.
		/// </summary>
		public override string Code (FileType fileType)
		{
				// ForceSkipCompile suppresses all output, even when info XML is requested.
				if (ForceSkipCompile) { return string.Empty; } //endif
				
				//IsStock is whether its reference Stock
				//Stockstatus Changed from stock is whether it has been changed.
				skipCompile=(IsStock && ! StockStatus.ChangedFromStock);
				
				// An unchanged stock item gives empty output unless GenerateXmlForInfo is set; in
				// that case it is still written, headed by a marker comment.
				if (skipCompile == true && !FSEnvironment.GenerateXmlForInfo) { return string.Empty;} //endif
				
				XmlCode output=new XmlCode(false);
				if (skipCompile)
				{
					output.Include("<!-- STOCK DISPLAY ITEM NOT BEING COMPILED -->" + Environment.NewLine);
				} //endif
				output.OpenElement("Tacan");
				output.Attribute("lat",latitude.Decimal,false);
				output.Attribute("lon",longitude.Decimal,false);
				output.Attribute("alt",w.Value,FSAltitude.Format,false);
				output.Attribute("channel",channel,false);
				output.Attribute("range",range.Value,range.Format,true);
				output.Attribute("magvar",magvar.Degrees,false);
				output.Attribute("region",Region,false);
				output.Attribute("dmeOnly",DMEOnly,false);
				output.Attribute("ident",tacanIdent.ID,false);
				// CloseAttribute writes the last attribute and closes the start tag, so child item
				// code is nested inside the element.
				output.CloseAttribute("name",tacanName);
				foreach (SceneryBase sceneryObject in items)
				{
					output.Include(sceneryObject.Code(fileType));
				}
				output.CloseElement("Tacan");
				return output.Output;

		}
		/// <summary>
		/// Reads fixed offsets in the record: size at 2, position and altitude at 6 to 14, the
		/// channel at 18, a flag byte at 22, range and magvar floats at 23 and 27, the ident at 31,
		/// the region at 35 and the name from 69 up to recordSize.
		/// </summary>
		public override void Decompile (byte[] rawData)
		{
			base.Decompile(rawData);
			recordSize = BitConverter.ToInt32(rawData,2);
			longitude.Bgl=BitConverter.ToInt32(rawData,6);
			latitude.Bgl=BitConverter.ToInt32(rawData,10);
			w.Bgl=BitConverter.ToInt32(rawData,14);
			int channelNumber=BitConverter.ToInt32(rawData,18);
			Flags flags=new Flags();
			string band="X";
			// Flag bit 0 chooses the band; for example, a channel number of 17 with that bit set
			// gives "17Y", and with it clear gives "17X".
			if (flags.Get(rawData[22],0))
			{
				band="Y";
			} //endif
			channel=channelNumber.ToString()+band;
			dmeOnly=flags.Get(rawData[22],1);
			// The stored bit is inverted, so a set bit 1 means the beacon is not DME-only.
			dmeOnly=! dmeOnly;
			range.Bgl=BitConverter.ToSingle(rawData,23);
			magvar.Bgl=BitConverter.ToSingle(rawData,27);
			tacanIdent.Bgl=BitConverter.ToUInt32(rawData,31);
			regionIdent.Bgl=(int)BitMath.Unpack(BitConverter.ToUInt32(rawData,35),0,10);
			// The name runs from offset 69 to the end of the record, so its length is recordSize
			// minus 69.
			byte[] nameBytes=BitMath.CopySubArray(rawData,69,recordSize-69);
			tacanName = FSConvert.Bytes2String(rawData,69,recordSize-69);
			name = string.Format("{0} - {1}","Tacan ", tacanName);
			// Raw field descriptions are recorded only when AddBglProperties is enabled, and they
			// reuse the offsets read above.
			if (FSUtil.AddBglProperties)
			{
				AddBglProperty("id",0,Enumerations.DataType.Word,FSFormat.HexData(bglID));
				AddBglProperty("size",2,Enumerations.DataType.DWord,recordSize.ToString());
				AddBglProperty("longitude",6,Enumerations.DataType.DWord,longitude.DDM);
				AddBglProperty("latitude",10,Enumerations.DataType.DWord,latitude.DDM);
				AddBglProperty("altitude",14,Enumerations.DataType.DWord,FSFormat.AltitudeFeet(w));
				AddBglProperty("channel",18,Enumerations.DataType.DWord,channelNumber.ToString());
				AddBglProperty("band",22,Enumerations.DataType.PackedByte,0,1,band);
				AddBglProperty("dmeOnly",22,Enumerations.DataType.PackedByte,1,1,dmeOnly.ToString());
				AddBglProperty("range",23,Enumerations.DataType.Float,range.NauticalMiles.ToString()+"NM");
				AddBglProperty("magVar",27,Enumerations.DataType.Float,magvar.ToString());
				AddBglProperty("ident",31,Enumerations.DataType.DWord,tacanIdent.ID);
				AddBglProperty("region",35,Enumerations.DataType.PackedDWord,0,10,regionIdent.ID);
				AddBglProperty("name",69,Enumerations.DataType.String,nameBytes,FSUtil.CleanInvalidCharacters(tacanName).ToUpper());
				
				
			}
	
		}

		/// <summary>
		/// Will Output a string repesentation of the File
		/// </summary>
		/// <param name="fileInfo"></param>
		/// <returns></returns>
		public string Serialize (System.IO.FileInfo fileInfo)
		{
			// Returns an empty string whatever file it is given.
			return(string.Empty);
		}
		
		/// <summary>
		/// Will re-create the file Object from its Serialized State
		/// </summary>
		/// <param name="input"></param>
		public void DeSerialize (string input)
		{
		}
		
		public override bool ShowInProjectTree()
		{
			// Skipped items are hidden from the tree, as are TACANs whose parent is a scenery file
			// itself.
			if (SkipCompile) {return false;} //endif
			return (parent.Type!=Enumerations.SceneryObjectType.SceneryFile);
		}

		/// <summary>
		/// Tests whether the current tacan is a duplicate of the compared to tacan.
		/// </summary>
		/// <param name="comparedTo"></param>
		/// <returns></returns>
		public override bool IsDuplicateOf(SceneryBase comparedTo)
		{
			// Two TACANs are duplicates when region and ident both match, ignoring case; the
			// channel and position play no part.
			if (comparedTo.Type!=Enumerations.SceneryObjectType.Tacan) { return false; } //endif
			
			Tacan other=(Tacan)comparedTo;
			if (other.Region.ToUpper()!=Region.ToUpper()) { return false; } //endif
			
			return (other.TacanIdent.ToUpper()==TacanIdent.ToUpper());
		}
		#endregion
		#region Validation
		/// <summary>
		/// Class responsible for validating the type.
		/// </summary>
		/// <returns>Validator object specific to this item.</returns>
		public override IObjectValidator Validator()
		{
			// Unchanged stock items get no validator, so they are not checked.
			if (IsStock && !StockStatus.ChangedFromStock) {return null; } //endif
			return new TacanValidator(Type,this,TacanIdent,Channel,tacanName,Key);
		}
		/// <summary>
		/// Handles the fix of an specific issue for this object type.
		/// </summary>
		/// <param name="fault">fault</param>
		public override void FixIssue(FSIssue fault)
		{
			// Issues raised for other objects are ignored and keep their status.
			if (fault.SceneryElement!=this) {return; } //endif
			
			switch (fault.Index)
			{
				case Enumerations.FSIssueIndex.NdbFrequencyRangeError:
					// A channel out of range is reset to "1X".
					Channel = "1X";
					break;
					
				case Enumerations.FSIssueIndex.NdbNameTooLong:
					// Cuts the name to 48 characters; Substring throws if the name is shorter, so
					// this relies on the issue being raised only for longer names.
					TacanName=TacanName.Substring(0,48);
					break;
					
				case Enumerations.FSIssueIndex.NdbIdentTooLong:
					TacanIdent=TacanIdent.Substring(0,5);
					break;
					
				case Enumerations.FSIssueIndex.NdbMagVarRangeError:
					// Takes the magnetic variation from FSUtil.CurrentAirport.
					MagVar=FSUtil.CurrentAirport.MagVar;
					break;
					
				case Enumerations.FSIssueIndex.DuplicateNdb:
					// The TACAN removes itself from its parent's items, which takes it out of the
					// scenery.
					this.Parent.Items.Remove(this);
					break;
			} //endswitch
			
			// Reached for every index, including ones no case handles, so any issue aimed at this
			// object is marked Fixed.
			fault.Status=Types.IssueStatus.Fixed;
		}
		#endregion
		#region Properties

		public string Channel
		{
			get { return channel; }
			set {channel = value; }
		}

		public string Longitude
		{
			get {return longitude.Value; }
			set {longitude.Value=value; }
			
		}
		public string Latitude
		{
			get {return latitude.Value; }
			set {latitude.Value=value; }
		}
		public double Altitude
		{
			get {return w.Value; }
			set { w.Value=value;}
		}

		public double Range
		{
			get { return range.Value; }
			set {range.Value=value; }
		}

		public double MagVar
		{
			get {return magvar.Degrees; }
			set {magvar.Degrees=value; }
		}

		public string TacanIdent
		{
			get {return tacanIdent.ID; }
			set {tacanIdent.ID=value; }
		}

		public string Region
		{
			get 
			{
				// If the field is null it is recreated, so later reads and writes find an
				// FSRegion; the getter then returns an empty string.
				if (regionIdent==null) 
				{
					regionIdent=new FSRegion();
					return string.Empty;
				} //endif
				return regionIdent.ID;

			}
			set {
				if (regionIdent==null)
				{
					regionIdent=new FSRegion();
				} //endif
				regionIdent.ID=value; }
		}

		public string TacanName
		{
			get {return tacanName; }
			set {tacanName=value; }
		}

		public bool OnAirport
		{
			get {return onAirport; }
			set { onAirport=value; }
		}

		public bool DMEOnly
		{
			get {return dmeOnly; }
			set {dmeOnly=value; }
		}

		public string Key
		{
			// Joins "N", the region and the ident; for example, region "K1" and ident "ABC" give
			// "NK1ABC". This key is handed to TacanValidator.
			get	{return string.Format("N{0}{1}",Region,TacanIdent);	}
		}
		#endregion
	}
}
