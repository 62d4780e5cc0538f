namespace WelnoVex.Flightsim.Enumerations
{
    /// <summary>
    /// Ids of the sub-records of a boundary record that are not scenery object types.
    /// </summary>
    public enum RecordType
    {
        /// <summary>
        /// A zero id: no further sub-records.
        /// </summary>
        End = 0x0000,

        /// <summary>
        /// The boundary lines record: a count and 10-byte points.
        /// </summary>
        BoundaryPoly = 0x0021
    }
}
