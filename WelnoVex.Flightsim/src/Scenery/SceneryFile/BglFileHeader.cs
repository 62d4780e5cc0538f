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
        /// protobuf-net needs member numbers to serialize these properties, and each is given
        /// one here.
        /// </summary>
        [ProtoMember(1)]
        public short BglID { get; set; }
        [ProtoMember(2)]
        public short BglVersion { get; set; }
        [ProtoMember(3)]
        public int SizeOfHeader { get; set; }
        [ProtoMember(4)]
        public int SectionCount { get; set; }
    }
}
