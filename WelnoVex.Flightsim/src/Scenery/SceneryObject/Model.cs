using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using ASToFra.ObjectEditor;
using ASToFra.ObjectModel3D;
using ASToFra.ObjectReader;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.IssueHandling.Validators;
using WelnoVex.Flightsim.Types;
using WelnoVex.General;
using WelnoVex.General.Messaging;
using System.ComponentModel;
using WelnoVex.Flightsim.Scenery.SceneryFile;



namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
	[Serializable]
	[ProtoBuf.ProtoContract]
	public class Model : SceneryBase 
	{
		[ProtoBuf.ProtoMember(1)] private float xMin;
		[ProtoBuf.ProtoMember(2)] private float zMin;
		[ProtoBuf.ProtoMember(3)] private float yMin;
		[ProtoBuf.ProtoMember(4)] private float xMax;
		[ProtoBuf.ProtoMember(5)] private float zMax;
		[ProtoBuf.ProtoMember(6)] private float yMax;
		[ProtoBuf.ProtoMember(7)] private string mdlType;
		[ProtoBuf.ProtoMember(8)] private float xSize;
		[ProtoBuf.ProtoMember(9)] private float ySize;
		[ProtoBuf.ProtoMember(10)] private float zSize;
		[ProtoBuf.ProtoMember(11)] private Guid guid;
        [ProtoBuf.ProtoMember(12)] private string sourceFile;
        [ProtoBuf.ProtoMember(13)] private int fileOffset;
		private bool modelFileFound;
		private int textPointer;
		private string makeMDLVersion;
		private int pointer;
		private string mMdlType;
		private int riffPointer;
		private int bboxPointer;
		private int mdlgPointer;
		private int mdlhPointer;
		private int isftPointer;
		private int namePointer;

        public Model(string objectName, byte[] rawData, int pOffset, SceneryBase pParent)
		{
			parent = pParent;
			offset = pOffset;
			Constructor(objectName, rawData);
		}

		public Model()
		{
			// An empty array skips decoding, so the default object has no type, guid or bounds.
			Constructor(string.Empty, new byte[0]);
		}

		private void Constructor(string objectName, byte[] rawData)
		{
			type = SceneryObjectType.ModelData;
			// An empty name falls back to the type name. For FSX types, decoding then overwrites
			// it with the name stored in the file.
			Name = objectName != string.Empty ? objectName : type.ToString();
			compiler = FSCompiler.BGLComp;

			// Decoding only runs for data longer than one byte. Shorter input leaves every decoded
			// field at its default.
			if (rawData.Length > 1)
			{
				Decompile(rawData);
			}
		}

        public override void GenerateView(string viewName)
        {
            switch (viewName.ToUpper())
            {
                case "LISTER":
                    GenerateListerView();
                    break;
            }
        }

        private void GenerateListerView()
        {
            Types.FSPropertiesView view = base.GetView("Lister");
            view.Properties.Clear();

            view.SceneryObject = this;
            view.Properties.Add(Helpers.FSPropertySpecDictionary.GetPropertySpec("Name"));
            view["Name"] = Name;
            view.Properties.Add(Helpers.FSPropertySpecDictionary.GetPropertySpec("Guid"));
            view["Guid"] = Guid;
            view.Properties.Add(Helpers.FSPropertySpecDictionary.GetPropertySpec("Filename"));
            view["Filename"] = SourceFile;
            view.Properties.Add(Helpers.FSPropertySpecDictionary.GetPropertySpec("CompilerVersion"));
            view["CompilerVersion"] = CompilerVersion();
            view.Properties.Add(Helpers.FSPropertySpecDictionary.GetPropertySpec("ModelFileFoundYN"));
            view["ModelFileFoundYN"] = ModelFileFound.YesNo();
            view.Properties.Add(Helpers.FSPropertySpecDictionary.GetPropertySpec("Comment"));
            view["Comment"] = Comment;
        }

        /// <summary>
        /// Code generation method
        /// </summary>
        /// <param name="fileType">FileType to be returned.  Can be either bgl or xml</param>
        /// <returns>String of compiled object (xml or bgl depending on request) </returns>
        public override string Code(FileType fileType)
        {
            // A skipped object contributes nothing to the generated XML.
            if (skipCompile) return string.Empty;
            // inherit base code behaviour which is generally the XML tags of object.  Not required in this situation
            var  xml = new XmlCode(false);

            switch (FSEnvironment.TargetVersion)
            {
					// FS9 names the entry by the Fs9 form of the guid and writes only the bare
					// file name. Other targets write the full SourceFile path and use the model
					// name as a comment.
					case FSVersion.FS9:
                    // FS9 uses the model name and filename
                    var fi = new FileInfo(SourceFile);
                    xml.OpenElement("ModelData");
                    xml.Attribute("name", Guid.Fs9());
                    xml.Attribute("sourceFile", fi.Name);
                    xml.CloseElement("fileOffset", fileOffset);
                 break;
                default:
                    xml.Comment("Model Name: " + base.Name);
                    xml.OpenElement("ModelData");
                    xml.Attribute("sourceFile", SourceFile);
                    xml.CloseElement("fileOffset", fileOffset);
                    break;
            }

            return xml.Output;
        }

		/// <summary>
		/// Determine where the object will appear in the project tree view
		/// </summary>
		/// <returns>Bool which determines whether object should appear in the project tree view</returns>
		public override bool ShowInProjectTree()
		{
			return false;
		}

		/// <summary>
		/// Returns the compiler version on which this model is based
		/// </summary>
		/// <returns>string</returns>
		public string CompilerVersion()
		{
			return mdlType;
		}

        /// <summary>
        /// serializes a list item for writing to a file or display in the ADM model list in BGLResource
        /// </summary>
        /// <param name="fileInfo">contains path and filename of the bgl file which contains this model</param>
        /// <returns></returns>
        public string Serialize(FileInfo fileInfo)
		{
			// Twelve pipe-separated fields. Sizes and bounds use the invariant culture so the
			// decimal separator is always '.', for example 41.177. The order matters: Y comes
			// before X, and min and max are written as y then x.
			var strElements = new string[12];

			strElements[0] = guid.ToString();
			strElements[1] = Name;
			strElements[2] = "Stock";
			strElements[3] = fileInfo.Name;
			strElements[4] = string.Empty;
			strElements[5] = "0";
			// Y is written first, then X, so the order is length followed by width.
			strElements[6] = Y.ToString("#####0.000", CultureInfo.InvariantCulture);
			strElements[7] = X.ToString("#####0.000", CultureInfo.InvariantCulture);
			strElements[8] = yMin.ToString("#####0.000", CultureInfo.InvariantCulture);
			strElements[9] = xMin.ToString("#####0.000", CultureInfo.InvariantCulture);
			strElements[10] = yMax.ToString("#####0.000", CultureInfo.InvariantCulture);
			strElements[11] = xMax.ToString("#####0.000", CultureInfo.InvariantCulture);
			return string.Join("|", strElements);
		}

		public void DeSerialize(string input)
		{}

		/// <summary>
		/// Reload the source file
		/// </summary>
		/// <returns>MessageArgs object</returns>
		public MessageArgs ReLoad()
		{
			// Checked first so a missing file gives a specific error instead of the generic read
			// failure below.
			if (!SourceFileFound)
			{
				return new MessageArgs {Message = "Could not find source file", Status = MessageType.Error};
			}

			try
			{
				var data = File.ReadAllBytes(sourceFile);
				Decompile(data);
			}
			catch (Exception)
			{
				return new MessageArgs { Message = "ADE could not read this file.  Please check if you made any change to it.", Status = MessageType.Error };
			}

			return new MessageArgs { Message = "OK", Status = MessageType.Success };
		}

		public override void Decompile(byte[] rawData)
		{
			try
			{
				GetSections(rawData); // loader is different to FS7 and FS8 compilers - find the various sections to get the file details we need		
				// The 4 bytes after the first 4-byte tag hold the model type code. The offset is
				// fixed and does not depend on GetSections finding anything.
				pointer = riffPointer + 4;
				mMdlType = Helpers.FSConvert.Bytes2String(rawData, pointer, 4); // determine the compiler version

				// The type decides which sections are read. The FS9 path never reads a guid or a
				// name, so both keep their previous values. The STMS path reads nothing, so
				// mdlType and the box fields are not updated.
				switch (mMdlType)
				{
					case "MDL9":
						mdlType = "FS9";
						ReadMDLH(rawData);
						ReadBBOX(rawData);
						break;
					case "MDLX":
					case "PV20":
					case "PV44":
                        mdlType = "FSX";
                        ReadNameX(rawData);
						ReadBBOX(rawData);
						ReadMDLG(rawData);
                        break;
					case "STMS":
						break;
                    default:
                        // Unknown types and every other read error inside the try only raise a
                        // message box. RawData is still replaced afterwards, so a failed decode
                        // leaves the new bytes paired with the old field values.
                        throw new Exception("Invalid Mdl Type: " + mMdlType);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}

			// Set after decoding so that GetTriangles and GetObjectModel work on the bytes this
			// object was last decoded from.
			RawData = rawData;
		}

		private void GetSectionsOld(byte[] data)
		{
			// need to convert from bytearray to string to use Instr and get the locations of some key strings - we convert this way because using Instr 
			// on the byte array returns unexpected results
			string hexText = BitConverter.ToString(GetShortBytes(data, 5000000));

			riffPointer = 4;

			// these calculations give the offset of the start of each block in the file.  The string is hex text so we have to divide by 3 to get the byte number (2 characters followed by a hyphen)
			isftPointer = Strings.InStr(hexText, "49-53-46-54-") / 3 + 4;
			bboxPointer = Strings.InStr(hexText, "42-42-4F-58-") / 3 + 4;
			mdlhPointer = Strings.InStr(hexText, "4D-44-4C-48-") / 3 + 4;
			mdlgPointer = Strings.InStr(hexText, "4D-44-4C-47-") / 3 + 4;
			textPointer = Strings.InStr(hexText, "54-45-58-54-") / 3 + 4;
			namePointer = Strings.InStr(hexText, "4D-44-4C-4E-") / 3 + 4;
        }

		private void GetSections(byte[] data)
		{
			riffPointer = 4;

            // these calculations give the offset of the start of each block in the file.  
			isftPointer = BytePatternAt(data, new [] { ((byte)73), ((byte)83), ((byte)70), ((byte)84) }) + 4;
            bboxPointer = BytePatternAt(data, new [] { ((byte)66), ((byte)66), ((byte)79), ((byte)88) }) + 4;
            mdlhPointer = BytePatternAt(data, new [] { ((byte)77), ((byte)68), ((byte)76), ((byte)72) }) + 4;
            mdlgPointer = BytePatternAt(data, new [] { ((byte)77), ((byte)68), ((byte)76), ((byte)71) }) + 4;
            textPointer = BytePatternAt(data, new [] { ((byte)84), ((byte)69), ((byte)88), ((byte)84) }) + 4;
            namePointer = BytePatternAt(data, new [] { ((byte)77), ((byte)68), ((byte)76), ((byte)78) }) + 4;
		}

        /// <summary>
        /// Returns the index of the first full match of pattern in src, or -1 when there is none or
        /// src is shorter than the pattern. Each candidate is checked from the last pattern byte
        /// back to the second, after the first byte has already matched.
        /// </summary>
        public static int BytePatternAt(byte[] src, byte[] pattern)
        {
            int maxpos = src.Length - pattern.Length + 1;
            for (int pos = 0; pos < maxpos; ++pos)
            {
                if (src[pos] != pattern[0]) continue;
                int i = pattern.Length-1;
                while (i >= 1 && src[pos + i] == pattern[i]) --i;
                if (i == 0) return pos;
            }
            return -1;
        }

		private byte[] GetShortBytes(byte[] data, int length)
		{
            return data;
		}

        public void GetTriangles(bool useReplace)
		{
            try
            {
                // user selected the option to retrieve triangles from model
                // note that we use the 'generated' model - there is something in the footprint generator which determines 
                // whether the triangle faces up and if it doesn't it deletes it from the list.  Not sure how it works and 
                // how to repair it yet though
                ObjectModel objectModel = GetObjectModel();
                if (objectModel == null) return;

                FootprintGenerator footprintGenerator = new FootprintGenerator();
                List<Triangle> triangles = footprintGenerator.GenerateFootprint(objectModel, 1);
                
                // An empty footprint at accuracy 1 is retried once at 0.1. If that is also empty,
                // an empty footprint is stored.
                if (triangles.Count == 0)
                {
                    // some model files returned no triangles with an accuracy setting of '1',
                    // so a smaller accuracy setting is applied and the footprint regenerated.
                    triangles = footprintGenerator.GenerateFootprint(objectModel, .1);
                }

                FSModelFootprint footprint = new FSModelFootprint(Guid, triangles);

                // Only useReplace overwrites an existing footprint for the same guid. Put is used
                // otherwise.
                if (useReplace)
                    ModelFootprintDatabaseManager.AddOrReplace(footprint);
                else
                    ModelFootprintDatabaseManager.Put(footprint);
            }
            catch (Exception ex)
            {
                // Any failure, including null RawData, ends in a message box. The length here
                // would itself throw if RawData were null.
                MessageBox.Show(ex.ToString() + ": " + RawData.Length.ToString());
            }
        }

        private ObjectModel GetObjectModel()
		{
            // The whole of RawData is handed to the reader as its length. The settings object is
            // built but never passed to the reader.
            Stream stream = new MemoryStream(RawData);
			var reader = new BinaryReader(stream);
			uint len = Convert.ToUInt32(RawData.Length);
			var mdlReader = new MDLReader();

			var settings = new ObjectReaderSettings { UseCondition = ConditionOption.UseValid };
            
			return mdlReader.ReadStream(reader, len);
		}

        public bool ObjectModelIsValid()
        {
            return GetObjectModel() != null;
        }

		private void ReadMDLH(byte[] rawData)
		{
			// Only moves the pointer past the header. Nothing from the header is stored.
			pointer = mdlhPointer + 16;
		}

		private void ReadMDLG(byte[] rawData)
		{
			// The guid bytes start 4 bytes after the post-tag pointer, which is 8 bytes past the
			// tag itself.
			guid = new Guid(ByteArray.Get(rawData, mdlgPointer + 4, 16));
		}

		private void ReadISFT(byte[] rawData)
		{
			pointer = isftPointer;

			// first 4 bytes is the length of the MakeMDL version
			int len = BitConverter.ToInt32(rawData, pointer);
			pointer += 4;

			// everything after this is the MakeMDL version.
			makeMDLVersion = Helpers.FSConvert.Bytes2String(rawData, pointer, len);
		}

		private void ReadBBOX(byte[] rawData)
		{
			// bounding box info is used to determine width, height and breadth.  Need to round these up as the numbers in the file are slighty out 
			// eg it says the width is 41.176548 but the actual width is 41.2, which is the width given by ModelChecker
			pointer = bboxPointer + 4;

			xMin = BitConverter.ToSingle(rawData, pointer);
			zMin = BitConverter.ToSingle(rawData, pointer + 4);
			yMin = BitConverter.ToSingle(rawData, pointer + 8);
			xMax = BitConverter.ToSingle(rawData, pointer + 12);
			zMax = BitConverter.ToSingle(rawData, pointer + 16);
			yMax = BitConverter.ToSingle(rawData, pointer + 20);
			// The sizes are stored as fields and are not recomputed. X, Y and Height can later be
			// set independently of the min and max values.
			xSize = xMax - xMin;
			zSize = zMax - zMin;
			ySize = yMax - yMin;
		}

		private void ReadNameX(byte[] rawData)
		{
			pointer = namePointer;

			// first 4 bytes is the length of the model name
			int len = BitConverter.ToInt32(rawData, pointer) - 1;
			pointer += 4;

			// everything after this is the model name.
			Name = Helpers.FSConvert.Bytes2String(rawData, pointer, len);
		}

		public override IObjectValidator Validator()
		{
			return new ModelValidator(this, type, SourceFile);
		}

		/// <summary>
		/// String corresponding to full path and file name to the model source model
		/// </summary>
		public string SourceFile
		{
			get { return sourceFile; }
			set { sourceFile = value; }
		}

		/// <summary>
		/// Reports on whether the source file was found during scan
		/// </summary>
		public bool SourceFileFound { get { return File.Exists(sourceFile); } }

		/// <summary>
		/// Offset within source file of model
		/// </summary>
		public int FileOffset
		{
			get { return fileOffset; }
			set { fileOffset = value; }
		}

		/// <summary>
		/// GUID of this model.  Is a property so that derived objects can override with method which checks GUID in tree
		/// </summary>
        [Category("Description")]
        [ReadOnly(true)]
        public Guid Guid
		{
			get { return guid; }
			set { guid = value; }
		}

		/// <summary>
		/// Width of model
		/// </summary>
        [Category("Dimensions")]
        public float X
		{
			get { return xSize; }
			set { xSize = value; }
		}

		/// <summary>
		/// Length of model
		/// </summary>
        [Category("Dimensions")]
        public float Y
		{
			get { return ySize; }
			set { ySize = value; }
		}

		/// <summary>
		/// Height of model
		/// </summary>
        [Category("Dimensions")]
        public float Height
		{
			get { return zSize; }
			set { zSize = value; }
		}

		public string ModelVersion
		{
			get { return mdlType; }
		}

		public float XMin { get { return xMin; } }

		public float YMin { get { return yMin; } }

		/// <summary>
		/// Reports if model file exists relative to the logical tree file root
		/// </summary>
		public bool ModelFileFound
		{
			get { return modelFileFound; }
			set { modelFileFound = value; }
		}
	}
}
