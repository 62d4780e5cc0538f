namespace WelnoVex.Flightsim.Enumerations
{
    /// <summary>
    /// Values are implicit, so Known (0) is the default. UserModel takes 3.
    /// </summary>
    public enum LibraryObjectType
    {
        /// <summary>
        /// Bgl file
        /// </summary>
        Known,

        /// <summary>
        /// Bgl file
        /// </summary>
        Stock,

        /// <summary>
        /// Unknown bgl file
        /// </summary>
        Unknown,

        // User Model file
        UserModel
    }
}
