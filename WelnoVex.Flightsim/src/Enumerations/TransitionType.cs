namespace WelnoVex.Flightsim.Enumerations
{
    /// <summary>
    /// UNKNOWN is 0. FULL is 1 and DME is 2, both implicit.
    /// </summary>
    public enum TransitionType
    {
        /// <summary>
        /// Default value
        /// </summary>
        UNKNOWN = 0,

        /// <summary>
        /// Full transition
        /// </summary>
        FULL,

        /// <summary>
        /// DME Transition
        /// </summary>
        DME,
    }
}
