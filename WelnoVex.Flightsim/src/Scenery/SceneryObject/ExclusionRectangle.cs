using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

using ProtoBuf;

using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.IssueHandling.Validators;
using WelnoVex.General;

using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery;


namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    [Serializable]
    [ProtoContract]
    public class ExclusionRectangle : SceneryBase
    {
        /// <summary>
        /// The ProtoMember numbers identify each field in serialized data, so renumbering or
        /// reusing them stops earlier saved data from reading back into the same fields.
        /// </summary>
        [ProtoMember(1)]
        private FSLatitude latNW = new FSLatitude();
        [ProtoMember(2)]
        private FSLongitude lonNW = new FSLongitude();
        [ProtoMember(3)]
        private FSLatitude latSE = new FSLatitude();
        [ProtoMember(4)]
        private FSLongitude lonSE = new FSLongitude();

        /// <summary>
        /// Sizes last passed to ReSize; Code and ExcludeCheck ignore them and work only from the
        /// four corner coordinates.
        /// </summary>
        [ProtoMember(5)]
        private double excludeWidth;
        [ProtoMember(6)]
        private double excludeHeight;

        /// <summary>
        /// When set, the rectangle excludes every eligible type and the per-type flags below are
        /// ignored by Code, ExcludeCheck and ExcludeFlagsString.
        /// </summary>
        [ProtoMember(7)]
        private bool excludeAll;
        [ProtoMember(8)]
        private bool excludeBeacons;
        [ProtoMember(9)]
        private bool excludeEffects;
        [ProtoMember(10)]
        private bool excludeExtrusionBridges;
        [ProtoMember(11)]
        private bool excludeGenericBuildings;
        [ProtoMember(12)]
        private bool excludeLibraryObjects;
        [ProtoMember(13)]
        private bool excludeTaxiwaySigns;
        [ProtoMember(14)]
        private bool excludeTriggers;
        [ProtoMember(15)]
        private bool excludeWindsocks;
        /// <summary>
        /// Snapshot used by the undo/redo methods; it has no ProtoMember tag, so it is not
        /// serialized.
        /// </summary>
        private ExclusionRectangle currentState;

        #region constructors ..........................
        
        public ExclusionRectangle( string objectName, byte[] rawData, int offset, SceneryBase parent ) {
            this.parent = parent;
            this.offset = offset;
            constructor( objectName );
            if ( rawData.Length > 1 ) Decompile( rawData );
        }

        /// <summary>
        /// SaveState uses this constructor to create its snapshots.
        /// </summary>
        public ExclusionRectangle() {
            constructor( string.Empty );
        }


        /// <summary>
        /// The corners are assigned before constructor(), which only sets the type, name and
        /// compile settings and so leaves them untouched.
        /// </summary>
        public ExclusionRectangle( FSPoint nw, FSPoint se ) {
            NWPoint = nw;
            SEPoint = se;
            constructor( string.Empty );
            UpdateBasePosition();
        }


        private void constructor( string objectName ) {
            type = SceneryObjectType.ExclusionRectangle;
            // Only the empty string triggers the fallback to the enum member name
            // "ExclusionRectangle"; a null name is kept as null.
            name = ( objectName != string.Empty ) ? objectName : type.ToString();
            compiler = FSCompiler.BGLComp;
            canCompile = true;
        }
        #endregion

        #region undo/redo methodology .................

        /// <summary>
        /// Each child item records its own state first, then this object pushes a fresh snapshot,
        /// and clearing the redo stack drops redo history once a new edit is recorded.
        /// </summary>
        public override void Do( bool cascade ) {
            foreach ( SceneryBase item in items ) item.Do( true );
            SaveState();
            undoStack.Push( currentState );
            redoStack.Clear();
        }

        /// <summary>
        /// The live state is pushed onto the redo stack before the undo snapshot is popped, so a
        /// following Redo can return to it; an empty undo stack makes this a no-op.
        /// </summary>
        public override void Undo( bool cascade ) {
            if ( undoStack.Count <= 0 ) return;
            foreach ( SceneryBase item in items ) item.Undo( true );
            SaveState();
            redoStack.Push( currentState );
            // The cast holds because only SaveState pushes onto these stacks, and it always
            // creates an ExclusionRectangle.
            currentState = (ExclusionRectangle)undoStack.Pop();
            RestoreState();
        }

        public override void Redo( bool cascade ) {
            if ( redoStack.Count <= 0 ) return;
            foreach ( SceneryBase item in items ) item.Redo( true );
            SaveState();
            undoStack.Push( currentState );
            currentState = (ExclusionRectangle)redoStack.Pop();
            RestoreState();
        }

        /// <summary>
        /// Coordinates are copied by their Decimal values into the snapshot's own coordinate
        /// objects from the field initializers, so later edits to this object's corners leave the
        /// snapshot unchanged.
        /// </summary>
        public override void SaveState() {
            currentState = new ExclusionRectangle();
            currentState.excludeAll = excludeAll;
            currentState.excludeBeacons = excludeBeacons;
            currentState.excludeEffects = excludeEffects;
            currentState.excludeExtrusionBridges = excludeExtrusionBridges;
            currentState.excludeGenericBuildings = excludeGenericBuildings;
            currentState.excludeLibraryObjects = excludeLibraryObjects;
            currentState.excludeTaxiwaySigns = ExcludeTaxiwaySigns;
            currentState.excludeTriggers = excludeTriggers;
            currentState.excludeWindsocks = excludeWindsocks;

            currentState.IsStock = IsStock;
            currentState.excludeHeight = excludeHeight;
            currentState.excludeWidth = excludeWidth;
            currentState.latNW.Decimal = latNW.Decimal;
            currentState.latSE.Decimal = latSE.Decimal;
            currentState.LockStatus = LockStatus;
            currentState.lonNW.Decimal = lonNW.Decimal;
            currentState.lonSE.Decimal = lonSE.Decimal;

            SaveCommonItems( currentState );
        }

        /// <summary>
        /// Mirrors SaveState field for field; a field added to one must also be added to the other,
        /// or undo will silently keep the newer value.
        /// </summary>
        public override void RestoreState() {
            excludeAll = currentState.excludeAll;
            excludeBeacons = currentState.excludeBeacons;
            excludeEffects = currentState.excludeEffects;
            excludeExtrusionBridges = currentState.excludeExtrusionBridges;
            excludeGenericBuildings = currentState.excludeGenericBuildings;
            excludeLibraryObjects = currentState.excludeLibraryObjects;
            ExcludeTaxiwaySigns = currentState.excludeTaxiwaySigns;
            excludeTriggers = currentState.excludeTriggers;
            excludeWindsocks = currentState.excludeWindsocks;

            IsStock = currentState.IsStock;
            excludeHeight = currentState.excludeHeight;
            excludeWidth = currentState.excludeWidth;
            latNW.Decimal = currentState.latNW.Decimal;
            latSE.Decimal = currentState.latSE.Decimal;
            LockStatus = currentState.LockStatus;
            lonNW.Decimal = currentState.lonNW.Decimal;
            lonSE.Decimal = currentState.lonSE.Decimal;

            RestoreCommonItems( currentState );
        }

        #endregion

        /// <summary>
        /// The view name is compared in upper case, so "Lister" and "LISTER" match, while any other
        /// name does nothing.
        /// </summary>
        public override void GenerateView( string viewName ) {
            switch ( viewName.ToUpper() ) {
                case "LISTER": GenerateListerView(); break;
                case "MULTIEDIT": GenerateMultiEditView(); break;
            }
        }

        /// <summary>
        /// Clearing the properties first lets the same view object be rebuilt each time without
        /// duplicate entries.
        /// </summary>
        private void GenerateMultiEditView() { 
            FSPropertiesView multiEditView = GetView( "MultiEdit" );

            multiEditView.Properties.Clear();

            multiEditView.SceneryObject = this;

            string property;

            property = "Comment";
            multiEditView.AddProperty( FSPropertySpecDictionary.GetPropertySpec( property ) );
            multiEditView[property] = Comment;

            property = "ForceSkipCompile";
            multiEditView.AddProperty( FSPropertySpecDictionary.GetPropertySpec( property ) );
            multiEditView[property] = ForceSkipCompile;

            property = "ULock";
            multiEditView.AddProperty( FSPropertySpecDictionary.GetPropertySpec( property ) );
            // LockStatus is converted to LockStatusNU by member name, so each LockStatus name must
            // also exist in LockStatusNU, or Enum.Parse throws ArgumentException.
            multiEditView[property] = Enum.Parse( typeof( LockStatusNU ), 
                LockStatus.ToString() );
        }

        /// <summary>
        /// Shows the north-west corner, a summary of the flags and housekeeping fields in a
        /// read-only listing.
        /// </summary>
        private void GenerateListerView() {
            FSPropertiesView listerView = GetView( "Lister" );

            listerView.Properties.Clear();

            listerView.SceneryObject = this;

            listerView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec( "LatNW"));
            listerView["LatNW"] = LatNW;

            listerView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec( "LonNW"));
            listerView["LonNW"] = LonNW;

            listerView.Properties.Add( FSPropertySpecDictionary.GetPropertySpec( "ExcludeFlagsString" ) );
            listerView["ExcludeFlagsString"] = this.ExcludeFlagsString;

            listerView.Properties.Add( FSPropertySpecDictionary.GetPropertySpec( "LockStatus" ) );
            listerView["LockStatus"] = LockStatus;

            listerView.Properties.Add( FSPropertySpecDictionary.GetPropertySpec( "Comment" ) );
            listerView["Comment"] = Comment;

            listerView.Properties.Add( FSPropertySpecDictionary.GetPropertySpec( "ForceSkipCompile" ) );
            // Shown as text through YesNo rather than as a raw bool.
            listerView["ForceSkipCompile"] = ForceSkipCompile.YesNo();
        }

        /// <summary>
        /// The base class handles its shared properties first, and names not listed here fall
        /// through without effect.
        /// </summary>
        protected override void ProcessOnMultiEditSetValue( object sender, PropertyBagLib.PropertySpecEventArgs e ) {
            base.ProcessOnMultiEditSetValue( sender, e );
            switch ( e.Property.Name ) {
                case "Comment": Comment = (string)e.Value; break;
                case "ForceSkipCompile": ForceSkipCompile = (bool)e.Value; break;
                // Reverse of the name-based mapping in GenerateMultiEditView, so both enums must
                // keep matching member names.
                case "ULock":
                    LockStatusNU newLockStatus = (LockStatusNU)e.Value;
                    LockStatus = (LockStatus)Enum.Parse( typeof( LockStatus ), newLockStatus.ToString() );
                    break;
                case "ExcludeBeacons": ExcludeBeacons = (bool)e.Value; break;
                case "ExcludeEffects": ExcludeEffects = (bool)e.Value; break;
                case "ExcludeExtrusionBridges": ExcludeExtrusionBridges = (bool)e.Value; break;
                case "ExcludeGenericBuildings": ExcludeGenericBuildings = (bool)e.Value; break;
                case "ExcludeLibraryObjects": ExcludeLibraryObjects = (bool)e.Value; break;
                // The edit name "ExcludeTaxiSigns" differs from the property name
                // ExcludeTaxiwaySigns, so the property spec must use this exact string.
                case "ExcludeTaxiSigns": ExcludeTaxiwaySigns = (bool)e.Value; break;
                case "ExcludeTriggers": ExcludeTriggers = (bool)e.Value; break;
                case "ExcludeWindsocks": ExcludeWindsocks = (bool)e.Value; break;
            }
        }






        public override bool InsideBox( FSRectangle box ) {
            return base.InsideBox( box );
        }

        /// <summary>
        /// Either skip flag returns an empty string, so the object contributes no XML.
        /// </summary>
        public override string Code(FileType fileType) {
            

            if ( ForceSkipCompile ) return string.Empty;
            if ( skipCompile ) return string.Empty;

            XmlCode sb = new XmlCode(false);

            sb.OpenElement("ExclusionRectangle");
            // Minimum latitude comes from the south-east corner and maximum from the north-west;
            // for longitude, west (NW) is the minimum and east (SE) the maximum. For example, NW
            // (10, -5) and SE (9, -4) give latitude 9 to 10 and longitude -5 to -4.
            sb.Attribute("latitudeMinimum", latSE.Decimal, false);
            sb.Attribute("latitudeMaximum", latNW.Decimal, false);
            sb.Attribute("longitudeMinimum", lonNW.Decimal, false);
            sb.Attribute("longitudeMaximum", lonSE.Decimal, false);
            // With excludeAll set, the element is closed with only that flag, and the per-type
            // flags are not written at all.
            if ( excludeAll ) sb.CloseElement( "excludeAllObjects", excludeAll );
            else {
                // Otherwise excludeAllObjects is written as false, followed by every per-type
                // flag, whether set or not.
                sb.Attribute( "excludeAllObjects", excludeAll, false );
                sb.Attribute( "excludeBeaconObjects", excludeBeacons, true );
                sb.Attribute( "excludeEffectObjects", excludeEffects, true );
                sb.Attribute( "excludeExtrusionBridgeObjects", excludeExtrusionBridges, true );
                sb.Attribute( "excludeGenericBuildingObjects", excludeGenericBuildings, true );
                sb.Attribute( "excludeLibraryObjects", excludeLibraryObjects, true );
                sb.Attribute( "excludeTaxiwaySignObjects", excludeTaxiwaySigns, true );
                sb.Attribute( "excludeTriggerObjects", excludeTriggers, true );
                sb.Attribute( "excludeWindsockObjects", excludeWindsocks, true );
                sb.CloseElement();
            }
            
            return sb.Output;
        }


        /// <summary>
        /// Base decoding runs first so the shared fields are filled before the type-specific layout
        /// is read.
        /// </summary>
        public override void Decompile( byte[] rawData ) {
            base.Decompile( rawData );

            // The first 16-bit word holds the flags; BitConverter reads it in the machine's byte
            // order.
            ushort flags = BitConverter.ToUInt16( rawData, 0 );
            // Only a word exactly equal to 0x08 means exclude all; any other value, including 0x08
            // combined with other bits, takes the per-type path and leaves excludeAll at its
            // current value.
            if ( flags == 0x08 ) {
                excludeAll = true;
            }
            else {
                // Positions 4 to 11 map to the eight object types in the order shown, matching the
                // bit ranges listed in the properties table below.
                Flags f = new Flags();
                excludeBeacons = f.Get( flags, 4 );
                excludeEffects = f.Get( flags, 5 );
                excludeGenericBuildings = f.Get( flags, 6 );
                excludeLibraryObjects = f.Get( flags, 7 );
                excludeTaxiwaySigns = f.Get( flags, 8 );
                excludeTriggers = f.Get( flags, 9 );
                excludeWindsocks = f.Get( flags, 10 );
                excludeExtrusionBridges = f.Get( flags, 11 );
            }
            
            // Corner coordinates follow as four 32-bit integers at offsets 4, 8, 12 and 16:
            // longitude then latitude for the NW corner, then for the SE corner, each converted
            // through the Bgl setter.
            lonNW.Bgl = BitConverter.ToInt32( rawData, 4 );
            latNW.Bgl = BitConverter.ToInt32( rawData, 8 );
            lonSE.Bgl = BitConverter.ToInt32( rawData, 12 );
            latSE.Bgl = BitConverter.ToInt32( rawData, 16 );

            UpdateBasePosition();

            // -----=====---------- now do the properties table

            AddBglProperty( "bglID", "2e" );
            AddBglProperty( "size", "20" );
            // Each entry gives offset, data type and, for packed words, the bit range, so
            // excludeAll is listed as the whole word at offset 0 while each type flag is one bit
            // of that same word.
            AddBglProperty( "excludeAll", 0, DataType.Word, this.excludeAll.ToString() );
            AddBglProperty( "excludeBeacons", 0, DataType.PackedWord, 4, 4, this.excludeBeacons.ToString() );
            AddBglProperty( "excludeEffects", 0, DataType.PackedWord, 5, 5, this.excludeEffects.ToString() );
            AddBglProperty( "excludeGenBuildings", 0, DataType.PackedWord, 6, 6, this.excludeGenericBuildings.ToString() );
            AddBglProperty( "excludeLibraryObjects", 0, DataType.PackedWord, 7, 7, this.excludeLibraryObjects.ToString() );
            AddBglProperty( "excludeTaxisigns", 0, DataType.PackedWord, 8, 8, this.excludeTaxiwaySigns.ToString() );
            AddBglProperty( "excludeTriggers", 0, DataType.PackedWord, 9, 9, this.excludeTriggers.ToString() );
            AddBglProperty( "excludeWindsocks", 0, DataType.PackedWord, 10, 10, this.excludeWindsocks.ToString() );
            AddBglProperty( "excludeExtrBridges", 0, DataType.PackedWord, 11, 11, this.excludeExtrusionBridges.ToString() );
            AddBglProperty( "unused", 2, DataType.Word, "-" );
            // Coordinates are listed in DDM text form rather than as the raw integers read above.
            AddBglProperty( "nwLongitude", 4, DataType.DWord, this.lonNW.DDM);
            AddBglProperty( "nwLatitude", 8, DataType.DWord, this.latNW.DDM);
            AddBglProperty( "seLongitude", 12, DataType.DWord, this.lonSE.DDM);
            AddBglProperty( "seLatitude", 16, DataType.DWord, this.latSE.DDM);
        }


        public void UpdateBasePosition() {
        }


        public void SetBasePosition() {
            Position.Latitude.Decimal = ( latSE.Decimal + latNW.Decimal ) / 2;
            Position.Longitude.Decimal = ( lonSE.Decimal + lonNW.Decimal ) / 2;
        }


        /// <summary>
        /// Stock objects are hidden from the project tree; only user-created rectangles are shown.
        /// </summary>
        public override bool ShowInProjectTree() {
            return !IsStock;
        }



        /// <summary>
        /// The validator receives the corner values as decimals captured at this moment, not the
        /// live coordinate objects.
        /// </summary>
        public override IObjectValidator Validator() {
            return new ExclusionRectangleValidator( this, 
                Type, latNW.Decimal, lonNW.Decimal, latSE.Decimal, lonSE.Decimal );
        }

        /// <summary>
        /// Two rectangles count as duplicates when every flag and all four corner decimals match
        /// exactly; name, comment, lock status and stored sizes are not compared.
        /// </summary>
        public override bool IsDuplicateOf( SceneryBase comparedTo ) {
            // Checking Type before the cast returns false for other object kinds without
            // attempting the cast.
            if ( comparedTo.Type != SceneryObjectType.ExclusionRectangle ) return false;
            ExclusionRectangle test = (ExclusionRectangle)comparedTo;
            if ( test.ExcludeAll != this.ExcludeAll ) return false;
            if ( test.excludeBeacons != this.excludeBeacons ) return false;
            if ( test.excludeEffects != this.excludeEffects ) return false;
            if ( test.excludeExtrusionBridges != this.excludeExtrusionBridges ) return false;
            if ( test.excludeGenericBuildings != this.excludeGenericBuildings ) return false;
            if ( test.excludeLibraryObjects != this.excludeLibraryObjects ) return false;
            if ( test.excludeTaxiwaySigns != this.excludeTaxiwaySigns ) return false;
            if ( test.excludeTriggers != this.excludeTriggers ) return false;
            if ( test.excludeWindsocks != this.excludeWindsocks ) return false;
            if ( test.latNW.Decimal != this.latNW.Decimal ) return false;
            if ( test.latSE.Decimal != this.latSE.Decimal ) return false;
            if ( test.lonNW.Decimal != this.lonNW.Decimal ) return false;
            if ( test.lonSE.Decimal != this.lonSE.Decimal ) return false;
            return true;

    }

        /// <summary>
        /// The north-west corner stays fixed and the south-east corner is recomputed from it, so
        /// the rectangle grows or shrinks toward the south and east.
        /// </summary>
        public void ReSize( double width, double height ) {
            ExcludeWidth = width;
            ExcludeHeight = height;

            FSPoint nwPoint = new FSPoint( latNW.Decimal, lonNW.Decimal );
            // Height is negated so a positive height moves the south-east latitude south of the
            // north-west corner.
            latSE.Decimal = FSCoordMath.IncrementLatitudeByOffsetY( 
                nwPoint, -height, FSEnvironment.CoordMathMethod );

            // Longitude is computed after latSE because the conversion uses the new south-east
            // latitude as its reference.
            lonSE.Decimal = FSCoordMath.IncrementLongitudeByOffsetX( 
                nwPoint, width, latSE.Decimal, FSEnvironment.CoordMathMethod );

            UpdateBasePosition();
        }

        /// <summary>
        /// newRefPoint is the new north-west corner expressed as an X/Y offset from referencePoint;
        /// the NW corner is placed first and ReSize then rebuilds the SE corner from it.
        /// </summary>
        public void EndResizeBounds( PointF newRefPoint, FSPoint referencePoint, double width, double height ) {
            // Y is negated, so a positive Y offset moves the corner south; latitude is set first
            // because the longitude step reads the new latNW.
            latNW.Decimal = FSCoordMath.IncrementLatitudeByOffsetY( referencePoint, -newRefPoint.Y, 
                FSEnvironment.CoordMathMethod );
            lonNW.Decimal = FSCoordMath.IncrementLongitudeByOffsetX( referencePoint, newRefPoint.X, 
                this.latNW.Decimal, FSEnvironment.CoordMathMethod );
            ReSize( width, height );
        }

        /// <summary>
        /// Both corners are moved by the same X/Y offset, each converted from its own position,
        /// which keeps the rectangle's shape.
        /// </summary>
        public void EndDrag( float xOffset, float yOffset ) {
            // Y is negated so that a positive yOffset moves the rectangle south.
            PointD offset = new PointD( xOffset, -yOffset );
            FSPoint point = new FSPoint( latNW.Decimal, lonNW.Decimal );
            FSPoint newPoint = FSCoordMath.IncrementCoordinatesByOffsetXY( point, offset, FSEnvironment.CoordMathMethod );
            latNW.Decimal = newPoint.Latitude.Decimal;
            lonNW.Decimal = newPoint.Longitude.Decimal;

            point = new FSPoint( latSE.Decimal, lonSE.Decimal );
            newPoint = FSCoordMath.IncrementCoordinatesByOffsetXY( point, offset, FSEnvironment.CoordMathMethod );
            latSE.Decimal = newPoint.Latitude.Decimal;
            lonSE.Decimal = newPoint.Longitude.Decimal;
            UpdateBasePosition();
        }

        /// <summary>
        /// Only these eight object types can be excluded; every other type returns false without a
        /// position test.
        /// </summary>
        public bool Excludes( SceneryBase target ) {
            switch (target.Type) {
                case SceneryObjectType.Effect:
                case SceneryObjectType.GenericBuilding:
                case SceneryObjectType.LibraryObject:
                case SceneryObjectType.Trigger:
                case SceneryObjectType.Windsock:
                case SceneryObjectType.Beacon:
                case SceneryObjectType.ExtrusionBridge:
                case SceneryObjectType.TaxiwaySign:
                    return ExcludeCheck( target );
                default:
                    return false;
            }
        }

        /// <summary>
        /// Tests the target's Position against the corners, then returns either the inside result
        /// alone (excludeAll) or the flag for the target's type.
        /// </summary>
        private bool ExcludeCheck( SceneryBase target ) {
            double testLat = target.Position.Latitude.Decimal;
            double testLon = target.Position.Longitude.Decimal;
            // Bounds are inclusive on every edge and expect latNW ≥ latSE and lonNW ≤ lonSE. With
            // NW (10, -5) and SE (9, -4), a target at (9.5, -4.5) is inside, and one at (10, -5)
            // is also inside.
            bool inside = testLat <= latNW.Decimal && testLat >= latSE.Decimal
                && testLon <= lonSE.Decimal && testLon >= lonNW.Decimal;
            // excludeAll overrides the per-type flags, so only the position decides.
            if ( excludeAll ) return inside;
            if ( !inside ) return false;
            switch ( target.Type ) {
                case SceneryObjectType.Beacon: return excludeBeacons;
                case SceneryObjectType.Effect: return excludeEffects;
                case SceneryObjectType.ExtrusionBridge: return excludeExtrusionBridges;
                case SceneryObjectType.GenericBuilding: return excludeGenericBuildings;
                case SceneryObjectType.LibraryObject: return excludeLibraryObjects;
                case SceneryObjectType.TaxiwaySign: return excludeTaxiwaySigns;
                case SceneryObjectType.Trigger: return excludeTriggers;
                case SceneryObjectType.Windsock: return excludeWindsocks;
                default: return false;
            }
        }

        [Category( "Exclude Flags" )]
        public bool ExcludeAll { get { return excludeAll; } set { excludeAll = value; } }

        [Category( "Exclude Flags" )]
        public bool ExcludeBeacons { get { return excludeBeacons; } set { excludeBeacons = value; } }

        [Category( "Exclude Flags" )]
        public bool ExcludeEffects { get { return excludeEffects; } set { excludeEffects = value; } }

        [Category( "Exclude Flags" )]
        public bool ExcludeExtrusionBridges { get { return excludeExtrusionBridges; } set { excludeExtrusionBridges = value; } }

        [Category( "Exclude Flags" )]
        public bool ExcludeGenericBuildings { get { return excludeGenericBuildings; } set { excludeGenericBuildings = value; } }

        [Category( "Exclude Flags" )]
        public bool ExcludeLibraryObjects { get { return excludeLibraryObjects; } set { excludeLibraryObjects = value; } }

        [Category( "Exclude Flags" )]
        public bool ExcludeTaxiwaySigns { get { return excludeTaxiwaySigns; } set { excludeTaxiwaySigns = value; } }

        [Category( "Exclude Flags" )]
        public bool ExcludeTriggers { get { return excludeTriggers; } set { excludeTriggers = value; } }

        [Category( "Exclude Flags" )]
        public bool ExcludeWindsocks { get { return excludeWindsocks; } set { excludeWindsocks = value; } }

        /// <summary>
        /// Builds a readable summary: "All" when excludeAll is set, otherwise the set flags joined
        /// by ", ", or an empty string when none are set.
        /// </summary>
        public string ExcludeFlagsString {
            get {
                string returnString = String.Empty;
                if ( this.ExcludeAll ) returnString += "All";
                else {
                    if ( ExcludeBeacons ) returnString += "Beacons, ";
                    if ( ExcludeEffects ) returnString += "Effects, ";
                    if ( ExcludeExtrusionBridges ) returnString += "Bridges, ";
                    if ( ExcludeGenericBuildings ) returnString += "Gen Bldgs, ";
                    if ( ExcludeLibraryObjects ) returnString += "Lib Obj, ";
                    if ( ExcludeTaxiwaySigns ) returnString += "Taxisigns, ";
                    if ( ExcludeTriggers ) returnString += "Triggers, ";
                    if ( ExcludeWindsocks ) returnString += "Windsocks";
                }
                // Removes the trailing separator when Windsocks, the only entry without one, is
                // not last; for example, Beacons and Triggers give "Beacons, Triggers, ", which
                // becomes "Beacons, Triggers".
                if ( returnString.EndsWith( ", " ) ) returnString = returnString.TrimEnd( new char[] { ',', ' ' } );
                return returnString;
            }
        }

        /// <summary>
        /// The corner properties read and write the coordinates in their string form through Value.
        /// </summary>
        [Category( "Exclude" )]
        public string LatNW {
            get { return latNW.Value; }
            set { latNW.Value = value; }
        }

        [Category( "Exclude" )]
        public string LonNW {
            get { return lonNW.Value; }
            set { lonNW.Value = value; }
        }

        [Category( "Exclude" )]
        public string LatSE {
            get { return latSE.Value; }
            set { latSE.Value = value; }
        }

        [Category( "Exclude" )]
        public string LonSE {
            get { return lonSE.Value; }
            set { lonSE.Value = value; }
        }

        /// <summary>
        /// The getter wraps the existing coordinate objects instead of copying their values, and
        /// the setter replaces the corner fields with the objects from the given point.
        /// </summary>
        [Browsable( false )]
        [Category( "Exclude" )]
        public FSPoint NWPoint {
            get {
                return new FSPoint() {
                    Latitude = latNW,
                    Longitude = lonNW,
                };
            }
            set {
                latNW = value.Latitude;
                lonNW = value.Longitude;
                Position = value;
            }
        }

        [Browsable( false )]
        [Category( "Exclude" )]
        public FSPoint SEPoint {
            get {
                return new FSPoint() {
                    Latitude = latSE,
                    Longitude = lonSE,
                };
            }
            set {
                latSE = value.Latitude;
                lonSE = value.Longitude;
            }
        }

        /// <summary>
        /// Measured from the current corners on every read, so it can differ from ExcludeWidth,
        /// which holds only the last size passed to ReSize.
        /// </summary>
        [Browsable( false )]
        [Category( "Exclude" )]
        public FSDimension Width {
            get {
                return new FSDimension() {
                    Meters = Math.Abs( FSCoordMath.XOffsetBetweenTwoLongitudes( NWPoint, SEPoint, FSEnvironment.CoordMathMethod ) ),
                };
            }
        }

        [Browsable( false )]
        [Category( "Exclude" )]
        public FSDimension Height {
            get {
                return new FSDimension() {
                    Meters = Math.Abs( FSCoordMath.YOffsetBetweenTwoLatitudes( NWPoint, SEPoint, FSEnvironment.CoordMathMethod ) ),
                };
            }
        }

        /// <summary>
        /// Stored size values; setting these does not move any corner, only ReSize does.
        /// </summary>
        [Category( "Exclude" )]
        public double ExcludeWidth{
            get {return excludeWidth;}
            set {excludeWidth = value;}
        }

        [Category( "Exclude" )]
        public double ExcludeHeight {
            get {return excludeHeight;}
            set {excludeHeight = value;}
        }

        /// <summary>
        /// True only when excludeAll is set and both measured sides lie strictly between 6.5 and
        /// 7.5; for example, 7.0 by 7.0 qualifies, while 7.0 by 7.5 does not.
        /// </summary>
        [Category( "Exclude" )]
        public bool IsMicroExclude {
            get {
                return this.Height.Meters < 7.5 && this.Height.Meters > 6.5 &&
                    this.Width.Meters < 7.5 && this.Width.Meters > 6.5 ? 
                    this.excludeAll : false;
            }
        }

        /// <summary>
        /// The position is the midpoint of the corners, computed on each read, and the setter
        /// ignores assignments. For example, NW (10, -5) and SE (9, -4) give (9.5, -4.5).
        /// </summary>
        [Browsable( false )]
        [Category( "Location" )]
        public override FSPoint Position {
            get {
                FSPoint point = new FSPoint();
                point.Latitude.Decimal = ( latSE.Decimal + latNW.Decimal ) / 2;
                point.Longitude.Decimal = ( lonSE.Decimal + lonNW.Decimal ) / 2;
                return point;
            }
            set { /* read only property */ }
        }

    }
}
