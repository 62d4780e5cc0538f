/*
 * Holds the settings of one scenery area entry as plain get/set properties, and gives records an
 * ordering by layer so they can be sorted.
 */
using System;

namespace WelnoVex.Flightsim.Scenery.Scanners
{
    public partial class SceneryAreaRecord : IComparable<SceneryAreaRecord>, General.Interfaces.IDatRecord
    {
        private int layer;
        private bool active, required, isStockArea;
        /// <summary>
        /// String fields start as empty rather than null, so a record built with the parameterless
        /// constructor returns empty text from its string properties until they are set.
        /// </summary>
        private string areaID = string.Empty, title = string.Empty, path = string.Empty, key = string.Empty;

        public SceneryAreaRecord()
        {
        }

        public SceneryAreaRecord(string data)
        {
            DeSerializeString(data);
        }

        public string AreaID
        {
            get { return areaID; }
            set { areaID = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        public int Layer
        {
            get { return layer; }
            set { layer = value; }
        }

        public bool Active
        {
            get { return active; }
            set { active = value; }
        }

        public bool Required
        {
            get { return required; }
            set { required = value; }
        }

        public bool IsStockArea
        {
            get { return isStockArea; }
            set { isStockArea = value; }
        }

        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        public bool AreaIsValid { get; set; }

        #region IComparable<SceneryAreaRecord> Members

        /// <summary>
        /// Orders by descending layer: a record with layer 5 compared to one with layer 2 returns
        /// -1, so an ascending sort puts the higher layer first; equal layers return 0.
        /// </summary>
        public int CompareTo(SceneryAreaRecord area)
        {
            // A null argument returns -1, which places this record before any null entry.
            if (area == null)
                return -1;

            if (Layer < area.Layer) return 1;
            if (Layer == area.Layer) return 0;
            return -1;
        }

        #endregion
    }
}
