/*
 * Gives a Leg an editable face for a property grid, using System.ComponentModel attributes for
 * category, display name and read-only state. The constructor copies the leg's values into the
 * surrogate's own properties. Edits change only the surrogate until GetData writes them back into
 * the same Leg instance and returns it. Idents, regions, distances and altitudes are kept in
 * FSIdent, FSRegion, FSDistance and FSAltitude objects and are reached through their ID or Value
 * members.
 */
using System;
using WelnoVex.Flightsim.Scenery.SceneryElement;
using WelnoVex.Flightsim.Types;
using WelnoVex.General;
using System.ComponentModel;

namespace WelnoVex.Flightsim.Scenery.Surrogates
{
	/// <summary>
	/// DefaultProperty makes LegType the property the grid selects first.
	/// </summary>
	[DefaultProperty("LegType")]
	public class LegSurrogate:Interface.ISurrogate
	{

		/// <summary>
		/// This is the Leg passed to the constructor; GetData changes this object in place rather
		/// than making a new one.
		/// </summary>
		private Leg localLeg;
		/// <summary>
		/// The fix ident and recommended ident are built with FSIdent(true), while the airport
		/// ident uses FSIdent(false).
		/// </summary>
		private FSIdent fixIdent=new FSIdent(true);
		private FSRegion region=new FSRegion();
		private FSIdent airportIdent=new FSIdent(false);
		private FSIdent recommendedIdent=new FSIdent(true);
		private FSRegion recommendedRegion=new FSRegion();
		private FSDistance rho=new FSDistance();
		private FSDistance distance=new FSDistance();
		private FSAltitude altitude1=new FSAltitude();
		private FSAltitude altitude2=new FSAltitude();
		private Flags flags=new Flags();
		
		/// <summary>
		/// Each assignment goes through the surrogate's properties, so wrapped values are stored
		/// through FSIdent.ID, FSRegion.ID, FSDistance.Value and FSAltitude.Value.
		/// </summary>
		public LegSurrogate(ref Leg leg)
		{
			localLeg=leg;
			Type=localLeg.Type;
			Course=localLeg.Course;
			Theta=localLeg.Theta;
			Rho=localLeg.Rho;
			Distance=localLeg.Distance;
			Time=localLeg.Time;
			Altitude1=localLeg.Altitude1;
			Altitude2=localLeg.Altitude2;
			CourseType=localLeg.CourseType;
			LegBasis=localLeg.LegBasis;
			FlyOver=localLeg.FlyOver;
			FixType=localLeg.FixType;
			FixIdent=localLeg.FixIdent;
			Region=localLeg.Region;
			AirportIdent=localLeg.AirportIdent;
			RecommendedType=localLeg.RecommendedType;
			RecommendedIdent=localLeg.RecommendedIdent;
			RecommendedRegion=localLeg.RecommendedRegion;
			LegType=localLeg.LegType;
			AltitudeDescriptor=localLeg.AltitudeDescriptor;
			TurnDirection=localLeg.TurnDirection;

		}

		/// <summary>
		/// Copies the edited values back onto the wrapped leg and returns it typed as SceneryBase.
		/// Calling it more than once just rewrites the same values.
		/// </summary>
		public WelnoVex.Flightsim.Scenery.SceneryObject.SceneryBase GetData()
		{
			// Type is read-only in the grid, so this normally writes back the value the
			// constructor loaded.
			localLeg.Type=Type;
			localLeg.Course=Course;
			localLeg.Theta=Theta;
			localLeg.Rho=Rho;
			localLeg.Distance=Distance;
			localLeg.Time=Time;
			localLeg.Altitude1=Altitude1;
			localLeg.Altitude2=Altitude2;
			localLeg.CourseType=CourseType;
			localLeg.LegBasis=LegBasis;
			localLeg.FlyOver=FlyOver;
			localLeg.FixType=FixType;
			localLeg.FixIdent=FixIdent;
			localLeg.Region=Region;
			localLeg.RecommendedType=RecommendedType;
			localLeg.RecommendedIdent=RecommendedIdent;
			localLeg.RecommendedRegion=RecommendedRegion;
			localLeg.LegType=LegType;
			localLeg.AltitudeDescriptor=AltitudeDescriptor;
			localLeg.TurnDirection=TurnDirection;

			return localLeg;
		}

		#region Properties

		/// <summary>
		/// Type is shown but not editable, since ReadOnly is true.
		/// </summary>
		[Category("Leg"),
		Browsable(true),
		ReadOnly(true),
		DisplayName("Leg Group"),
		Description("Whether in approach, missed approach or transition")]
		public WelnoVex.Flightsim.Enumerations.SceneryObjectType Type {get;set;}

		[Category("Leg"),
		Browsable(true),
		ReadOnly(false),
		DisplayName("Leg Type"),
		Description("Type of leg")]
		public Enumerations.LegType LegType {get;set;}

		[Category("Leg"),
		Browsable(true),
		ReadOnly(false),
		DisplayName("Fix Type"),
		Description("type of fix")]
		public Enumerations.FixType FixType {get;set;}

		[Category("Leg"),
		Browsable(true),
		ReadOnly(false),
		DisplayName("Fix Region"),
		Description("Fix Region")]
		public string Region {
			get { return region.ID; }
			set {region.ID=value; }
		}

		[Category("Leg"),
		Browsable(true),
		ReadOnly(false),
		DisplayName("Fix Ident"),
		Description("Ident for fix")]
		public string FixIdent {
			get { return fixIdent.ID; }
			set {fixIdent.ID=value; }
		}

		[Category("Leg"),
		Browsable(true),
		ReadOnly(false),
		DisplayName("Fly Over"),
		Description("Fly over fix or fly by fix")]
		public bool FlyOver {get;set;}

		[Category("Leg"),
		Browsable(true),
		ReadOnly(false),
		DisplayName("Turn Dir"),
		Description("Left or right")]
		public Enumerations.TurnDirection TurnDirection {get; set;}

		[Category("Leg"),
		Browsable(true),
		ReadOnly(false),
		DisplayName("Rec Type"),
		Description("Recommended type.  Used for FMS")]
		public Enumerations.FixType RecommendedType {get; set;}

		[Category("Leg"),
		Browsable(true),
		ReadOnly(false),
		DisplayName ("Rec Region"),
		Description ("Recommended Region.  Use for FMS")]
		public string RecommendedRegion{
			get { return recommendedRegion.ID; }
			set {recommendedRegion.ID=value; }
		}

		[Category ("Leg"),
		Browsable ( true ),
		ReadOnly ( false ),
		DisplayName ("Rec Ident"),
		Description ("Recommended Ident.  Use for FMS" )]
		public string RecommendedIdent{
			get {return recommendedIdent.ID; }
			set {recommendedIdent.ID=value; }
		}
	
		/// <summary>
		/// Theta, Course and Time are plain auto-properties, so their values pass through with no
		/// wrapper.
		/// </summary>
		[Category ("Leg"),
		Browsable ( true ),
		ReadOnly ( false ),
		DisplayName ("Theta"),
		Description ("Bearing in degrees")]
		public float Theta {get; set; }

		/// <summary>
		/// Rho is read and written through FSDistance.Value, so it holds whatever that wrapper
		/// stores and returns.
		/// </summary>
		[Category("Leg"),
		Browsable (true ),
		ReadOnly ( false ),
		DisplayName ("Rho"),
		Description ("Distance")]
		public double Rho {
			get {return rho.Value; }
			set {rho.Value=value; }
		}

		[Category ("Leg"),
		Browsable ( true ),
		ReadOnly ( false ),
		DisplayName ( "Course Type"),
		Description ("Magnetic or True.  Always Magnetic in Stock Legs")]
		public WelnoVex.Flightsim.Enumerations.CourseType CourseType {get; set;}

		[Category ("Leg"),
		Browsable ( true ),
		ReadOnly ( false ),
		DisplayName ("Course"),
		Description ("Bearing to fly" )]
		public float Course {get; set;}

		[Category ("Leg"),
		Browsable ( true ),
		ReadOnly ( false ),
		DisplayName ("Leg Basis"),
		Description ("Time or distance.")]
		public WelnoVex.Flightsim.Enumerations.LegBasis LegBasis {get; set;}

		/// <summary>
		/// Distance and Time are separate fields; the descriptions ask for only one of them to be
		/// filled, according to the leg basis.
		/// </summary>
		[Category ("Leg"),
		Browsable ( true ),
		ReadOnly ( false ),
		DisplayName ("Distance"),
		Description ("Distance to run.  Do not enter time")]
		public double Distance {
			get {return distance.Value; }
			set {distance.Value=value; }
		}

		[Category ("Leg"),
		Browsable ( true ),
		ReadOnly ( false ),
		DisplayName ("Time"),
		Description ("Time in Min.  do not enter distance")]
		public float Time {get; set; }

		[Category ("Leg"),
		Browsable ( true ),
		ReadOnly ( false ),
		DisplayName ("Alt Desc"),
		Description ("Determines whether to fly at, above ,or below alt" )]
		public WelnoVex.Flightsim.Enumerations.AltitudeDescriptor AltitudeDescriptor {get; set; }

		/// <summary>
		/// Both altitudes are kept in FSAltitude objects and exposed through their Value members.
		/// </summary>
		[Category ("Leg"),
		Browsable ( true ),
		ReadOnly ( false ),
		DisplayName ("Alt 1"),
		Description("")]
		public double Altitude1 {
			get {return altitude1.Value;}
			set {altitude1.Value=value; }
		}

		[Category ("Leg"),
		Browsable ( true ),
		ReadOnly ( false ),
		DisplayName ("Alt 2"),
		Description ("")]
		public double Altitude2 {
			get { return altitude2.Value; }
			set { altitude2.Value=value;}
		}

		/// <summary>
		/// Browsable(false) hides AirportIdent from the grid, though it is still loaded by the
		/// constructor.
		/// </summary>
		[Category ("Leg"),
		Browsable ( false ),
		ReadOnly ( false ),
		DisplayName,Description]
		public string AirportIdent
		{
			get {return airportIdent.ID; }
			set {airportIdent.ID=value; }
		}
		#endregion

	}
}
