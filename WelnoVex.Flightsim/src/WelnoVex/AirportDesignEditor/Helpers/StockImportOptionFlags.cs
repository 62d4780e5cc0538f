using System;

namespace WelnoVex.AirportDesignEditor.Helpers
{
    /// <summary>
    /// A class that contains property flags indicating which aspects of a Stock Scenery
    /// file should be loaded into the working file.
    /// </summary>
    [Serializable()]
    public class StockImportOptionFlags
    {
        public bool ImportComs { get; set; }
        public bool ImportFixes { get; set; }
        public bool ImportAirports { get; set; }
        public bool ImportObjects { get; set; }
        public bool ImportApproaches { get; set; }
        public bool ImportTaxiSigns { get; set; }
        /// <summary>
        /// LoadedFromStock records where the data came from rather than selecting a part to import.
        /// Every flag defaults to false.
        /// </summary>
        public bool LoadedFromStock { get; set; }
    }
}
