using System;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Enumerations;
using ProtoBuf;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
	[Serializable, ProtoContract]
    public sealed class Vertex : SceneryBase
	{
		#region private fields
		[ProtoMember(1)]
		private FSDimension biasX;
		[ProtoMember(2)]
		private FSDimension biasZ;
		[ProtoMember(3)]
		private int index;
		[ProtoMember(4)]
		private bool useBias;
		/// <summary>
		/// Serialized as protobuf member 5, so the last snapshot is stored along with the vertex.
		/// </summary>
		[ProtoMember(5)]
		private Vertex currentState;
		#endregion
		#region methods and operators
		#region undo/redo methods and operators
		/// <summary>
		/// Children are cascaded with true whatever the argument is. The new snapshot goes onto the
		/// undo stack and the redo history is cleared.
		/// </summary>
		public override void Do(bool cascade)
		{
			foreach(SceneryBase item in items)
				item.Do(true);
			SaveState();
			undoStack.Push(currentState);
			redoStack.Clear();
		}

		/// <summary>
		/// Nothing happens on an empty undo stack. Otherwise the present values go to redo and the
		/// top undo snapshot is restored, and Redo below works the same way in reverse.
		/// </summary>
		public override void Undo(bool cascade)
		{
			if(undoStack.Count <= 0) return;
			foreach(SceneryBase item in items)
				item.Undo(true);
			SaveState();
			redoStack.Push(currentState);
			currentState = (Vertex)undoStack.Pop();
			RestoreState();
		}

		public override void Redo(bool cascade)
		{
			if(redoStack.Count <= 0) return;
			foreach(SceneryBase item in items)
				item.Redo(true);
			SaveState();
			undoStack.Push(currentState);
			currentState = (Vertex)redoStack.Pop();
			RestoreState();
		}

		/// <summary>
		/// Copies only altitude, latitude and longitude plus the base items. Bias values, index and
		/// useBias are not in the snapshot, so undo and redo leave them as they are.
		/// </summary>
		public override void SaveState()
		{
			currentState = new Vertex();
			currentState.w.Meters = this.w.Meters;
			currentState.latitude.Decimal = this.latitude.Decimal;
			currentState.longitude.Decimal = this.longitude.Decimal;
			SaveCommonItems(currentState);
		}

		public override void RestoreState()
		{
			this.w.Meters = currentState.w.Meters;
			this.latitude.Decimal = currentState.latitude.Decimal;
			this.longitude.Decimal = currentState.longitude.Decimal;
			RestoreCommonItems(currentState);
		}
		#endregion

		#region constructors
		public Vertex(string objectName, byte[] rawData,
					 int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;
			constructor(objectName);
			if (rawData.Length <= 1) return;
			Decompile(rawData);
		}

		public Vertex()
		{
			constructor(string.Empty);
		}

		private void constructor(string objectName)
		{
			type = SceneryObjectType.Vertex;
			Constructor(objectName);
			compiler = FSCompiler.BGLComp;
		}
		#endregion
		#region overrides
	  public override string Code(FileType fileType)
      {
			if (skipCompile) return String.Empty;
			XmlCode code = new XmlCode(false);

			code.OpenElement("Vertex");
			// Lat/lon mode writes decimal degrees, and bias mode writes both biases in their own
			// format. In both modes the second attribute also closes the element.
			if (!useBias)
			{
				code.Attribute("lat", latitude.Decimal, false);
				code.CloseElement("lon", longitude.Decimal);
			}
			else
			{
				code.Attribute("biasX", biasX.Value, biasX.Format, false);
				code.CloseElement("biasZ", biasZ.Value, biasZ.Format);
			}
			return code.Output;
        }

        public override void Decompile(byte[] rawData)
        {
            base.Decompile(rawData);
			if (!useBias)
			{
				// Longitude comes first (bytes 0 to 3) and latitude second (bytes 4 to 7), each a
				// 32-bit packed value. Bias mode reads two floats in meters from the same offsets.
				longitude.Bgl = BitConverter.ToInt32(rawData, 0);
				latitude.Bgl = BitConverter.ToInt32(rawData, 4);
				AddBglProperty("longitude", 0, Enumerations.DataType.DWord, longitude.DDM);
				AddBglProperty("latitude", 4, Enumerations.DataType.DWord, latitude.DDM);
			}
			else
			{
				biasX.Meters = BitConverter.ToSingle(rawData, 0);
				biasZ.Meters = BitConverter.ToSingle(rawData, 4);
				AddBglProperty("biasX", 0, Enumerations.DataType.DWord, Math.Round(biasX.Meters, 2).ToString());
				AddBglProperty("biasZ", 4, Enumerations.DataType.DWord, Math.Round(biasZ.Meters, 2).ToString());
			}
        }

        #endregion
		#endregion

		#region properties
		public int Index
		{
			get
			{
				return index;
			}

			set
			{
				index = value;
			}
		}

		public bool UseBias
		{
			get
			{
				return useBias;
			}

			set
			{
				useBias = value;
			}
		}

		public string Latitude
		{
			get
			{
				return latitude.Value;
			}

			set
			{
				latitude.Value = value;
			}
		}

		public string Longitude
		{
			get
			{
				return longitude.Value;
			}

			set
			{
				longitude.Value = value;
			}
		}

		public double BiasX
		{
			get
			{
				return biasX.Value;
			}

			set
			{
				biasX.Value = value;
			}
		}

		public double BiasZ
		{
			get
			{
				return biasZ.Value;
			}

			set
			{
				biasZ.Value = value;
			}
		}

		public double Altitude
		{
			get
			{
				return w.Value;
			}

			set
			{
				w.Value = value;
			}
		}
		#endregion
	}
}
