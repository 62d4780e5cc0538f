using WelnoVex.Flightsim.Scenery.Scanners;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// An airport found in a file of a scenery area.
    /// </summary>
    public class FSAirportInformationRecord
    {
        public FSNameRecord NameRecord { get; set; }
        public SceneryAreaRecord SceneryArea { get; set; }
        public bool IsStock { get; set; }
        public bool Enabled { get; set; }

        public int Layer
        {
            get { return SceneryArea.Layer; }
        }

        public bool LayerIsActive
        {
            get { return SceneryArea.Active; }
        }

        /// <summary>
        /// Layer padded to four digits followed by the file name, e.g. "0012APX47120.bgl", so that
        /// string order follows layer order.
        /// </summary>
        public string Key
        {
            get { return SceneryArea.Layer.ToString("0000") + NameRecord.FileData.Name; }
        }
    }
}
