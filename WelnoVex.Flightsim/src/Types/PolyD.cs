using System.Drawing;
using ProtoBuf;
using WelnoVex.Flightsim.Common;
using Volante;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// Polyhedron formed 
    /// from a list of points in double precision
    /// </summary>
    [ProtoContract]
    public class PolyD : Persistent
    {
        ///<summary>
        /// Initializes a new instance of the <see cref="PolyD"/> class.
        ///</summary>
        public PolyD()
        {
            // An empty array rather than null lets Code and PointFList loop without a null check.
            PointDList = new PointD[0];
        }

        ///<summary>
        /// Initializes a new instance of the <see cref="PolyD"/> class.
        ///</summary>
        ///<param name="pPointList"></param>
        public PolyD(PointD[] pPointList)
        {
            // A null list is swapped for an empty one so PointDList stays non-null after either
            // constructor.
            if (pPointList == null)
            {
                PointDList = new PointD[0];
            }
            else
                PointDList = pPointList;
        }
        /// <summary>
        /// The setter takes any array, including null, which the constructors guard against but
        /// this does not.
        /// </summary>
        [ProtoMember(1)]
        public PointD[] PointDList { get; set; }
        ///<summary>
        /// Method to return this PolyD object's XML representation
        ///</summary>
        ///<returns>XML string</returns>
        public string Code()
        {
            var  xmlCode = new XmlCode(false);

            xmlCode.OpenElement("Poly");

            foreach (var point in PointDList)
            {
                // Each point writes its own XML, which is inserted here in list order.
                xmlCode.Include(point.Code());
            }

            xmlCode.CloseElement("Poly");

            return xmlCode.Output;
        }

        public PointF[] PointFList(float scale)
        {
            var pointflist = new PointF[PointDList.Length];
            for(int i=0; i< PointDList.Length; i++)
            {
                // Casts to float before scaling, so the product is float; with scale 2, X 10.5
                // gives 21.
                pointflist[i].X = (float) PointDList[i].X * scale;
                // Flip the y-direction so that it'll be viewed in the same perspective as most
                // apps/quickview.
                pointflist[i].Y = -(float)PointDList[i].Y * scale;
            }
            // Point count matches PointDList one for one; an empty list gives an empty array.
            return pointflist;
        }
    }
}
