/*
 * Models one taxiway path record of an airport: a link between two numbered points with a type,
 * edge and centre-line markings, a surface, a width and a weight limit. An instance is either
 * created empty or filled by parsing a raw binary record at fixed byte offsets, and each parsed
 * field is also registered as a BGL property for display. Code writes the same data back out as a
 * TaxiwayPath XML element, and which attributes appear depends on the target simulator flags in
 * FSEnvironment. The view methods fill property grids, and ProcessOnMultiEditSetValue writes grid
 * edits back into the fields. Undo and redo keep field snapshots in separate TaxiwayPath instances
 * on stacks. InsideBox and PointOnObject find the path's end positions in global point
 * dictionaries for selection, and FixIssue applies fixed fallback values for issues raised through
 * Validator.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using PropertyBagLib;
using ProtoBuf;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.IssueHandling.Validators;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Types;
using WelnoVex.General;
using FSCompiler = SceneryFile.FSCompiler;

/// <summary>
/// Scenery object for a single taxiway path, serialisable both by the runtime serializer and by
/// protobuf-net through the ProtoMember tags below.
/// </summary>
[Serializable]
[ProtoContract]
public class TaxiwayPath : SceneryBase
{
    /// <summary>
    /// The ProtoMember numbers identify each field in the protobuf stream, so changing or reusing a
    /// number stops earlier saved data from mapping back onto the same field.
    /// </summary>
    [ProtoMember(1)]
    private bool centerLine;

    [ProtoMember(2)]
    private bool centerLineLighted;

    [ProtoMember(3)]
    private bool drawDetail;

    [ProtoMember(4)]
    private bool drawSurface;
    /// <summary>
    /// Bit reader used while parsing to pull single flag bits out of raw record bytes.
    /// </summary>
    [ProtoMember(5)]
    private Flags flags = new Flags();

    [ProtoMember(6)]
    private TaxiPathLine leftEdge;

    [ProtoMember(7)]
    private bool leftEdgeLighted;

    [ProtoMember(8)]
    private RunwayDesignator pathDesignator;

    /// <summary>
    /// End point index, read from the low twelve bits of the word at offset 2, so after parsing it
    /// lies in 0..4095; for PARKING paths it is a key into ParkingDictionary rather than
    /// TaxipointDictionary.
    /// </summary>
    [ProtoMember(9)]
    private int pathEnd;

    /// <summary>
    /// Start point index, read as a 16-bit word at offset 0 and used as a key into
    /// TaxipointDictionary.
    /// </summary>
    [ProtoMember(10)]
    private int pathStart;

    [ProtoMember(11)]
    private TaxiPathType pathType;

    [ProtoMember(12)]
    private TaxiPathLine rightEdge;

    [ProtoMember(13)]
    private bool rightEdgeLighted;

    [ProtoMember(14)]
    private RunwayNumber runwayNumber;

    [ProtoMember(15)]
    private RunwaySurface surface;

    /// <summary>
    /// Index into the scenery file's taxi name list; parsing sets it to -1 for runway paths, whose
    /// byte 5 holds a runway number instead.
    /// </summary>
    [ProtoMember(16)]
    private int taxiNameIndex;

    [ProtoMember(17)]
    private int weightLimit;

    /// <summary>
    /// Width measure; parsing and PointOnObject use its Meters value, while the Width property and
    /// Code use Value with its Format.
    /// </summary>
    [ProtoMember(18)]
    private FSDimension width;

    /// <summary>
    /// Runway text built by GenerateRunwayID without the leading "R" that the RunwayID property
    /// adds.
    /// </summary>
    [ProtoMember(19)]
    private string runwayID;

    /// <summary>
    /// Packs DrawColor into one 32-bit ARGB integer so the colour round-trips through protobuf tag
    /// 20; the setter rebuilds DrawColor from that integer on load.
    /// </summary>
    [ProtoMember(20, DataFormat = DataFormat.FixedSize)]
    private int ColorSerialized
    {
        get { return DrawColor.ToArgb(); }
        set { DrawColor = Color.FromArgb(value); }
    }

    /// <summary>
    /// Slope settings read only from records longer than 36 bytes and written by Code only when
    /// FSEnvironment.AirportIsSloped is set.
    /// </summary>
    [ProtoMember(21)]
    private PathFlattenType flatten;

    [ProtoMember(22)]
    private PathSurfaceQueryType surfaceQuery;

    private bool firstValidate;
    /// <summary>
    /// Holds the 16-bit value at offset 16; it is only listed among the BGL properties as hex and
    /// never written by Code.
    /// </summary>
    private int unknown1;
    /// <summary>
    /// Snapshot instance that SaveState fills and RestoreState reads; Undo and Redo swap it with
    /// entries popped from the stacks.
    /// </summary>
    private TaxiwayPath currentState;

    /// <summary>
    /// Creates an empty path whose name falls back to the object type name.
    /// </summary>
    public TaxiwayPath()
        : base()
    {
        this.constructor(string.Empty);
    }

    // create and initialize by loading from BGL
    public TaxiwayPath(string objectName, byte[] rawData, int offset, SceneryBase parent)
        : base()
    {
        // Parent and offset are assigned before parsing so they are already in place when the
        // record is read.
        this.parent = parent;
        this.offset = offset;
        this.constructor(objectName);
        // Records of one byte or less are not parsed, leaving the fields at their defaults.
        if (rawData.Length > 1)
        {
            this.Decompile(rawData);
        }

    }

    /// <summary>
    /// Shared setup for both constructors: fixes the object type and compiler and uses the type
    /// name when the given name is empty.
    /// </summary>
    private void constructor(string objectName)
    {
        this.type = SceneryObjectType.TaxiwayPath;
        this.name = objectName != String.Empty ? objectName : this.type.ToString();
        this.compiler = FSCompiler.BGLComp;
    }

    /// <summary>
    /// Cascades Do to every child item first, then records the current field values as a new undo
    /// entry; clearing the redo stack drops any redo history after a fresh change.
    /// </summary>
    public override void Do(bool cascade)
    {
        foreach (SceneryBase item in this.items)
        {
            item.Do(true);
        }

        // SaveState replaces currentState with a new snapshot, so the instance pushed next is the
        // state as it is now.
        this.SaveState();

        this.undoStack.Push(this.currentState);
        this.redoStack.Clear();

    }

    /// <summary>
    /// Does nothing when no undo entry exists; otherwise children are undone first, then this
    /// object's state is swapped with the top undo entry.
    /// </summary>
    public override void Undo(bool cascade)
    {

        if (this.undoStack.Count > 0)
        {
            foreach (SceneryBase item in this.items)
            {
                item.Undo(true);
            }

            // The live state is captured before it is overwritten so that Redo can bring it back.
            this.SaveState();

            this.redoStack.Push(this.currentState);
            // The cast holds only because this class pushes nothing but TaxiwayPath snapshots onto
            // its own stacks.
            this.currentState = (TaxiwayPath)this.undoStack.Pop();
            this.RestoreState();

        }


    }

    /// <summary>
    /// Mirror of Undo: the live state goes onto the undo stack and the top redo entry becomes the
    /// restored state.
    /// </summary>
    public override void Redo(bool cascade)
    {
        if (this.redoStack.Count > 0)
        {
            foreach (SceneryBase item in this.items)
            {
                item.Redo(true);
            }

            this.SaveState();

            this.undoStack.Push(this.currentState);
            this.currentState = (TaxiwayPath)this.redoStack.Pop();
            this.RestoreState();

        }
    }

    /// <summary>
    /// Copies position, heading, width, colour and the path fields into a fresh instance, then lets
    /// the base class copy its shared items.
    /// </summary>
    public override void SaveState()
    {
        // A new instance is built on each call so that snapshots already on the stacks are not
        // changed by later saves.
        this.currentState = new TaxiwayPath();

        this.currentState.w.Meters = this.w.Meters;
        this.currentState.latitude.Decimal = this.latitude.Decimal;
        this.currentState.longitude.Decimal = this.longitude.Decimal;

        this.currentState.heading = this.heading;

        this.currentState.centerLine = this.centerLine;
        this.currentState.centerLineLighted = this.centerLineLighted;
        this.currentState.drawSurface = this.drawSurface;
        this.currentState.drawDetail = this.drawDetail;
        this.currentState.leftEdge = this.leftEdge;
        this.currentState.leftEdgeLighted = this.leftEdgeLighted;
        this.currentState.pathDesignator = this.pathDesignator;
        this.currentState.pathEnd = this.pathEnd;
        this.currentState.pathStart = this.pathStart;
        this.currentState.pathType = this.pathType;
        this.currentState.rightEdge = this.rightEdge;
        this.currentState.rightEdgeLighted = this.rightEdgeLighted;
        this.currentState.runwayNumber = this.runwayNumber;
        this.currentState.surface = this.surface;
        this.currentState.taxiNameIndex = this.taxiNameIndex;
        this.currentState.weightLimit = this.weightLimit;
        this.currentState.width.Meters = this.width.Meters;
        
        this.currentState.DrawColor = this.DrawColor;

        // Base-class fields are copied last through the shared helper so they travel with the same
        // snapshot.
        this.SaveCommonItems(this.currentState);
    }

    /// <summary>
    /// Reverse of SaveState: writes each saved value back from currentState, so currentState must
    /// hold a snapshot before this runs.
    /// </summary>
    public override void RestoreState()
    {
        this.w.Meters = this.currentState.w.Meters;
        this.latitude.Decimal = this.currentState.latitude.Decimal;
        this.longitude.Decimal = this.currentState.longitude.Decimal;
        
        this.heading = this.currentState.heading;
        
        this.centerLine = this.currentState.centerLine;
        this.centerLineLighted = this.currentState.centerLineLighted;
        this.drawSurface = this.currentState.drawSurface;
        this.drawDetail = this.currentState.drawDetail;
        this.leftEdge = this.currentState.leftEdge;
        this.leftEdgeLighted = this.currentState.leftEdgeLighted;
        this.pathDesignator = this.currentState.pathDesignator;
        this.pathEnd = this.currentState.pathEnd;
        this.pathStart = this.currentState.pathStart;
        this.pathType = this.currentState.pathType;
        this.rightEdge = this.currentState.rightEdge;
        this.rightEdgeLighted = this.currentState.rightEdgeLighted;
        this.runwayNumber = this.currentState.runwayNumber;
        this.surface = this.currentState.surface;
        this.taxiNameIndex = this.currentState.taxiNameIndex;
        this.weightLimit = this.currentState.weightLimit;
        this.width.Meters = this.currentState.width.Meters;

        this.DrawColor = this.currentState.DrawColor;

        this.RestoreCommonItems(this.currentState);
    }

    /// <summary>
    /// The view name is matched without regard to case; a name other than the three listed builds
    /// no view.
    /// </summary>
    public override void GenerateView(string viewName)
    {
        switch (viewName.ToUpper())
        {
            case "LISTER":
                this.GenerateListerView();
                break;
            case "DEFAULT":
                this.GenerateDefaultView();
                break;
            case "MULTIEDIT":
                this.GenerateMultiEditView();
                break;
        }
    }

    // Settings for browse view, and hence for the property grid
    private void GenerateMultiEditView()
    {
        // Builds the grid used when several objects are edited together; each property name set
        // here must match a case in ProcessOnMultiEditSetValue for edits to be written back.
        FSPropertiesView fsPropertiesView = this.GetView("MultiEdit");

        // Clearing first keeps properties from an earlier build from piling up in the reused view.
        fsPropertiesView.Properties.Clear();
        fsPropertiesView.SceneryObject = this;

        string spName = "Comment";
        fsPropertiesView.AddProperty(FSPropertySpecDictionary.GetPropertySpec(spName));
        fsPropertiesView[spName] = this.Comment;

        spName = "ULock";
        fsPropertiesView.AddProperty(FSPropertySpecDictionary.GetPropertySpec(spName));
        // LockStatus is turned into LockStatusNU by enum name, so both enums need matching member
        // names or Enum.Parse throws.
        fsPropertiesView[spName] = (LockStatusNU)Enum.Parse(typeof(LockStatusNU), this.LockStatus.ToString());
        
        // The draw surface and draw detail switches are offered only for FSX-based targets, which
        // are also the only targets for which Code writes them.
        if (FSEnvironment.FsxBased)
        {
            fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("DrawSurface"));
            fsPropertiesView["DrawSurface"] = this.DrawSurface;
            fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("DrawDetail"));
            fsPropertiesView["DrawDetail"] = this.DrawDetail;
        }

        // only if MSFS is in its sloped airport mode
        if (FSEnvironment.AirportIsSloped)
        {
            fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathFlattenType"));
            fsPropertiesView["PathFlattenType"] = this.Flatten;
            fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathSurfaceQueryType"));
            fsPropertiesView["PathSurfaceQueryType"] = this.SurfaceQuery;
        }
        
        fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathWidth"));
        fsPropertiesView["PathWidth"] = this.Width;
        
        fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathCenterLine"));
        fsPropertiesView["PathCenterLine"] = this.CenterLine;
        
        fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathCenterLineLighted"));
        fsPropertiesView["PathCenterLineLighted"] = this.CenterLineLighted;

        fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathLeftEdge"));
        fsPropertiesView["PathLeftEdge"] = this.LeftEdge;

        fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathLeftEdgeLighted"));
        fsPropertiesView["PathLeftEdgeLighted"] = this.LeftEdgeLighted.YesNo();

        fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathRightEdge"));
        fsPropertiesView["PathRightEdge"] = this.RightEdge;

        fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathRightEdgeLighted"));
        fsPropertiesView["PathRightEdgeLighted"] = this.RightEdgeLighted.YesNo();

        fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Surface"));
        fsPropertiesView["Surface"] = this.Surface;

        // Runway and parking paths get no type picker here, so their type cannot be changed
        // through multi-edit.
        if (this.PathType != TaxiPathType.RUNWAY && this.PathType != TaxiPathType.PARKING)
        {
            if (FSEnvironment.FsxBased)
            {
                fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathTypeX"));
                // The general path type is turned into the simulator-specific enum by name; a type
                // whose name is missing from TaxiPathTypeX or TaxiPathType9 makes Enum.Parse
                // throw.
                fsPropertiesView["PathTypeX"] = (TaxiPathTypeX)Enum.Parse(typeof(TaxiPathTypeX), this.PathType.ToString());
            }
            else
            {
                fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathType9"));
                fsPropertiesView["PathType9"] = (TaxiPathType9)Enum.Parse(typeof(TaxiPathType9), this.PathType.ToString());
            }
        }

        fsPropertiesView.AddProperty(FSPropertySpecDictionary.GetPropertySpec("TaxiName"));
        // The grid shows the taxi name text looked up from the index, and the TaxiName edit case
        // turns the chosen text back into an index.
        fsPropertiesView["TaxiName"] = FSGlobal.SceneryFile.GetTaxiNameFromIndex(this.TaxiNameIndex);
        
        fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathDrawColor"));
        fsPropertiesView["PathDrawColor"] = this.DrawColor;

    }

    // Settings for browse view, and hence for the property grid
    private void GenerateDefaultView()
    {
        // Builds the single-object view; booleans are shown through YesNo() under the "YN"
        // property names rather than as raw bool values.
        FSPropertiesView fsPropertiesView = this.GetView("Default");

        fsPropertiesView.Properties.Clear();
        fsPropertiesView.SceneryObject = this;

        // Draw switches are listed only for FSX-based targets, matching what Code exports.
        if (FSEnvironment.FsxBased)
        {
            fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("DrawSurfaceYN"));
            fsPropertiesView["DrawSurfaceYN"] = this.DrawSurface.YesNo();
            fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("DrawDetailYN"));
            fsPropertiesView["DrawDetailYN"] = this.DrawDetail.YesNo();
        }
        
        fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathWidth"));
        fsPropertiesView["PathWidth"] = this.Width;
        
        fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathCenterLineYN"));
        fsPropertiesView["PathCenterLineYN"] = this.CenterLine.YesNo();
        
        fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathCenterLineLightedYN"));
        fsPropertiesView["PathCenterLineLightedYN"] = this.CenterLineLighted.YesNo();

        fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathLeftEdge"));
        fsPropertiesView["PathLeftEdge"] = this.LeftEdge;

        fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathLeftEdgeLightedYN"));
        fsPropertiesView["PathLeftEdgeLightedYN"] = this.LeftEdgeLighted.YesNo();

        fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathRightEdge"));
        fsPropertiesView["PathRightEdge"] = this.RightEdge;

        fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathRightEdgeLightedYN"));
        fsPropertiesView["PathRightEdgeLightedYN"] = this.RightEdgeLighted.YesNo();

        fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Surface"));
        fsPropertiesView["Surface"] = this.Surface;

        fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathStart"));
        fsPropertiesView["PathStart"] = this.PathStart;

        fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathEnd"));
        fsPropertiesView["PathEnd"] = this.PathEnd;

        fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathType"));
        fsPropertiesView["PathType"] = this.PathType;

        fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathDrawColor"));
        fsPropertiesView["PathDrawColor"] = this.DrawColor;

        fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathRunwayID"));
        fsPropertiesView["PathRunwayID"] = this.RunwayID;

        fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("LockStatus"));
        fsPropertiesView["LockStatus"] = this.LockStatus;

        fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Comment"));
        fsPropertiesView["Comment"] = this.Comment;

        // Name is a plain string spec added here instead of being taken from the shared spec
        // dictionary.
        fsPropertiesView.Properties.Add(new PropertySpec("Name", typeof(string)));

        // Runway paths are named by their runway text with the "R" prefix, all other types by the
        // taxi name at TaxiNameIndex.
        if (this.PathType == TaxiPathType.RUNWAY)
        {
            fsPropertiesView["Name"] = this.RunwayID;
        }
        else
        {
            fsPropertiesView["Name"] = FSGlobal.SceneryFile.GetTaxiNameFromIndex(this.TaxiNameIndex);
        }

        if (FSEnvironment.AirportIsSloped) // exist in MSFS not in FSX or P3D.
        {
            fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathFlattenType"));
            fsPropertiesView["PathFlattenType"] = this.Flatten;
            fsPropertiesView.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathSurfaceQueryType"));
            fsPropertiesView["PathSurfaceQueryType"] = this.SurfaceQuery;
        }
    }
    
    // Settings for browse view, and hence for the property grid
    private void GenerateListerView()
    {
        // Generating default view for the time being.
        this.GenerateDefaultView();
        // The lister view is the same view object as the default view, not a separate copy built
        // for it.
        this.SetView("Lister", this.GetView("Default"));
    }

    /// <summary>
    /// The base handler runs first, then the property name selects which field receives the value;
    /// each cast must match the type the multi-edit view put in the grid.
    /// </summary>
    protected override void ProcessOnMultiEditSetValue(object sender, PropertySpecEventArgs e)
    {
        base.ProcessOnMultiEditSetValue(sender, e);
        
        switch (e.Property.Name)
        {
            case "Comment":
                this.Comment = (string)e.Value;
                break;
            
            case "ULock":
                // Converted by enum member name, the reverse of the mapping used when the view was
                // built.
                LockStatusNU lu = (LockStatusNU)e.Value;
                this.LockStatus = (LockStatus)Enum.Parse(typeof(LockStatus), lu.ToString());
                break;
            
            case "DrawDetail":
                this.DrawDetail = (bool)e.Value;
                break;
            
            case "DrawSurface":
                this.DrawSurface = (bool)e.Value;
                break;
            
            case "PathCenterLine":
                this.CenterLine = (bool) e.Value;
                break;
            
            case "PathCenterLineLighted":
                this.CenterLineLighted = (bool)e.Value;
                break;

            case "PathLeftEdge":
                this.LeftEdge = (TaxiPathLine)e.Value;
                break;

            case "PathLeftEdgeLighted":
                this.LeftEdgeLighted = (bool)e.Value;
                break;
            
            case "PathRightEdge":
                this.RightEdge = (TaxiPathLine)e.Value;
                break;
            
            case "PathRightEdgeLighted":
                this.RightEdgeLighted = (bool)e.Value;
                break;
            
            case "PathWidth":
                this.Width = (double)e.Value;
                break;
            
            case "Surface":
                this.Surface = (RunwaySurface)e.Value;
                break;
            
            case "PathFlattenType":
                this.Flatten = (PathFlattenType)e.Value;
                break;

            case "PathSurfaceQueryType":
                this.SurfaceQuery = (PathSurfaceQueryType)e.Value;
                break;
            
            // Both simulator-specific type enums are turned back into TaxiPathType by name, so
            // their member names must exist in TaxiPathType.
            case "PathTypeX":
                TaxiPathTypeX tp = (TaxiPathTypeX)e.Value;
                this.PathType = (TaxiPathType)Enum.Parse(typeof(TaxiPathType), tp.ToString());
                break;
            
            case "PathType9":
                TaxiPathType9 tp9 = (TaxiPathType9)e.Value;
                this.PathType = (TaxiPathType)Enum.Parse(typeof(TaxiPathType), tp9.ToString());
                break;
            
            case "TaxiName":
                string txName = (string)e.Value;
                // The scenery file is taken as three parent levels up, so this case relies on that
                // ownership chain being in place.
                SceneryFile sf = (SceneryFile)this.Parent.Parent.Parent;
                this.TaxiNameIndex = sf.GetTaxiNameIndexFromName(txName);
                break;
            
            case "PathDrawColor":
                this.DrawColor = (Color)e.Value;
                break;
        }
    }
    
    // Compile code
    public override string Code(FileType fileType)
    {
        // Objects flagged to skip compilation contribute no text to the output.
        if (this.skipCompile)
        {
            return string.Empty;
        }

        XmlCode xmlCode = new XmlCode(false);

        xmlCode.OpenElement("TaxiwayPath");

        if (FSEnvironment.TargetVersion == FSVersion.FS9 && this.pathType == TaxiPathType.VEHICLE)
        {
            // On FS9 type can't be VEHICLE.
            xmlCode.Attribute("type", TaxiPathType.TAXI.ToString(), false);
        }
        else
        {
            xmlCode.Attribute("type", this.pathType.ToString(), false);
        }

        // Start and end are written as plain point indices; for PARKING paths the end index refers
        // to a parking spot.
        xmlCode.Attribute("start", this.pathStart, false);
        xmlCode.Attribute("end", this.pathEnd, false);
        // Width is written from Value in its own Format, not from the Meters value used in
        // parsing.
        xmlCode.Attribute("width", this.width.Value, this.width.Format, false);
        xmlCode.Attribute("weightLimit", this.weightLimit, false);
        
        // if MSFS airport
        if (FSEnvironment.AirportIsSloped)
        {
            xmlCode.Attribute("flatten", this.flatten.ToString(), false);
            xmlCode.Attribute("surfaceQuery", this.surfaceQuery.ToString(), false);
        }


        // Boolean text is upper-cased here, so True becomes "TRUE".
        if (FSEnvironment.FsxBased) 
        {
            xmlCode.Attribute("drawSurface", this.drawSurface.ToString().ToUpper(), true);
            xmlCode.Attribute("drawDetail", this.drawDetail.ToString().ToUpper(), true);
        }
        
        xmlCode.Attribute("surface", this.surface.ToString(), false);
        
        // Runway paths carry a number and designator, other paths carry the taxi name index
        // instead.
        if (this.pathType == TaxiPathType.RUNWAY)
        {
            // Runway numbers ordered below NORTH are emitted with the first character of the enum
            // name removed, so R00 becomes "00"; NORTH and the values after it are written by
            // their full name.
            if (this.runwayNumber < RunwayNumber.NORTH)
            {
                // FS9 gets a single "0" for runway R00 instead of "00".
                if (FSEnvironment.TargetVersion == FSVersion.FS9 && this.runwayNumber == RunwayNumber.R00)
                {
                    xmlCode.Attribute("number", "0", false);
                }
                else
                {
                    xmlCode.Attribute("number", this.runwayNumber.ToString().Substring(1), false);
                }
            }
            else
            {
                xmlCode.Attribute("number", this.runwayNumber.ToString(), false);
            }
            
            xmlCode.Attribute("designator", this.pathDesignator.ToString(), false);
        }
        else
        {
            xmlCode.Attribute("name", this.taxiNameIndex, false);
        }

        // Centre-line, lighting and edge attributes are written only when set or not NONE, so
        // false and NONE values leave the attribute out.
        if (this.centerLine)
        {
            xmlCode.Attribute("centerLine", this.centerLine, false);
        }
        
        if (this.centerLineLighted)
        {
            xmlCode.Attribute("centerLineLighted", this.centerLineLighted, false);
        }
        
        if (this.leftEdge != TaxiPathLine.NONE)
        {
            xmlCode.Attribute("leftEdge", this.leftEdge.ToString(), false);
        }
        
        if (this.leftEdgeLighted)
        {
            xmlCode.Attribute("leftEdgeLighted", this.leftEdgeLighted, false);
        }
        
        if (this.rightEdge != TaxiPathLine.NONE)
        {
            xmlCode.Attribute("rightEdge", this.rightEdge.ToString(), false);
        }
        
        if (this.rightEdgeLighted)
        {
            xmlCode.Attribute("rightEdgeLighted", this.rightEdgeLighted, false);
        }

        xmlCode.CloseElement();

        return xmlCode.Output;
    }

    // Called by constructor to decompile data
    public override void Decompile(byte[] rawData)
    {
        // The base parse runs first, which sets the state used later such as recordSize.
        base.Decompile(rawData);

        this.pathStart = BitConverter.ToInt16(rawData, 0);
        
        //pathEnd & designator
        short pathInfo = BitConverter.ToInt16(rawData, 2);
        // The path end takes bits 0 to 11 of the word at offset 2, and the designator takes bits
        // 12 to 15 of the same word.
        this.pathEnd = BitMath.Unpack(pathInfo, 0, 11);

        // value is packed as twleve bit signed integer
        if (this.pathEnd < 0)
        {
            // A negative unpacked value is moved back into 0..4095 by adding 4096, so -1 becomes
            // 4095.
            this.pathEnd += 4096;
        }
        
        this.pathDesignator = (RunwayDesignator)BitMath.Unpack(pathInfo, 12, 15);
        
        // rest of data - 8 bytes
        this.drawSurface = this.flags.Get(rawData[4], 5);
        // Byte 4 carries drawSurface in bit 5, drawDetail in bit 6 and the path type in its low
        // four bits.
        this.drawDetail = this.flags.Get(rawData[4], 6);

        // path type and runway number or taxi name index depends on path type
        this.pathType = (TaxiPathType)(rawData[4] & 15);
        // Holds the text shown for byte 5, which is either the runway number or the name index
        // depending on the type.
        string addProp = String.Empty;
        if (this.pathType == TaxiPathType.RUNWAY)
        {
            this.runwayNumber = (RunwayNumber)rawData[5];
            addProp = this.runwayNumber.ToString();
            // Runway paths have no taxi name, marked by -1.
            this.taxiNameIndex = -1;
        }
        else
        {
            this.taxiNameIndex = rawData[5];
            addProp = this.taxiNameIndex.ToString();
            // For non-runway paths both runway fields are forced to NOT_APP, replacing the
            // designator read from the upper bits earlier.
            this.runwayNumber = RunwayNumber.NOT_APP;
            this.pathDesignator = RunwayDesignator.NOT_APP;
        }

        // Byte 6 packs centreLine in bit 0, centreLineLighted in bit 1, leftEdge in bits 2 and 3,
        // leftEdgeLighted in bit 4, rightEdge in bits 5 and 6 and rightEdgeLighted in bit 7.
        byte bits = rawData[6];
        this.centerLine = (this.flags.Get(bits, 0));
        this.centerLineLighted = (this.flags.Get(bits, 1));
        this.leftEdgeLighted = (this.flags.Get(bits, 4));
        this.rightEdgeLighted = (this.flags.Get(bits, 7));
        this.leftEdge = (TaxiPathLine)BitMath.Unpack(bits, 2, 3);
        this.rightEdge = (TaxiPathLine)BitMath.Unpack(bits, 5, 6);

        // Raw surface values 5 and 6 are stored as GRASS and 10 and 11 as CEMENT; every other byte
        // value is cast to RunwaySurface unchanged.
        int iSurface = rawData[7];
        
        // MS correction for surfaces that other addons use.
        if (iSurface==5 || iSurface==6)
            iSurface=(int)RunwaySurface.GRASS;
        if (iSurface==10 || iSurface==11)
            iSurface=(int)RunwaySurface.CEMENT;

        this.surface = (RunwaySurface)iSurface;

        // Width is a 32-bit float in metres at offset 8, and the weight limit a 32-bit integer at
        // offset 12.
        this.width.Meters = BitConverter.ToSingle(rawData, 8);

        this.weightLimit = BitConverter.ToInt32(rawData, 12);

        // Only two bytes are read here, though the property below lists offset 16 as a DWord.
        this.unknown1 = BitConverter.ToInt16(rawData, 16);

        // Each field is registered with its byte offset, data type and, for packed values, its bit
        // range, so the raw record can be shown field by field.
        this.AddBglProperty("pathStart", 0, DataType.Word, this.pathStart.ToString());
        this.AddBglProperty("pathEnd", 2, DataType.PackedWord, 0, 11, this.pathEnd.ToString());
        this.AddBglProperty("runwayDesignator", 2, DataType.PackedWord, 12, 15, this.pathDesignator.ToString());
        this.AddBglProperty("type", 4, DataType.Byte, this.pathType.ToString());
        this.AddBglProperty("rwy#/nameIndex", 5, DataType.Byte, addProp);
        this.AddBglProperty("centerLine", 6, DataType.PackedByte, 0, 0, this.centerLine.ToString());
        this.AddBglProperty("centerLineLighted", 6, DataType.PackedByte, 1, 1, this.centerLineLighted.ToString());
        this.AddBglProperty("leftEdge", 6, DataType.PackedByte, 2, 3, this.leftEdge.ToString());
        this.AddBglProperty("leftEdgeLighted", 6, DataType.PackedByte, 4, 4, this.leftEdgeLighted.ToString());
        this.AddBglProperty("rightEdge", 6, DataType.PackedByte, 5, 6, this.rightEdge.ToString());
        this.AddBglProperty("rightEdgeLighted", 6, DataType.PackedByte, 7, 7, this.rightEdgeLighted.ToString());
        this.AddBglProperty("surface", 7, DataType.Byte, this.surface.ToString());
        this.AddBglProperty("width", 8, DataType.Float, this.width.Meters.ToString() + "M");
        this.AddBglProperty("weightLimit", 12, DataType.DWord, this.weightLimit.ToString());
        this.AddBglProperty("unknown1", 16, DataType.DWord, this.unknown1.HexData());

        // only for FSX & P3D version
        if (this.recordSize > 20)
        {
            // Records longer than 20 bytes carry a 16-byte GUID at offset 20, which is shown as a
            // property but not stored in a field.
            Guid ms = new Guid(ByteArray.Get(rawData, 20, 16));
            this.AddBglProperty("materialSet", 20, DataType.Guid, ms.ToString());
        }

        // only for MSFS version
        if (this.recordSize > 36)
        {
            // Records longer than 36 bytes carry the slope flags word at offset 36.
            this.GetSlopeProperties(rawData);
        }

    }

    /// <summary>
    /// Reads the 32-bit word at offset 36 and splits it into a flatten setting and a surface query
    /// setting.
    /// </summary>
    private void GetSlopeProperties(byte[] rawData)
    {
        int slopeFlags = BitConverter.ToInt32(rawData, 36);
        
        // The listed values are the sum of a flatten part (0 DEFAULT, 1 NONE, 2 FLATTEN) and a
        // query part (0 DEFAULT, 8 NONE, 16 ELEVATION_AND_TYPE); for example 17 is 1 + 16, giving
        // NONE and ELEVATION_AND_TYPE. Any value not listed leaves both fields unchanged.
        switch (slopeFlags)
        {
            case 0:
                this.flatten = PathFlattenType.DEFAULT;
                this.surfaceQuery = PathSurfaceQueryType.DEFAULT;
                break;
            case 8:
                this.flatten = PathFlattenType.DEFAULT;
                this.surfaceQuery = PathSurfaceQueryType.NONE;
                break;
            case 16:
                this.flatten = PathFlattenType.DEFAULT;
                this.surfaceQuery = PathSurfaceQueryType.ELEVATION_AND_TYPE;
                break;
            case 1:
                this.flatten = PathFlattenType.NONE;
                this.surfaceQuery = PathSurfaceQueryType.DEFAULT;
                break;
            case 9:
                this.flatten = PathFlattenType.NONE;
                this.surfaceQuery = PathSurfaceQueryType.NONE;
                break;
            case 17:
                this.flatten = PathFlattenType.NONE;
                this.surfaceQuery = PathSurfaceQueryType.ELEVATION_AND_TYPE;
                break;
            case 2:
                this.flatten = PathFlattenType.FLATTEN;
                this.surfaceQuery = PathSurfaceQueryType.DEFAULT;
                break;
            case 10:
                this.flatten = PathFlattenType.FLATTEN;
                this.surfaceQuery = PathSurfaceQueryType.NONE;
                break;
            case 18:
                this.flatten = PathFlattenType.FLATTEN;
                this.surfaceQuery = PathSurfaceQueryType.ELEVATION_AND_TYPE;
                break;
        }

        // Both settings are registered at the same offset because they share one word.
        this.AddBglProperty("flatten", 36, DataType.DWord, this.flatten.ToString());
        this.AddBglProperty("surfaceQuery", 36, DataType.DWord, this.surfaceQuery.ToString());
    }
    
    [Category("Temp")]
    public bool DrawSurface
    {
        get { return this.drawSurface; }
        set { this.drawSurface = value; }
    }
    
    [Category("Temp")]
    public bool DrawDetail
    {
        get { return this.drawDetail; }
        set { this.drawDetail = value; }
    }

    [Category("Description")]
    public double Width
    {
        // Reads and writes width.Value rather than width.Meters.
        get { return this.width.Value; }
        set { this.width.Value = value; }
    }

    [Category("Description")]
    public int WeightLimit
    {
        get { return this.weightLimit; }
        set { this.weightLimit = value; }
    }

    [Category("Description")]
    public bool CenterLine
    {
        get { return this.centerLine; }
        set { this.centerLine = value; }
    }

    [Category("Description")]
    public bool CenterLineLighted
    {
        get { return this.centerLineLighted; }
        set { this.centerLineLighted = value; }
    }

    [Category("Description")]
    public TaxiPathLine LeftEdge
    {
        get { return this.leftEdge; }
        set { this.leftEdge = value; }
    }

    [Category("Description")]
    public bool LeftEdgeLighted
    {
        get { return this.leftEdgeLighted; }
        set { this.leftEdgeLighted = value; }
    }

    [Category("Description")]
    public TaxiPathLine RightEdge
    {
        get { return this.rightEdge; }
        set { this.rightEdge = value; }
    }

    [Category("Description")]
    public bool RightEdgeLighted
    {
        get { return this.rightEdgeLighted; }
        set { this.rightEdgeLighted = value; }
    }

    [Category("Description")]
    public RunwaySurface Surface
    {
        get { return this.surface; }
        set { this.surface = value; }
    }

    [Category("Description")]
    public RunwayNumber RunwayNumber
    {
        get { return this.runwayNumber; }
        // The new number is kept only for RUNWAY paths, so PathType must be set to RUNWAY before
        // this setter takes effect; after a change the runway text is rebuilt.
        set
        {
            if (this.pathType == TaxiPathType.RUNWAY)
            {
                this.runwayNumber = value;
                this.GenerateRunwayID();
            }
        }
    }


    [Category("Description")]
    public int TaxiNameIndex
    {
        get { return this.taxiNameIndex; }
        set { this.taxiNameIndex = value; }
    }

    [Category("Description")]
    public int PathStart
    {
        get { return this.pathStart; }
        set { this.pathStart = value; }
    }

    [Category("Description")]
    public int PathEnd
    {
        get { return this.pathEnd; }
        set { this.pathEnd = value; }
    }

    [Category("Description")]
    public TaxiPathType PathType
    {
        get { return this.pathType; }
        set { this.pathType = value; }
    }

    [Category("Description")]
    public RunwayDesignator RunwayDesignator
    {
        get { return this.pathDesignator; }
        // Same rule as RunwayNumber: ignored unless the path type is RUNWAY, and the runway text
        // is rebuilt afterwards.
        set
        {
            if (this.pathType == TaxiPathType.RUNWAY)
            {
                this.pathDesignator = value;
                this.GenerateRunwayID();
            }
        }
    }
    
    /// <summary>
    /// Display colour for the path, saved in snapshots and serialised through ColorSerialized.
    /// </summary>
    public Color DrawColor { set; get; }
    
    public string RunwayID
    {
        // Adds "R" in front of the stored runway text, so the text "00" gives "R00".
        get { return "R" + this.runwayID; }
    }

    public string MaterialSet
    {
        // The property bag is set up before each read and write; an unset material set reads as an
        // empty string.
        get
        {
            this.SetupPropertyBag();
            return this.PropertyBag.GetValue("MaterialSet", string.Empty);
        }

        set
        {
            this.SetupPropertyBag();
            this.PropertyBag.SetValue("MaterialSet", value);
        }
    }

    [Category("Description")]
    [DisplayName("Flatten [P5]")]
    public PathFlattenType Flatten
    {
        get => this.flatten;
        set => this.flatten = value;
    }

    [Category("Description")]
    [DisplayName("SurfaceQuery [P5]")]
    public PathSurfaceQueryType SurfaceQuery
    {
        get => this.surfaceQuery;
        set => this.surfaceQuery = value;
    }

    /// <summary>
    /// True only when both end positions lie inside the box, so a path crossing the box edge does
    /// not count.
    /// </summary>
    public override bool InsideBox(FSRectangle box)
    {
        FSPoint sPoint = new FSPoint();
        FSPoint ePoint = new FSPoint();

        // The start is always a taxi point, and the lookup throws if the index has no entry in the
        // dictionary.
        sPoint = FSEnvironment.TaxipointDictionary[this.pathStart].Position;

        // Parking paths end on a parking spot, so their end index is looked up in the parking
        // dictionary instead.
        if (this.pathType != TaxiPathType.PARKING)
        {
            ePoint = FSEnvironment.TaxipointDictionary[this.pathEnd].Position;
        }
        else
        {
            ePoint = FSEnvironment.ParkingDictionary[this.pathEnd].Position;
        }

        return FSMath.PointInsideFSRectangle(sPoint, box) && FSMath.PointInsideFSRectangle(ePoint, box);
    }

    /// <summary>
    /// Hit test that builds a rectangle around the segment and checks whether the point falls
    /// inside it.
    /// </summary>
    public override bool PointOnObject(FSPoint point)
    {
        // get half width of taxiway
        double halfWidth = this.width.Meters / 2;

        // return false if width to narrow
        if (halfWidth < 0.5)
        {
            // Paths narrower than one metre, whose half width is under 0.5 m, can never be hit.
            return false;
        }

        FSPoint sPoint = new FSPoint();
        FSPoint ePoint = new FSPoint();

        // End positions are found the same way as in InsideBox, including the parking case.
        sPoint = FSEnvironment.TaxipointDictionary[this.pathStart].Position;

        if (this.pathType != TaxiPathType.PARKING)
        {
            ePoint = FSEnvironment.TaxipointDictionary[this.pathEnd].Position;
        }
        else
        {
            ePoint = FSEnvironment.ParkingDictionary[this.pathEnd].Position;
        }

        // get bearing from start to end
        double bearing = FSCoordMath.BearingBetweenPoints(sPoint, ePoint, FSEnvironment.CoordMathMethod);

        // get start left point
        FSPoint startLeftPoint = FSCoordMath.TerminalCoordinates(
            sPoint,
            this.width.Meters / 2,
            FSMath.BoxBearing(bearing - 180),
            FSEnvironment.CoordMathMethod);

        // Both ends are pushed outward along the segment by half the width, the start backwards
        // and the end forwards, so the rectangle reaches past each end.
        FSPoint endRightPoint = FSCoordMath.TerminalCoordinates(
            ePoint,
            this.width.Meters / 2,
            bearing,
            FSEnvironment.CoordMathMethod);

        // The corners lie half a width to either side of the two extended ends; for a 100 m path
        // 20 m wide this gives a rectangle 120 m long and 20 m across.
        FSPoint[] poly = new FSPoint[4];
                   
        poly[0] = FSCoordMath.TerminalCoordinates(
            endRightPoint,
            halfWidth,
            FSMath.BoxBearing(bearing - 90),
            FSEnvironment.CoordMathMethod);
        poly[1] = FSCoordMath.TerminalCoordinates(
            endRightPoint,
            halfWidth,
            FSMath.BoxBearing(bearing + 90),
            FSEnvironment.CoordMathMethod);
        // The start-side corners are listed in reverse side order so that the four points run
        // around the rectangle in sequence.
        poly[2] = FSCoordMath.TerminalCoordinates(
            startLeftPoint,
            halfWidth,
            FSMath.BoxBearing(bearing + 90),
            FSEnvironment.CoordMathMethod);
        poly[3] = FSCoordMath.TerminalCoordinates(
            startLeftPoint,
            halfWidth,
            FSMath.BoxBearing(bearing - 90),
            FSEnvironment.CoordMathMethod);

        // The point counts as on the path only if it lies inside this four-corner polygon.
        return FSMath.PointInsidePoly(point, poly);

    }

    public override IObjectValidator Validator()
    {
        // The validator receives the runwayID field without the "R" prefix, together with the path
        // type, name index and both end indices.
        return new PathValidator(
            this, 
            this.Type, 
            this.PathType, 
            this.TaxiNameIndex,
            this.runwayID,
            this.PathStart,
            this.PathEnd);
    }

    /// <summary>
    /// Builds the runway text from the number with the same leading-character rule as Code, then
    /// adds the first letter of the designator name unless the designator is NONE; for example R00
    /// with NONE gives "00".
    /// </summary>
    public void GenerateRunwayID()
    {
        if (this.PathType != TaxiPathType.RUNWAY)
        {
            this.runwayID = String.Empty;
        }
        
        // Numbers ordered below NORTH lose their first character, while NORTH and the values after
        // it keep their full enum name.
        this.runwayID = this.RunwayNumber < RunwayNumber.NORTH ? this.RunwayNumber.ToString().Substring(1) : this.RunwayNumber.ToString();

        switch (this.RunwayDesignator)
        {
            case RunwayDesignator.NONE:
                //No code to be generated
                break;
            default:
                this.runwayID += this.RunwayDesignator.ToString().Substring(0, 1);
                break;
        }
    }

    /// <summary>
    /// Issues that belong to another element are ignored; otherwise the issue index selects a
    /// fallback value.
    /// </summary>
    public override void FixIssue(FSIssue fault)
    {
        if (fault.SceneryElement != this)
        {
            return;
        }

        switch (fault.Index)
        {
            // A runway link to a runway that does not exist becomes a plain path with name index
            // 0.
            case FSIssueIndex.RunwayLinkNonExistentRunway:
                this.PathType = TaxiPathType.PATH;
                this.TaxiNameIndex = 0;
                break;
            case FSIssueIndex.RunwayLinkInvalidNameIndex:
                this.TaxiNameIndex = -1;
                break;
            case FSIssueIndex.NonRunwayLinkInvalidNameIndex:
                this.TaxiNameIndex = 0;
                break;
            // A closed link that is still connected is reopened as TAXI, while an orphan link is
            // closed.
            case FSIssueIndex.ClosedLinkConnected:
                this.PathType = TaxiPathType.TAXI;
                break;
            case FSIssueIndex.OrphanLink:
                this.PathType = TaxiPathType.CLOSED;
                break;
        }

        // Every matching issue is marked fixed here, including indices that no case above handles.
        fault.Status = IssueStatus.Fixed;
    }
}
