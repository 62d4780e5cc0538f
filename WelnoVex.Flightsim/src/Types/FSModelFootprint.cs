using System;
using System.Collections.Generic;
using ASToFra.ObjectModel3D;
using Volante;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// The ground footprint of a model as triangles, stored in the footprint database. The fields
    /// are public because the database indexes the field named "Guid".
    /// </summary>
    [Serializable]
    public class FSModelFootprint : Persistent
    {
        /// <summary>
        /// GUID of the model.
        /// </summary>
        public Guid Guid;

        public List<Triangle> Triangles;

        public FSModelFootprint(Guid guid, List<Triangle> triangles)
        {
            Guid = guid;
            Triangles = triangles;
        }
    }
}
