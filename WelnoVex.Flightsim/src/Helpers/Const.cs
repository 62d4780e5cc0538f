namespace WelnoVex.Flightsim.Helpers
{
    /// <summary>
    /// Provides a handful of literal constants for angles.
    /// </summary>
    /// <remarks>Was actually added to saveAirport for test purposes, but created a const
    /// class to reduce the number of lines of code added.
    /// </remarks>
    public static class Const
    {
        /// <summary>
        /// Represents 90.0 as a const double type.
        /// </summary>
        public const double Ninety = 90.0;

        /// <summary>
        /// Represents 180.0 as a const double type.
        /// </summary>
        public const double OneEighty = 180.0;

        /// <summary>
        /// Represents 270.0 as a const double type.
        /// </summary>
        public const double TwoSeventy = 270.0;

        /// <summary>
        /// Represents 360.0 as a const double type.
        /// </summary>
        public const double ThreeSixty = 360.0;
    }
}
