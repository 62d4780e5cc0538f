/*
 * Represents a background image placed in the scenery. It stores size, file, georeferencing flag
 * and a 0–100 quality value, and serializes them through protobuf field numbers 1–7; heading and
 * position come from SceneryBase. Corner points are worked out on demand from Position and the
 * current size. GenerateView fills the "Lister" or "MultiEdit" property views from these values,
 * and ProcessOnMultiEditSetValue writes multi-edit changes back into the same properties.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PropertyBagLib;
using ProtoBuf;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery;
using WelnoVex.Flightsim.Scenery.SceneryElement;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;
using WelnoVex.General;
using Point = System.Drawing.Point;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
	/// <summary>
	/// Holds a background image definition
	/// </summary>
	[ProtoContract, Serializable]
	public class BackGroundImage : SceneryBase
	{
		#region Constructors

        /// <summary>
        /// Standard constructor
        /// </summary>
		public BackGroundImage()
		{
			// Delegates to the private initializer with an empty object name.
			constructor(string.Empty);
		}

		/// <summary>
		/// Constructs 
		/// </summary>
		private void constructor(string objectName)
		{
			// The object type is set before the base Constructor(objectName) call, and the 100 x
			// 100 size and non-georeferenced flag are assigned after it.
			type = SceneryObjectType.Image;
			Constructor(objectName);
			width = 100;
			height = 100;
			GeoReferenced = false;
		}

		#endregion

		#region Instance Data

        /// <summary>
        /// The ProtoMember numbers identify each field in serialized data, so changing or reusing a
        /// number stops existing data from mapping back onto the same field.
        /// </summary>
        [ProtoMember(1)]
		private FSPoint bottomRight;
        [ProtoMember(2)]
		private string filename;
        [ProtoMember(3)]
		private bool geoReferenced;
        // heading defined in SceneryBase
        [ProtoMember(4)]
		private double height;
        [ProtoMember(5)]
		private FSPoint topLeft;
        [ProtoMember(6)]
		private double width;
        [ProtoMember(7)]
		private long quality;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the bottomRight
		/// </summary>
		public FSPoint BottomRight
		{
			// Computed on every read from Position, offset east by half the width and south by half
			// the height; with the 100 x 100 default the offset is (50, -50).
			get { return this.Position.IncrementCoordinatesByOffsetXY(new PointD(Width / 2, -Height / 2), FSEnvironment.CoordMathMethod); }
			set { this.bottomRight = value; }
		}

		/// <summary>
		/// Gets or sets the filename
		/// </summary>
		public string Filename
		{
			get { return this.filename; }
			set { this.filename = value; }
		}

		/// <summary>
		/// Gets or sets the geoReferenced
		/// </summary>
		public bool GeoReferenced
		{
			get { return this.geoReferenced; }
			set { this.geoReferenced = value; }
		}

		/// <summary>
		/// Gets or sets the heading
		/// </summary>
		public double Heading
		{
			get { return this.heading; }
			set { this.heading = value; }
		}

		/// <summary>
		/// Gets or sets the height
		/// </summary>
		public double Height
		{
			get { return this.height; }
			set { this.height = value; }
		}

        /// <summary>
        /// Height - by default. Can be customised.
        /// </summary>
        public Double OriginalHeight
        {
            // Reads the stored "OriginalHeight" from the property bag and falls back to the
            // current height when none is stored. For example, with nothing stored and Height set
            // to 200, this returns 200.
            get { SetupPropertyBag(); return PropertyBag.GetValue("OriginalHeight", height); }
            set { PropertyBag.SetValue("OriginalHeight", value); }
        }

		/// <summary>
		/// Gets or sets the latitude
		/// </summary>
		public string Latitude
		{
			// Latitude and Longitude pass straight through to the Value string of the inherited
			// coordinate objects.
			get { return this.latitude.Value; }
			set { this.latitude.Value = value; }
		}

		/// <summary>
		/// Gets or sets the longitude
		/// </summary>
		public string Longitude
		{
            get { return this.longitude.Value; }
			set { this.longitude.Value = value; }
		}

		/// <summary>
		/// Gets or sets the topLeft
		/// </summary>
		public FSPoint TopLeft
		{
			// Mirrors BottomRight with the offset signs flipped, west and north of Position; with
			// the 100 x 100 default the offset is (-50, 50).
			get { return this.Position.IncrementCoordinatesByOffsetXY(new PointD(-Width / 2, Height / 2), FSEnvironment.CoordMathMethod); }
			set { this.topLeft = value; }
		}

		/// <summary>
		/// Gets or sets the width
		/// </summary>
		public double Width
		{
			get { return this.width; }
			set { this.width = value; }
		}

        /// <summary>
        /// Width - by default. Can be customised.
        /// </summary>
        public Double OriginalWidth
        {
            // Same fallback rule as OriginalHeight, using the current width when no
            // "OriginalWidth" is stored.
            get { SetupPropertyBag(); return PropertyBag.GetValue("OriginalWidth", width); }
            set { PropertyBag.SetValue("OriginalWidth", value); }
        }

        public Int64 Quality
        {
            get { return quality; }
            set 
            { 

                // Clamps the value into 0..100 before storing it, so 150 is stored as 100 and -5
                // is stored as 0.
                if (value > 100)
                {
                    value = 100;
                }
                else if (value < 0)
                {
                    value = 0;
                }

                quality = value;
            }
        }

		#endregion

		#region Methods

		#region GenerateView routines

		public override void GenerateView(string viewName)
		{
			// The view name is matched case-insensitively through ToUpper, and any other name
			// leaves every view untouched.
			switch (viewName.ToUpper())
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
			// The property list is emptied first so that each call rebuilds the view from the
			// current values instead of appending to the old entries.
			var view = GetView("MultiEdit");
			view.Properties.Clear();
			view.SceneryObject = this;

			var propertyName = "Comment";
			view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
			view[propertyName] = Comment;

			propertyName = "ULock";
		    
		    view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
		    // Converts LockStatus to LockStatusNU by member name, so Enum.Parse throws if the
		    // current status has no member of the same name in LockStatusNU.
		    view[propertyName] = Enum.Parse(typeof (LockStatusNU), LockStatus.ToString());

			propertyName = "Heading";
			view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
			view[propertyName] = Heading;

		}

		private void GenerateListerView()
		{
			var view = GetView("Lister");
			view.Properties.Clear();
			view.SceneryObject = this;

			// The Lister view fills Properties directly and shows booleans as text through YesNo,
			// while the multi-edit view goes through AddProperty.
			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Filename"));
			view["Filename"] = Filename;

			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Latitude"));
			view["Latitude"] = Latitude;

			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Longitude"));
			view["Longitude"] = Longitude;

			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Heading"));
			view["Heading"] = Heading;

			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("GeoReferenced"));
			view["GeoReferenced"] = GeoReferenced.YesNo();

			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Visible"));
			view["Visible"] = Visible.YesNo();

			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("LockStatus"));
			view["LockStatus"] = LockStatus;

			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Comment"));
			view["Comment"] = Comment;
		}

		#endregion

		/// <summary>
		/// The base handler runs first. This method then handles only the names listed below and
		/// ignores any other property name.
		/// </summary>
		protected override void ProcessOnMultiEditSetValue(object sender, PropertySpecEventArgs e)
		{
			base.ProcessOnMultiEditSetValue(sender, e);
			switch (e.Property.Name)
			{
				case "SkipCompile":
					// These casts unbox e.Value, so the value must already be of exactly the cast
					// type or an InvalidCastException is thrown.
					SkipCompile = (bool) e.Value;
					break;

				case "Comment":
					Comment = (string) e.Value;
					break;

				case "ULock":
					var status = (LockStatusNU) e.Value;
				    // Reverses the name-based mapping used in GenerateMultiEditView, parsing the
				    // LockStatusNU member name back into LockStatus.
				    LockStatus = (LockStatus)Enum.Parse(typeof (LockStatus), status.ToString());
					break;

				case "Heading":
					Heading = (Double) e.Value;
					break;
			}
		}
		#endregion
	}
}
