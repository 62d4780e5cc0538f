namespace WelnoVex.Flightsim.Enumerations
{
    /// <summary>
    /// Numbering starts at 1, so default(LeftRight), which is 0, matches no named member.
    /// </summary>
    public enum LeftRight
    {
        /// <summary>
        /// Left
        /// </summary>
        LEFT = 1,

        /// <summary>
        /// Right
        /// </summary>
        RIGHT = 2
    }
}
