/*
 * Holds data record types for simulator scenery and airport data. Several of them are built from
 * delimited text lines, and some can write that text back out. FSRegionIDRecord and
 * FSStockFileChecksumRecord carry protobuf field numbers for binary storage.
 * FSSceneryInformationRecord joins a scenery file with its area settings and sorts by layer and
 * name. FSSignData cuts a symbol out of a larger bitmap.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using apocryph.BitmapManip;
using ProtoBuf;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.Scanners;
using StringBuilder = System.Text.StringBuilder;

namespace WelnoVex.Flightsim.Types
{
    [ProtoContract]
    public class FSRegionIDRecord
    {
        public FSRegionIDRecord()
        {
        }

        /// <summary>
        /// Expects "ident|latitude|longitude". The coordinates are parsed with the invariant
        /// culture, so "51.5" reads the same on any system locale.
        /// </summary>
        public FSRegionIDRecord(string data)
        {
            string[] dataArray = data.Split('|');

            Ident = Gibraltar.StringReference.GetReference(dataArray[0]);
            Latitude = double.Parse(dataArray[1], CultureInfo.InvariantCulture);
            Longitude = double.Parse(dataArray[2], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The protobuf member numbers identify fields in stored data and must stay unchanged for
        /// existing data to load.
        /// </summary>
        [ProtoMember(1)]
        public string Ident { get; private set; }

        [ProtoMember(2)]
        public double Latitude { get; private set; }

        [ProtoMember(3)]
        public double Longitude { get; private set; }

        /// <summary>
        /// Each call returns a new point. The nested initializers set Decimal on the Latitude and
        /// Longitude objects that FSPoint already holds, rather than replacing them.
        /// </summary>
        public FSPoint Position
        {
            get
            {
                return new FSPoint()
                {
                    Latitude =
                    {
                        Decimal = Latitude
                    },
                    Longitude =
                    {
                        Decimal = Longitude
                    }
                };
            }
        }
    }

    /// <summary>
    /// Holds a left, centre and right X position sharing one Y value.
    /// </summary>
    public class FSRunwayPoint
    {
        public FSRunwayPoint(float leftX, float centerX, float rightX, float y)
        {
            LeftX = leftX;
            CenterX = centerX;
            RightX = rightX;
            Y = y;
        }

        public FSRunwayPoint()
        {
        }

        public float CenterX { get; set; }
        public float LeftX { get; set; }
        public float RightX { get; set; }
        public float Y { get; set; }
    }

    /// <summary>
    /// The parameterless constructor leaves the file and area unset. All the derived properties
    /// therefore rely on the two-argument constructor.
    /// </summary>
    public class FSSceneryInformationRecord : IComparable<FSSceneryInformationRecord>
    {
        private FileInfo fileData;
        private SceneryAreaRecord sceneryArea;

        public FSSceneryInformationRecord()
        {
        }

        public FSSceneryInformationRecord(FileInfo pfileData, SceneryAreaRecord pSceneryArea)
        {
            fileData = pfileData;
            sceneryArea = pSceneryArea;
        }

        /// <summary>
        /// The operands are reversed, so sorting puts higher keys, and thus higher layers, first.
        /// </summary>
        public int CompareTo(FSSceneryInformationRecord other)
        {
            return other.Key.CompareTo(Key);
        }

        public string Key
        {
            get
            {
                // The layer is zero-padded to four digits, so numeric order matches text order.
                // For example, layer 12 and "AP.bgl" give "0012AP.bgl".
                return sceneryArea.Layer.ToString("0000") + fileData.Name;
            }
        }

        public bool LayerIsActive
        {
            get
            {
                return sceneryArea.Active;
            }
        }

        public int Layer
        {
            get
            {
                return sceneryArea.Layer;
            }
        }

        public string FullPath
        {
            get
            {
                return fileData.FullName;
            }
        }

        public string Folder
        {
            get
            {
                return fileData.DirectoryName;
            }
        }

        public string Filename
        {
            get
            {
                return fileData.Name;
            }
        }

        public string Extension
        {
            get
            {
                // Returns the extension lower-cased with its leading dot, for example ".bgl".
                return Path.GetExtension(FullPath).ToLower();
            }
        }

        public bool Enabled { get; set; }
        public bool IsStock { get; set; }
        public bool ContainsAirport { get; set; }
        public bool ContainsSceneryObject { get; set; }
        public bool ContainsExclusionRectangle { get; set; }
        public bool IncludeInLoadAll { get; set; }
    }

    public class FSShapeRecord
    {
        private string tagName;
        private string thumbFile;
        private string type;
        private string typeCodeName;

        public FSShapeRecord()
        {
        }

        public FSShapeRecord(string data)
        {
            Deserialize(data);
        }

        /// <summary>
        /// Expects "type|tag|guid|typecode" with an optional fifth thumbnail field. The thumbnail
        /// is read only when exactly five fields are present. The GUID text passes through
        /// ConvertOldGuid2New before parsing.
        /// </summary>
        public void Deserialize(string data)
        {

            string[] tokens = data.Split('|');
            Type = Gibraltar.StringReference.GetReference(tokens[0]);
            TagName = Gibraltar.StringReference.GetReference(tokens[1]);
            GUID = new Guid(FSConvert.ConvertOldGuid2New(tokens[2]));
            TypeCodeName = tokens[3];
            ThumbFile = tokens.Length == 5 ? Gibraltar.StringReference.GetReference(tokens[4]) : string.Empty;
        }

        /// <summary>
        /// Always writes five fields with the GUID in its default hyphenated form. An empty
        /// thumbnail therefore leaves a trailing "|", which Deserialize still reads as five fields.
        /// </summary>
        public string Serialize()
        {
            string[] s = 
            {
                Type, TagName, GUID.ToString(), TypeCodeName, ThumbFile
            };
            return string.Join("|", s);
            
        }

        public string Type
        {
            get { return type; }
            set { type = Gibraltar.StringReference.GetReference(value); }
        }

        public string TagName
        {
            get { return tagName; }
            set { tagName = Gibraltar.StringReference.GetReference(value); }
        }

        public Guid GUID { get; set; }

        public string TypeCodeName
        {
            get { return typeCodeName; }
            set { typeCodeName = Gibraltar.StringReference.GetReference(value); }
        }

        public string ThumbFile
        {
            get { return thumbFile; }
            set { thumbFile = Gibraltar.StringReference.GetReference(value); }
        }
    }

    public class FSSignData
    {
        public FSSignData()
        {
        }

        /// <summary>
        /// Expects seven comma fields. The first two are joined into Ident, fields 2 to 5 are the
        /// crop x, y, width and height, and field 6 is the flip code. For example,
        /// "A,1,10,20,32,16,FX" gives Ident "A1" and a 32x16 crop at (10,20), mirrored left to
        /// right.
        /// </summary>
        public FSSignData(string data, Bitmap imageSource)
        {
            string[] dataArray = data.Split(',');

            Ident = dataArray[0] + dataArray[1];

            int x = int.Parse(dataArray[2]);
            int y = int.Parse(dataArray[3]);
            int width = int.Parse(dataArray[4]);
            int height = int.Parse(dataArray[5]);

            Rectangle cropArea = new Rectangle(x, y, width, height);

            Symbol = BitmapManipulator.CropBitmap(imageSource, cropArea);

            string flipFlop = dataArray[6];

            switch (flipFlop)
            {
                case "FX":
                    Symbol.RotateFlip(RotateFlipType.RotateNoneFlipX);
                    break;
                case "FY":
                    // Rotating 180 degrees and then flipping on X amounts to a vertical mirror.
                    // FXY's plain 180-degree rotation mirrors both axes, and any other code leaves
                    // the crop unchanged.
                    Symbol.RotateFlip(RotateFlipType.Rotate180FlipX);
                    break;
                case "FXY":
                    Symbol.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    break;
            }
        }

        public Bitmap Symbol { get; private set; }

        public string Ident { get; private set; }
    }

    [Serializable]
    [ProtoContract]
    public class FSStockFileChecksumRecord
    {
        public FSStockFileChecksumRecord()
        {
        }

        [ProtoMember(1)]
        public string Checksum { get; set; }

        [ProtoMember(2)]
        public long Length { get; set; }

        [ProtoMember(3)]
        public string Name { get; set; }

        [ProtoMember(4)]
        public string Folder { get; set; }

        [ProtoMember(5)]
        public DateTime CreationDate { get; set; }

        [ProtoMember(6)]
        public string ShortFolder { get; set; }

        /// <summary>
        /// Matched has no protobuf member number, so it is not written to protobuf data.
        /// </summary>
        public bool Matched { get; set; }
    }

    public class FSStockFileFolderRecord
    {
        public FSStockFileFolderRecord()
        {
        }

        /// <summary>
        /// Reads "folder,filename", the same layout SerializeToString writes, so a comma inside
        /// either value would split it wrongly.
        /// </summary>
        public FSStockFileFolderRecord(string data)
        {
            string[] dataArray = data.Split(',');

            Folder = dataArray[0];
            Filename = dataArray[1];
        }

        public string SerializeToString()
        {
            return Folder + "," + Filename;
        }

        public string Filename { get; set; }

        public string Folder { get; set; }

        public string FullPath
        {
            get
            {
                // For Folder "World" and Filename "x.bgl", this gives
                // <FSPath>\Scenery\World\scenery\x.bgl.
                return Path.Combine(FSEnvironment.FSPath, "Scenery\\" + Folder + "\\scenery\\" + Filename);
            }
        }
    }
}
