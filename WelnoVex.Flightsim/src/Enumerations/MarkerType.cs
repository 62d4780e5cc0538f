namespace WelnoVex.Flightsim.Enumerations
{
    /// <summary>
    /// Marker types
    /// </summary>
    public enum MarkerType : int
    {
        /// <summary>
        /// Values run 0 to 3, and INNER is the default.
        /// </summary>
        INNER = 0, MIDDLE = 1, OUTER = 2, BACKCOURSE = 3
    }
}
