using System.Drawing;
using ProtoBuf;
using WelnoVex.Flightsim.Common;
using Volante;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// Point in Double precision.
    /// </summary>
    [ProtoContract]
    public class PointD : Persistent
    {
        ///<summary>
        /// Initializes a new instance of the <see cref="PointD"/> class.
        ///</summary>
        public PointD()
        {
        }

        ///<summary>
        /// Initializes a new instance of the <see cref="PointD"/> class.
        ///</summary>
        ///<param name="x"></param>
        ///<param name="y"></param>
        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }

        ///<summary>
        /// The X component of the point.
        ///</summary>
        [ProtoMember(1)]
        public double X
        {
            get;
            set;
        }

        ///<summary>
        /// The Y component of the point.
        ///</summary>
        [ProtoMember(2)]
        public double Y
        {
            get;
            set;
        }
        ///<summary>
        /// Method to return this point's XML representation
        ///</summary>
        ///<returns>XML string</returns>
        public string Code()
        {
            var xmlCode = new XmlCode(false);

            xmlCode.OpenElement("Point");
            // Writes X as an attribute of the open Point element.
            xmlCode.Attribute("X", X, false);
            // CloseElement is handed Y's name and value to finish the element.
            xmlCode.CloseElement("Y", Y);

            // Returns only this point's fragment so PolyD can embed it inside its own element.
            return xmlCode.Output;
        }

        public PointF ToPointF()
        {
            // Narrowing to float keeps about seven significant digits, so close double values can
            // land on the same float.
            return new PointF((float)X, (float)Y);
        }
    }
}
