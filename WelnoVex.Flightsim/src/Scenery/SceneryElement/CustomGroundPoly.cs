/*
 * Holds a custom ground polygon as child vertices plus an editor data string array, packs them
 * into DataObject payloads for create, edit and update requests, and unpacks replies from the
 * editor or an import into gpAllData. MainTexture, GpLayer and the outline properties read fixed
 * slots of that array, and the Lister view shows them. Undo and redo push whole snapshot
 * instances, stepping each vertex first so vertex positions track the polygon's data. Unlike the
 * line class it carries no width, and it writes different codes into the second payload entry and
 * into slot 4.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Interface;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
	[System.Serializable]
	[ProtoBuf.ProtoContract]
	public class CustomGroundPoly : SceneryBase, ICustomGroundObject
	{
		#region Variables
		/// <summary>
		/// Holds the latest snapshot built by SaveState or popped from a stack.
		/// </summary>
		private CustomGroundPoly currentState;

		[ProtoBuf.ProtoMember(1)]
		private string[] gpAllData;
		#endregion

		#region Constructor
		public CustomGroundPoly()
		{
			constructor(string.Empty);
		}

		private void constructor(string objectName)
		{
			type = SceneryObjectType.CustomGroundPoly;
			name = objectName != string.Empty ? objectName : type.ToString();
			compiler = FSCompiler.BglC_9;

			SetupViews();
		}
		#endregion

		#region Public Methods (SceneryBase Overrides)
		public override void Do(bool cascade)
		{
			// Vertices step first because the polygon snapshot keeps only references to them.
			foreach (SceneryBase sBase in items)
			{
				// points are passed up / down a chain.
				sBase.Do(true);
			}

			SaveState();

			undoStack.Push(currentState);

			// because with command patterns, which were created with
			// specific intents, would result in an undesired state,
			// we clear the branch after the current position. by clearing we
			// should be safe. this may need altering, after i have finished the
			// undo based coding.
			redoStack.Clear();

			// Forces the next GpConfirmEditData to rerun the airport check.
			IsClean = false;
		}

		public override void Undo(bool cascade)
		{
			if (undoStack.Count > 0)
			{
				foreach (SceneryBase sBase in items)
				{
					sBase.Undo(true);
				}
				// Snapshot current values for Redo before replacing them with the popped one.
				SaveState();

				redoStack.Push(currentState);

				currentState = (CustomGroundPoly)undoStack.Pop();

				RestoreState();

				IsClean = false;
			}
		}

		public override void Redo(bool cascade)
		{
			if (redoStack.Count > 0)
			{
				foreach (SceneryBase sBase in items)
				{
					sBase.Redo(true);
				}
				SaveState();

				// Current values move to the undo stack so Undo can come back.
				undoStack.Push(currentState);

				currentState = (CustomGroundPoly)redoStack.Pop();

				RestoreState();

				IsClean = false;
			}
		}

		public override void SaveState()
		{
			currentState = new CustomGroundPoly();
			// A copy, not the same array, so in-place edits such as the GpLayer setter do not reach
			// earlier states.
			currentState.GpAllData = this.gpAllData == null ? null : (string[])this.gpAllData.Clone();

			foreach (SceneryBase obj in Items)
			{
				// Vertex references are shared with the live object; vertex positions rely on the
				// cascade in Do, Undo and Redo.
				currentState.Items.Add(obj);
			}
		}

		public override void RestoreState()
		{
			gpAllData = currentState.GpAllData;
			items.Clear();
			foreach (SceneryBase vertex in currentState.Items)
			{
				items.Add(vertex);
			}
		}

		public override void SetupViews()
		{
			base.SetupViews();

			// Lister view
			SetView("Lister", new FSPropertiesView());
		}

		public override void GenerateView(string viewName)
		{
			// for benefit of views visible, or otherwise
			switch (viewName.ToUpper())
			{
				case "LISTER":
					GenerateListerView();
					break;
			}
		}

		private void GenerateListerView()
		{
			FSPropertiesView view = GetView("Lister");
			view.Properties.Clear();
			view.SceneryObject = this;
			// An invalid polygon gets a single marker row instead of its properties.
			if (!IsValid)
			{
				view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("MainTexture"));
				view["MainTexture"] = "*INVALID POLY PLEASE DELETE*";
			}
			else
			{
				view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("MainTexture"));
				view["MainTexture"] = MainTexture;

				view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("GpLayer"));
				view["GpLayer"] = GpLayer;

				view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("LockStatus"));
				view["LockStatus"] = LockStatus;

				// the outline story
				string propertyName = "GPOutlineTexture";
				view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
				view[propertyName] = OutLineTexture;

				propertyName = "GPOutlineWidth";
				view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
				view[propertyName] = OutLineWidth;
			}
		}

		public override string Code(FileType fileType)
		{
			if (skipCompile)
				return string.Empty;

			return string.Empty;
		}

		public override string DisplayText(PrintTextType textType)
		{
			return "No useful information to display here for this object";
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Create payload: ID, "0", layer, count, then "latitude|longitude" in radians per vertex;
		/// three vertices give seven entries.
		/// </summary>
		public DataObject SerializeForGpCreate()
		{
			List<string> allData = new List<string>();
			allData.Add(instanceID.ToString());
			allData.Add("0");
			allData.Add(GpLayer.ToString());
			allData.Add(items.Count.ToString());
			foreach (Vertex vertex in items)
			{
				allData.Add(vertex.Position.Latitude.Radians + "|" + vertex.Position.Longitude.Radians);
			}
			return new DataObject(allData.ToArray());
		}

		public DataObject SerializeForGpEdit()
		{
			List<string> allData = new List<string>();
			allData.Add(instanceID.ToString());
			allData.Add("0");
			allData.Add(GpLayer.ToString());
			allData.Add(items.Count.ToString());
			foreach (Vertex vertex in items)
			{
				allData.Add(vertex.Position.Latitude.Radians + "|" + vertex.Position.Longitude.Radians);
			}
			// Stored data from slot 3 on follows the vertices.
			allData.AddRange(GpPrivateData);

			return new DataObject(allData.ToArray());
		}

		public DataObject SerializeForGpUpdate()
		{
			List<string> allData = new List<string>();

			allData.Add(instanceID.ToString());
			// Only this entry separates the update payload from the edit one.
			allData.Add("-1");
			allData.Add(GpLayer.ToString());
			allData.Add(items.Count.ToString());
			foreach (Vertex vertex in items)
			{
				allData.Add(vertex.Position.Latitude.Radians + "|" + vertex.Position.Longitude.Radians);
			}
			allData.AddRange(GpPrivateData);

			return new DataObject(allData.ToArray());
		}

		public void DeSerializeFromGpEditor(DataObject data)
		{
			string[] allData = data.GetData(typeof(string[])) as string[];
			if (allData != null)
			{
				// Stored as received, with no field parsed.
				gpAllData = allData;
			}
		}

		public void DeSerializeFromImport(DataObject data)
		{
			string[] allData = data.GetData(typeof(string[])) as string[];
			if (allData != null)
			{
				List<string> keptData = new List<string>();
				keptData.AddRange(FSUtil.SubArray(allData, 0, 2));
				// Example: a count of "4" at index 3 makes startIndex 8, so the count and the four
				// vertex strings at indices 3 to 7 are dropped.
				int startIndex = 4 + int.Parse(allData[3]);
				int endIndex = allData.Length - 1;
				keptData.AddRange(FSUtil.SubArray(allData, startIndex, endIndex));
				gpAllData = keptData.ToArray();
			}
		}

		public bool CheckIfOnAirportObjects()
		{
			// just return if we are doing things with FSX....
			if (FSEnvironment.TargetVersion == FSVersion.P33 || FSEnvironment.TargetVersion == FSVersion.P34 || FSEnvironment.TargetVersion == FSVersion.P35)
			{
				List<FSPoint> points = new List<FSPoint>();
				foreach (SceneryBase v in Items)
				{
					points.Add(v.Position);
				}

				return FSMath.CustomObjectIsOnAirportObject(points);
			}
			return false;
		}

		public override bool InsideBox(FSRectangle box)
		{
			// Stops at the first vertex outside the box; an empty polygon counts as inside.
			foreach (SceneryBase vertex in items)
			{
				if (FSMath.PointInsideFSRectangle(vertex.Position, box) == false)
					return false;
			}
			return true;
		}
		#endregion

		#region Properties
		#region SceneryElement Specific Props
		public string MainTexture
		{
			get
			{
				try
				{
					// Index errors and null data are caught and give an empty string.
					return gpAllData[5];
				}
				catch (System.Exception)
				{
					return string.Empty;
				}
			}
		}

		public string OutLineTexture
		{
			get
			{
				try
				{
					return gpAllData[8];
				}
				catch (System.Exception)
				{
					return string.Empty;
				}
			}
		}

		public float OutLineWidth
		{
			get
			{
				try
				{
					// Gives 0 if slot 7 is absent or not a number in the current culture.
					return float.Parse(gpAllData[7]);
				}
				catch (System.Exception)
				{
					return 0.0f;
				}
			}
		}

		public string[] GpAllData
		{
			get { return gpAllData; }
			private set { gpAllData = value; }
		}

		public string[] GpPrivateData
		{
			// Length is read before the call, so null data throws NullReferenceException here.
			get { return FSUtil.SubArray(gpAllData, 3, gpAllData.Length - 1); }
		}

		public string[] GpConfirmEditData
		{
			get
			{
				List<string> confirmData = new List<string>();
				confirmData.Add(GpPrivateData[0]);
				confirmData.Add(InstanceID);

				// The cached result is reused until Do, Undo or Redo clears IsClean.
				if (!IsClean)
				{
					OnAirportObjects = CheckIfOnAirportObjects();
					IsClean = true;
				}

				// Temporary value for the copy below: "0" when on airport objects, "2" otherwise.
				gpAllData[4] = (OnAirportObjects ? "0" : "2");

				confirmData.AddRange(FSUtil.SubArray(gpAllData, 4, gpAllData.Length - 1));
				gpAllData[4] = "0"; // reset it so its on land by default.
				return confirmData.ToArray();
			}
		}

		public int GpLayer
		{
			get
			{
				try
				{
					// Falls back to 24 when the slot is missing, null or not an integer.
					return int.Parse(gpAllData[6]);
				}
				catch (System.Exception)
				{
					return 24;
				}
			}
			set
			{
				// Writes the live array in place with invariant digits; throws on null data.
				gpAllData[6] = value.ToString(CultureInfo.InvariantCulture);
			}
		}

		public bool IsValid
		{
			get
			{
				return gpAllData != null;
			}
		}

		[ProtoBuf.ProtoMember(2)]
		public bool IsClean { get; set; }
		[ProtoBuf.ProtoMember(3)]
		public bool OnAirportObjects { get; set; }
		#endregion
		#endregion
	}
}
