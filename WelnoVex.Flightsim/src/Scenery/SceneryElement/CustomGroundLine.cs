/*
 * Keeps a custom ground line as a list of child vertices plus a string array of editor data, and
 * turns both into DataObject payloads for create, edit and update requests and back again.
 * DeSerializeFromGpEditor or DeSerializeFromImport fills gpAllData, and properties such as
 * MainTexture, GpLayer and the outline values read fixed slots of that array. Do, Undo and Redo
 * keep two stacks of whole-instance snapshots, stepping each vertex first so vertex positions move
 * in step with the line's own data. GpConfirmEditData caches the airport check until an edit marks
 * the object dirty.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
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
	public class CustomGroundLine : SceneryBase, ICustomGroundObject
	{
		#region Variables
		/// <summary>
		/// Snapshot slot used by SaveState and RestoreState; it holds a separate instance that is
		/// pushed to or popped from the undo and redo stacks, never the live object.
		/// </summary>
		private CustomGroundLine currentState;

		[ProtoBuf.ProtoMember(1)]
		private float mainLineWidth;
		[ProtoBuf.ProtoMember(2)]
		private string[] gpAllData;
		#endregion

		#region Constructor
		public CustomGroundLine()
		{
			constructor(string.Empty);
		}

		private void constructor(string objectName)
		{
			type = SceneryObjectType.CustomGroundLine;
			// An empty name falls back to the type's name.
			name = objectName != string.Empty ? objectName : type.ToString();
			compiler = FSCompiler.BglC_9;

			SetupViews();
		}
		#endregion

		#region Public Methods (SceneryBase Overrides)
		public override void Do(bool cascade)
		{
			// Each vertex records its own undo step first, since the line's snapshot holds
			// references to the vertices and not their positions.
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

			// Marks the cached airport check stale so the next GpConfirmEditData recomputes it.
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
				// The current values go onto the redo stack before the older snapshot replaces
				// them, so a later Redo can return here.
				SaveState();

				redoStack.Push(currentState);

				currentState = (CustomGroundLine)undoStack.Pop();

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

				// The current values go onto the undo stack so Undo can come back to them.
				undoStack.Push(currentState);

				currentState = (CustomGroundLine)redoStack.Pop();

				RestoreState();

				IsClean = false;
			}
		}

		public override void SaveState()
		{
			currentState = new CustomGroundLine();
			// Copies the array rather than sharing the reference, so later writes into gpAllData,
			// such as the GpLayer setter, do not show in saved states.
			currentState.GpAllData = this.gpAllData == null ? null : (string[])this.gpAllData.Clone();
			currentState.MainLineWidth = this.mainLineWidth;

			// The same vertex objects are added, not copies; their positions are restored by their
			// own Undo and Redo.
			foreach (SceneryBase obj in Items)
			{
				currentState.Items.Add(obj);
			}
		}

		public override void RestoreState()
		{
			// Adopts the snapshot's array as the live data.
			gpAllData = currentState.GpAllData;
			mainLineWidth = currentState.MainLineWidth;
			items.Clear();
			foreach (SceneryBase vertex in currentState.Items)
			{
				items.Add(vertex);
			}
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
			// With no editor data only one row is shown, carrying a marker text in place of the
			// texture.
			if (!IsValid)
			{
				view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("MainTexture"));
				view["MainTexture"] = "*INVALID LINE PLEASE DELETE*";
			}
			else
			{
				view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("MainTexture"));
				view["MainTexture"] = MainTexture;

				view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("TextureType"));
				// TextureType is read only in this valid branch because, unlike the other slot
				// readers, it does not catch a missing slot.
				view["TextureType"] = TextureType;

				view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Width"));
				view["Width"] = mainLineWidth;

				view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("GpLayer"));
				view["GpLayer"] = GpLayer;

				view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("LockStatus"));
				view["LockStatus"] = LockStatus;

				// the outline story
				string propertyName = "GPOutlineTexture";
				view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
				view[propertyName] = BackingOutlineTexture;

				propertyName = "GPOutlineWidth";
				view.AddProperty(FSPropertySpecDictionary.GetPropertySpec(propertyName));
				view[propertyName] = BackingOutlineWidth;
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
		/// Builds the create request: instance ID, "1", layer, vertex count, then one
		/// "latitude|longitude" string in radians per vertex. Example: two vertices give six
		/// strings, the fourth being "2".
		/// </summary>
		public DataObject SerializeForGpCreate()
		{
			List<string> allData = new List<string>();
			allData.Add(instanceID.ToString());
			allData.Add("1");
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
			allData.Add("1");
			allData.Add(GpLayer.ToString());
			allData.Add(items.Count.ToString());
			foreach (Vertex vertex in items)
			{
				allData.Add(vertex.Position.Latitude.Radians + "|" + vertex.Position.Longitude.Radians);
			}
			// Appends everything stored from slot 3 onward after the vertex strings.
			allData.AddRange(GpPrivateData);

			return new DataObject(allData.ToArray());
		}

		public DataObject SerializeForGpUpdate()
		{
			List<string> allData = new List<string>();

			allData.Add(instanceID.ToString());
			// Differs from the edit payload only in this second entry.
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
			// A payload without a string array leaves the line unchanged.
			string[] allData = data.GetData(typeof(string[])) as string[];
			if (allData == null)
				return;

			GpAllData = allData;

			// float.Parse uses the current culture and throws if slot 1 is missing or not a
			// number.
			mainLineWidth = float.Parse(gpAllData[1]);
		}

		public void DeSerializeFromImport(DataObject data)
		{
			string[] allData = data.GetData(typeof(string[])) as string[];
			if (allData != null)
			{
				List<string> keptData = new List<string>();
				keptData.AddRange(FSUtil.SubArray(allData, 0, 2));
				// Skips the vertex count and the vertex strings after it. Example: a count of 3 at
				// index 3 gives startIndex 7, so indices 3 to 6 are dropped and everything from 7
				// to the end follows the leading entries.
				int startIndex = 4 + int.Parse(allData[3]);
				int endIndex = allData.Length - 1;
				keptData.AddRange(FSUtil.SubArray(allData, startIndex, endIndex));
				GpAllData = keptData.ToArray();

				mainLineWidth = float.Parse(gpAllData[1]);
			}
		}

		public override bool InsideBox(FSRectangle box)
		{
			// All returns true for a line with no vertices.
			return items.All(vertex => FSMath.PointInsideFSRectangle(vertex.Position, box));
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
		#endregion

		#region Properties

		#region Custom SceneryElement Specific properties
		public float MainLineWidth
		{
			get { return mainLineWidth; }
			set { mainLineWidth = value; }
		}

		public string MainTexture
		{
			get
			{
				try
				{
					// A short or null array yields an empty string instead of an exception.
					return gpAllData[5];
				}
				catch (System.Exception)
				{
					return string.Empty;
				}
			}
		}

		public string BackingOutlineTexture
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

		public float BackingOutlineWidth
		{
			get
			{
				try
				{
					// A parse failure, a short array or null data all give 0.
					return float.Parse(gpAllData[7]);
				}
				catch (System.Exception)
				{
					return 0.0f;
				}
			}
		}

		public string TextureType
		{
			get
			{
				return gpAllData[9];
			}
		}

		public string[] GpAllData
		{
			get { return gpAllData; }
			private set { gpAllData = value; }
		}

		public string[] GpPrivateData
		{
			// Length is read before the call, so null data throws NullReferenceException; check
			// IsValid first.
			get { return FSUtil.SubArray(gpAllData, 3, gpAllData.Length - 1); }
		}

		public string[] GpConfirmEditData
		{
			get
			{
				List<string> confirmData = new List<string>();
				// First entry is slot 3 of the stored data, followed by the instance ID.
				confirmData.Add(GpPrivateData[0]);
				confirmData.Add(InstanceID);

				// The airport check runs only after Do, Undo or Redo cleared IsClean, then is
				// cached until the next edit.
				if (!IsClean)
				{
					OnAirportObjects = CheckIfOnAirportObjects();
					IsClean = true;
				}

				// Slot 4 is set only for the copy taken on the next line: "3" when the line is off
				// airport objects, "1" when on.
				gpAllData[4] = (OnAirportObjects ? "1" : "3");

				confirmData.AddRange(FSUtil.SubArray(gpAllData, 4, gpAllData.Length - 1));
				gpAllData[4] = "1"; // reset it so its on land by default.
				return confirmData.ToArray();
			}
		}

		public int GpLayer
		{
			get
			{
				try
				{
					// Any parse failure or missing slot gives 24.
					return int.Parse(gpAllData[6]);
				}
				catch (System.Exception)
				{
					return 24;
				}
			}
			set
			{
				// Writes into the live array in place using invariant digits; a null array throws
				// here.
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

		[ProtoBuf.ProtoMember(3)]
		public bool IsClean { get; set; }
		[ProtoBuf.ProtoMember(4)]
		public bool OnAirportObjects { get; set; }
		#endregion
		#endregion
	}
}
