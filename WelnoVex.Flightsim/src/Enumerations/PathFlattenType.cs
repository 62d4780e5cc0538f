namespace WelnoVex.Flightsim.Enumerations
{
    /// <summary>
    /// DEFAULT is 0 and NONE is 1. FLATTEN takes 2 implicitly.
    /// </summary>
    public enum PathFlattenType
    {
        /// <summary>
        /// Don't flatten any paths
        /// </summary>
        DEFAULT = 0,

        /// <summary>
        /// Don't flatten anything - don't query surface
        /// </summary>
        NONE = 1,

        /// <summary>
        /// Flatten the paths
        /// </summary>
        FLATTEN,
    }
}
