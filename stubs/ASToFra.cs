// Stand-in for ASToFra (an MDL model reader and footprint generator): a plain reader that keeps the
// model's bytes, and a footprint generator that returns the two triangles of the model's bounding
// rectangle, read from the model's BBOX section. A full MDL reader would outgrow all its callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using ASToFra.ObjectModel3D;

namespace ASToFra.ObjectReader
{
    /// <summary>
    /// How conditional parts of a model are read.
    /// </summary>
    public enum ConditionOption
    {
        /// <summary>Read the parts whose condition holds.</summary>
        UseValid
    }

    /// <summary>
    /// Options of a model reader.
    /// </summary>
    public class ObjectReaderSettings
    {
        /// <summary>How conditional parts are read.</summary>
        public ConditionOption UseCondition { get; set; }
    }

    /// <summary>
    /// Reads MDL model files (RIFF files).
    /// </summary>
    public class MDLReader
    {
        /// <summary>
        /// The model held in the next length bytes, or null when they are not a RIFF file.
        /// </summary>
        public ObjectModel ReadStream(BinaryReader reader, uint length)
        {
            byte[] data = reader.ReadBytes((int)length);
            if (data.Length < 12 || Encoding.ASCII.GetString(data, 0, 4) != "RIFF") return null;
            return new ObjectModel(data);
        }
    }
}

namespace ASToFra.ObjectModel3D
{
    /// <summary>
    /// A model as read from its file.
    /// </summary>
    public class ObjectModel
    {
        /// <summary>A model made of the file's bytes.</summary>
        public ObjectModel(byte[] data)
        {
            Data = data;
        }

        /// <summary>The model file's bytes.</summary>
        public byte[] Data { get; }
    }

    /// <summary>
    /// A triangle of a footprint, corners in model metres (x east, y north).
    /// </summary>
    [Serializable]
    public class Triangle
    {
        /// <summary>A triangle with the given corners.</summary>
        public Triangle(PointF a, PointF b, PointF c)
        {
            A = a;
            B = b;
            C = c;
        }

        /// <summary>First corner.</summary>
        public PointF A { get; }
        /// <summary>Second corner.</summary>
        public PointF B { get; }
        /// <summary>Third corner.</summary>
        public PointF C { get; }
    }
}

namespace ASToFra.ObjectEditor
{
    /// <summary>
    /// Makes a model's ground footprint.
    /// </summary>
    public class FootprintGenerator
    {
        /// <summary>
        /// The two triangles covering the model's bounding rectangle on the ground; none when the
        /// model has no BBOX section or the rectangle has no area. The rectangle needs no
        /// accuracy setting, so accuracy is not used.
        /// </summary>
        public List<Triangle> GenerateFootprint(ObjectModel model, double accuracy)
        {
            List<Triangle> triangles = new List<Triangle>();
            int box = Encoding.ASCII.GetString(model.Data).IndexOf("BBOX", StringComparison.Ordinal);
            if (box < 0 || box + 32 > model.Data.Length) return triangles;

            // After the tag and its size: minimum x, height, y, then maximum x, height, y.
            float xMin = BitConverter.ToSingle(model.Data, box + 8);
            float yMin = BitConverter.ToSingle(model.Data, box + 16);
            float xMax = BitConverter.ToSingle(model.Data, box + 20);
            float yMax = BitConverter.ToSingle(model.Data, box + 28);
            if (xMax <= xMin || yMax <= yMin) return triangles;

            triangles.Add(new Triangle(new PointF(xMin, yMin), new PointF(xMax, yMin), new PointF(xMax, yMax)));
            triangles.Add(new Triangle(new PointF(xMin, yMin), new PointF(xMax, yMax), new PointF(xMin, yMax)));
            return triangles;
        }
    }
}
