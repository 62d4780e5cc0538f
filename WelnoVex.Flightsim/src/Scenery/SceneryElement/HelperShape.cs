/*
 * Stores a helper shape as a shape type, an x, y, z triple, a heading and a position, and exposes
 * them to the Lister and MultiEdit property views. Do, Undo and Redo keep whole-instance snapshots
 * on the undo and redo stacks; SaveState copies the fields into a new instance and RestoreState
 * copies them back, with fields shared by all scenery objects handled by SaveCommonItems and
 * RestoreCommonItems. Edits made in the MultiEdit view come back through
 * ProcessOnMultiEditSetValue, which maps each property name onto a setter.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using PropertyBagLib;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Interface;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
	[System.Serializable]
	[ProtoBuf.ProtoContract]
	public class HelperShape : SceneryBase
	{
		[ProtoBuf.ProtoMember(1)]
		private HelperShapeType shapeType;

		// this is more a x,y,z in relation to fsx and console.
		[ProtoBuf.ProtoMember(2)]
		private double y;
		[ProtoBuf.ProtoMember(3)]
		private double x;
		[ProtoBuf.ProtoMember(4)]
		private double z;
		/// <summary>
		/// Snapshot slot; it has no ProtoMember, so protobuf leaves it out.
		/// </summary>
		private HelperShape currentState;

		public HelperShape()
		{
			constructor(string.Empty);
		}

		public HelperShape(HelperShapeType shapeType, double x, double y, double z)
		{
			this.shapeType = shapeType;
			this.x = x;
			this.y = y;
			this.z = z;
		}

		private void constructor(string objectName)
		{
			type = SceneryObjectType.HelperShape;
			Constructor(objectName);
			// Defaults for a new shape: x and y at 100, z at 0.
			x = 100;
			y = 100;
			z = 0;
		}

		#region Public Methods (SceneryBase IMPLEMENTATIONS)
		public override void Do(bool cascade)
		{
			// No vertex cascade here, as the shape's undo covers only its own fields.
			SaveState();
			undoStack.Push(currentState);
			redoStack.Clear();
		}

		public override void Undo(bool cascade)
		{
			if (undoStack.Count > 0)
			{
				// Current values go to the redo stack before the older snapshot is restored.
				SaveState();
				redoStack.Push(currentState);
				currentState = (HelperShape)undoStack.Pop();
				RestoreState();
			}
		}

		public override void Redo(bool cascade)
		{
			if (redoStack.Count > 0)
			{
				// Current values go to the undo stack so a later Undo can return to them.
				SaveState();
				undoStack.Push(currentState);
				currentState = (HelperShape)redoStack.Pop();
				RestoreState();
			}
		}

		public override void SaveState()
		{
			currentState = new HelperShape();

			// copy our data
			currentState.latitude.Decimal = this.latitude.Decimal;
			currentState.longitude.Decimal = this.longitude.Decimal;
			currentState.Heading = this.Heading;
			currentState.X = this.X;
			currentState.Y = this.Y;
			currentState.Z = this.Z;
			currentState.ShapeType = this.ShapeType;
			// Fields shared by all scenery objects are copied by the base helper.
			SaveCommonItems(currentState);
		}

		public override void RestoreState()
		{
			// copy our data
			latitude.Decimal = currentState.Position.Latitude.Decimal;
			longitude.Decimal = currentState.Position.Longitude.Decimal;
			Heading = currentState.Heading;
			X = currentState.X;
			Y = currentState.Y;
			Z = currentState.Z;
			ShapeType = currentState.ShapeType;
			RestoreCommonItems(currentState);
		}

		public override void GenerateView(string viewName)
		{
			// for benefit of views visible, or otherwise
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
			FSPropertiesView view = GetView("MultiEdit");
			view.Properties.Clear();
			view.SceneryObject = this;

			string propertyName = "Comment";
			view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
			view[propertyName] = this.Comment;

			propertyName = "ULock";
			view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
			// Converts LockStatus to LockStatusNU by member name; Enum.Parse throws if the name
			// has no match in LockStatusNU.
			view[propertyName] = Enum.Parse(typeof(LockStatusNU), LockStatus.ToString());

			propertyName = "Heading";
			view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
			// Shown to one decimal, so 87.26 appears as 87.3; the stored heading keeps full
			// precision.
			view[propertyName] = System.Math.Round(Heading, 1);
		}

		private void GenerateListerView()
		{
			FSPropertiesView view = GetView("Lister");
			view.Properties.Clear();
			view.SceneryObject = this;
			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Latitude"));
			view["Latitude"] = Position.Latitude.Value;
			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Longitude"));
			view["Longitude"] = Position.Longitude.Value;

			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("LockStatus"));
			view["LockStatus"] = LockStatus;

			view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Comment"));
			view["Comment"] = this.Comment;
		}
		#endregion

		#region PropertyGrid ButtonClick Handlers
		protected override void ProcessOnMultiEditSetValue(object sender, PropertySpecEventArgs e)
		{
			// Base handling runs first; this switch then applies the names the MultiEdit view
			// adds.
			base.ProcessOnMultiEditSetValue(sender, e);
			switch (e.Property.Name)
			{
				case "SkipCompile":
					this.SkipCompile = (bool)e.Value;
					break;
				case "Comment":
					this.Comment = (string)e.Value;
					break;
				case "ULock":
					LockStatusNU nuLock = (LockStatusNU)e.Value;
					// Reverses the view's lock conversion, again by member name.
					this.LockStatus = (LockStatus)Enum.Parse(typeof(LockStatus), nuLock.ToString());
					break;
				case "Heading":
					// The unboxing cast needs the grid to hand back a double.
					this.Heading = (double)e.Value;
					break;
			}
		}
		#endregion

		#region Custom Properties
		public HelperShapeType ShapeType
		{
			get { return shapeType; }
			set { shapeType = value; }
		}

		public double Y
		{
			get { return y; }
			set { y = value; }
		}

		public double X
		{
			get { return x; }
			set { x = value; }
		}

		public double Z
		{
			get { return z; }
			set { z = value; }
		}

		public double Heading
		{
			get { return heading; }
			set { heading = value; }
		}
		#endregion
	}
}
