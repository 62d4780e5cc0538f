using System;
using Volante;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// Root object of the footprint database, holding its two indexes by model GUID.
    /// </summary>
    [Serializable]
    public class FSModelFootprintDbRoot : Persistent
    {
        public IIndex<Guid, FSModelFootprint> GuidIndex;
        public IFieldIndex<Guid, FSModelFootprint> GuidFieldIndex;
    }
}
