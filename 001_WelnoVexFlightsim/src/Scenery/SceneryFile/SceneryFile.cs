using System;

namespace WelnoVex.Flightsim.Scenery.SceneryFile
{
    /// <summary>
    /// NEW is the last member, at 3.
    /// </summary>
    public enum FileType
    {
        BGL,
        XML,
        SDE,
        NEW
    }

    /// <summary>
    /// Defines the general structure of each section header in a BGL file.
    /// </summary>
    [Serializable]
    public struct GeneralSectionHeader
    {
        // 4-byte integer
        public int sectionID;
        /// <summary>
        /// Each field is a 4-byte int. sectionSize must be a multiple of 4.
        /// </summary>
        public int recordCount;
        public int sectionOffset; // where the section headers begin
        public int sectionSize;   // must be a multiple of 4
    }
}
