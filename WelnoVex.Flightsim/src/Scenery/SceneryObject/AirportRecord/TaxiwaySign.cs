using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Xml.Serialization;
using PropertyBagLib;
using ProtoBuf;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.IssueHandling.Validators;
using WelnoVex.Flightsim.Types;
using WelnoVex.General;
using WelnoVex.Flightsim.Common;


namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
	[Serializable]
	[ProtoContract]
	public class TaxiwaySign : SceneryBase
	{
		/// <summary>
		/// CONSTRUCTORS
		/// </summary>
		public TaxiwaySign()
		{
			constructor(String.Empty);
		}
		public TaxiwaySign(String objectName, Byte[] rawData, Int32 offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;
			
			constructor(objectName);
			
			// A zero- or one-byte array skips decoding and leaves the element with default field
			// values.
			if (rawData.Length > 1) Decompile(rawData);
		}
		private void constructor(String objectName)
		{
			type = SceneryObjectType.TaxiwaySign;
			// An empty objectName falls back to the enum name, so new TaxiwaySign() is named
			// "TaxiwaySign".
			name = (objectName != String.Empty) ? objectName : type.ToString();
			compiler = SceneryFile.FSCompiler.BGLComp;
		}
		
		/// <summary>
		/// Tags 1 to 13 fix the protobuf field numbers. Renumbering one would make previously
		/// serialized data load into the wrong field.
		/// </summary>
		[ProtoMember( 1 )]
		private Double arpOffset;
		[ProtoMember( 2 )]
		private ImageComplexity imageComplexity;
		[ProtoMember( 3 )]
		private TaxiSignJustification justification;
		[ProtoMember( 4 )]
		private String label = String.Empty;
		[ProtoMember( 5 )]
		private Single latOffset;
		[ProtoMember( 6 )]
		private Single lonOffset;
		[ProtoMember( 7 )]
		private Boolean onAirport;
		[ProtoMember( 8 )]
		private TaxiSignSize size;
		[ProtoMember( 9 )]
		private Boolean isAgl;
		[ProtoMember( 10 )]
		private Double pitch;
		[ProtoMember( 11 )]
		private Boolean clampPitch;
		[ProtoMember( 12 )]
		private Double bank;
		[ProtoMember( 13 )]
		private Boolean clampBank;
		
		private FSIdent airportIdent = new FSIdent(false);
		/// <summary>
		/// Snapshot slot shared by SaveState, RestoreState, Do, Undo and Redo. It is null until
		/// SaveState runs and is not a protobuf member.
		/// </summary>
		private TaxiwaySign currentState;
		
		#region SceneryBase VIRTUAL METHODS...

		public override void Do(Boolean cascade)
		{
			// Children are cascaded first, then this sign's snapshot is pushed. Any new action
			// clears the redo history.
			foreach (SceneryBase element in items) element.Do(true);
			
			SaveState();
			undoStack.Push(currentState);
			redoStack.Clear();
		}

		public override void Undo(Boolean cascade)
		{
			if (undoStack.Count > 0)
			{
				foreach (SceneryBase element in items) element.Undo(true);
				
				// The live state goes onto the redo stack before the popped snapshot replaces it,
				// so a later Redo can return to it. An empty undo stack makes the call do nothing.
				SaveState();
				redoStack.Push(currentState);
				// The cast requires the stack to hold only TaxiwaySign snapshots, which is what
				// SaveState produces.
				currentState = (TaxiwaySign)undoStack.Pop();
				RestoreState();
			}
		}

		public override void Redo(Boolean cascade)
		{
			if (redoStack.Count > 0)
			{
				foreach (SceneryBase element in items) element.Redo(true);
				
				// Mirror of Undo: the live state moves to the undo stack and the popped redo
				// snapshot is restored.
				SaveState();
				undoStack.Push(currentState);
				currentState = (TaxiwaySign)redoStack.Pop();
				RestoreState();
			}
		}

		public override void SaveState()
		{
			// The snapshot holds position, heading, altitude, pitch, bank, their flags and the
			// description fields.
			currentState = new TaxiwaySign();
			// Fields missing from this list (arpOffset, onAirport, latOffset, lonOffset) are not
			// captured, so undo and redo leave them unchanged.
			currentState.w.Meters = w.Meters;
			currentState.latitude.Decimal = latitude.Decimal;
			currentState.longitude.Decimal = longitude.Decimal;
			currentState.ManualLocationEdit = ManualLocationEdit;
			currentState.heading = heading;
			currentState.imageComplexity = imageComplexity;
			currentState.size = size;
			currentState.justification = justification;
			currentState.label = label;
			currentState.isAgl = isAgl;
			currentState.pitch = pitch;
			currentState.clampPitch = clampPitch;
			currentState.bank = bank;
			currentState.clampBank = clampBank;
			
			// Base-class fields are copied by SaveCommonItems and restored by the paired
			// RestoreCommonItems call in RestoreState.
			SaveCommonItems(currentState);
		}

		public override void RestoreState()
		{
			// Must mirror SaveState field for field. A field added to only one of the two methods
			// would not survive undo and redo. currentState must already hold a snapshot.
			w.Meters = currentState.w.Meters;
			latitude.Decimal = currentState.latitude.Decimal;
			longitude.Decimal = currentState.longitude.Decimal;
			ManualLocationEdit = currentState.ManualLocationEdit;
			heading = currentState.heading;
			imageComplexity = currentState.imageComplexity;
			size = currentState.size;
			justification = currentState.justification;
			label = currentState.label;
			isAgl = currentState.isAgl;
			pitch = currentState.pitch;
			clampPitch = currentState.clampPitch;
			bank = currentState.bank;
			clampBank = currentState.clampBank;
			
			RestoreCommonItems(currentState);
		}
		
		public override void GenerateView(String viewName)
		{
			// ToUpper makes the match case-insensitive, so "MultiEdit" and "multiedit" both build
			// the multi-edit view. Any other name builds nothing.
			switch (viewName.ToUpper())
			{
				case "MULTIEDIT": GenerateMultiEditView(); break;
				case "LISTER": GenerateListerView(); break;
				default: break;
			}
		}
		
		private void GenerateMultiEditView()
		{
			// Rebuilds the shared view from scratch and binds it to this sign. Each key added
			// below must match a case in ProcessOnMultiEditSetValue so that edits reach the right
			// setter.
			FSPropertiesView view = GetView( "MultiEdit" );
			view.Properties.Clear();
			view.SceneryObject = this;
			String propertyKey;


			//Properties common to all Scenery Elements....
			propertyKey = "Comment"; 
			view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyKey));
			view[ propertyKey ] = Comment;

			propertyKey = "ULock";
			view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyKey));
			// Converts between the two lock enums by member name, so both must share names.
			// Enum.Parse throws when a name is absent.
			view[ propertyKey ] = (LockStatusNU)Enum.Parse(typeof(LockStatusNU), LockStatus.ToString());

			view.AddProperty(FSPropertySpecDictionary.GetPropertySpec("ForceSkipCompile"));
			view["ForceSkipCompile"] = ForceSkipCompile;

			//heading
			propertyKey = "Heading";
			view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyKey));
			// The heading is shown rounded to one decimal, e.g. 123.456 appears as 123.5.
			view[ propertyKey ] = Math.Round( Heading, 1 );

			//Size
			propertyKey = "TaxiSignSize";
			view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyKey));
			view[ propertyKey ] = Size;

			//Justification
			propertyKey = "TaxiSignJustification";
			view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyKey));
			view[ propertyKey ] = Justification;

			//Label
			propertyKey = "TaxiSignLabel";
			view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyKey));
			view[ propertyKey ] = Label;
			
			// Pitch, bank, altitude and their flags are offered only for sloped airports, matching
			// the attributes Code emits.
			if (FSEnvironment.AirportIsSloped)
			{
				//Pitch [P5]
				propertyKey = "Sign_e_Pitch";
				view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyKey));
				view[ propertyKey ] = Pitch;
				

				//Bank [P5]
				propertyKey = "Sign_c_Bank";
				view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyKey));
				view[ propertyKey ] = Bank;
				
				//Altitude [P5]
				propertyKey = "Sign_a_Altitude";
				view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyKey));
				view[ propertyKey ] = Altitude;
				
				//Alt is AGL [P5]
				propertyKey = "Sign_b_AltitudeIsAGL";
				view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyKey));
				view[ propertyKey ] = IsAgl;
	
				//Clamp Bank [P5]
				propertyKey = "Sign_d_ClampBank";
				view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyKey));
				view[ propertyKey ] = ClampBank;
				
				//Clamp Pitch [P5]
				propertyKey = "Sign_f_ClampPitch";
				view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyKey));
				view[ propertyKey ] = ClampPitch;
			}
		}
		
		private void GenerateListerView()
		{
			// Builds the Lister row mostly through view.Properties.Add. Latitude and longitude are
			// added as their string forms, and lock status as the LockStatus value itself.
			FSPropertiesView view = GetView( "Lister" );
			view.Properties.Clear();
			view.SceneryObject = this;
			

			//Properties common to all Scenery Elements....
			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("TaxiSignLabel"));
			view["TaxiSignLabel"] = Label;
			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Latitude"));
			view["Latitude"] = Latitude;
			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Longitude"));
			view["Longitude"] = Longitude;
			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Heading"));
			view["Heading"] = Heading;
			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("SignIsStock"));
			view["SignIsStock"] = IsStock;
			
			// Altitude and its AGL flag are listed only for sloped airports. Pitch and bank are
			// not listed here at all.
			if (FSEnvironment.AirportIsSloped)
			{
				String propertyKey;
				//Add altitude only if the airport is sloped...
				propertyKey = "Sign_a_Altitude";
				view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec(propertyKey));
				view[ propertyKey ] = Altitude;
				
				propertyKey = "Sign_b_AltitudeIsAGL";
				view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec(propertyKey));
				view[ propertyKey ] = IsAgl;
			}
			
			//Optional for non-standard signs.
			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("TaxiSignSize"));
			view["TaxiSignSize"] = Size;
			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("TaxiSignJustification"));
			view["TaxiSignJustification"] = Justification;
			
			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("LockStatus"));
			view["LockStatus"] = LockStatus;
			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Comment"));
			view["Comment"] = Comment;
			view.AddProperty(FSPropertySpecDictionary.GetPropertySpec("ForceSkipCompile"));
			// This view shows ForceSkipCompile through YesNo, while the MultiEdit view passes the
			// raw Boolean.
			view["ForceSkipCompile"] = ForceSkipCompile.YesNo();

		}
		
		protected override void ProcessOnMultiEditSetValue(object sender, PropertySpecEventArgs e )
		{
			// The base handler runs first. The property name then selects the setter, and each
			// cast assumes the value type that the MultiEdit view seeded for that key. Unknown
			// names are ignored.
			base.ProcessOnMultiEditSetValue(sender, e);
			
			switch (e.Property.Name)
			{
				case "Comment": Comment = (String)e.Value; break;
					
				case "ULock":
					LockStatusNU lockStatusNU = (LockStatusNU)e.Value;
					// Reverse of the name-based enum mapping used when the view is built.
					LockStatus = (LockStatus)Enum.Parse(typeof(LockStatus), lockStatusNU.ToString()); 
					break;
				case "ForceSkipCompile": ForceSkipCompile = (Boolean)e.Value; break;

				//merged View properties...
				case "Heading": Heading = (Double)e.Value; break;
				case "TaxiSignSize": Size = (TaxiSignSize)e.Value; break;
				case "TaxiSignJustification": Justification = (TaxiSignJustification)e.Value; break;
				// The Label setter also refreshes Name through UpdateName.
				case "TaxiSignLabel": Label = (String)e.Value; break;
				
				case "Sign_e_Pitch": Pitch = (Double)e.Value; break;
				case "Sign_c_Bank": Bank = (Double)e.Value; break;
				case "Sign_b_AltitudeIsAGL": IsAgl = (Boolean)e.Value; break;
				// Altitude writes w.Value, not w.Meters.
				case "Sign_a_Altitude": Altitude = (Double)e.Value; break;
				case "Sign_d_ClampBank": ClampBank = (Boolean)e.Value; break;
				case "Sign_f_ClampPitch": ClampPitch = (Boolean)e.Value; break;

				default: break;
			}
		}
		
		public override String Code(SceneryFile.FileType fileType)
		{
			// Either skip flag makes the sign contribute no text at all to the output.
			if (ForceSkipCompile) return String.Empty;
			if (skipCompile) return String.Empty;
			
			XmlCode xmlCode = new XmlCode(false);

			xmlCode.OpenElement("TaxiwaySign");
			xmlCode.Attribute("lat", latitude.Decimal);
			xmlCode.Attribute("lon", longitude.Decimal);
			
			// These attributes appear only for sloped airports. Booleans are written in upper
			// case, e.g. true becomes "TRUE".
			if (FSEnvironment.AirportIsSloped)
			{
				xmlCode.Attribute("alt", w.Value, FSAltitude.Format);
				xmlCode.Attribute("altitudeIsAgl", isAgl.ToString().ToUpper());
				xmlCode.Attribute("pitch", pitch);
				xmlCode.Attribute("bank", bank);
				xmlCode.Attribute("clampPitch", clampPitch.ToString().ToUpper());
				xmlCode.Attribute("clampBank", clampBank.ToString().ToUpper());
			}
			
			xmlCode.Attribute("heading", heading);
			xmlCode.Attribute("label", label);
			xmlCode.Attribute("size", size.ToString());
			// The justification name and value are handed to CloseElement rather than to
			// Attribute.
			xmlCode.CloseElement("justification", justification.ToString());

			return xmlCode.Output;
		}
		
		#endregion
		
		/// <summary>
		/// The first eight bytes are two floats, the longitude offset and then the latitude offset,
		/// applied to the reference point with the configured coordinate method. The remaining
		/// layout depends on total length: 12 bytes add heading, size and justification, and 22
		/// bytes add altitude, pitch, bank and a flag byte. Any other length leaves those fields
		/// unchanged. The label comes from text, not from the bytes.
		/// </summary>
		public void SignDecompile(Byte[] rawData, FSLatitude refLatitude, FSLongitude refLongitude, String text)
		{
			base.Decompile(rawData);
			
			FSPoint refPoint = new FSPoint(refLatitude.Decimal, refLongitude.Decimal);
			lonOffset = BitConverter.ToSingle(rawData, 0);
			latOffset = BitConverter.ToSingle(rawData, 4);
			
			// Latitude is computed first because the longitude step takes the new latitude as an
			// argument.
			latitude.Decimal = FSCoordMath.IncrementLatitudeByOffsetY(refPoint, latOffset, FSEnvironment.CoordMathMethod);
			longitude.Decimal = FSCoordMath.IncrementLongitudeByOffsetX(refPoint, LonOffset, latitude.Decimal, FSEnvironment.CoordMathMethod);
			AddBglProperty("lonOffset", 0, DataType.Float, lonOffset.ToString());
			AddBglProperty("longitude", 0, DataType.Float, longitude.DDM);
			AddBglProperty("latOffset", 4, DataType.Float, latOffset.ToString());
			AddBglProperty("latitude", 4, DataType.Float, latitude.DDM);
			
			switch (rawData.Length)
			{
				// Layout: Int16 angle at byte 8, size byte at 10, justification byte at 11.
				case 12:
					heading = FSConvert.BglAngleToDegrees(BitConverter.ToInt16(rawData, 8));

					// Size gets no range check, so any byte value becomes a TaxiSignSize.
					size = (TaxiSignSize)rawData[10];
					
					Int32 justificationValue = rawData[11];
					// Justification is clamped into 1 to 2, e.g. a raw 0 becomes 1 and a raw 5
					// becomes 2.
					if (justificationValue < 1) justificationValue = 1;
					if (justificationValue > 2) justificationValue = 2;
					justification = (TaxiSignJustification) justificationValue;
					
					AddBglProperty("heading", 8, DataType.Word, FSFormat.Angle(heading));
					AddBglProperty("signSize", 10, DataType.Byte, size.ToString());
					AddBglProperty("justification", 11, DataType.Byte, justification.ToString());
					break;
					
				// Layout: float altitude in meters at byte 8, then Int16 angles at 12 (pitch), 14
				// (bank) and 16 (heading), a flag byte at 18, size at 20 and justification at 21.
				// Byte 19 is not read.
				case 22:
					w.Meters = BitConverter.ToSingle(rawData, 8);
					pitch = FSConvert.BglAngleToDegrees(BitConverter.ToInt16(rawData, 12));
					bank = FSConvert.BglAngleToDegrees(BitConverter.ToInt16(rawData, 14));
					heading = FSConvert.BglAngleToDegrees(BitConverter.ToInt16(rawData, 16));
					
					Flags boolFlags = new Flags();
					Byte boolByte = rawData[18];
					// The three flags are read at indices 0, 1 and 2 of byte 18, matching the
					// packed positions recorded below.
					isAgl = boolFlags.Get(boolByte, 0);
					clampPitch = boolFlags.Get(boolByte, 1);
					clampBank = boolFlags.Get(boolByte, 2);
					
					size = (TaxiSignSize)rawData[20];
					
					justificationValue = rawData[21];
					if (justificationValue < 1) justificationValue = 1;
					if (justificationValue > 2) justificationValue = 2;
					justification = (TaxiSignJustification) justificationValue;
					
					AddBglProperty("altitude", 8, DataType.Float, FSFormat.AltitudeFeet(w));
					AddBglProperty("pitch", 12, DataType.Word, FSFormat.Angle(pitch));
					AddBglProperty("bank", 14, DataType.Word, FSFormat.Angle(bank));
					AddBglProperty("heading", 16, DataType.Word, FSFormat.Angle(heading));
					AddBglProperty("altitudeIsAgl", 18, DataType.PackedWord, 0, 0, isAgl.ToString().ToUpper());
					AddBglProperty("clampPitch", 18, DataType.PackedWord, 1, 1, clampPitch.ToString().ToUpper());
					AddBglProperty("clampBank", 18, DataType.PackedWord, 2, 2, clampBank.ToString().ToUpper());
					AddBglProperty("signSize", 20, DataType.Byte, size.ToString());
					AddBglProperty("justification", 21, DataType.Byte, justification.ToString());
					break;
					
			}
			
			label = text;
			// Name becomes "Taxi Sign: " plus the label, e.g. text "A1" gives "Taxi Sign: A1".
			UpdateName();
			AddBglProperty("label", text);
		}

		public override bool IsDuplicateOf(SceneryBase comparedTo)
		{
			// comparedTo must be a TaxiwaySign, or this cast throws.
			TaxiwaySign signB = (TaxiwaySign)comparedTo;
			
			// Two signs are duplicates when they lie within FSGlobal.CoLocatedOffsetAllowed and
			// share label, size and justification. Heading, altitude, pitch and bank are not
			// compared.
			if (!IsCoLocatedWith(signB, FSGlobal.CoLocatedOffsetAllowed)) return false;
			if (signB.Label != Label) return false;
			if (signB.Size != Size) return false;
			if (signB.Justification != Justification) return false;
			
			return true;
		}

		public Double Distance(FSPoint origin)
		{
			// Copies the sign's coordinates into a new point and measures from origin with the
			// configured coordinate method.
			FSPoint location = new FSPoint();
			location.Latitude.Decimal = latitude.Decimal;
			location.Longitude.Decimal = longitude.Decimal;
			
			return FSCoordMath.DistanceBetweenPoints(origin, location, FSEnvironment.CoordMathMethod);
		}

		
		Double convertBiasLat(Double latitude, Double biasLat)
		{
			Double degreeDistance = biasLat * 90 / 40007000.0;
			return latitude + degreeDistance;
		}
		
		Double convertBiasLon(Double latitude, Double longitude, Double biasLon)
		{
			Double rLatitude = latitude * Math.PI / 180;
			Double degreeDistance = biasLon * 90 / 40007000.0;
			return longitude + (degreeDistance / Math.Cos(rLatitude));
		}
		
		#region Validation...
		
		public override IObjectValidator Validator()
		{
			// Passes the type, label and heading values current at the time of the call.
			return new TaxisignValidator(this, Type, Label, Heading);
		}

		public override void FixIssue(FSIssue issue)
		{
			// Issues belonging to other elements are left untouched.
			if (issue.SceneryElement != this) return;
			
			switch (issue.Index)
			{
				// Only an out-of-range heading is changed, by passing it through
				// FSMath.BoxBearing.
				case FSIssueIndex.HeadingOutOfRange: Heading = FSMath.BoxBearing(Heading); break;

				default:
					break;
			}
			// Every other issue index for this sign is marked Fixed without any change.
			issue.Status = IssueStatus.Fixed;
		}
		
		#endregion

		private void UpdateName()
		{
			Name = String.Format("Taxi Sign: {0}", label);
		}
		
		#region --- public interface ---
		
		[Browsable(false)]
		public Double DecimalLat { get { return Math.Abs(latitude.Decimal); } }

		[Browsable(false)]
		public Double DecimalLon { get { return Math.Abs(longitude.Decimal); } }

		[Category("Description")]
		[ReadOnly(true)]
		public ImageComplexity Complexity { get { return imageComplexity; } set { imageComplexity = value; } }

		[Category("Debug"), Browsable(false)]
		public Double ARPOffset { get { return arpOffset; } set { arpOffset = value; } }

		[Category("Debug")]
		[Browsable(false)]
		[ReadOnly(true)]
		public Boolean OnAirport { get { return onAirport; } set { onAirport = value; } }

		[Category("Debug")]
		public Single LatOffset { get { return latOffset; } set { latOffset = value; } }

		[Category("Debug")]
		public Single LonOffset { get { return lonOffset; } set { lonOffset = value; } }

		[Category("Location")]
		public String Latitude { get { return latitude.Value; } set { latitude.Value = value; } }

		[Category("Location")]
		public String Longitude { get { return longitude.Value; } set { longitude.Value = value; } }

		[Category("Location")]
		[DisplayName("Altitude [P5]")]
		public Double Altitude { get { return w.Value; } set { w.Value = value; } }

		[Category("Location")]
		public override Double Heading { get { return heading; } set { heading = value; } }

		[Category("Location")]
		[DisplayName("Alt is AGL [P5]")]
		public Boolean IsAgl { get { return isAgl; } set { isAgl = value; } }

		[Category("Orientation [P5]")]
		[DisplayName("Pitch [P5]")]
		public Double Pitch { get { return pitch; } set { pitch = value; } }
		
		[Category("Orientation [P5]")]
		[DisplayName("Clamp Pitch [P5]")]
		public Boolean ClampPitch { get { return clampPitch; } set { clampPitch = value; } }
		
		[Category("Orientation [P5]")]
		[DisplayName("Bank [P5]")]
		public Double Bank { get { return bank; } set { bank = value; } }
		
		[Category("Orientation [P5]")]
		[DisplayName("Clamp Bank [P5]")]
		public Boolean ClampBank { get { return clampBank; } set { clampBank = value; } }

		[Category("Description")]
		public TaxiSignSize Size { get { return size; } set { size = value; } }
		
		[Category("Description")]
		public TaxiSignJustification Justification { get { return justification; } set { justification = value; } }
		
		[Category("Description")]
		public String Label { get { UpdateName(); return label; } set { label = value; UpdateName(); } }
		
		#endregion
	}
}
