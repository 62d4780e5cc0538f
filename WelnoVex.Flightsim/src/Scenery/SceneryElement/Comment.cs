/*
 * Represents a scenery item that holds a position and a comment text, with undo/redo,
 * property-grid display and grid editing. Do takes a snapshot of the position and common items in
 * a fresh Comment and pushes it on the undo stack. Undo and Redo swap that snapshot with one saved
 * from the present state and write it back through RestoreState. GenerateView fills either the
 * lister or the multi-edit grid, and ProcessOnMultiEditSetValue writes grid edits back to the
 * object. Comments are kept out of the project tree.
 */
#region Using directives
using System;

using PropertyBagLib;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using ProtoBuf;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Types;
#endregion

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
        //Special Object to store comments
        [Serializable()]
        [ProtoContract()]
        public class Comment : SceneryBase
        {
                #region Private Class members
                /// <summary>
                /// Snapshot slot shared by SaveState, RestoreState, Do, Undo and Redo. SaveState
                /// overwrites it with a new Comment, and Undo and Redo replace it with a popped
                /// snapshot before RestoreState copies it back. Between calls it holds only the
                /// last snapshot taken or restored.
                /// </summary>
                private Comment currentState;
                #endregion

                #region Public Methods
                //Object Initializer
                public Comment()
                {
                        // Every Comment gets type Comment, the name "Comment", the BGLComp
                        // compiler and runs SetupViews. This includes the temporary ones SaveState
                        // creates as snapshots.
                        this.type = SceneryObjectType.Comment;
                        this.name = "Comment";
                        this.compiler = FSCompiler.BGLComp;
                        this.SetupViews();
                }

                //What to revert to at the end of Undo and Redo operations
                public override void Do(Boolean cascade)
                {
                        // Records the state after an edit: the snapshot goes on the undo stack and
                        // the redo stack is emptied, because any redo history no longer follows
                        // from the present state. The cascade flag is not read here.
                        this.SaveState();
                        this.undoStack.Push(this.currentState);
                        this.redoStack.Clear();
                }

                //Undo operations
                public override void Undo(Boolean cascade)
                {
                        // With nothing to undo, returns at once and leaves currentState and the
                        // redo stack as they were.
                        if (this.undoStack.Count <= 0)
                                return;

                        // The present state is saved and pushed to redo first, so a later Redo can
                        // return to it. Only then is the older snapshot popped into currentState
                        // and applied.
                        this.SaveState();
                        this.redoStack.Push(this.currentState);
                        this.currentState = (Comment)this.undoStack.Pop();
                        this.RestoreState();
                }

                //Redo operations
                public override void Redo(Boolean cascade)
                {
                        // Mirror of Undo: the present state goes onto the undo stack, and the
                        // newest redo snapshot becomes currentState and is applied. An empty redo
                        // stack makes the whole call a no-op.
                        if (this.redoStack.Count <= 0)
                                return;

                        this.SaveState();
                        this.undoStack.Push(this.currentState);
                        this.currentState = (Comment)this.redoStack.Pop();
                        this.RestoreState();
                }


                //Store the current state of the object
                public override void SaveState()
                {
                        // A fresh Comment serves as the snapshot. Only the latitude and longitude
                        // decimals are copied here; SaveCommonItems copies the fields shared
                        // through SceneryBase.
                        this.currentState = new Comment();
                        this.currentState.latitude.Decimal = this.latitude.Decimal;
                        this.currentState.longitude.Decimal = this.longitude.Decimal;
                        this.SaveCommonItems(this.currentState);
                }

                //Restore the state of the object from the current state
                public override void RestoreState()
                {
                        // Writes back exactly the field set SaveState copied, so the two methods
                        // must change together when a field is added.
                        this.latitude.Decimal = this.currentState.latitude.Decimal;
                        this.longitude.Decimal = this.currentState.longitude.Decimal;
                        this.RestoreCommonItems(this.currentState);
                }

                //Show user data in property grid views
                public override void GenerateView(string viewName)
                {
                        // The name is upper-cased before matching, so "Lister", "LISTER" and
                        // "lister" all select the lister view. Any other name leaves both views
                        // untouched.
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

                //Property Grid View - Multiedit Display
                private void GenerateMultiEditView()
                {
                        // Rows are cleared first and rebuilt with two entries, Comment and ULock.
                        // Each spec is looked up by the same key that ProcessOnMultiEditSetValue
                        // later tests.
                        FSPropertiesView view = this.GetView("MultiEdit");
                        view.Properties.Clear();

                        view.SceneryObject = this;
                        string spec;
                        spec = "Comment";
                        view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(spec));
                        view[spec] = this.Comment;
                        spec = "ULock";
                        view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(spec));
                        // LockStatus is shown as the LockStatusNU member with the same name.
                        // Enum.Parse throws ArgumentException if a LockStatus name has no match in
                        // LockStatusNU.
                        view[spec] = Enum.Parse(typeof(LockStatusNU), this.LockStatus.ToString());
                }

                //Property Grid View - Lister Display
                private void GenerateListerView()
                {
                        //Setup PropertyGrid
                        FSPropertiesView view = this.GetView("Lister");
                        view.Properties.Clear();
                        view.SceneryObject = this;
                        // The lister view is cleared before these rows are added, so property
                        // rows do not pile up across repeated selections.
                        view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Latitude"));
                        // The Latitude and Longitude rows show the string forms from the
                        // properties below, not the raw decimals.
                        view["Latitude"] = this.Latitude;
                        view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Longitude"));
                        view["Longitude"] = this.Longitude;
                        view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("LockStatus"));
                        view["LockStatus"] = this.LockStatus;
                        view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Comment"));
                        view["Comment"] = this.Comment;
                }

                //Triggered when properties are changed in the Property Grid Multiedit control
                protected override void ProcessOnMultiEditSetValue(object sender, PropertySpecEventArgs e)
                {
                        // The base handler runs first. This switch then applies the edits this
                        // type knows by property name; any other name is left to the base alone.
                        base.ProcessOnMultiEditSetValue(sender, e);
                        switch (e.Property.Name)
                        {
                                case "SkipCompile":
                                        // e.Value is cast straight to Boolean, so the grid must
                                        // send a bool for this row.
                                        this.SkipCompile = (Boolean)e.Value;
                                        break;
                                case "Comment":
                                        this.Comment = ((string)e.Value);
                                        break;
                                case "ULock":
                                        LockStatusNU uLock = (LockStatusNU)e.Value;
                                        // Reverse of the mapping in GenerateMultiEditView: the
                                        // LockStatusNU name is parsed back into LockStatus. A name
                                        // missing from LockStatus makes Enum.Parse throw.
                                        this.LockStatus = (LockStatus)Enum.Parse(typeof(LockStatus), uLock.ToString());
                                        break;
                        }
                }

                //Comments are not shown in the project tree
                public override Boolean ShowInProjectTree()
                {
                        return false;
                }
                #endregion

                #region Public Properties
                /// <summary>
                /// Latitude as text through latitude.Value. Undo snapshots copy latitude.Decimal
                /// instead; both go through the same latitude object.
                /// </summary>
                public string Latitude
                {
                        get
                        {
                                return this.latitude.Value;
                        }
                        set
                        {
                                this.latitude.Value = value;
                        }
                }

                /// <summary>
                /// Longitude counterpart of Latitude, through longitude.Value.
                /// </summary>
                public string Longitude
                {
                        get
                        {
                                return this.longitude.Value;
                        }
                        set
                        {
                                this.longitude.Value = value;
                        }
                }
                #endregion
        }
}
