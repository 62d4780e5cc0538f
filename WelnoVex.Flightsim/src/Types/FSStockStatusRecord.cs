using System;
using ProtoBuf;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// Summary description for FSStockStatusRecord.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class FSStockStatusRecord
    {
        ///<summary>
        /// Initializes a new instance of the <see cref="FSStockStatusRecord"/> class.
        ///</summary>
        public FSStockStatusRecord()
        {
            // Starts with a point so StockLocation is not null on a new record; protobuf-net may
            // still replace it on load.
            StockLocation = new FSPoint();
        }

        /// <summary>
        /// Flag for whether the item is changed from stock.
        /// </summary>
        [ProtoMember(1)]
        public bool ChangedFromStock
        {
            // Only marks the record as edited; nothing here links it to IsStock or StockLocation.
            get;
            set;
        }
        /// <summary>
        /// Flag for whether the item is stock or not.
        /// </summary>
        [ProtoMember(2)]
        public bool IsStock
        {
            get;
            set;
        }
        /// <summary>
        /// The item's stock latitude-longitude-Alt location.
        /// </summary>
        [ProtoMember(3)]
        public FSPoint StockLocation
        {
            get;
            set;
        }
    }
}
