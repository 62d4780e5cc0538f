using System;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryElement;
using ProtoBuf;

namespace WelnoVex.Flightsim.Scenery.SceneryFile
{
    /// <summary>
    /// The header is marked for both protobuf-net and binary serialization so it can be stored with
    /// either serializer.
    /// </summary>
    [ProtoContract, Serializable]
    public struct BglFileHeader
    {
        /// <summary>
        /// protobuf-net needs member numbers to serialize these properties, and none are given
        /// here.
        /// </summary>
        public short BglID { get; set; }
        public short BglVersion { get; set; }
        public int SizeOfHeader { get; set; }
        public int SectionCount { get; set; }
    }
}
