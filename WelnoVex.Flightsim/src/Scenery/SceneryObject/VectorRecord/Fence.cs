using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

using PropertyBagLib;
using WelnoVex.General;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Scenery.SceneryElement;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Common;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
  #region Fence

  /// <summary>
  /// Data container for Blast and Boundary Fences.
  /// </summary>
  [Serializable()]
  [global::ProtoBuf.ProtoContract()]
  public class Fence : SceneryBase
  {
    #region Private Data Objects

    /// <summary>
    /// Holds the snapshot most recently built by SaveState or popped from a stack; it is not a live
    /// copy.
    /// </summary>
    private Fence currentState;
    [global::ProtoBuf.ProtoMember(1)]
    private Guid profile;
    [global::ProtoBuf.ProtoMember(2)]
    private short vertexCount;

    #endregion

    #region Constructors

    private void constructor(string objectName, SceneryObjectType thisType)
    {
      type = thisType;

      if (objectName != string.Empty)
        name = objectName;
      else
        name = type.ToString();

      compiler = FSCompiler.BGLComp ;
    }
 
    /// <summary>
    /// Constructor.
    /// </summary>
    public Fence ()
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public Fence (SceneryObjectType thisType)
    {
      constructor(string.Empty, thisType);
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="objectName">User assigned name.</param>
    /// <param name="thisType">Type of fence.</param>
    /// <param name="rawData">Binary source.</param>
    /// <param name="offset">Location within binary source.</param>
    /// <param name="parent">Parent object.</param>
    public Fence(string objectName, SceneryObjectType thisType, byte[] rawData, int offset, SceneryBase parent)
    {
      this.parent = parent;
      this.offset = offset;
      constructor(objectName, thisType);

      if (rawData.Length > 1)
        Decompile(rawData);
    }  

    #endregion

    #region Undo/Redo Methods

		/// <summary>
		/// Builds undo memento and clears redo stack.
		/// </summary>
    /// <param name="cascade">Determines whether undo operations will be recursive.</param>
		public override void Do(bool cascade)
		{
      // Each vertex keeps its own undo stack, so vertices are pushed first and the fence snapshot
      // only records which vertices belong to it.
      foreach (SceneryBase vertex in this.items)
      {
        // save each vertex on its own stack
        vertex.Do(true);
      }

      SaveState();

      // add state object to main undo stack for this scenery object
      undoStack.Push(currentState);

      // clear this scenerybase object's redo stack
      redoStack.Clear();
		}

    /// <summary>
    /// Undo previous operation.
    /// </summary>
    /// <param name="cascade">Determines whether undo operations will be recursive.</param>
    public override void Undo(bool cascade)
    {
      // An empty undo stack makes Undo do nothing.
      if (undoStack.Count > 0)
      {
        // undo changes to the object layer
        // put new state on redo stack for this item
        foreach (SceneryBase vertex in this.items)
        {
          // undo each vertex on its own stack
          vertex.Undo(true);
        }

        // The present state goes on the redo stack before the older state is popped and restored,
        // so Redo can return to it.
        SaveState();

        // add state object to main redo stack for this scenery object
        redoStack.Push(currentState);

        // restore state information
        currentState = (Fence)undoStack.Pop();
        RestoreState();

      }
    }

    /// <summary>
    /// Redo previous operation.
    /// </summary>
    /// <param name="cascade">Determines whether redo operations will be recursive.</param>
    public override void Redo(bool cascade)
    {
      if (redoStack.Count > 0)
      {
        // redo changes to the object layer
        // put new state on undo stack for this item
        foreach (SceneryBase vertex in this.items)
        {
          // redo each vertex on its own stack
          vertex.Redo(true);
        }

        // This mirrors Undo: the present state goes on the undo stack before the redo state is
        // restored.
        SaveState();

        // add state object to main undo stack for this scenery object
        undoStack.Push(currentState);

        // restore state information
        currentState = (Fence)redoStack.Pop();
        RestoreState();
      }
    }

    /// <summary>
    /// Saves state information for Undo and Redo structures.
    /// </summary>
    public override void SaveState()
    {
      // BGL Group 2

      // build state object
      currentState = new Fence();
      currentState.w.Meters = w.Meters;
      currentState.latitude.Decimal = latitude.Decimal;
      currentState.longitude.Decimal = longitude.Decimal;
      currentState.heading = heading;
      currentState.vertexCount = vertexCount;

      // BGL Group 3
      currentState.profile = profile;

      // save common values
      SaveCommonItems(currentState);

      // save current state
      foreach (SceneryBase sb in Items)
        currentState.Items.Add(sb);
    }

    /// <summary>
    /// Restores state information from Undo and Redo structures.
    /// </summary>
    public override void RestoreState()
    {
      // BGL Group 2
      w.Meters = currentState.w.Meters;
      latitude.Decimal = currentState.latitude.Decimal;
      longitude.Decimal = currentState.longitude.Decimal;
      heading = currentState.heading;
      vertexCount = currentState.vertexCount;

      // BGL Group 3
      profile = currentState.profile;

      // restore common items
      RestoreCommonItems(currentState);

      // restore items
      items.Clear();
      foreach (SceneryBase sb in currentState.Items)
        items.Add(sb);
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Formats the specified view.
    /// </summary>
    /// <param name="viewName">The view name (Lister | MultiEdit).</param>
    public override void GenerateView(string viewName)
    {
      // The view name is matched without regard to case; unknown names generate nothing.
      switch (viewName.ToUpper())
      {
        case "LISTER":
          this.GenerateListerView();
          break;
        case "MULTIEDIT":
          this.GenerateMultiEditView();
          break;
      }
    }

    /// <summary>
    /// Generates MultiEdit view.
    /// </summary>
    private void GenerateMultiEditView()
    {
      FSPropertiesView view = this.GetView("MultiEdit");
      view.Properties.Clear();
      view.SceneryObject = this;

      string propertyName = "Comment";
      view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
      view[propertyName] = this.Comment;
      
      propertyName ="ULock";
      view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
      // The lock value is mapped by its enum member name, so LockStatus and LockStatusNU must keep
      // matching member names.
      view[propertyName] = (LockStatusNU)Enum.Parse(typeof(LockStatusNU), this.LockStatus.ToString());

      propertyName ="ForceSkipCompile";
      view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
      view[propertyName] = this.ForceSkipCompile;

    }

    /// <summary>
    /// Generates Lister view.
    /// </summary>
    private void GenerateListerView()
    {
    }

    /// <summary>
    /// Processes any on multi edit set value event additional events instigated by the associated
    /// view.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="PropertyBagLib.PropertySpecEventArgs"/> instance containing
    /// the event data.</param>
    protected override void ProcessOnMultiEditSetValue(object sender, PropertySpecEventArgs e)
    {
      // base
      base.ProcessOnMultiEditSetValue(sender, e);

      switch (e.Property.Name)
      {
        case "ForceSkipCompile":
          this.ForceSkipCompile = (bool)e.Value;
          break;
        case "Comment":
          this.Comment = (string)e.Value;
          break;
        case "ULock":
          LockStatusNU ls = (LockStatusNU)e.Value;
          this.LockStatus = (LockStatus)Enum.Parse(typeof(LockStatus), ls.ToString());
          break;
      }

    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Generates XML code.
    /// </summary>
    /// <param name="fileType">Type of file compilation.</param>
    /// <returns>XML string.</returns>
    public override string Code(FileType fileType)
    {
      // A forced skip is checked first, so it suppresses output even when skipCompile is false.
      if (this.ForceSkipCompile)
      {
        return string.Empty;
      }
			else if (skipCompile)
			{
				return string.Empty;
			}
			else
			{
        // gather XML code on this object
        XmlCode outXml = new XmlCode(false);
        if (this.type == SceneryObjectType.BlastFence)
        {
          outXml.OpenElement("BlastFence");
        }
        else
        {
          outXml.OpenElement("BoundaryFence");
        }

        // profile attribute
        outXml.CloseAttribute("profile", "{" + profile.ToString() + "}");

        // gather vertices
        foreach (SceneryBase sb in items)
        {
          outXml.Include(sb.Code(fileType));
        }

        // close element
        if (this.type == SceneryObjectType.BlastFence)
        {
          outXml.CloseElement("BlastFence");
        }
        else
        {
          outXml.CloseElement("BoundaryFence");
        }

        return outXml.Output;
			}
    }

    /// <summary>
    /// Translate binary data to SceneryBase data items.
    /// </summary>
    /// <param name="rawData">Array of bytes.</param>
    public override void Decompile(byte[] rawData)
    {
      base.Decompile(rawData);

      // get and save values to BglView
      vertexCount = BitConverter.ToInt16(rawData, 6);

      // instance ID 8
      byte[] guidBytes = new byte[16];
      // The buffer is reused for both GUIDs; each copy overwrites all 16 bytes.
      Array.Copy(rawData, 8, guidBytes, 0, 16);
      instanceID = new Guid(guidBytes);

      // profile ID 24
      Array.Copy(rawData, 24, guidBytes, 0, 16);
      profile = new Guid(guidBytes);

      int bglIndex = 40;
      int recSize = 8;
      // Vertices are 8 bytes each, so four vertices occupy bytes 40 to 71.
      for (int index = 0; index < vertexCount; index++, bglIndex += recSize)
      {
        // create vertex
        Vertex vertex = new Vertex(string.Empty, ByteArray.Get(rawData, bglIndex, recSize), offset + bglIndex, this);
        base.Items.Add(vertex);
      }

    }

    /// <summary>
    /// Determins whether all elements are inside box.
    /// </summary>
    /// <param name="box">Box to check for elements.</param>
    /// <returns>True = all inside box.</returns>
    public override bool InsideBox(FSRectangle box)
    {
      // A fence with no vertices counts as inside any box.
      return items.All(vertex => FSMath.PointInsideFSRectangle(vertex.Position, box));
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Profile used for draping fence on terrain.
    /// </summary>
    [Category("Description")]
    public Guid Profile
    {
      get { return profile; }
      set { profile = value; }
    }
    /// <summary>
    /// Total number of vertices in fence.
    /// </summary>
    [Category("Debug")]
    public int VertexCount
    {
      // This is the count read from the binary or restored by undo; it is not recomputed when
      // vertices change.
      get { return vertexCount; }
    }
    #endregion
  }
  #endregion
}
