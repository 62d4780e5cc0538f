using Gibraltar;
using WelnoVex.Flightsim.Scenery.SceneryObject;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// Summary description for FSWaypointRecord.
    /// </summary>
    public class FSWaypointRecord
    {
        private string regionID;

        public string RegionID
        {
            get { return regionID; }
            set
            {
                // Each string is stored as the reference StringReference returns for its value, so
                // equal idents, regions and keys can share one instance.
                regionID = StringReference.GetReference(value);
            }
        }

        public FSPoint Position { get; set; }

        /// <summary>
        /// Gets or sets the Ident.
        /// </summary>
        /// <value>The Ident.</value>
        private string ident;

        public string Ident
        {
            get { return ident; }
            set
            {
                // Same sharing as RegionID; the stored reference may differ from the one passed
                // in.
                ident = StringReference.GetReference(value);
            }
        }

        /// <summary>
        /// Plain value with no range check; units and sign rules are left to callers.
        /// </summary>
        public double MagVar { get; set; }

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>The key.</value>
        private string key;

        public string Key
        {
            get { return key; }
            set
            {
                key = StringReference.GetReference(value);
            }
        }

        /// <summary>
        /// Gets or sets the way point.
        /// </summary>
        /// <value>The way point.</value>
        public Waypoint WayPoint
        {
            get;
            set;
        }
    }
}
