namespace WelnoVex.Flightsim.Enumerations
{
    /// <summary>
    /// Encapsulates the Yes, No, True, False and Unknown yes no values commonly used in AFD
    /// files and is used by the SDE too.  Not all of the values are used but includes them all
    /// to keep it aligned with the equivalent P3DEnums.YesNo enum.
    /// </summary>
    public enum YesNo
    {
        /// <summary>
        /// Yes boolean value, 0 Properties default
        /// </summary>
        YES,

        /// <summary>
        /// No boolean value, 1
        /// </summary>
        NO,

        /// <summary>
        /// True boolean value, 2
        /// </summary>
        TRUE,

        /// <summary>
        /// False boolean value, 3
        /// </summary>
        FALSE,

        /// <summary>
        /// Unknown here means No!, 4
        /// </summary>
        UNKNOWN
    }
}
