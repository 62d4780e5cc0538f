namespace WelnoVex.Flightsim.Enumerations
{
    /// <summary>
    /// CLOCKWISE is 0 and is the default.
    /// </summary>
    public enum Rotation
    {
        /// <summary>
        /// Turn right i.e. "clockwise" radius, start, end, bias
        /// </summary>
        CLOCKWISE = 0,

        /// <summary>
        /// Turn left i.e."counter clockwise" radius, start, end, bias
        /// </summary>
        COUNTER_CLOCKWISE = 1
    }
}
