/*
 * Builds a table of property-grid templates keyed by upper-cased property name, then hands out
 * PropertySpecs from it on request. GenerateSpecs rebuilds the table by running the five category
 * methods in turn. Each method first sets the shared static category field, and every GenerateSpec
 * overload called after that stamps the current category onto the template it creates.
 * GetPropertySpec looks a name up case-insensitively and asks the stored template for a
 * PropertySpec, throwing if the name is absent, while PropertySpecNames lists the keys.
 * GenerateSpecs must run before either, because the table is only created there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using PropertyBagLib;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.TypeConverters;
using WelnoVex.Flightsim.UITypeEditors;

namespace WelnoVex.Flightsim.Helpers {
    /// <summary>
    /// Static class used to create PropertySpecs for the property editors
    /// 
    /// Each PropertySpec is assigned a category appropriate to the given
    /// Flightsim object.  A dictionary of PropertySpecs with its associated
    /// categories is set up after the GenerateSpecs method is called.
    /// </summary>
    public static class FSPropertySpecDictionary {
        /// <summary>
        /// Calls appropriate category-specific methods to set up the dictionary
        /// 
        /// The dictionary is cleared befre the specs are regenerated.
        /// </summary>
        public static void GenerateSpecs () {
            // New dictionaries replace any earlier ones, so calling GenerateSpecs a second time
            // starts from empty instead of failing on keys left over from the previous run.
            specs = new Dictionary<string,PropertySpec>();
            // Until this line first runs, the templates field is null, so GetPropertySpec and
            // PropertySpecNames throw NullReferenceException if called before GenerateSpecs.
            templates = new Dictionary<string, PropertySpecTemplate>();

            // Every spec name across all five groups must be unique once upper-cased, because
            // GenerateSpec uses Dictionary.Add, which throws ArgumentException on a repeat and
            // leaves every later spec ungenerated.
            AppearancePropertySpecs();
            DescriptionProperySpecs();
            GeneralPropertySpecs();
            LocationPropertySpecs();
            OtherPropertySpecs();
        }

        #region Appearance
        /// <summary>
        /// Creates propertyspecs that pertain to appearance of object
        /// </summary>
        private static void AppearancePropertySpecs () {
            // The category must be set before the calls below, because each GenerateSpec reads the
            // static field at the moment it runs; a spec added before this assignment would carry
            // the previous group's category.
            category = "Appearance";
            // Surface here and RunwaySurface in the Description group both use the RunwaySurface
            // enum type, but they are separate keys, so each has its own category and text.
            GenerateSpec("Surface", typeof(RunwaySurface), "Surface", "Surface type");
            // DrawSurface and DrawSurfaceYN share a display name and category but differ in type:
            // the bool one gets YesNoConverter through the five-argument overload, while the
            // String one uses the four-argument overload with no converter. Lookups go by key, not
            // display name, so both can coexist.
            GenerateSpec("DrawSurface", typeof(bool), "Draw Surface", "Draw the underlying surface", typeof(YesNoConverter));
            GenerateSpec("DrawSurfaceYN", typeof(String), "Draw Surface", "Yes if surface to be drawn");
            GenerateSpec("DrawDetail", typeof(bool), "Draw Detail", "Set to Yes to draw the taxiway detail (such as a bump map, for example)", typeof(YesNoConverter));
            GenerateSpec("DrawDetailYN", typeof(String), "Draw Detail", "Yes if surface is drawn");
            GenerateSpec("MainTexture", typeof(String), "Main Texture", "Main texture used");
            GenerateSpec("TextureType", typeof(String), "Texture Type", "Identifies the sub texture");
            GenerateSpec("GPOutlineTexture", typeof(String), "Outline Texture", "Texture for background or outline");
            // GPOutlineWidth and Width below are Double but use the four-argument overload, so
            // unlike Scale, Pitch, Bank and PathWidth they get no DoubleDisplayTypeConverter.
            GenerateSpec("GPOutlineWidth", typeof(Double), "Outline Width", "Width of bacground or outline line");
            GenerateSpec("Width", typeof(Double), "Width", "Width of the object");
            GenerateSpec("ImageComplexity", typeof(ImageComplexity), "Image Complexity", "Minimum image complexity setting in Flight Simulator for the objects to appear. For example, objects set at NORMAL will appear if the setting is DENSE, but not appear if the setting is SPARSE.");
            GenerateSpec("Scale", typeof(Double), "Scale", "drawing scale for object", typeof(DoubleDisplayTypeConverter));
            GenerateSpec("Pitch", typeof(Double), "Pitch", "Pitch angle for scenery object", typeof(DoubleDisplayTypeConverter));
            GenerateSpec("Bank", typeof(Double), "Bank", "Bank angle for scenery object", typeof(DoubleDisplayTypeConverter));
            // PathWidth reuses the display name Width, which the Width spec above already uses in
            // this category; the keys differ, so both are stored.
            GenerateSpec("PathWidth", typeof(Double), "Width", "Path width", typeof(DoubleDisplayTypeConverter));
            GenerateSpec("PathCenterLineYN", typeof(String), "Center Line", "Yes if path has center line");
            // Each path marking comes as a String ...YN spec and a bool spec with YesNoConverter
            // under the same display name, following the same pattern as DrawSurface.
            GenerateSpec("PathCenterLine", typeof(bool), "Center Line", "Yes if path has center line", typeof(YesNoConverter));
            GenerateSpec("PathCenterLineLightedYN", typeof(String), "Center Line Lights", "Yes if center line has lights");
            GenerateSpec("PathCenterLineLighted", typeof(bool), "Center Line Lights", "Yes if center line has lights", typeof(YesNoConverter));
            // The left and right edge specs are typed by the TaxiPathLine enum and passed no
            // converter.
            GenerateSpec("PathLeftEdge", typeof(TaxiPathLine), "Left Edge", "Left edge marking type");
            GenerateSpec("PathLeftEdgeLightedYN", typeof(String), "Left Edge Lights", "Yes if left edge has lights");
            GenerateSpec("PathLeftEdgeLighted", typeof(bool), "Left Edge Lights", "Yes if left edge has lights", typeof(YesNoConverter));
            GenerateSpec("PathRightEdge", typeof(TaxiPathLine), "Right Edge", "Right edge marking type");
            GenerateSpec("PathRightEdgeLightedYN", typeof(String), "Right Edge Lights", "Yes if right edge has lights");
            GenerateSpec("PathRightEdgeLighted", typeof(bool), "Right Edge Lights", "Yes if right edge has lights", typeof(YesNoConverter));
            GenerateSpec("TaxiSignLabel", typeof(String), "Label", "Display content of taxi sign");
            GenerateSpec("TaxiSignSize", typeof(TaxiSignSize), "Size", "Size of taxi sign");
            GenerateSpec("TaxiSignJustification", typeof(TaxiSignJustification), "Justification", "Left or right justification of taxi sign");
            GenerateSpec("SignIsStock", typeof(String), "Is Stock", "Taxi Sign is stock");
            // Heading is the only spec in this group given HeadingDisplayTypeConverter instead of
            // DoubleDisplayTypeConverter.
            GenerateSpec("Heading", typeof(Double), "Heading", "Heading of object in degrees", typeof(HeadingDisplayTypeConverter));
        }
        #endregion

        #region Description
        /// <summary>
        /// creates propspecs that pertain to description of object
        /// </summary>
        private static void DescriptionProperySpecs () {
            // This assignment moves every spec below into the Description category until the next
            // group method reassigns it.
            category = "Description";
            GenerateSpec("AirportID", typeof(String), "Airport ID", "Ident of associated airport");
            GenerateSpec("Ident", typeof(String), "Ident", "Objecy Ident");
            GenerateSpec("AirportName", typeof(String), "Airport Name", "Name of airport");
            GenerateSpec("City", typeof(String), "City", "Airport city");            
            GenerateSpec("ComType", typeof(ComType), "Com Type", "Type of comm");
            GenerateSpec("ComName", typeof(String), "Com Name", "Com name");
            // Frequency is stored as a Double and shown through DoubleDisplayTypeConverter, like
            // the radius and runway dimensions further down.
            GenerateSpec("Frequency", typeof(Double), "Frequency", "Frequency", typeof(DoubleDisplayTypeConverter));
            GenerateSpec("ExcludeFlagsString", typeof(String), "Excludes", "Exclusion flags");
            GenerateSpec("GateName", typeof(ParkingName), "Gate Name", "Name of Gate");
            GenerateSpec("ParkingNumber", typeof(int), "Parking #", "Number of parking spot");
            // GateType and GateType9 are the only specs that take the overload with a refresh
            // flag, both passing true, which is handed on to PropertySpecTemplate.Initialize.
            GenerateSpec("GateType", typeof(ParkingType), "Gate Type", "Type of gate", true);
            GenerateSpec("GateType9", typeof(ParkingType9), "Gate Type", "Type of gate", true);
            GenerateSpec("ParkingRadius", typeof(Double), "Radius", "Radius of parking spot", typeof(DoubleDisplayTypeConverter));
            // Airlines is the only spec built with the seven-argument overload, which supplies
            // String.Empty as the default value, StringConverter as the converter and
            // AirlineCodesEditor as the UI editor type.
            GenerateSpec("Airlines", typeof(String), "Airlines", "Airline codes for this parking spot", String.Empty, typeof(StringConverter), typeof(AirlineCodesEditor));
            GenerateSpec("JetwaysYN", typeof(String), "Has Jetway", "Parking spot has an associated jetway");
            // TOffset1 to TOffset4 are the only float specs and the only ones using
            // FloatDisplayTypeConverter.
            GenerateSpec("TOffset1", typeof(float), "T Offset 1", "Optional stopping point for aircraft from the center of the parking spot", typeof(FloatDisplayTypeConverter));
            GenerateSpec("TOffset2", typeof(float), "T Offset 2", "Optional stopping point for aircraft from the center of the parking spot", typeof(FloatDisplayTypeConverter));
            GenerateSpec("TOffset3", typeof(float), "T Offset 3", "Optional stopping point for aircraft from the center of the parking spot", typeof(FloatDisplayTypeConverter));
            GenerateSpec("TOffset4", typeof(float), "T Offset 4", "Optional stopping point for aircraft from the center of the parking spot", typeof(FloatDisplayTypeConverter));
            GenerateSpec("Name", typeof(String), "Name", "Object name or description");
            GenerateSpec("NavTypeS", typeof(String), "Nav Type", "Type of navaid");            
            GenerateSpec("RunwayName", typeof(String), "Rwy Name", "Runway identifier");
            GenerateSpec("RunwayLength", typeof(Double), "Length", "Runway length", typeof(DoubleDisplayTypeConverter));
            GenerateSpec("RunwayWidth", typeof(Double), "Width", "Runway Width", typeof(DoubleDisplayTypeConverter));
            GenerateSpec("RunwaySurface", typeof(RunwaySurface), "Surface", "Runway surface type");
            GenerateSpec("CrossWindYN", typeof(String), "XWind", "Yes if runway is cross wind type");
            GenerateSpec("SobjCategory", typeof(String), "Category", "Scenery object category");
            GenerateSpec("SobjName", typeof(String), "Name", "Scenery object name");
            GenerateSpec("SobjIsStock", typeof(String), "Is Stock", "Scenery object is stock");
            // TaxiName is typed String but is the only spec converted with StringListConverter.
            GenerateSpec("TaxiName", typeof(String), "Taxi Designator", "Taxiway designator or name", typeof(StringListConverter));
            GenerateSpec("PathCount", typeof(int), "Path Count", "Number of taxiway links with given designator");
            // Variant keys such as PathType9 and PathTypeX, along with PathType in the Other
            // group, are distinct entries with distinct enum types, so the same Path Type label
            // can sit over different value lists.
            GenerateSpec("PathType9", typeof(TaxiPathType9), "Path Type", "Type of taxi path");
            GenerateSpec("PathTypeX", typeof(TaxiPathTypeX), "Path Type", "Type of taxi path");
            // The three taxi point specs follow the same pattern: one label, three keys, each with
            // its own enum type.
            GenerateSpec("TaxiPointType", typeof(TaxiwayPointType), "Taxi Point Type", "Type of taxi point");
            GenerateSpec("TaxiPointType9", typeof(TaxiwayPointType9), "Taxi Point Type", "Type of taxi point");
            GenerateSpec("TaxiPointTypeX", typeof(TaxiwayPointTypeX), "Taxi Point Type", "Type of taxi point");
            GenerateSpec("Orientation", typeof(ForwardReverse), "Orientation", "Forward or reverse orientatio of taxi point");
            GenerateSpec("ApproachType", typeof(ApproachType), "Approach Type", "type of approach");
            GenerateSpec("ApproachSuffix", typeof(String), "Suffix", "Approach suffix");
            GenerateSpec("ApproachRunwayID", typeof(String), "Rwy ID", "Runway the approach is associated with");
            GenerateSpec("FixType", typeof(FixType), "Fix Type", "Type of fix");
            GenerateSpec("FixIdent", typeof(String), "Fix Ident", "Ident of fix");
            GenerateSpec("TerrainType", typeof(String), "Terrain Type", "Type of terrain element");
            GenerateSpec("TerrainTagName", typeof(String), "Terrain Tagname", "Tag name of terrain element");
            GenerateSpec("WaypointIdent", typeof(String), "Ident", "waypoint ident");
            GenerateSpec("WaypointType", typeof(WaypointType), "Wqypoint Type", "Waypoint Type");
            GenerateSpec("Region", typeof(String), "Region", "Region");
            // StartType and StartRunwayID are the last Description specs; the General group that
            // follows overwrites the category before adding anything.
            GenerateSpec("StartType", typeof(StartType), "Start Type", "Type of start");
            GenerateSpec("StartRunwayID", typeof(String), "Rwy ID", "Runway for start");
        }
        #endregion

        #region General
        /// <summary>
        /// Creates propspecs that pertain directly to an object
        /// </summary>
        private static void GeneralPropertySpecs () {
            // This assignment moves every spec below into the General category.
            category = "General";
            GenerateSpec("LockStatus", typeof(LockStatus), "Lock Status", "Whether the object is locked or not");
            GenerateSpec("Comment", typeof(String), "User Comment", "User comment");
            // SkipCompile and ForceSkipCompile are separate bool keys, each shown as Yes or No
            // through YesNoConverter.
            GenerateSpec("SkipCompile", typeof(bool), "Skip Compile", "If true this object will not be compiled", typeof(YesNoConverter));
            GenerateSpec("ForceSkipCompile", typeof(bool), "Force Skip Compile", "If true this forces ADE not to compile the object", typeof(YesNoConverter));
            // ULock is typed LockStatusNU, a different enum from the LockStatus used by the spec
            // above.
            GenerateSpec("ULock", typeof(LockStatusNU), "User Lock", "If true then object is locked by the user");
            GenerateSpec("Visible", typeof(bool), "Visible", "Whether the object is currently visible in the display or not", typeof(YesNoConverter));
            GenerateSpec("CompilerVersion", typeof(String), "Compiler Version", "Compiler version used to create this object");
            GenerateSpec("ModelFileFoundYN", typeof(String), "Model Found", "Yes if model file is found", typeof(YesNoConverter));
        }
        #endregion

        #region Location
        /// <summary>
        /// Creates propspecs that pertain to location of object
        /// </summary>
        private static void LocationPropertySpecs () {
            // This assignment moves every spec below into the Location category.
            category = "Location";
            // All four coordinate specs are String-typed and take no converter, so they are edited
            // as text; in this group only Altitude and ParkingOffset are numeric.
            GenerateSpec("LatNW", typeof(String), "Lat NW", "Northwest corner latitude");
            GenerateSpec("LonNW", typeof(String), "Lon NW", "Northwest corner longitude");
            GenerateSpec("Latitude", typeof(String), "Latitude", "Latitude");
            GenerateSpec("Longitude", typeof(String), "Longitude", "Longitude");
            GenerateSpec("Altitude", typeof(Double), "Altitude", "Altitude of object", typeof(DoubleDisplayTypeConverter));
            GenerateSpec("IsAGL", typeof(bool), "Is AGL", "if true Altitude is set with reference to the ground", typeof(YesNoConverter));
            GenerateSpec("ParkingOffset", typeof(Double), "Parking Offset", "Distance of jetway from its parking spot", typeof(DoubleDisplayTypeConverter));
        }
        #endregion

        #region Other
        /// <summary>
        /// Creates propspecs for other properties, flags and sloped signs
        /// </summary>
        private static void OtherPropertySpecs () {
            // This method writes three categories, reassigning the field twice; each GenerateSpec
            // call picks up whichever value was assigned most recently above it.
            category = "Other";
            GenerateSpec("VertexCount", typeof(int), "Vertex #", "Number of vertex in object");
            GenerateSpec("GpLayer", typeof(int), "GP Layer", "GP drawing layer for this object");
            GenerateSpec("Filename", typeof(String), "File Name", "Path to file");
            GenerateSpec("GeoReferenced", typeof(bool), "Geo Referenced", "True if image is referenced by coordinates", typeof(YesNoConverter));
            // Guid is typed System.Guid and passed no converter.
            GenerateSpec("Guid", typeof(Guid), "Guid", "Guid of object");
            GenerateSpec("PathStart", typeof(int), "Path Start", "Index of start node");
            GenerateSpec("PathEnd", typeof(int), "Path End", "Index of end node");
            GenerateSpec("PathType", typeof(TaxiPathType), "Path Type", "Type of path");
            // PathDrawColor is typed System.Drawing.Color and passed no converter.
            GenerateSpec("PathDrawColor", typeof(Color), "Draw Color", "Color used by ADE to draw this path type");
            GenerateSpec("PathRunwayID", typeof(String), "Rwy ID", "Runway ID for runway path type");
            GenerateSpec("Index", typeof(int), "Index", "Index number assigned to object");
            GenerateSpec("EditIndividualPoints", typeof(String), "Edit Points", "If true individual points on the object can be edited");
            GenerateSpec("OnAirportYN", typeof(String), "On Airport", "Yes if object is part of airport record");

            // From here on, specs land in Other - Flags rather than Other.
            category = "Other - Flags";
            // The nine Exclude... flags are all bool specs shown as Yes or No through
            // YesNoConverter.
            GenerateSpec("ExcludeAll", typeof(bool), "Exclude All", "Excludes all qualifying object types", typeof(YesNoConverter));
            GenerateSpec("ExcludeBeacons", typeof(bool), "Exclude Beacons", "Exclude all beacons", typeof(YesNoConverter));
            GenerateSpec("ExcludeEffects", typeof(bool), "Exclude Effects", "Exclude all effects", typeof(YesNoConverter));
            GenerateSpec("ExcludeExtrusionBridges", typeof(bool), "Exclude Extrusion Bridges", "Exclude all extrusion bridges", typeof(YesNoConverter));
            GenerateSpec("ExcludeGenericBuildings", typeof(bool), "Exclude Generic Buildings", "Exclude all generic buildings", typeof(YesNoConverter));
            GenerateSpec("ExcludeLibraryObjects", typeof(bool), "Exclude Library Objects", "Exclude all library objects (This may also include jetways", typeof(YesNoConverter));
            GenerateSpec("ExcludeTaxiSigns", typeof(bool), "Exclude Taxi Signs", "Exclude all taxi signs", typeof(YesNoConverter));
            GenerateSpec("ExcludeTriggers", typeof(bool), "Exclude Triggers", "Exclude all triggers", typeof(YesNoConverter));
            GenerateSpec("ExcludeWindsocks", typeof(bool), "Exclude Windsocks", "Exclude all windsocks", typeof(YesNoConverter));
            // The four No... flags use the four-argument overload, so unlike the Exclude... flags
            // above they are bool specs with no YesNoConverter attached.
            GenerateSpec("NoAutogenSuppress", typeof(bool), "No Autogen Suppress", "Do not suppress Autogen created objects that might be on the same terrain as the scenery object");
            GenerateSpec("NoCrashDetect", typeof(bool), "No Crash Detect", "Aircraft do not crash if they hit this object");
            GenerateSpec("NoFog", typeof(bool), "No Fog", "Fog does not affect the object at render time (useful for the virtual EFIS objects that draw in the sky)");
            GenerateSpec("NoShadow", typeof(bool), "No Shadow", "Objects do not create a shadow");
            // The two slope specs are typed by their own enums, PathFlattenType and
            // PathSurfaceQueryType, and take no converter.
            GenerateSpec("PathFlattenType", typeof(PathFlattenType), "Slope Flatten", "Specifies if the taxiway should flatten the terrain");
            GenerateSpec("PathSurfaceQueryType", typeof(PathSurfaceQueryType), "Slope Surface Query", "Specifies if the taxiway should or should not return a surface type and elevation");

            // The last reassignment in this method; the sloped-sign specs below all land in Sign
            // Sloped.
            category = "Sign Sloped";
            // Each sloped-sign key embeds a letter, a to f, between Sign_ and the property name;
            // the keys are looked up exactly as written here, ignoring case.
            GenerateSpec("Sign_e_Pitch", typeof(Double), "Pitch", "Pitch angle for sloped sign", typeof(DoubleDisplayTypeConverter));
            GenerateSpec("Sign_c_Bank", typeof(Double), "Bank", "Bank angle for sloped sign", typeof(DoubleDisplayTypeConverter));
            GenerateSpec("Sign_a_Altitude", typeof(Double), "Altitude", "Altitude of sloped sign", typeof(DoubleDisplayTypeConverter));
            GenerateSpec("Sign_b_AltitudeIsAGL", typeof(bool), "Altitude Is AGL", "if true Altitude is set with reference to the ground", typeof(YesNoConverter));
            GenerateSpec("Sign_d_ClampBank", typeof(bool), "Clamp Bank", "Clamps bank value, ignores bank setting", typeof(YesNoConverter));
            GenerateSpec("Sign_f_ClampPitch", typeof(bool), "Clamp Pitch", "Clamps pitch value, ignores pitch setting", typeof(YesNoConverter));
        }
        #endregion

        #region Utility methods
        /// <summary>
        /// Generates a propspec with the given attributes
        /// </summary>
        /// <param name="name">The base name of the PropSpec</param>
        /// <param name="type">type of the property</param>
        /// <param name="displayName">Name wtht the appears in the property grid</param>
        /// <param name="description">description the appears in the property grid</param>
        private static void GenerateSpec ( string name, Type type, string displayName, string description ) {
            // Builds a template from the arguments plus the current category, then files it under
            // the template's Name, upper-cased; a name differing only in case from an existing key
            // makes Add throw ArgumentException.
            PropertySpecTemplate template = new PropertySpecTemplate();
            template.Initialize ( name, type, displayName, description, category );
            templates.Add ( template.Name.ToUpper(), template );
        }

        /// <summary>
        /// Same as the four-argument overload, but forwards a refresh flag to Initialize; the
        /// gate-type specs are its only callers.
        /// </summary>
        private static void GenerateSpec(string name, Type type, string displayName, string description, bool refresh) {
            PropertySpecTemplate template = new PropertySpecTemplate();
            template.Initialize( name, type, displayName, description, category, refresh );
            templates.Add( template.Name.ToUpper(), template );
        }

        /// <summary>
        /// Forwards a TypeConverter type to Initialize; the bool specs other than the No... flags
        /// use it with YesNoConverter, and numeric specs use it with a display converter.
        /// </summary>
        private static void GenerateSpec ( string name, Type type, string displayName, String description, Type typeConverter ) {
            PropertySpecTemplate template = new PropertySpecTemplate();
            template.Initialize ( name, type, displayName, description, category, typeConverter );
            templates.Add ( template.Name.ToUpper(), template );
        }

        /// <summary>
        /// Forwards a default value, a converter and a UI editor type to Initialize; Airlines is
        /// its only caller.
        /// </summary>
        private static void GenerateSpec ( string name, Type type, string displayName, String description, object defaultlValue, Type typeConverter, Type uiEditor ) {
            PropertySpecTemplate template = new PropertySpecTemplate();
            template.Initialize ( name, type, displayName, description, category, defaultlValue, typeConverter, uiEditor );
            templates.Add ( template.Name.ToUpper(), template );
        }

        /// <summary>
        /// generates a propspec for the given key
        /// </summary>
        /// <param name="specName">base name of the propspec</param>
        /// <returns>the propspec indicated by the basename</returns>
        public static PropertySpec GetPropertySpec ( String specName ) {
            // Upper-casing the argument matches the keys stored by GenerateSpec, so "heading" and
            // "Heading" find the same template; a null name throws NullReferenceException here.
            String key = specName.ToUpper();
            // The result comes from the template's GeneratePropertySpec, not from the specs
            // dictionary.
            if ( templates.ContainsKey ( key ) ) return templates[key].GeneratePropertySpec();
            // An unknown name is an error rather than a null result, and the message carries the
            // upper-cased key; for example, "foo" gives "FOO not found in dictionary".
            throw new ArgumentException ( key + " not found in dictionary" );
        }

        /// <summary>
        /// Used by pne of the property grids to obtain alist of the property spec templates.
        /// </summary>
        public static List<String> PropertySpecNames { get { return new List<string> ( templates.Keys ); } }

        /// <summary>
        /// Dictionary of property specification
        /// </summary>
        private static Dictionary<String, PropertySpec> specs;
        /// <summary>
        /// Keyed by upper-cased property name, filled only by the GenerateSpec overloads, and
        /// replaced wholesale by GenerateSpecs.
        /// </summary>
        private static Dictionary<String, PropertySpecTemplate> templates;
        /// <summary>
        /// Category of propspec being defined
        /// </summary>
        private static String category;
        private static string[] lockEnum = new string[] { "None", "User" };
        #endregion
    }
}
