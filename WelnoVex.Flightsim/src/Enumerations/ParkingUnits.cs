namespace WelnoVex.Flightsim.Enumerations
{
    /// <summary>
    /// Meters is 0 and is the default.
    /// </summary>
    public enum ParkingUnits
    {
        /// <summary>
        /// Meters
        /// </summary>
        Meters,

        /// <summary>
        /// Feet
        /// </summary>
        Feet
    }
}
